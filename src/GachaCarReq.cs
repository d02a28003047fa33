namespace RALNEZO
{
	/// <summary>
	/// A gacha draw in a season, with message code 177: gachatype 0 is mito, 1 cash, 10 a ten-draw.
	/// Its reply is GachaCarRes.
	/// </summary>
	public class GachaCarReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long gachatype;
		public long season_id;

		public GachaCarReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<GachaCarReq>>.Inst.limit = 0;

			type = 177L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			gachatype = 0L;
			season_id = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<GachaCarReq>>.Inst.Release(this);
		}

		public static GachaCarReq Instance()
		{
			var e = Singleton<SimplePool<GachaCarReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
