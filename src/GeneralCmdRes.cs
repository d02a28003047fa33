namespace RALNEZO
{
	/// <summary>
	/// Reply to GeneralCmdReq, with message code 502.
	/// </summary>
	public class GeneralCmdRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;

		public GeneralCmdRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<GeneralCmdRes>>.Inst.limit = 0;

			type = 502L;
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
			Singleton<SimplePool<GeneralCmdRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(GeneralCmdRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(GeneralCmdRes), handler);
		}
	}
}
