/*
 * Pooled request event holding a fixed type 131, a context, a user id and a session id, passed
 * through the EventManager singleton to handlers registered for its type.
 */
using UnityEngine;

namespace RALNEZO
{
    public class UserInfoReq : IEvent
    {
        public long type;
        public long context;
        public string userid;
        public long sessionid;

        public UserInfoReq()
        {
        }

        public override void Init()
        {
            // Each Init, also reached from Dispose, sets the shared pool's limit field to 0 before
            // the fields are reset.
            Singleton<SimplePool<UserInfoReq>>.Inst.limit = 0;

            type = 131L;
            context = 0L;
            userid = string.Empty;
            sessionid = 0L;
        }

        /// <summary>
        /// Resets type back to 131 and clears context, userid and sessionid before Execute releases
        /// the object.
        /// </summary>
        public override void Dispose()
        {
            Init();
        }

        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<UserInfoReq>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static UserInfoReq Instance()
        {
            var e = Singleton<SimplePool<UserInfoReq>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(UserInfoReq), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(UserInfoReq), handler);
        }
    }
}
