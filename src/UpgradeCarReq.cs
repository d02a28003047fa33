namespace RALNEZO
{
	/// <summary>
	/// Synthesis: upgrades the car targetgid by using up the car materialgid, with message code 823.
	/// Its reply is UpgradeCarRes.
	/// </summary>
	public class UpgradeCarReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long targetgid;
		public long materialgid;

		public UpgradeCarReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<UpgradeCarReq>>.Inst.limit = 0;

			type = 823L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			targetgid = 0L;
			materialgid = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<UpgradeCarReq>>.Inst.Release(this);
		}

		public static UpgradeCarReq Instance()
		{
			var e = Singleton<SimplePool<UpgradeCarReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
