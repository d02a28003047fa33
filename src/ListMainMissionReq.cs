namespace RALNEZO
{
	/// <summary>
	/// Request for the main missions, with message code 851. Its reply is ListMainMissionRes.
	/// </summary>
	public class ListMainMissionReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;

		public ListMainMissionReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListMainMissionReq>>.Inst.limit = 0;

			type = 851L;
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
			Singleton<SimplePool<ListMainMissionReq>>.Inst.Release(this);
		}

		public static ListMainMissionReq Instance()
		{
			var e = Singleton<SimplePool<ListMainMissionReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
