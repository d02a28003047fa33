namespace RALNEZO
{
	/// <summary>
	/// Makes the owned character id the main character, with message code 163. Its reply is
	/// SelectCharacterRes.
	/// </summary>
	public class SelectCharacterReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string id;

		public SelectCharacterReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<SelectCharacterReq>>.Inst.limit = 0;

			type = 163L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			id = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<SelectCharacterReq>>.Inst.Release(this);
		}

		public static SelectCharacterReq Instance()
		{
			var e = Singleton<SimplePool<SelectCharacterReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
