namespace RALNEZO
{
	/// <summary>
	/// Friend request to the user userno, with message code 153. Its reply is AddFriendRes.
	/// </summary>
	public class AddFriendReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long userno;

		public AddFriendReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<AddFriendReq>>.Inst.limit = 0;

			type = 153L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			userno = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<AddFriendReq>>.Inst.Release(this);
		}

		public static AddFriendReq Instance()
		{
			var e = Singleton<SimplePool<AddFriendReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
