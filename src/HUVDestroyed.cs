/*
 * A pooled event carrying the destroyed HUV's flyweight: the sender sets iFlyweight on the object
 * from Instance and calls Execute, which notifies handlers registered for HUVDestroyed, clears the
 * field and releases the object.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player destroyed a HUV; iFlyweight is its table row (HUV) for the rewards.
	/// </summary>
	public class HUVDestroyed : IEvent
	{
		public Content.IFlyweight iFlyweight;

		public HUVDestroyed()
		{
		}

		public override void Init()
		{
			// Cleared so a pooled object does not keep a reference to the last row.
			iFlyweight = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<HUVDestroyed>>.Inst.Release(this);
		}

		public static HUVDestroyed Instance()
		{
			var e = Singleton<SimplePool<HUVDestroyed>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(HUVDestroyed), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(HUVDestroyed), handler);
		}
	}
}
