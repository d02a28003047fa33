/*
 * Announces, with no data, that the tutorial ended. EXECUTE draws an instance from the pool, and
 * Execute passes it to EventManager.Notify and returns it to the pool. Handlers join or leave by
 * this type through Register and Unregister.
 */
namespace RALNEZO
{
	/// <summary>
	/// The tutorial has ended; tutorial elements remove themselves and the mail list is refreshed.
	/// </summary>
	public class FinishTutorial : IEvent
	{
		public FinishTutorial()
		{
		}

		public override void Init()
		{
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// Dispose and Release follow Notify, so a handler that keeps this object holds one
			// that has gone back to the pool.
			Dispose();
			Singleton<SimplePool<FinishTutorial>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static FinishTutorial Instance()
		{
			var e = Singleton<SimplePool<FinishTutorial>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(FinishTutorial), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(FinishTutorial), handler);
		}
	}
}
