/*
 * An event with no fields; EXECUTE is a shorthand that takes one from the pool and sends it at
 * once.
 */
namespace RALNEZO
{
	/// <summary>
	/// A boost has ended.
	/// </summary>
	public class BoostEnd : IEvent
	{
		public BoostEnd()
		{
		}

		/// <summary>
		/// Empty because there are no fields to clear; Dispose still calls it, keeping the same
		/// reset path as the events that do have fields.
		/// </summary>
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
			Singleton<SimplePool<BoostEnd>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static BoostEnd Instance()
		{
			var e = Singleton<SimplePool<BoostEnd>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(BoostEnd), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(BoostEnd), handler);
		}
	}
}
