namespace RALNEZO
{
	/// <summary>
	/// Sends a message of msgtype (0 is a mito gift) to the friend FriendUserNo, with message code
	/// 865. Its reply is SendMessageboxRes.
	/// </summary>
	public class SendMessageboxReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long FriendUserNo;
		public long msgtype;

		public SendMessageboxReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<SendMessageboxReq>>.Inst.limit = 0;

			type = 865L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			FriendUserNo = 0L;
			msgtype = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<SendMessageboxReq>>.Inst.Release(this);
		}

		public static SendMessageboxReq Instance()
		{
			var e = Singleton<SimplePool<SendMessageboxReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
