/*
 * Pooled request event holding a fixed type 133, a user id, a session id, a context and a string
 * param, passed through the EventManager singleton to handlers registered for its type.
 */
using UnityEngine;

namespace RALNEZO
{
    public class UserItemReq : IEvent
    {
        public long type;
        public string userid;
        public long sessionid;
        public long context;
        public string param;

        public UserItemReq()
        {
        }

        public override void Init()
        {
            // Init sets the shared pool's limit field to 0 each time, including when called from
            // Dispose.
            Singleton<SimplePool<UserItemReq>>.Inst.limit = 0;

            type = 133L;
            userid = string.Empty;
            sessionid = 0L;
            context = 0L;
            // param resets to an empty string, not null, so after EXECUTE handlers receive a
            // non-null param.
            param = string.Empty;
        }

        public override void Dispose()
        {
            Init();
        }

        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<UserItemReq>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static UserItemReq Instance()
        {
            var e = Singleton<SimplePool<UserItemReq>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(UserItemReq), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(UserItemReq), handler);
        }
    }
}
