/*
 * Instance takes a reset event from a shared pool, the caller sets action, and Execute notifies
 * the registered handlers, then clears the event and returns it to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// An achievement-panel button was pressed (AchieveButton); action says which tab or close.
	/// </summary>
	public class AchieveButtonEvent : IEvent
	{
		public Define.AchieveAction action;

		public AchieveButtonEvent()
		{
		}

		public override void Init()
		{
			action = Define.AchieveAction.None;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			// Released after the reset, so the object is back in the pool and the caller must not
			// read or send it once Execute returns.
			Singleton<SimplePool<AchieveButtonEvent>>.Inst.Release(this);
		}

		public static AchieveButtonEvent Instance()
		{
			var e = Singleton<SimplePool<AchieveButtonEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(AchieveButtonEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(AchieveButtonEvent), handler);
		}
	}
}
