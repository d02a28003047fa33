/*
 * Pooled event with no data: Execute notifies handlers registered for its type through the
 * EventManager singleton, then calls Dispose, whose call to the empty Init does nothing, and
 * returns the object to its SimplePool.
 */
namespace RALNEZO
{
    public class RaceBuddyEvent : IEvent
    {
        public RaceBuddyEvent()
        {
        }

        public override void Init()
        {
        }

        public override void Dispose()
        {
            Init();
        }

        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<RaceBuddyEvent>>.Inst.Release(this);
        }

        /// <summary>
        /// EXECUTE is enough to raise it, as there are no fields for a caller to fill.
        /// </summary>
        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static RaceBuddyEvent Instance()
        {
            var e = Singleton<SimplePool<RaceBuddyEvent>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(RaceBuddyEvent), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(RaceBuddyEvent), handler);
        }
    }
}
