namespace RALNEZO
{
	/// <summary>
	/// Request for the owned characters, with message code 161. Its reply is ListCharacterRes.
	/// </summary>
	public class ListCharacterReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;

		public ListCharacterReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListCharacterReq>>.Inst.limit = 0;

			type = 161L;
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
			Singleton<SimplePool<ListCharacterReq>>.Inst.Release(this);
		}

		public static ListCharacterReq Instance()
		{
			var e = Singleton<SimplePool<ListCharacterReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
