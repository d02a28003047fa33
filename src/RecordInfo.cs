/*
 * Shows the player's total distance moved, to one decimal place, in a child label named "Value".
 * The label is updated on each PlayerMoved event while the component is enabled.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class RecordInfo : MonoBehaviour, EventManager.IHandler
    {
        UILabel label;

        void Start()
        {
            var go = GameObjectEx.FindDownward(gameObject, "Value");
            label = go.GetComponent<UILabel>();
            label.text = "0";
        }

        void OnDestroy()
        {
            label = null;
        }

        void OnEnable()
        {
            PlayerMoved.Register(this);
        }

        void OnDisable()
        {
            PlayerMoved.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            // This is an exact type match, so subclasses of PlayerMoved are ignored.
            if (typeof(PlayerMoved) == iEvent.GetType())
            {
                var evt = iEvent as PlayerMoved;
                // F1 rounds to one decimal, so 123.456 becomes "123.5".
                label.text = string.Format("{0:F1}", evt.totalMoved);
            }
        }
    }
}
