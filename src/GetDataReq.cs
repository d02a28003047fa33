namespace RALNEZO
{
	/// <summary>
	/// Reads the value stored on the server under datatag, with message code 881. Its reply is
	/// GetDataRes.
	/// </summary>
	public class GetDataReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string datatag;

		public GetDataReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<GetDataReq>>.Inst.limit = 0;

			type = 881L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			datatag = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<GetDataReq>>.Inst.Release(this);
		}

		public static GetDataReq Instance()
		{
			var e = Singleton<SimplePool<GetDataReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
