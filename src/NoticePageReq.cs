namespace RALNEZO
{
	/// <summary>
	/// Request for the notices, with message code 871. Its reply is NoticePageRes.
	/// </summary>
	public class NoticePageReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;

		public NoticePageReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<NoticePageReq>>.Inst.limit = 0;

			type = 871L;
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
			Singleton<SimplePool<NoticePageReq>>.Inst.Release(this);
		}

		public static NoticePageReq Instance()
		{
			var e = Singleton<SimplePool<NoticePageReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
