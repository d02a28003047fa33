namespace RALNEZO
{
	/// <summary>
	/// A lobby chat line, with message code 403. It is sent without waiting for a reply.
	/// </summary>
	public class ChatReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long chattype;
		public string chattext;
		public string nickname;

		public ChatReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ChatReq>>.Inst.limit = 0;

			type = 403L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			chattype = 0L;
			chattext = string.Empty;
			nickname = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ChatReq>>.Inst.Release(this);
		}

		public static ChatReq Instance()
		{
			var e = Singleton<SimplePool<ChatReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
