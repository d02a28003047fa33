/*
 * Pooled response event with type 244, an error code, a context, one Info record and a list of
 * Item records, passed to handlers registered for its type. Init reuses the same Info object and
 * list rather than making new ones: Info.Init empties its fields and the list is cleared. Nothing
 * from a previous response remains when the object is reused.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
    public class UserInfo2Res : IEvent
    {
        public long type;
        public long errorcode;
        public long context;
        public Info info = new Info();
        public List<Item> item = new List<Item>();

        public UserInfo2Res()
        {
        }

        public override void Init()
        {
            // Sets the shared pool's limit field to 0 on every Init, the one inside Dispose
            // included.
            Singleton<SimplePool<UserInfo2Res>>.Inst.limit = 0;

            type = 244L;
            errorcode = 0L;
            context = 0L;
            // info starts as a new Info, so this check only matters if a sender assigned null; in
            // that case info stays null after reset.
            if (info != null)
            {
                info.Init();
            }
            // Clear removes the Item entries without running Item.Init; a handler that kept the
            // list itself sees it emptied once Execute returns, e.g. 3 items become 0.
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
            Singleton<SimplePool<UserInfo2Res>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static UserInfo2Res Instance()
        {
            var e = Singleton<SimplePool<UserInfo2Res>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(UserInfo2Res), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(UserInfo2Res), handler);
        }


        /// <summary>
        /// Plain record of one user's profile fields; Init sets every number to 0 and every string
        /// to empty.
        /// </summary>
        public class Info
        {
            public long UserNo;
            public string nickname;
            public long LastDate;
            public string charid;
            public long charlevel;
            public string car;
            public long cargid;
            public long carlevel;
            public long rankdistance;
            public long rankdistanceval;
            public long rankscore;
            public long rankscoreval;
            public long rankhuvkill;
            public long rankhuvkillval;
            public long rankbosskill;
            public long rankbosskillval;
			public string facebookid;

            public Info()
            {
            }

            public void Init()
            {
                UserNo = 0L;
                nickname = string.Empty;
                LastDate = 0L;
                charid = string.Empty;
                charlevel = 0L;
                car = string.Empty;
                cargid = 0L;
                carlevel = 0L;
                rankdistance = 0L;
                rankdistanceval = 0L;
                rankscore = 0L;
                rankscoreval = 0L;
                rankhuvkill = 0L;
                rankhuvkillval = 0L;
                rankbosskill = 0L;
                rankbosskillval = 0L;
				facebookid = string.Empty;
            }
        }

        /// <summary>
        /// Record for one item entry; Init sets id to empty and each numeric field to 0, and is
        /// separate from the list reset in the outer Init.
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
