/*
 * Pooled event naming a panel, sent through the EventManager singleton to handlers registered for
 * its type; the panel is Panel.None whenever the object sits in the pool or has just come out of
 * it.
 */
namespace RALNEZO
{
    public class PanelReady : IEvent
    {
        public Panel panel;

        public PanelReady()
        {
        }

        public override void Init()
        {
            panel = Panel.None;
        }

        /// <summary>
        /// Resets the panel directly instead of calling Init, so any field added to this class must
        /// be cleared in both methods.
        /// </summary>
        public override void Dispose()
        {
            panel = Panel.None;
        }

        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<PanelReady>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static PanelReady Instance()
        {
            var e = Singleton<SimplePool<PanelReady>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(PanelReady), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(PanelReady), handler);
        }
    }
}
