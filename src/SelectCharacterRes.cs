namespace RALNEZO
{
	/// <summary>
	/// Reply to the character selection, with message code 164: the selected character and its
	/// level and total exp.
	/// </summary>
	public class SelectCharacterRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public string id;
		public long level;
		public long exp;

		public SelectCharacterRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<SelectCharacterRes>>.Inst.limit = 0;

			type = 164L;
			errorcode = 0L;
			context = 0L;
			id = string.Empty;
			level = 0L;
			exp = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<SelectCharacterRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(SelectCharacterRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(SelectCharacterRes), handler);
		}
	}
}
