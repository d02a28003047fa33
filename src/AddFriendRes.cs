namespace RALNEZO
{
	/// <summary>
	/// Reply to AddFriendReq, with message code 154: the new friend entry.
	/// </summary>
	public class AddFriendRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public Friend friend = new Friend();

		public AddFriendRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<AddFriendRes>>.Inst.limit = 0;

			type = 154L;
			errorcode = 0L;
			context = 0L;
			if (friend != null)
			{
				friend.Init();
			}
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<AddFriendRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(AddFriendRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(AddFriendRes), handler);
		}

		/// <summary>
		/// The friend entry; state 1 is a friend, 2 a sent request.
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
