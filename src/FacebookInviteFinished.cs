/*
 * Signals, with no data, that the invites were sent. EXECUTE takes a cleared pooled instance and
 * runs it. Execute hands it to EventManager.Notify and then releases it to the pool. Register and
 * Unregister key handlers by this type.
 */
namespace RALNEZO
{
	/// <summary>
	/// Raised after the invite requests for the chosen Facebook friends have been sent.
	/// </summary>
	public class FacebookInviteFinished : IEvent
	{
		public FacebookInviteFinished()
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
			Singleton<SimplePool<FacebookInviteFinished>>.Inst.Release(this);
		}

		/// <summary>
		/// This is a shortcut for Instance().Execute(); by the time it returns, the object is back
		/// in the pool.
		/// </summary>
		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static FacebookInviteFinished Instance()
		{
			var e = Singleton<SimplePool<FacebookInviteFinished>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(FacebookInviteFinished), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(FacebookInviteFinished), handler);
		}
	}
}
