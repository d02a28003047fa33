namespace RALNEZO
{
	/// <summary>
	/// Buys the shop product shopid, with message code 139; decorations name the car (cargid),
	/// its slot and an option value (a colour as RRRGGGBBB). Its reply is BuyShopItemRes.
	/// </summary>
	public class BuyShopItemReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string shopid;
		public long cargid;
		public long carslot;
		public long optionval;

		public BuyShopItemReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<BuyShopItemReq>>.Inst.limit = 0;

			type = 139L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			shopid = string.Empty;
			cargid = 0L;
			carslot = 0L;
			optionval = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<BuyShopItemReq>>.Inst.Release(this);
		}

		public static BuyShopItemReq Instance()
		{
			var e = Singleton<SimplePool<BuyShopItemReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
