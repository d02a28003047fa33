/*
 * A pooled event with no fields: EXECUTE takes an object from the pool through Instance and calls
 * Execute, which notifies every handler registered for HUVApproaching and then releases the
 * object.
 */
namespace RALNEZO
{
	/// <summary>
	/// A HUV is about to appear.
	/// </summary>
	public class HUVApproaching : IEvent
	{
		public HUVApproaching()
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
			Singleton<SimplePool<HUVApproaching>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			// Instance has already run Init, so the object comes out reset before Execute.
			var e = Instance();
			e.Execute();
		}

		public static HUVApproaching Instance()
		{
			var e = Singleton<SimplePool<HUVApproaching>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(HUVApproaching), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(HUVApproaching), handler);
		}
	}
}
