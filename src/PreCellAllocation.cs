/*
 * Pooled event with no data: Execute only notifies handlers registered for its type through the
 * EventManager singleton and gives the object back to its SimplePool, so Init and Dispose have
 * nothing to reset.
 */
namespace RALNEZO
{
    public class PreCellAllocation : IEvent
    {
        public PreCellAllocation()
        {
        }

        public override void Init()
        {
        }

        public override void Dispose()
        {
        }

        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<PreCellAllocation>>.Inst.Release(this);
        }

        /// <summary>
        /// Since the event has no fields, EXECUTE is the complete way to raise it.
        /// </summary>
        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static PreCellAllocation Instance()
        {
            var e = Singleton<SimplePool<PreCellAllocation>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(PreCellAllocation), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(PreCellAllocation), handler);
        }
    }
}
