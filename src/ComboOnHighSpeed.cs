/*
 * Pooled event with no payload: EXECUTE takes an instance from the SimplePool and runs Execute,
 * which notifies the EventManager handlers and then resets the instance and returns it to the
 * pool. Register and Unregister subscribe handlers by this type.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player reached high speed (SpeedMeter).
	/// </summary>
	public class ComboOnHighSpeed : IEvent
	{
		public ComboOnHighSpeed()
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

			// Reset comes before Release, so a handler holding this object after Notify may later
			// see it reused.
			Dispose();
			Singleton<SimplePool<ComboOnHighSpeed>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static ComboOnHighSpeed Instance()
		{
			var e = Singleton<SimplePool<ComboOnHighSpeed>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ComboOnHighSpeed), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ComboOnHighSpeed), handler);
		}
	}
}
