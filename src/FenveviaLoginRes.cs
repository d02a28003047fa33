namespace RALNEZO
{
	/// <summary>
	/// Reply to FenveviaLoginReq, with message code 104. An empty nickname means the nickname
	/// still has to be registered.
	/// </summary>
	public class FenveviaLoginRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public string userid;
		public string nickname;
		public string ucbgameaccount;

		public FenveviaLoginRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<FenveviaLoginRes>>.Inst.limit = 0;

			type = 104L;
			errorcode = 0L;
			context = 0L;
			userid = string.Empty;
			nickname = string.Empty;
			ucbgameaccount = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<FenveviaLoginRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(FenveviaLoginRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(FenveviaLoginRes), handler);
		}
	}
}
