/*
 * Raises a StageButtonEvent on click that opens the event world, or the normal world when
 * goToEvent is false.
 */
using UnityEngine;

namespace RALNEZO
{
    public class UISwitchWorld : MonoBehaviour
    {
        public bool             goToEvent = true;

        void OnClick()
        {
            StageButtonEvent evt = StageButtonEvent.Instance();
            evt.action = goToEvent ? Define.StageAction.OpenEventWorld : Define.StageAction.OpenNormalWorld;
            evt.Execute();
        }
    }
}
