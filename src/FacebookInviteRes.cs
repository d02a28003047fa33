namespace RALNEZO
{
	/// <summary>
	/// Reply to FacebookInviteReq, with message code 708. No receiver reads it; it is needed so the
	/// reply can be dispatched.
	/// </summary>
	public class FacebookInviteRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;

		public FacebookInviteRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<FacebookInviteRes>>.Inst.limit = 0;

			type = 708L;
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
			Singleton<SimplePool<FacebookInviteRes>>.Inst.Release(this);
		}
	}
}
