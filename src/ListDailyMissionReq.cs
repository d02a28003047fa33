namespace RALNEZO
{
	/// <summary>
	/// Request for the daily missions, with message code 853. Its reply is ListDailyMissionRes.
	/// </summary>
	public class ListDailyMissionReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;

		public ListDailyMissionReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListDailyMissionReq>>.Inst.limit = 0;

			type = 853L;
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
			Singleton<SimplePool<ListDailyMissionReq>>.Inst.Release(this);
		}

		public static ListDailyMissionReq Instance()
		{
			var e = Singleton<SimplePool<ListDailyMissionReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
