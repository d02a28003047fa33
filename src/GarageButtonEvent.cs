namespace RALNEZO
{
	/// <summary>
	/// Garage buttons and selections. iConent is the car or part concerned, extraData an extra
	/// number some actions use (a negative value marks a synthesis base car, for example).
	/// </summary>
	public class GarageButtonEvent : IEvent
	{
		public Define.GarageAction action;
		public int extraData;
		public IContent iConent;

		public GarageButtonEvent()
		{
		}

		public override void Init()
		{
			action = Define.GarageAction.None;
			extraData = 0;
			iConent = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<GarageButtonEvent>>.Inst.Release(this);
		}

		public static GarageButtonEvent Instance()
		{
			var e = Singleton<SimplePool<GarageButtonEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(GarageButtonEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(GarageButtonEvent), handler);
		}
	}
}
