/*
 * Instance takes a reset event from a shared pool, the caller sets action, and Execute notifies
 * the registered handlers before clearing the event and returning it to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// A boss-panel button was pressed (BossButton); action says which.
	/// </summary>
	public class BossButtonEvent : IEvent
	{
		public Define.BossAction action;

		public BossButtonEvent()
		{
		}

		public override void Init()
		{
			action = Define.BossAction.None;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			// After this release the object belongs to the pool again, so the caller must not read
			// or send it after Execute.
			Singleton<SimplePool<BossButtonEvent>>.Inst.Release(this);
		}

		public static BossButtonEvent Instance()
		{
			var e = Singleton<SimplePool<BossButtonEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(BossButtonEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(BossButtonEvent), handler);
		}
	}
}
