namespace RALNEZO
{
	/// <summary>
	/// Shows a car (instance or flyweight) in the 3D view for the given ability page.
	/// action is the enum Define.GarageInfoEvent, a different type with the same name.
	/// </summary>
	public class GarageInfoEvent : IEvent
	{
		public Define.GarageInfoEvent action;
		public IContent content;
		public Define.AbilityPage page;

		public GarageInfoEvent()
		{
		}

		public override void Init()
		{
			action = Define.GarageInfoEvent.None;
			content = null;
			page = Define.AbilityPage.None;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<GarageInfoEvent>>.Inst.Release(this);
		}

		public static GarageInfoEvent Instance()
		{
			var e = Singleton<SimplePool<GarageInfoEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(GarageInfoEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(GarageInfoEvent), handler);
		}
	}
}
