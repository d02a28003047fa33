/*
 * Carries one lobby chat event to every handler registered for this type. Instance takes an object
 * from the pool and resets it, the caller sets action and chatText or textList, and Execute
 * notifies the handlers before resetting the fields and releasing the object to the pool.
 */
using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Lobby chat: entering the lobby, a new line (chatText) or the whole history (textList).
	/// </summary>
	public class LobbyChattingEvent : IEvent
	{
		public Define.ChatAction action;
		public string chatText;
		public List<string> textList;

		public LobbyChattingEvent()
		{
		}

		public override void Init()
		{
			action = Define.ChatAction.None;
			chatText = string.Empty;
			// A new list each time, not Clear, so a list a handler kept from an earlier event
			// stays intact when this object is reused.
			textList = new List<string>();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<LobbyChattingEvent>>.Inst.Release(this);
		}

		public static LobbyChattingEvent Instance()
		{
			var e = Singleton<SimplePool<LobbyChattingEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(LobbyChattingEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(LobbyChattingEvent), handler);
		}
	}
}
