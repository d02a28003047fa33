/*
 * Pooled event carrying the player's travelled distance, position, next checkpoint index and
 * position, checkpoint interval and speed to handlers registered for its type; Execute only
 * notifies, then zeroes everything and returns the object to the pool.
 */
using UnityEngine;

namespace RALNEZO
{
    public class PlayerMoved : IEvent
    {
        public double totalMoved;
        public Vector3 curPos;

        /// <summary>
        /// Declared uint, so it cannot hold negative values; Init resets it to 0.
        /// </summary>
        public uint nextCheckPointIndex;
        public double nextCheckPointPos;
        public float checkPointInterval;

        public float speed;

        public PlayerMoved()
        {
        }

        public override void Init()
        {
            nextCheckPointIndex = 0;
            // The chained assignment stores 0 in the float checkPointInterval first and widens
            // that value to double for nextCheckPointPos and totalMoved.
            totalMoved = nextCheckPointPos = checkPointInterval = 0F;
            curPos = Vector3.zero;
            speed = 0F;
        }

        public override void Dispose()
        {
            Init();
        }

        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<PlayerMoved>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static PlayerMoved Instance()
        {
            var e = Singleton<SimplePool<PlayerMoved>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(PlayerMoved), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(PlayerMoved), handler);
        }
    }
}
