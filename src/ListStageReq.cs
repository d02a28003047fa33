namespace RALNEZO
{
	/// <summary>
	/// Request for the normal stage states, with message code 841. Its reply is ListStageRes.
	/// </summary>
	public class ListStageReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;

		public ListStageReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListStageReq>>.Inst.limit = 0;

			type = 841L;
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
			Singleton<SimplePool<ListStageReq>>.Inst.Release(this);
		}

		public static ListStageReq Instance()
		{
			var e = Singleton<SimplePool<ListStageReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
