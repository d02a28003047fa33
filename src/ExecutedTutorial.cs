/*
 * Carries a finished tutorial step's ID through EventManager. Instance takes a pooled object and
 * clears it, the caller sets ID, and Execute passes it to Notify, then clears it and releases it
 * to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// The tutorial step with this ID is done, so the next one can start.
	/// </summary>
	public class ExecutedTutorial : IEvent
	{
		public string ID;

		public ExecutedTutorial()
		{
		}

		public override void Init()
		{
			ID = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ExecutedTutorial>>.Inst.Release(this);
		}

		public static ExecutedTutorial Instance()
		{
			var e = Singleton<SimplePool<ExecutedTutorial>>.Inst.Create();
			// Init runs on every object taken, so a reused object never carries an earlier ID.
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ExecutedTutorial), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ExecutedTutorial), handler);
		}
	}
}
