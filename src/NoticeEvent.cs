/*
 * Pooled event passing a notice action and a button number to handlers registered for its type;
 * Init and Dispose both reset them to None and 0.
 */
namespace RALNEZO
{
    public class NoticeEvent : IEvent
    {
        public Define.NoticeEventAction action;
        public int buttonNum;

        public NoticeEvent()
        {
        }

        public override void Init()
        {
            action = Define.NoticeEventAction.None;
            buttonNum = 0;
        }

        public override void Dispose()
        {
            Init();
        }

        /// <summary>
        /// Once Notify returns, the fields are reset and the object is back in the pool, so a
        /// handler keeping the reference would see cleared or reused data.
        /// </summary>
        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<NoticeEvent>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static NoticeEvent Instance()
        {
            var e = Singleton<SimplePool<NoticeEvent>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(NoticeEvent), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(NoticeEvent), handler);
        }
    }
}
