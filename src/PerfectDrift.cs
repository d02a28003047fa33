/*
 * Tells handlers registered for this type that a perfect drift happened. The event carries no
 * data, so EXECUTE takes a pooled instance and raises it in one call.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player finished a drift inside the perfect zone.
	/// </summary>
	public class PerfectDrift : IEvent
	{
		public PerfectDrift()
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

			// The reset comes before Release, so the instance goes back to the pool already
			// cleared.
			Dispose();
			Singleton<SimplePool<PerfectDrift>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static PerfectDrift Instance()
		{
			var e = Singleton<SimplePool<PerfectDrift>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(PerfectDrift), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(PerfectDrift), handler);
		}
	}
}
