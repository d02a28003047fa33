/*
 * A pooled event with no fields: EXECUTE gets an object through Instance and runs Execute, which
 * passes it to the handlers registered for GoToLobby through the EventManager singleton.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player leaves the race for the lobby.
	/// </summary>
	public class GoToLobby : IEvent
	{
		public GoToLobby()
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
			// Handlers run before the reset and release below, so the object is valid only inside
			// their callbacks.
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<GoToLobby>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static GoToLobby Instance()
		{
			var e = Singleton<SimplePool<GoToLobby>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(GoToLobby), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(GoToLobby), handler);
		}
	}
}
