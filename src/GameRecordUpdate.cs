/*
 * Instance takes an object from SimplePool and clears it. Execute passes it to EventManager's
 * Notify, then clears triggerEvent and returns it to the pool, so a reference kept past Notify
 * sees a null triggerEvent.
 */
namespace RALNEZO
{
	/// <summary>
	/// GameRecord changed; triggerEvent is the in-game event that changed it.
	/// </summary>
	public class GameRecordUpdate : IEvent
	{
		public IEvent triggerEvent;

		public GameRecordUpdate()
		{
		}

		public override void Init()
		{
			triggerEvent = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<GameRecordUpdate>>.Inst.Release(this);
		}

		public static GameRecordUpdate Instance()
		{
			var e = Singleton<SimplePool<GameRecordUpdate>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
