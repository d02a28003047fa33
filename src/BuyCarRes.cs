namespace RALNEZO
{
	/// <summary>
	/// Reply to BuyCarReq, with message code 176: the bought car.
	/// </summary>
	public class BuyCarRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public long gid;
		public string id;
		public long level;

		public BuyCarRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<BuyCarRes>>.Inst.limit = 0;

			type = 176L;
			errorcode = 0L;
			context = 0L;
			gid = 0L;
			id = string.Empty;
			level = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<BuyCarRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(BuyCarRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(BuyCarRes), handler);
		}
	}
}
