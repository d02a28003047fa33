/*
 * Carries no data: EXECUTE takes an instance from the shared pool, Notify hands it to the handlers
 * registered for this type, and then it is reset and released back to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player called the race buddy in (UICallFriend).
	/// </summary>
	public class CallRaceBuddy : IEvent
	{
		public CallRaceBuddy()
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
			Singleton<SimplePool<CallRaceBuddy>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			// Execute also releases the instance, so e must not be used after this call.
			e.Execute();
		}

		public static CallRaceBuddy Instance()
		{
			var e = Singleton<SimplePool<CallRaceBuddy>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(CallRaceBuddy), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(CallRaceBuddy), handler);
		}
	}
}
