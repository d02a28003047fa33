/*
 * A pooled event with no fields: EXECUTE gets an object through Instance and runs Execute, which
 * notifies the handlers registered for GameOver through the EventManager singleton.
 */
namespace RALNEZO
{
	/// <summary>
	/// The race is over (fuel run out or finish); in-game controllers stop.
	/// </summary>
	public class GameOver : IEvent
	{
		public GameOver()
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

			// Dispose and Release run only after Notify returns, so every handler sees the event
			// first; after Execute the caller must not keep or touch the object.
			Dispose();
			Singleton<SimplePool<GameOver>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static GameOver Instance()
		{
			var e = Singleton<SimplePool<GameOver>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(GameOver), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(GameOver), handler);
		}
	}
}
