/*
 * Pooled event that carries a pause action, a manual flag and a pause flag to handlers registered
 * for its type through the EventManager singleton.
 */
namespace RALNEZO
{
    public class PauseGame : IEvent
    {
        public Define.PauseAction pauseType;

        /// <summary>
        /// Defaults to true both at construction and in every Init, so a sender that leaves it
        /// alone sends manual as true.
        /// </summary>
        public bool manual = true;
        public bool pause;

        public PauseGame()
        {
        }

        public override void Init()
        {
            pauseType = Define.PauseAction.None;
            manual = true;
            pause = false;
        }

        public override void Dispose()
        {
            Init();
        }

        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<PauseGame>>.Inst.Release(this);
        }

        /// <summary>
        /// Sends pause false with action None and manual true, the values Init sets.
        /// </summary>
        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static PauseGame Instance()
        {
            var e = Singleton<SimplePool<PauseGame>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(PauseGame), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(PauseGame), handler);
        }
    }
}
