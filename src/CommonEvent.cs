namespace RALNEZO
{
	/// <summary>
	/// A general request named by key (e.g. "CloseMB": the back key closes the newest message box).
	/// </summary>
	public class CommonEvent : IEvent
	{
		public string key;

		public CommonEvent()
		{
		}

		public override void Init()
		{
			key = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<CommonEvent>>.Inst.Release(this);
		}

		public static CommonEvent Instance()
		{
			var e = Singleton<SimplePool<CommonEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(CommonEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(CommonEvent), handler);
		}
	}
}
