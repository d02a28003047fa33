/*
 * Pooled event with no data that tells registered handlers a drift began; EXECUTE takes an
 * instance and fires it in one call.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player started a drift. (The tutorial step of the same name is
	/// Tutorial.Actions.StartDrift.)
	/// </summary>
	public class StartDrift : IEvent
	{
		public StartDrift()
		{
		}

		/// <summary>
		/// Empty because the event carries no fields, so pooled instances need no clearing.
		/// </summary>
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

			Dispose();
			Singleton<SimplePool<StartDrift>>.Inst.Release(this);
		}

		/// <summary>
		/// With no fields to fill, senders can take an instance and execute it with nothing in
		/// between, so this one call is enough.
		/// </summary>
		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static StartDrift Instance()
		{
			var e = Singleton<SimplePool<StartDrift>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(StartDrift), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(StartDrift), handler);
		}
	}
}
