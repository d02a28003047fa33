/*
 * An event with no fields: EXECUTE takes one from the pool and runs Execute at once, which
 * notifies the handlers added with Register and then returns the instance to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player car left a drift zone.
	/// </summary>
	public class LeaveDriftZone : IEvent
	{
		public LeaveDriftZone()
		{
		}

		/// <summary>
		/// Nothing to reset here, yet Dispose still calls Init so release follows the same path as
		/// the events that carry data.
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
			Singleton<SimplePool<LeaveDriftZone>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static LeaveDriftZone Instance()
		{
			var e = Singleton<SimplePool<LeaveDriftZone>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(LeaveDriftZone), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(LeaveDriftZone), handler);
		}
	}
}
