/*
 * Carries the cinematic camera's action to the handlers registered for this type; Execute notifies
 * them, then resets action to None and releases the instance to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// The cinematic camera plays, stops or has ended.
	/// </summary>
	public class CinematicCamActions : IEvent
	{
		public Define.CinematicAction action;

		public CinematicCamActions()
		{
		}

		public override void Init()
		{
			action = Define.CinematicAction.None;
		}

		/// <summary>
		/// Resetting goes through Init, so a released instance holds action None.
		/// </summary>
		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<CinematicCamActions>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(CinematicCamActions), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(CinematicCamActions), handler);
		}
	}
}
