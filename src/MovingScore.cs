/*
 * Spawns a floating widget showing the added score for each IngameScoreAdded event, using the pool
 * in MovingWidgetManager. Registration lasts from _Awake to _OnDestroy.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class MovingScore : MovingWidgetManager, EventManager.IHandler
    {
        protected override void _Awake()
        {
            IngameScoreAdded.Register(this);
        }

        protected override void _OnDestroy()
        {
            IngameScoreAdded.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is IngameScoreAdded)
            {
                var evt = iEvent as IngameScoreAdded;
                // Additions below 5 get no popup, while additions of 5 or more do.
                if (evt.add < 5)
                    return;

                var widget = Create();
                if (null == widget)
                    return;

                widget.PlayOnce(evt.add.Thousand());
            }
        }
    }
}
