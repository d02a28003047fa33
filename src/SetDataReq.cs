namespace RALNEZO
{
	/// <summary>
	/// Stores datavalue on the server under datatag, with message code 883. Its reply is SetDataRes.
	/// </summary>
	public class SetDataReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string datatag;
		public string datavalue;

		public SetDataReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<SetDataReq>>.Inst.limit = 0;

			type = 883L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			datatag = string.Empty;
			datavalue = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<SetDataReq>>.Inst.Release(this);
		}

		public static SetDataReq Instance()
		{
			var e = Singleton<SimplePool<SetDataReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
