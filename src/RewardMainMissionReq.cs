namespace RALNEZO
{
	/// <summary>
	/// Claims the reward of the main mission missionid, with message code 857. Its reply is
	/// RewardMainMissionRes.
	/// </summary>
	public class RewardMainMissionReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string missionid;

		public RewardMainMissionReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<RewardMainMissionReq>>.Inst.limit = 0;

			type = 857L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			missionid = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<RewardMainMissionReq>>.Inst.Release(this);
		}

		public static RewardMainMissionReq Instance()
		{
			var e = Singleton<SimplePool<RewardMainMissionReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
