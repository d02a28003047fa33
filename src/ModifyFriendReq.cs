namespace RALNEZO
{
	/// <summary>
	/// Changes a friendship with userno, with message code 811: operation 3 accepts, 4 refuses,
	/// 5 removes a friend. Its reply is ModifyFriendRes.
	/// </summary>
	public class ModifyFriendReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long userno;
		public long operation;

		public ModifyFriendReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ModifyFriendReq>>.Inst.limit = 0;

			type = 811L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			userno = 0L;
			operation = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ModifyFriendReq>>.Inst.Release(this);
		}

		public static ModifyFriendReq Instance()
		{
			var e = Singleton<SimplePool<ModifyFriendReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
