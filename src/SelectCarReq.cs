namespace RALNEZO
{
	/// <summary>
	/// Makes the owned car gid the main car, with message code 173. Its reply is SelectCarRes.
	/// </summary>
	public class SelectCarReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long gid;

		public SelectCarReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<SelectCarReq>>.Inst.limit = 0;

			type = 173L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			gid = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<SelectCarReq>>.Inst.Release(this);
		}

		public static SelectCarReq Instance()
		{
			var e = Singleton<SimplePool<SelectCarReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
