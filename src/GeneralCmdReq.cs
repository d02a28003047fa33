namespace RALNEZO
{
	/// <summary>
	/// A console command for the server such as "/addcash 100", with message code 501.
	/// </summary>
	public class GeneralCmdReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string cmd;

		public GeneralCmdReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<GeneralCmdReq>>.Inst.limit = 0;

			type = 501L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			cmd = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<GeneralCmdReq>>.Inst.Release(this);
		}

		public static GeneralCmdReq Instance()
		{
			var e = Singleton<SimplePool<GeneralCmdReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
