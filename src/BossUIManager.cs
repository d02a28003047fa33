/*
 * Shows or hides the boss panel in response to lobby and boss button events. A lobby BossOpen
 * shows it, chatting, message and option opens leave it as it is, and any other lobby action
 * closes it. A boss ClosePanel closes it and then broadcasts a lobby ClosePanel, so other lobby
 * listeners react as to any panel close.
 */
namespace RALNEZO
{
    using System;
	using static RALNEZO.Define;

	public class BossUIManager : DCPanel, EventManager.IHandler
	{
		protected override void _Awake()
		{
			LobbyButtonEvent.Register(this);
			BossButtonEvent.Register(this);
		}
		protected override void _OnDestroy()
		{
			LobbyButtonEvent.Unregister(this);
			BossButtonEvent.Unregister(this);
		}

		public void OnEvent(IEvent iEvent)
		{
			System.Type eventType = iEvent.GetType();
            if (typeof(LobbyButtonEvent) == eventType)
			{
				LobbyButtonEvent evt = iEvent as LobbyButtonEvent;
				OpenPanel(evt);
			}
			else if (typeof(BossButtonEvent) == eventType)
			{
				BossButtonEvent evt = iEvent as BossButtonEvent;
				if (BossAction.ClosePanel == evt.action)
				{
					PanelClose();
					
					LobbyButtonEvent ev = LobbyButtonEvent.Instance();
					ev.action = LobbyAction.ClosePanel;
					ev.Execute();
				}
			}
			else
			{
				// Event types are compared exactly, so any other type reaching this handler,
				// subclasses included, trips the assertion.
				Evaluation.ASSERT(false);
			}
		}

		private void OpenPanel(LobbyButtonEvent evt)
		{
			switch (evt.action)
			{
			case LobbyAction.BossOpen:
				PanelShow();
				break;
			case LobbyAction.ChattingOpen:
			case LobbyAction.MessageOpen:
			case LobbyAction.OptionOpen:
				break;
			default:
				PanelClose();
				break;
			}
		}
	}
}
