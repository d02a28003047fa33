/*
 * Carries one mail-screen button action to the handlers registered for this type. Instance takes a
 * pooled object with action reset to None, and Execute notifies the handlers before resetting it
 * and releasing it to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// A button on the mail (message box) screen.
	/// </summary>
	public class MailButtonEvent : IEvent
	{
		public Define.MessageAction action;

		public MailButtonEvent()
		{
		}

		public override void Init()
		{
			action = Define.MessageAction.None;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// The reset comes after Notify so that handlers still see the action.
			Dispose();
			Singleton<SimplePool<MailButtonEvent>>.Inst.Release(this);
		}

		public static MailButtonEvent Instance()
		{
			var e = Singleton<SimplePool<MailButtonEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(MailButtonEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(MailButtonEvent), handler);
		}
	}
}
