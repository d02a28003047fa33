namespace RALNEZO
{
	/// <summary>
	/// Request for the number of players who named this one as recommender, with message code
	/// 817. Its reply is RecommendedCountRes.
	/// </summary>
	public class RecommendedCountReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;

		public RecommendedCountReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<RecommendedCountReq>>.Inst.limit = 0;

			type = 817L;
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
			Singleton<SimplePool<RecommendedCountReq>>.Inst.Release(this);
		}

		public static RecommendedCountReq Instance()
		{
			var e = Singleton<SimplePool<RecommendedCountReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
