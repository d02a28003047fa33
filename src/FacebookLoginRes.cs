namespace RALNEZO
{
	/// <summary>
	/// Reply to FacebookLoginReq, with message code 706. No receiver reads it; it is needed so the
	/// reply can be dispatched.
	/// </summary>
	public class FacebookLoginRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;

		public FacebookLoginRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<FacebookLoginRes>>.Inst.limit = 0;

			type = 706L;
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
			Singleton<SimplePool<FacebookLoginRes>>.Inst.Release(this);
		}
	}
}
