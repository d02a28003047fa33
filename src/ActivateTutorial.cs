namespace RALNEZO
{
	/// <summary>
	/// A tutorial step has started. ID and type are the step's (type "Talk", "Button", ...); the
	/// tutorial elements with that ID show themselves.
	/// </summary>
	public class ActivateTutorial : IEvent
	{
		public string ID;
		public string type;

		public ActivateTutorial()
		{
		}

		public override void Init()
		{
			ID = string.Empty;
			type = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ActivateTutorial>>.Inst.Release(this);
		}

		public static ActivateTutorial Instance()
		{
			var e = Singleton<SimplePool<ActivateTutorial>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ActivateTutorial), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ActivateTutorial), handler);
		}
	}
}
