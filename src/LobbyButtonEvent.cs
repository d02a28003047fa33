namespace RALNEZO
{
	/// <summary>
	/// Lobby buttons: opening, updating and closing lobby panels. extraData is an action-specific
	/// number (the shop tab, for example), panelDepth the depth the opened panel takes.
	/// </summary>
	public class LobbyButtonEvent : IEvent
	{
		public Define.LobbyAction action;
		public int extraData;
		public int panelDepth;

		public LobbyButtonEvent()
		{
		}

		public override void Init()
		{
			action = Define.LobbyAction.None;
			extraData = 0;
			panelDepth = 0;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<LobbyButtonEvent>>.Inst.Release(this);
		}

		public static LobbyButtonEvent Instance()
		{
			var e = Singleton<SimplePool<LobbyButtonEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(LobbyButtonEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(LobbyButtonEvent), handler);
		}
	}
}
