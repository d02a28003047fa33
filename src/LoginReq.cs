namespace RALNEZO
{
	/// <summary>
	/// Legacy login, with message code 111. Its reply is LoginRes.
	/// </summary>
	public class LoginReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long store;
		public string push;
		public string appid;
		public long clientver;
		public long osver;

		public LoginReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<LoginReq>>.Inst.limit = 0;

			type = 111L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			store = 0L;
			push = string.Empty;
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
			Singleton<SimplePool<LoginReq>>.Inst.Release(this);
		}

		public static LoginReq Instance()
		{
			var e = Singleton<SimplePool<LoginReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
