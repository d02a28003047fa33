namespace RALNEZO
{
	/// <summary>
	/// Request for the owned cars, with message code 171. Its reply is ListCarRes.
	/// </summary>
	public class ListCarReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;

		public ListCarReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListCarReq>>.Inst.limit = 0;

			type = 171L;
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
			Singleton<SimplePool<ListCarReq>>.Inst.Release(this);
		}

		public static ListCarReq Instance()
		{
			var e = Singleton<SimplePool<ListCarReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
