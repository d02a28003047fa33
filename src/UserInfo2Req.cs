/*
 * Pooled request event with a fixed type 243, a context, a user id, a session id and an info user
 * number, passed to handlers registered for its type through the EventManager singleton.
 */
using UnityEngine;

namespace RALNEZO
{
    public class UserInfo2Req : IEvent
    {
        public long type;
        public long context;
        public string userid;
        public long sessionid;
        public long infouserno;

        public UserInfo2Req()
        {
        }

        public override void Init()
        {
            // Every Init, including the one Dispose runs, sets the shared pool's limit field to 0.
            Singleton<SimplePool<UserInfo2Req>>.Inst.limit = 0;

            // type is restored to 243 on each reset, so a sender that leaves it alone always sends
            // 243.
            type = 243L;
            context = 0L;
            userid = string.Empty;
            sessionid = 0L;
            infouserno = 0L;
        }

        public override void Dispose()
        {
            Init();
        }

        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<UserInfo2Req>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static UserInfo2Req Instance()
        {
            var e = Singleton<SimplePool<UserInfo2Req>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(UserInfo2Req), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(UserInfo2Req), handler);
        }
    }
}
