namespace RALNEZO
{
	/// <summary>
	/// Reply to GetFacebookInviteRewardReq, with message code 712. The reward goes to the message box.
	/// </summary>
	public class GetFacebookInviteRewardRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;

		public GetFacebookInviteRewardRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<GetFacebookInviteRewardRes>>.Inst.limit = 0;

			type = 712L;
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
			Singleton<SimplePool<GetFacebookInviteRewardRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(GetFacebookInviteRewardRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(GetFacebookInviteRewardRes), handler);
		}
	}
}
