/*
 * Pooled event that asks registered handlers to abort a tutorial step: the sender takes an
 * instance, fills the three strings and calls Execute, which notifies handlers and then clears the
 * fields and releases the object.
 */
namespace RALNEZO
{
	/// <summary>
	/// Aborts the running tutorial step. ID and type name the step, exceptionPos the place that
	/// gave up.
	/// </summary>
	public class TerminateTutorial : IEvent
	{
		public string ID;
		public string type;
		public string exceptionPos;

		public TerminateTutorial()
		{
		}

		public override void Init()
		{
			// Strings reset to empty rather than null, so a field the sender leaves unset reaches
			// handlers as an empty string.
			ID = string.Empty;
			type = string.Empty;
			exceptionPos = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<TerminateTutorial>>.Inst.Release(this);
		}

		public static TerminateTutorial Instance()
		{
			var e = Singleton<SimplePool<TerminateTutorial>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(TerminateTutorial), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(TerminateTutorial), handler);
		}
	}
}
