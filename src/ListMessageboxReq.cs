namespace RALNEZO
{
	/// <summary>
	/// Request for the message box, with message code 861. Its reply is ListMessageboxRes.
	/// </summary>
	public class ListMessageboxReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;

		public ListMessageboxReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListMessageboxReq>>.Inst.limit = 0;

			type = 861L;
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
			Singleton<SimplePool<ListMessageboxReq>>.Inst.Release(this);
		}

		public static ListMessageboxReq Instance()
		{
			var e = Singleton<SimplePool<ListMessageboxReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
