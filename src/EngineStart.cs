/*
 * Pooled event with no data announcing that the engine started; Execute notifies the handlers
 * registered for this exact type and then releases the instance.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player's engine has started; fuel burns from then on.
	/// </summary>
	public class EngineStart : IEvent
	{
		public EngineStart()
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
			Singleton<SimplePool<EngineStart>>.Inst.Release(this);
		}

		/// <summary>
		/// Registering the same handler twice keeps one entry, so it is notified once.
		/// </summary>
		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(EngineStart), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(EngineStart), handler);
		}
	}
}
