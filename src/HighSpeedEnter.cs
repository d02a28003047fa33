/*
 * A pooled event with no fields: EXECUTE takes an object through Instance and calls Execute, which
 * notifies the handlers registered for HighSpeedEnter through the EventManager singleton.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player car reached high speed.
	/// </summary>
	public class HighSpeedEnter : IEvent
	{
		public HighSpeedEnter()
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

			// Reset and release happen only after every handler has been notified; the object must
			// not be used once Execute returns.
			Dispose();
			Singleton<SimplePool<HighSpeedEnter>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static HighSpeedEnter Instance()
		{
			var e = Singleton<SimplePool<HighSpeedEnter>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(HighSpeedEnter), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(HighSpeedEnter), handler);
		}
	}
}
