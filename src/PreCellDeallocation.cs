/*
 * Pooled event that hands a Cell to handlers registered for its type through the EventManager
 * singleton; handlers must read the cell during Notify, since Dispose nulls it right after.
 */
namespace RALNEZO
{
    public class PreCellDeallocation : IEvent
    {
        public Cell cell;

        public PreCellDeallocation()
        {
        }

        public override void Init()
        {
            cell = null;
        }

        public override void Dispose()
        {
            cell = null;
        }

        /// <summary>
        /// The pool holds no Cell reference once Execute returns.
        /// </summary>
        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<PreCellDeallocation>>.Inst.Release(this);
        }

        /// <summary>
        /// Raises the event with cell null, because Instance runs Init and nothing is set before
        /// Execute.
        /// </summary>
        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static PreCellDeallocation Instance()
        {
            var e = Singleton<SimplePool<PreCellDeallocation>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(PreCellDeallocation), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(PreCellDeallocation), handler);
        }
    }
}
