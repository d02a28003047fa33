/*
 * A pooled event for a HUV entering a cell: the sender sets cell and stock on the object from
 * Instance, then calls Execute, which notifies handlers registered for HUVPassCell and releases
 * the object.
 */
namespace RALNEZO
{
	/// <summary>
	/// A HUV entered a track cell.
	/// </summary>
	public class HUVPassCell : IEvent
	{
		public Cell cell;
		public CarStock stock;

		public HUVPassCell()
		{
		}

		public override void Init()
		{
			// Both references are cleared so a pooled object holds no cell or stock between uses.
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

			Dispose();
			Singleton<SimplePool<HUVPassCell>>.Inst.Release(this);
		}

		public static HUVPassCell Instance()
		{
			var e = Singleton<SimplePool<HUVPassCell>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(HUVPassCell), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(HUVPassCell), handler);
		}
	}
}
