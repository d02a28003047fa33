/*
 * Reports a chatting-panel button with its action: Instance takes an event from the pool with
 * action reset to None, the sender sets action, and Execute notifies the handlers registered
 * through Register.
 */
namespace RALNEZO
{
	/// <summary>
	/// A chatting-panel button was pressed (ChattingButton); action says which.
	/// </summary>
	public class ChattingButtonEvent : IEvent
	{
		public Define.ChattingAction action;

		public ChattingButtonEvent()
		{
		}

		public override void Init()
		{
			action = Define.ChattingAction.None;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// Dispose sets action back to None before Release, so handlers must read action during
			// Notify.
			Dispose();
			Singleton<SimplePool<ChattingButtonEvent>>.Inst.Release(this);
		}

		public static ChattingButtonEvent Instance()
		{
			var e = Singleton<SimplePool<ChattingButtonEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ChattingButtonEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ChattingButtonEvent), handler);
		}
	}
}
