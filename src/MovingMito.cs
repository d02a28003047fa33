/*
 * Spawns a floating widget from the pooling manager for each IngameMitoAdded event and shows the
 * added amount formatted by Thousand. It registers in _Awake and unregisters in _OnDestroy, so it
 * reacts for the object's whole lifetime, whether or not the object is enabled.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class MovingMito : MovingWidgetManager, EventManager.IHandler
    {
        protected override void _Awake()
        {
            IngameMitoAdded.Register(this);
        }

        protected override void _OnDestroy()
        {
            IngameMitoAdded.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is IngameMitoAdded)
            {
                var widget = Create();
                if (null == widget)
                    return;

                var evt = iEvent as IngameMitoAdded;

                widget.PlayOnce(evt.add.Thousand());
            }
        }
    }
}
