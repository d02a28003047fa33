/*
 * Pooled event reporting a cell, a gate object and an entering flag, sent to handlers registered
 * for its type through the EventManager singleton.
 */
using UnityEngine;

namespace RALNEZO
{
    public class PlayerPassCell : IEvent
    {
        public Cell   cell;
        public GameObject gateObj = null;
        public bool   isEntering;

        public PlayerPassCell()
        {
        }

        public override void Init()
        {
            cell       = null;
            gateObj    = null;
            isEntering = false;
        }

        /// <summary>
        /// Repeats Init field by field rather than calling it; both must clear the same fields so a
        /// reused object never carries the previous cell or gate.
        /// </summary>
        public override void Dispose()
        {
            cell       = null;
            gateObj    = null;
            isEntering = false;
        }

        /// <summary>
        /// isEntering is false after reset, so senders wanting true must set it before calling
        /// Execute.
        /// </summary>
        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<PlayerPassCell>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static PlayerPassCell Instance()
        {
            var e = Singleton<SimplePool<PlayerPassCell>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(PlayerPassCell), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(PlayerPassCell), handler);
        }
    }
}
