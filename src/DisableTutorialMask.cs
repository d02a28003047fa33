/*
 * Pooled event naming the tutorial element whose mask goes: the caller fills ID on an event from
 * Instance, and Execute passes it to the handlers registered for this type, in the order they
 * registered.
 */
namespace RALNEZO
{
	/// <summary>
	/// The tutorial element or dialog with this ID clears its mask.
	/// </summary>
	public class DisableTutorialMask : IEvent
	{
		public string ID;

		public DisableTutorialMask()
		{
		}

		public override void Init()
		{
			ID = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// ID is back to the empty string from here on, so no handler should hold on to the
			// event.
			Dispose();
			Singleton<SimplePool<DisableTutorialMask>>.Inst.Release(this);
		}

		public static DisableTutorialMask Instance()
		{
			var e = Singleton<SimplePool<DisableTutorialMask>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(DisableTutorialMask), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(DisableTutorialMask), handler);
		}
	}
}
