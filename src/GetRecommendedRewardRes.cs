namespace RALNEZO
{
	/// <summary>
	/// Reply to GetRecommendedRewardReq, with message code 816. The reward goes to the message box.
	/// </summary>
	public class GetRecommendedRewardRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;

		public GetRecommendedRewardRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<GetRecommendedRewardRes>>.Inst.limit = 0;

			type = 816L;
			errorcode = 0L;
			context = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<GetRecommendedRewardRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(GetRecommendedRewardRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(GetRecommendedRewardRes), handler);
		}
	}
}
