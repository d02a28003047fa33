namespace RALNEZO
{
	/// <summary>
	/// Reply to the Fenvevia nickname registration, with message code 106.
	/// </summary>
	public class FenveviaRegisterNicknameRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public string nickname;

		public FenveviaRegisterNicknameRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<FenveviaRegisterNicknameRes>>.Inst.limit = 0;

			type = 106L;
			errorcode = 0L;
			context = 0L;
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
			Singleton<SimplePool<FenveviaRegisterNicknameRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(FenveviaRegisterNicknameRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(FenveviaRegisterNicknameRes), handler);
		}
	}
}
