namespace RALNEZO
{
	/// <summary>
	/// Reply to UcubeRegisterNicknameReq, with message code 116: the registered nickname.
	/// </summary>
	public class UcubeRegisterNicknameRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public string nickname;

		public UcubeRegisterNicknameRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<UcubeRegisterNicknameRes>>.Inst.limit = 0;

			type = 116L;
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
			Singleton<SimplePool<UcubeRegisterNicknameRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(UcubeRegisterNicknameRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(UcubeRegisterNicknameRes), handler);
		}
	}
}
