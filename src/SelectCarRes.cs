namespace RALNEZO
{
	/// <summary>
	/// Reply to SelectCarReq, with message code 174: the selected car.
	/// </summary>
	public class SelectCarRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public long gid;
		public string id;
		public long level;

		public SelectCarRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<SelectCarRes>>.Inst.limit = 0;

			type = 174L;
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
			Singleton<SimplePool<SelectCarRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(SelectCarRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(SelectCarRes), handler);
		}
	}
}
