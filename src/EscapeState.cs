/*
 * Pooled event with no data for a press of the back key; EXECUTE builds one and sends it in a
 * single call.
 */
namespace RALNEZO
{
	/// <summary>
	/// The back (escape) key was pressed.
	/// </summary>
	public class EscapeState : IEvent
	{
		public EscapeState()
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
			// Returns at once when nothing is registered for EscapeState; handlers are looked up
			// by the exact type, so those registered for another type do not see it.
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<EscapeState>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static EscapeState Instance()
		{
			var e = Singleton<SimplePool<EscapeState>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(EscapeState), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(EscapeState), handler);
		}
	}
}
