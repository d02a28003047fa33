namespace RALNEZO
{
	/// <summary>
	/// Fenvevia account login, with message code 103 (login range, sent without a session). Proxy
	/// leaves sessionid and userid out of it. Its reply is FenveviaLoginRes.
	/// </summary>
	public class FenveviaLoginReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;

		public FenveviaLoginReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<FenveviaLoginReq>>.Inst.limit = 0;

			type = 103L;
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
			Singleton<SimplePool<FenveviaLoginReq>>.Inst.Release(this);
		}

		public static FenveviaLoginReq Instance()
		{
			var e = Singleton<SimplePool<FenveviaLoginReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
