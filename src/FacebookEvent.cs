namespace RALNEZO
{
	/// <summary>
	/// A Facebook command from a lobby button or the console (login, logout, feed, API query), and
	/// the login result that FacebookHelper reports back. apiQuery is used only by the API action.
	/// </summary>
	public class FacebookEvent : IEvent
	{
		public Define.FacebookAction action;
		public string apiQuery;

		public FacebookEvent()
		{
		}

		public override void Init()
		{
			action = Define.FacebookAction.None;
			apiQuery = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<FacebookEvent>>.Inst.Release(this);
		}

		public static FacebookEvent Instance()
		{
			var e = Singleton<SimplePool<FacebookEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(FacebookEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(FacebookEvent), handler);
		}
	}
}
