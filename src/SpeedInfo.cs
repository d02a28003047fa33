/*
 * Shows the current speed as a zero-padded number of at least four digits, updated from
 * SpeedChanged events while the component is enabled.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class SpeedInfo : MonoBehaviour, EventManager.IHandler
    {
        UILabel label;

        void Start()
        {
            label = gameObject.GetComponent<UILabel>();
            Set(0);
        }

        void OnDestroy()
        {
            label = null;
        }

        void OnEnable()
        {
            SpeedChanged.Register(this);
        }

        void OnDisable()
        {
            SpeedChanged.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (typeof(SpeedChanged) == iEvent.GetType())
            {
                var evt = iEvent as SpeedChanged;                
                // The int cast truncates the km value, so 87.9 becomes 87 and shows as "0087".
                Set((int)evt.curKM);                
            }
        }

        public void Set(int spd)
        {
            // D4 pads to at least four digits, and larger values show in full.
            label.text = string.Format("{0:D4}", spd);
        }
    }
}
