namespace RALNEZO
{
	/// <summary>
	/// Records an invite sent to facebookid, with message code 707. Its reply is FacebookInviteRes.
	/// </summary>
	public class FacebookInviteReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string facebookid;

		public FacebookInviteReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<FacebookInviteReq>>.Inst.limit = 0;

			type = 707L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			facebookid = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<FacebookInviteReq>>.Inst.Release(this);
		}

		public static FacebookInviteReq Instance()
		{
			var e = Singleton<SimplePool<FacebookInviteReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
