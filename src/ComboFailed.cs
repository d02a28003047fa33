/*
 * Signals that the combo broke, with no data: EXECUTE takes an instance from the pool, notifies
 * the handlers registered for this type and releases it again.
 */
namespace RALNEZO
{
	/// <summary>
	/// The drift combo broke (ComboController.Reset).
	/// </summary>
	public class ComboFailed : IEvent
	{
		public ComboFailed()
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
			Singleton<SimplePool<ComboFailed>>.Inst.Release(this);
		}

		/// <summary>
		/// Does the whole take, notify and release cycle in one call, with no instance left for the
		/// caller.
		/// </summary>
		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static ComboFailed Instance()
		{
			var e = Singleton<SimplePool<ComboFailed>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ComboFailed), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ComboFailed), handler);
		}
	}
}
