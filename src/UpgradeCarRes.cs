namespace RALNEZO
{
	/// <summary>
	/// Reply to UpgradeCarReq, with message code 824. success is 1 when the car gid went up to
	/// level, 0 when it failed; the material car is used up and price paid either way.
	/// </summary>
	public class UpgradeCarRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public long gid;
		public long level;
		public long materialgid;
		public long price;
		public long success;

		public UpgradeCarRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<UpgradeCarRes>>.Inst.limit = 0;

			type = 824L;
			errorcode = 0L;
			context = 0L;
			gid = 0L;
			level = 0L;
			materialgid = 0L;
			price = 0L;
			success = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<UpgradeCarRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(UpgradeCarRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(UpgradeCarRes), handler);
		}
	}
}
