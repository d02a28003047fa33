namespace RALNEZO
{
	/// <summary>
	/// Sells the owned car gid, with message code 821. Its reply is ResellCarRes.
	/// </summary>
	public class ResellCarReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long gid;

		public ResellCarReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ResellCarReq>>.Inst.limit = 0;

			type = 821L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			gid = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ResellCarReq>>.Inst.Release(this);
		}

		public static ResellCarReq Instance()
		{
			var e = Singleton<SimplePool<ResellCarReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
