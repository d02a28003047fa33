namespace RALNEZO
{
	/// <summary>
	/// The race is over; abort is true when the player quit it from the pause menu.
	/// </summary>
	public class EndGame : IEvent
	{
		public bool abort;

		public EndGame()
		{
		}

		public override void Init()
		{
			abort = false;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<EndGame>>.Inst.Release(this);
		}

		public static EndGame Instance()
		{
			var e = Singleton<SimplePool<EndGame>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(EndGame), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(EndGame), handler);
		}
	}
}
