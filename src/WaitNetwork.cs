namespace RALNEZO
{
	/// <summary>
	/// The network queue became busy (waiting) or empty again; the loading screens show or hide
	/// their network indicator.
	/// </summary>
	public class WaitNetwork : IEvent
	{
		public bool waiting;

		public WaitNetwork()
		{
		}

		public override void Init()
		{
			waiting = false;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<WaitNetwork>>.Inst.Release(this);
		}

		public static WaitNetwork Instance()
		{
			var e = Singleton<SimplePool<WaitNetwork>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(WaitNetwork), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(WaitNetwork), handler);
		}
	}
}
