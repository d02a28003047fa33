/*
 * Pooled response event with type 134, an error code, a context, three page numbers and a list of
 * Item records, passed to handlers registered for its type. The list object is created once and
 * kept: Init clears it instead of replacing it, so the same list serves every reuse.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
    public class UserItemRes : IEvent
    {
        public long type;
        public long errorcode;
        public long context;
        public long page;
        public long pagemax;
        public long pagesize;
        public List<Item> item = new List<Item>();

        public UserItemRes()
        {
        }

        public override void Init()
        {
            // Every Init, the one inside Dispose included, sets the shared pool's limit field to
            // 0.
            Singleton<SimplePool<UserItemRes>>.Inst.limit = 0;

            type = 134L;
            errorcode = 0L;
            context = 0L;
            page = 0L;
            pagemax = 0L;
            pagesize = 0L;
            // Clear keeps the list but drops its entries without calling Item.Init; a handler
            // holding the list sees, say, 5 items become 0 once Execute returns.
            item.Clear();
        }

        public override void Dispose()
        {
            Init();
        }

        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<UserItemRes>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static UserItemRes Instance()
        {
            var e = Singleton<SimplePool<UserItemRes>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(UserItemRes), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(UserItemRes), handler);
        }


        /// <summary>
        /// Record for one item entry; Init sets id to empty and each number to 0.
        /// </summary>
        public class Item
        {
            public long gid;
            public string id;
            public long stack;
            public long upgrade;
            public long optionval;
            public long cargid;
            public long carslot;

            public Item()
            {
            }

            public void Init()
            {
                gid = 0L;
                id = string.Empty;
                stack = 0L;
                upgrade = 0L;
                optionval = 0L;
                cargid = 0L;
                carslot = 0L;
            }
        }
    }
}
