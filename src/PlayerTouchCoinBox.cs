/*
 * Pooled event passing the touched coin GameObject to handlers registered for its type; Execute
 * notifies through the EventManager singleton, clears coin to null and returns the object to its
 * SimplePool.
 */
using UnityEngine;

namespace RALNEZO
{
    public class PlayerTouchCoinBox : IEvent
    {
        public GameObject coin;

        public PlayerTouchCoinBox()
        {
        }

        public override void Init()
        {
            coin = null;
        }

        public override void Dispose()
        {
            Init();
        }

        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<PlayerTouchCoinBox>>.Inst.Release(this);
        }

        /// <summary>
        /// Fires with coin null, so handlers must tolerate a missing object when the event is
        /// raised this way.
        /// </summary>
        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static PlayerTouchCoinBox Instance()
        {
            var e = Singleton<SimplePool<PlayerTouchCoinBox>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(PlayerTouchCoinBox), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(PlayerTouchCoinBox), handler);
        }
    }
}
