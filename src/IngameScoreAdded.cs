/*
 * Carries race score as a pooled event: a caller gets a cleared instance from Instance, sets add
 * and triggerEvent, then calls Execute, which passes it to every handler registered through
 * Register.
 */
namespace RALNEZO
{
	/// <summary>
	/// Score earned during the race; triggerEvent is the event that earned it.
	/// </summary>
	public class IngameScoreAdded : IEvent
	{
		public int add;
		public IEvent triggerEvent;

		public IngameScoreAdded()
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

			// Clearing and pooling follow Notify, so handlers must read add and triggerEvent
			// during the call, not afterwards.
			Dispose();
			Singleton<SimplePool<IngameScoreAdded>>.Inst.Release(this);
		}

		public static IngameScoreAdded Instance()
		{
			var e = Singleton<SimplePool<IngameScoreAdded>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(IngameScoreAdded), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(IngameScoreAdded), handler);
		}
	}
}
