/*
 * A pooled event for a gear shift: the sender fills from and to on the object Instance returns,
 * then calls Execute, which notifies handlers registered for GearChanged and releases the object.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player car shifted gear.
	/// </summary>
	public class GearChanged : IEvent
	{
		public int from;
		public int to;

		public GearChanged()
		{
		}

		public override void Init()
		{
			from = 0;
			to = 0;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// Dispose sets from and to back to 0 after Notify, so handlers must read them during
			// the call.
			Dispose();
			Singleton<SimplePool<GearChanged>>.Inst.Release(this);
		}

		public static GearChanged Instance()
		{
			var e = Singleton<SimplePool<GearChanged>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(GearChanged), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(GearChanged), handler);
		}
	}
}
