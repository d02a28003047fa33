/*
 * A pooled event with no fields: EXECUTE takes one from the pool via Instance and calls Execute,
 * which tells each handler registered under GameResultStarted through the EventManager singleton,
 * then releases the object.
 */
namespace RALNEZO
{
	/// <summary>
	/// The result screen has started.
	/// </summary>
	public class GameResultStarted : IEvent
	{
		public GameResultStarted()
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
			Singleton<SimplePool<GameResultStarted>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static GameResultStarted Instance()
		{
			var e = Singleton<SimplePool<GameResultStarted>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			// Handlers are kept per event type, so the same handler should later be passed to
			// Unregister to stop receiving it.
			Singleton<EventManager>.Inst.Register(typeof(GameResultStarted), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(GameResultStarted), handler);
		}
	}
}
