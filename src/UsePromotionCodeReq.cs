namespace RALNEZO
{
	/// <summary>
	/// Redeems promotioncode, with message code 873. Its reply is UsePromotionCodeRes.
	/// </summary>
	public class UsePromotionCodeReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string promotioncode;

		public UsePromotionCodeReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<UsePromotionCodeReq>>.Inst.limit = 0;

			type = 873L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			promotioncode = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<UsePromotionCodeReq>>.Inst.Release(this);
		}

		public static UsePromotionCodeReq Instance()
		{
			var e = Singleton<SimplePool<UsePromotionCodeReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
