namespace RALNEZO
{
	/// <summary>
	/// The player passed a drift check point. isNewConer is set when it starts a new corner.
	/// </summary>
	public class PlayerPassDriftCP : IEvent
	{
		public bool isNewConer;

		public PlayerPassDriftCP()
		{
		}

		public override void Init()
		{
			isNewConer = false;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<PlayerPassDriftCP>>.Inst.Release(this);
		}

		public static PlayerPassDriftCP Instance()
		{
			var e = Singleton<SimplePool<PlayerPassDriftCP>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(PlayerPassDriftCP), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(PlayerPassDriftCP), handler);
		}
	}
}
