/*
 * A pooled event with no fields: EXECUTE gets an object via Instance and runs Execute, which tells
 * each handler registered under HighSpeedLeave through the EventManager singleton, then releases
 * the object.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player car dropped below high speed.
	/// </summary>
	public class HighSpeedLeave : IEvent
	{
		public HighSpeedLeave()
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
			Singleton<SimplePool<HighSpeedLeave>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			// Instance already calls Init, so the new object is reset before Execute hands it to
			// the handlers.
			var e = Instance();
			e.Execute();
		}

		public static HighSpeedLeave Instance()
		{
			var e = Singleton<SimplePool<HighSpeedLeave>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(HighSpeedLeave), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(HighSpeedLeave), handler);
		}
	}
}
