namespace RALNEZO
{
	/// <summary>
	/// Buys the car id, with message code 175; first is 1 for the first free car. Its reply is
	/// BuyCarRes.
	/// </summary>
	public class BuyCarReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string id;
		public long first;

		public BuyCarReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<BuyCarReq>>.Inst.limit = 0;

			type = 175L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			id = string.Empty;
			first = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<BuyCarReq>>.Inst.Release(this);
		}

		public static BuyCarReq Instance()
		{
			var e = Singleton<SimplePool<BuyCarReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
