namespace RALNEZO
{
	/// <summary>
	/// Takes or changes the message gid, with message code 863. Its reply is ModifyMessageboxRes.
	/// </summary>
	public class ModifyMessageboxReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long gid;
		public long msgstate;

		public ModifyMessageboxReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ModifyMessageboxReq>>.Inst.limit = 0;

			type = 863L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			gid = 0L;
			msgstate = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ModifyMessageboxReq>>.Inst.Release(this);
		}

		public static ModifyMessageboxReq Instance()
		{
			var e = Singleton<SimplePool<ModifyMessageboxReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
