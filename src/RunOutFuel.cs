/*
 * Tells handlers registered for this type that the fuel has run out. It has no fields, so Init is
 * empty, and EXECUTE takes an instance from the pool and raises it.
 */
namespace RALNEZO
{
	/// <summary>
	/// Both fuel tanks are empty; raised once, on the frame they run dry.
	/// </summary>
	public class RunOutFuel : IEvent
	{
		public RunOutFuel()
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
			// Every handler runs inside this call, before the instance is handed back to the pool,
			// so no handler should hold on to it afterwards.
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<RunOutFuel>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static RunOutFuel Instance()
		{
			var e = Singleton<SimplePool<RunOutFuel>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(RunOutFuel), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(RunOutFuel), handler);
		}
	}
}
