namespace RALNEZO
{
	/// <summary>
	/// Full-screen car and character viewer: opening, closing and touch input. rotDeltaH and
	/// rotDeltaV are drag amounts, zoomScale multiplies the shown size (1 leaves it unchanged).
	/// </summary>
	public class FullScreenEvent : IEvent
	{
		public Define.FullScreenAction action;
		public Content.Flyweight.Character characterFly;
		public float rotDeltaH;
		public float rotDeltaV;
		public float zoomScale;

		public FullScreenEvent()
		{
		}

		public override void Init()
		{
			action = Define.FullScreenAction.None;
			characterFly = null;
			rotDeltaH = 0f;
			rotDeltaV = 0f;
			zoomScale = 1f;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<FullScreenEvent>>.Inst.Release(this);
		}

		public static FullScreenEvent Instance()
		{
			var e = Singleton<SimplePool<FullScreenEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(FullScreenEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(FullScreenEvent), handler);
		}
	}
}
