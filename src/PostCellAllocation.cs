/*
 * Pooled event that hands one Cell to handlers registered for its type through the EventManager
 * singleton; the cell reference is dropped by Dispose before the object goes back to the pool.
 */
namespace RALNEZO
{
    public class PostCellAllocation : IEvent
    {
        public Cell cell;

        public PostCellAllocation()
        {
        }

        public override void Init()
        {
            cell = null;
        }

        /// <summary>
        /// Clears cell directly instead of calling Init, so the pool holds no Cell after Execute
        /// finishes.
        /// </summary>
        public override void Dispose()
        {
            cell = null;
        }

        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<PostCellAllocation>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static PostCellAllocation Instance()
        {
            var e = Singleton<SimplePool<PostCellAllocation>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(PostCellAllocation), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(PostCellAllocation), handler);
        }
    }
}
