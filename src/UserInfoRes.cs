/*
 * Pooled response event with type 132, an error code, a context, a time value and one Info record,
 * passed to handlers registered for its type. Init resets the existing Info in place instead of
 * replacing it, so handlers that kept the info reference see its fields cleared once Execute
 * returns.
 */
using UnityEngine;

namespace RALNEZO
{
    public class UserInfoRes : IEvent
    {
        public long type;
        public long errorcode;
        public long context;
        public long time;
        public Info info = new Info();

        public UserInfoRes()
        {
        }

        public override void Init()
        {
            // Sets the shared pool's limit field to 0 whenever Init runs, which includes every
            // Dispose.
            Singleton<SimplePool<UserInfoRes>>.Inst.limit = 0;

            type = 132L;
            errorcode = 0L;
            context = 0L;
            time = 0L;
            // info is created with the object, so this is false only when a sender assigned null;
            // then info stays null through reset.
            if (info != null)
            {
                info.Init();
            }
        }

        public override void Dispose()
        {
            Init();
        }

        /// <summary>
        /// Notify runs first, then Dispose clears type, error code, context, time and info before
        /// the pool gets the object back.
        /// </summary>
        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<UserInfoRes>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static UserInfoRes Instance()
        {
            var e = Singleton<SimplePool<UserInfoRes>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(UserInfoRes), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(UserInfoRes), handler);
        }


        /// <summary>
        /// Record of numeric fields plus two strings; Init sets every number to 0 and curcharacter
        /// and user_comment to empty.
        /// </summary>
        public class Info
        {
            public long gold;
            public long diamond;
            public long friendpoint;
            public long stamina;
            public long staminagen;
            public long curcar;
            public string curcharacter;
            public string user_comment;
            public long friend_count_add_mito;
            public long friend_count_add_cash;
            public long inven_size_add_mito;
            public long inven_size_add_cash;
            public long garage_size_add_mito;
            public long garage_size_add_cash;
            public long last_mito_gacha_date;

            public Info()
            {
            }

            public void Init()
            {
                gold = 0L;
                diamond = 0L;
                friendpoint = 0L;
                stamina = 0L;
                staminagen = 0L;
                curcar = 0L;
                curcharacter = string.Empty;
                user_comment = string.Empty;
                friend_count_add_mito = 0L;
                friend_count_add_cash = 0L;
                inven_size_add_mito = 0L;
                inven_size_add_cash = 0L;
                garage_size_add_mito = 0L;
                garage_size_add_cash = 0L;
                last_mito_gacha_date = 0L;
            }
        }
    }
}
