/*
 * Pooled event that reports a change of the daily attendance board: Instance hands back a reset
 * one from the pool, the caller sets action, and Execute passes it to the handlers registered for
 * this exact type.
 */
namespace RALNEZO
{
	/// <summary>
	/// The daily attendance board changed state (Close: it was closed).
	/// </summary>
	public class DailyAttendState : IEvent
	{
		public Define.DailyAttendAction action;

		public DailyAttendState()
		{
		}

		public override void Init()
		{
			action = Define.DailyAttendAction.None;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// Resets action to None before the pool gets the event back, so handlers must read it
			// during OnEvent and not keep the event.
			Dispose();
			Singleton<SimplePool<DailyAttendState>>.Inst.Release(this);
		}

		public static DailyAttendState Instance()
		{
			var e = Singleton<SimplePool<DailyAttendState>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(DailyAttendState), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(DailyAttendState), handler);
		}
	}
}
