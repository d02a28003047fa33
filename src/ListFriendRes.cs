using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to ListFriendReq, with message code 156: every friend, request and received request.
	/// </summary>
	public class ListFriendRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public List<Friend> friend = new List<Friend>();

		public ListFriendRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListFriendRes>>.Inst.limit = 0;

			type = 156L;
			errorcode = 0L;
			context = 0L;
			friend.Clear();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ListFriendRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ListFriendRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ListFriendRes), handler);
		}

		/// <summary>
		/// One entry; state is a Define.FriendState value. charid and charlevel are the friend's
		/// current character.
		/// </summary>
		public class Friend
		{
			public long FriendUserNo;
			public string nickname;
			public string memo;
			public long state;
			public long LastDate;
			public string facebookid;
			public long staminadate;
			public long helpdate;
			public string charid;
			public long charlevel;

			public Friend()
			{
			}

			public void Init()
			{
				FriendUserNo = 0L;
				nickname = string.Empty;
				memo = string.Empty;
				state = 0L;
				LastDate = 0L;
				facebookid = string.Empty;
				staminadate = 0L;
				helpdate = 0L;
				charid = string.Empty;
				charlevel = 0L;
			}
		}
	}
}
