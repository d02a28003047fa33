namespace RALNEZO
{
	/// <summary>
	/// Spends friend points on a random gift, with message code 141. Its reply is
	/// BuyFriendPointItemRes.
	/// </summary>
	public class BuyFriendPointItemReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;

		public BuyFriendPointItemReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<BuyFriendPointItemReq>>.Inst.limit = 0;

			type = 141L;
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
			Singleton<SimplePool<BuyFriendPointItemReq>>.Inst.Release(this);
		}

		public static BuyFriendPointItemReq Instance()
		{
			var e = Singleton<SimplePool<BuyFriendPointItemReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
