namespace RALNEZO
{
	/// <summary>
	/// Registers the nickname, and the nickname of the friend who recommended the game, with
	/// message code 115 (login range). Its reply is UcubeRegisterNicknameRes.
	/// </summary>
	public class UcubeRegisterNicknameReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public string nickname;
		public string recommender;

		public UcubeRegisterNicknameReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<UcubeRegisterNicknameReq>>.Inst.limit = 0;

			type = 115L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			nickname = string.Empty;
			recommender = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<UcubeRegisterNicknameReq>>.Inst.Release(this);
		}

		public static UcubeRegisterNicknameReq Instance()
		{
			var e = Singleton<SimplePool<UcubeRegisterNicknameReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
