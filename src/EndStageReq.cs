namespace RALNEZO
{
	/// <summary>
	/// The record of a finished race on stage id, with message code 207. Its reply is EndStageRes.
	/// </summary>
	public class EndStageReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string id;
		public Result result = new Result();

		public EndStageReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<EndStageReq>>.Inst.limit = 0;

			type = 207L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			id = string.Empty;
			if (result != null)
			{
				result.Init();
			}
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<EndStageReq>>.Inst.Release(this);
		}

		public static EndStageReq Instance()
		{
			var e = Singleton<SimplePool<EndStageReq>>.Inst.Create();
			e.Init();
			return e;
		}

		/// <summary>
		/// The race record; questsuccess is 1 when the quest was met.
		/// </summary>
		public class Result
		{
			public long point;
			public long distance;
			public long huvtrycnt;
			public long huvkillcnt;
			public long crashcnt;
			public long driftcntperfect;
			public long driftcntgood;
			public long driftcntbad;
			public long mito;
			public long questsuccess;
			public long maxcombo;

			public Result()
			{
			}

			public void Init()
			{
				point = 0L;
				distance = 0L;
				huvtrycnt = 0L;
				huvkillcnt = 0L;
				crashcnt = 0L;
				driftcntperfect = 0L;
				driftcntgood = 0L;
				driftcntbad = 0L;
				mito = 0L;
				questsuccess = 0L;
				maxcombo = 0L;
			}
		}
	}
}
