namespace RALNEZO
{
	/// <summary>
	/// Legacy sign-up with a nickname, with message code 101 (login range, sent without a
	/// session). Its reply is RegisterRes.
	/// </summary>
	public class RegisterReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string nickname;
		public long store;
		public string appid;
		public long clientver;
		public long osver;

		public RegisterReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<RegisterReq>>.Inst.limit = 0;

			type = 101L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			nickname = string.Empty;
			store = 0L;
			appid = string.Empty;
			clientver = 0L;
			osver = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<RegisterReq>>.Inst.Release(this);
		}

		public static RegisterReq Instance()
		{
			var e = Singleton<SimplePool<RegisterReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
