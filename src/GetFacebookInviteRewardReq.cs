namespace RALNEZO
{
	/// <summary>
	/// Claims the invite reward tier id_cnt, with message code 711. Its reply is
	/// GetFacebookInviteRewardRes.
	/// </summary>
	public class GetFacebookInviteRewardReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long id_cnt;

		public GetFacebookInviteRewardReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<GetFacebookInviteRewardReq>>.Inst.limit = 0;

			type = 711L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			id_cnt = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<GetFacebookInviteRewardReq>>.Inst.Release(this);
		}

		public static GetFacebookInviteRewardReq Instance()
		{
			var e = Singleton<SimplePool<GetFacebookInviteRewardReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
