namespace RALNEZO
{
	/// <summary>
	/// Reply to BuyCharacterReq, with message code 166: the bought character.
	/// </summary>
	public class BuyCharacterRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public string id;
		public long level;
		public long exp;

		public BuyCharacterRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<BuyCharacterRes>>.Inst.limit = 0;

			type = 166L;
			errorcode = 0L;
			context = 0L;
			id = string.Empty;
			level = 0L;
			exp = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<BuyCharacterRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(BuyCharacterRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(BuyCharacterRes), handler);
		}
	}
}
