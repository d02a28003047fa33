namespace RALNEZO
{
	/// <summary>
	/// Search for players by nickname, with message code 151. Its reply is FindNicknameRes.
	/// </summary>
	public class FindNicknameReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string nickname;

		public FindNicknameReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<FindNicknameReq>>.Inst.limit = 0;

			type = 151L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			nickname = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<FindNicknameReq>>.Inst.Release(this);
		}

		public static FindNicknameReq Instance()
		{
			var e = Singleton<SimplePool<FindNicknameReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
