namespace RALNEZO
{
	/// <summary>
	/// Request for the event stages on now, with message code 843. Its reply is ListEventStageRes.
	/// </summary>
	public class ListEventStageReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;

		public ListEventStageReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListEventStageReq>>.Inst.limit = 0;

			type = 843L;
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
			Singleton<SimplePool<ListEventStageReq>>.Inst.Release(this);
		}

		public static ListEventStageReq Instance()
		{
			var e = Singleton<SimplePool<ListEventStageReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
