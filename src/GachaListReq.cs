namespace RALNEZO
{
	/// <summary>
	/// Request for the gacha seasons, with message code 831. Its reply is GachaListRes.
	/// </summary>
	public class GachaListReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;

		public GachaListReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<GachaListReq>>.Inst.limit = 0;

			type = 831L;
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
			Singleton<SimplePool<GachaListReq>>.Inst.Release(this);
		}

		public static GachaListReq Instance()
		{
			var e = Singleton<SimplePool<GachaListReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
