namespace RALNEZO
{
	/// <summary>
	/// Sells stack pieces of the owned item gid, with message code 825. Its reply is ResellItemRes.
	/// </summary>
	public class ResellItemReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long gid;
		public long stack;

		public ResellItemReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ResellItemReq>>.Inst.limit = 0;

			type = 825L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			gid = 0L;
			stack = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ResellItemReq>>.Inst.Release(this);
		}

		public static ResellItemReq Instance()
		{
			var e = Singleton<SimplePool<ResellItemReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
