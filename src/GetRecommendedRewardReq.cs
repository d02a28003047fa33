namespace RALNEZO
{
	/// <summary>
	/// Claims the recommendation reward tier id_cnt, with message code 815. Its reply is
	/// GetRecommendedRewardRes.
	/// </summary>
	public class GetRecommendedRewardReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long id_cnt;

		public GetRecommendedRewardReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<GetRecommendedRewardReq>>.Inst.limit = 0;

			type = 815L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			id_cnt = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<GetRecommendedRewardReq>>.Inst.Release(this);
		}

		public static GetRecommendedRewardReq Instance()
		{
			var e = Singleton<SimplePool<GetRecommendedRewardReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
