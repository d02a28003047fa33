/*
 * Pooled event with no data, raised through EXECUTE by DriftPath.OnPlayerEnterZone after it
 * records the zone as entered, so DriftPath.GetNextPosition already answers for that zone when
 * handlers run.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player entered a drift zone.
	/// </summary>
	public class EnterDriftZone : IEvent
	{
		public EnterDriftZone()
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

			Dispose();
			Singleton<SimplePool<EnterDriftZone>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static EnterDriftZone Instance()
		{
			var e = Singleton<SimplePool<EnterDriftZone>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(EnterDriftZone), handler);
		}

		/// <summary>
		/// Removing a handler that was never registered does nothing.
		/// </summary>
		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(EnterDriftZone), handler);
		}
	}
}
