namespace RALNEZO
{
	/// <summary>
	/// Reply to LoginReq, with message code 112. The network manager reads sessionid and UserNo
	/// from the message itself.
	/// </summary>
	public class LoginRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public long sessionid;
		public long UserNo;
		public string nickname;

		public LoginRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<LoginRes>>.Inst.limit = 0;

			type = 112L;
			errorcode = 0L;
			context = 0L;
			sessionid = 0L;
			UserNo = 0L;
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
			Singleton<SimplePool<LoginRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(LoginRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(LoginRes), handler);
		}
	}
}
