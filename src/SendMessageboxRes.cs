namespace RALNEZO
{
	/// <summary>
	/// Reply to SendMessageboxReq, with message code 866. Its trigger is the request.
	/// </summary>
	public class SendMessageboxRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;

		public SendMessageboxRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<SendMessageboxRes>>.Inst.limit = 0;

			type = 866L;
			errorcode = 0L;
			context = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<SendMessageboxRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(SendMessageboxRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(SendMessageboxRes), handler);
		}
	}
}
