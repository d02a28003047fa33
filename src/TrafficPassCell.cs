/*
 * Pooled event reporting to registered handlers which track cell a traffic car has entered, along
 * with that car's stock.
 */
namespace RALNEZO
{
	/// <summary>
	/// A traffic car entered a track cell. A null cell means it left the track.
	/// </summary>
	public class TrafficPassCell : IEvent
	{
		public Cell cell;
		public CarStock stock;

		public TrafficPassCell()
		{
		}

		public override void Init()
		{
			cell = null;
			stock = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// Both references are cleared before the object returns to the pool, so the pooled
			// instance keeps no cell or car alive.
			Dispose();
			Singleton<SimplePool<TrafficPassCell>>.Inst.Release(this);
		}

		public static TrafficPassCell Instance()
		{
			var e = Singleton<SimplePool<TrafficPassCell>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(TrafficPassCell), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(TrafficPassCell), handler);
		}
	}
}
