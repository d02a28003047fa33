/*
 * A data-free signal: Execute notifies the handlers registered through Register, then resets and
 * releases the instance to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// The combo reached fever through dangerous driving.
	/// </summary>
	public class ComboOnDangerousDrive : IEvent
	{
		public ComboOnDangerousDrive()
		{
		}

		public override void Init()
		{
		}

		public override void Dispose()
		{
			Init();
		}

		/// <summary>
		/// A handler must not keep this instance, since Execute releases it to the pool right after
		/// Notify.
		/// </summary>
		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ComboOnDangerousDrive>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ComboOnDangerousDrive), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ComboOnDangerousDrive), handler);
		}
	}
}
