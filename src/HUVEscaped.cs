/*
 * A pooled event with no fields: EXECUTE gets an object via Instance and runs Execute, which
 * notifies handlers registered for HUVEscaped through the EventManager singleton and then releases
 * the object.
 */
namespace RALNEZO
{
	/// <summary>
	/// A HUV got away.
	/// </summary>
	public class HUVEscaped : IEvent
	{
		public HUVEscaped()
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
			Singleton<SimplePool<HUVEscaped>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static HUVEscaped Instance()
		{
			var e = Singleton<SimplePool<HUVEscaped>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			// Registration is keyed by type; pair it with Unregister using the same handler.
			Singleton<EventManager>.Inst.Register(typeof(HUVEscaped), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(HUVEscaped), handler);
		}
	}
}
