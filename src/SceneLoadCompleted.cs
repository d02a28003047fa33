/*
 * Pooled event carrying a scene and a loading step to handlers registered for its type through the
 * EventManager singleton; both are reset to None by Init and again by Dispose.
 */
namespace RALNEZO
{
    public class SceneLoadCompleted : IEvent
    {
        public Define.Scene scene;
        public Loading.Step step;

        public SceneLoadCompleted()
        {
        }

        public override void Init()
        {
            step  = Loading.Step.None;
            scene = Define.Scene.None;
        }

        public override void Dispose()
        {
            Init();
        }

        /// <summary>
        /// Handlers must read scene and step during Notify; once it returns, both are None and the
        /// object is back in its SimplePool.
        /// </summary>
        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<SceneLoadCompleted>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static SceneLoadCompleted Instance()
        {
            var e = Singleton<SimplePool<SceneLoadCompleted>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(SceneLoadCompleted), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(SceneLoadCompleted), handler);
        }
    }
}
