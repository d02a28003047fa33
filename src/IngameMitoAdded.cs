/*
 * Carries mito earned in the race as a pooled event: Instance takes one from its pool and clears
 * it, the caller fills add and triggerEvent, and Execute notifies the handlers registered for this
 * type.
 */
namespace RALNEZO
{
	/// <summary>
	/// Mito earned during the race; triggerEvent is the event that earned it.
	/// </summary>
	public class IngameMitoAdded : IEvent
	{
		public int add;
		public IEvent triggerEvent;

		public IngameMitoAdded()
		{
		}

		public override void Init()
		{
			add = 0;
			triggerEvent = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// The event is reset and released right after Notify, so a handler that keeps a
			// reference to it later finds it emptied.
			Dispose();
			Singleton<SimplePool<IngameMitoAdded>>.Inst.Release(this);
		}

		public static IngameMitoAdded Instance()
		{
			var e = Singleton<SimplePool<IngameMitoAdded>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(IngameMitoAdded), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(IngameMitoAdded), handler);
		}
	}
}
