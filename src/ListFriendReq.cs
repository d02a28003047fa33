namespace RALNEZO
{
	/// <summary>
	/// Request for the friend list, with message code 155. Its reply is ListFriendRes.
	/// </summary>
	public class ListFriendReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;

		public ListFriendReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListFriendReq>>.Inst.limit = 0;

			type = 155L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ListFriendReq>>.Inst.Release(this);
		}

		public static ListFriendReq Instance()
		{
			var e = Singleton<SimplePool<ListFriendReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
