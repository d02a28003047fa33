namespace RALNEZO
{
	/// <summary>
	/// Request for the Facebook invite count, with message code 709. Its reply is
	/// FacebookInviteCountRes.
	/// </summary>
	public class FacebookInviteCountReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;

		public FacebookInviteCountReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<FacebookInviteCountReq>>.Inst.limit = 0;

			type = 709L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<FacebookInviteCountReq>>.Inst.Release(this);
		}

		public static FacebookInviteCountReq Instance()
		{
			var e = Singleton<SimplePool<FacebookInviteCountReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
