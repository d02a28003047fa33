namespace RALNEZO
{
	/// <summary>
	/// Reply to SetDataReq, with message code 884. No receiver reads it; it is needed so the reply
	/// can be dispatched.
	/// </summary>
	public class SetDataRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;

		public SetDataRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<SetDataRes>>.Inst.limit = 0;

			type = 884L;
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
			Singleton<SimplePool<SetDataRes>>.Inst.Release(this);
		}
	}
}
