namespace RALNEZO
{
	/// <summary>
	/// Buys the character id, with message code 165; first is 1 for the first free character. Its
	/// reply is BuyCharacterRes.
	/// </summary>
	public class BuyCharacterReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string id;
		public long first;

		public BuyCharacterReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<BuyCharacterReq>>.Inst.limit = 0;

			type = 165L;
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
			Singleton<SimplePool<BuyCharacterReq>>.Inst.Release(this);
		}

		public static BuyCharacterReq Instance()
		{
			var e = Singleton<SimplePool<BuyCharacterReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
