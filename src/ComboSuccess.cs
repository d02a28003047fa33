/*
 * Pooled event carrying cur and max. The caller gets an instance from Instance with both fields
 * zeroed and sets them. Execute then notifies the handlers, zeroes the fields again and returns
 * the instance to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// A drift extended the combo to cur (capped at max).
	/// </summary>
	public class ComboSuccess : IEvent
	{
		public int cur;
		public int max;

		public ComboSuccess()
		{
		}

		public override void Init()
		{
			cur = 0;
			max = 0;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// Fields are zeroed right after Notify, so handlers can read cur and max only during
			// their call.
			Dispose();
			Singleton<SimplePool<ComboSuccess>>.Inst.Release(this);
		}

		public static ComboSuccess Instance()
		{
			var e = Singleton<SimplePool<ComboSuccess>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ComboSuccess), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ComboSuccess), handler);
		}
	}
}
