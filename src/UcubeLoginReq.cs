namespace RALNEZO
{
	/// <summary>
	/// Login with the platform session ucbsession, with message code 113 (login range, sent
	/// without a session). Its reply is UcubeLoginRes.
	/// </summary>
	public class UcubeLoginReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string ucbsession;
		public long store;
		public string push;
		public string appid;
		public long clientver;
		public long osver;

		public UcubeLoginReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<UcubeLoginReq>>.Inst.limit = 0;

			type = 113L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			ucbsession = string.Empty;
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
			Singleton<SimplePool<UcubeLoginReq>>.Inst.Release(this);
		}

		public static UcubeLoginReq Instance()
		{
			var e = Singleton<SimplePool<UcubeLoginReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
