namespace RALNEZO
{
	/// <summary>
	/// Links the Facebook account facebookid (empty unlinks it), with message code 705. Its reply
	/// is FacebookLoginRes.
	/// </summary>
	public class FacebookLoginReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string facebookid;

		public FacebookLoginReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<FacebookLoginReq>>.Inst.limit = 0;

			type = 705L;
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
			Singleton<SimplePool<FacebookLoginReq>>.Inst.Release(this);
		}

		public static FacebookLoginReq Instance()
		{
			var e = Singleton<SimplePool<FacebookLoginReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
