namespace RALNEZO
{
	/// <summary>
	/// Reply to ModifyFriendReq, with message code 812. operation echoes the request.
	/// </summary>
	public class ModifyFriendRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public long operation;
		public Friend friend = new Friend();

		public ModifyFriendRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ModifyFriendRes>>.Inst.limit = 0;

			type = 812L;
			errorcode = 0L;
			context = 0L;
			operation = 0L;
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
			Singleton<SimplePool<ModifyFriendRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ModifyFriendRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ModifyFriendRes), handler);
		}

		/// <summary>
		/// The account the operation applied to.
		/// </summary>
		public class Friend
		{
			public long FriendUserNo;

			public Friend()
			{
			}

			public void Init()
			{
				FriendUserNo = 0L;
			}
		}
	}
}
