namespace RALNEZO
{
	/// <summary>
	/// Reply to RegisterReq, with message code 102. The network manager also reads userid from the
	/// message itself.
	/// </summary>
	public class RegisterRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public string userid;

		public RegisterRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<RegisterRes>>.Inst.limit = 0;

			type = 102L;
			errorcode = 0L;
			context = 0L;
			userid = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<RegisterRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(RegisterRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(RegisterRes), handler);
		}
	}
}
