namespace RALNEZO
{
	/// <summary>
	/// Reply to UcubeLoginReq, with message code 114. The network manager reads sessionid, UserNo
	/// and userid from the message itself; an empty nickname means it still has to be registered.
	/// </summary>
	public class UcubeLoginRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public long sessionid;
		public long UserNo;
		public string userid;
		public string nickname;

		public UcubeLoginRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<UcubeLoginRes>>.Inst.limit = 0;

			type = 114L;
			errorcode = 0L;
			context = 0L;
			sessionid = 0L;
			UserNo = 0L;
			userid = string.Empty;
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
			Singleton<SimplePool<UcubeLoginRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(UcubeLoginRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(UcubeLoginRes), handler);
		}
	}
}
