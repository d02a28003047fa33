/*
 * Root shop panel that creates the six shop sub-panels under panelHolder and routes lobby and shop
 * events between them. A ShopOpen lobby action shows the shop and raises a ShopButtonEvent that
 * picks the tab. A ClosePanel shop action closes the shop and tells the lobby. Any other lobby
 * action, apart from the chat, message and option opens, also closes it. When the AsyncLoadPanels
 * debug key is present, closing destroys this object as well.
 */
using UnityEngine;

namespace RALNEZO
{
	public class ShopUIManager : DCPanel, EventManager.IHandler
	{
		public GameObject panelHolder;

		protected override void _Awake()
		{
            Evaluation.ASSERT(panelHolder);
            Create("Prefab/UI/NEW/02Shop/02Shop1GachaPanel_N.prefab", "GatchaPanel", panelHolder);
            Create("Prefab/UI/NEW/02Shop/02Shop2VehiclePanel_N.prefab", "VehiclesPanel", panelHolder);
            Create("Prefab/UI/NEW/02Shop/02Shop3CharactPanel_N.prefab", "CharacterPanel", panelHolder);
            Create("Prefab/UI/NEW/02Shop/02Shop4DecoPanel_N.prefab", "DecorationPanel", panelHolder);
            Create("Prefab/UI/NEW/02Shop/02Shop5ItemsPanel_N.prefab", "ItemsPanel", panelHolder);

            Create("Prefab/UI/NEW/02Shop/02Shop6CashPanel_N.prefab", "CashPanel", panelHolder);

			// Both registrations are undone in _OnDestroy.
			LobbyButtonEvent.Register(this);
			ShopButtonEvent.Register(this);
		}

		protected override void _OnDestroy()
		{
			LobbyButtonEvent.Unregister(this);
			ShopButtonEvent.Unregister(this);
		}

		#region EventManager.IHandler member
		public void OnEvent(IEvent iEvent)
		{
			var evtType = iEvent.GetType();
			if (typeof(LobbyButtonEvent) == evtType)
			{
				LobbyButtonEvent evt = iEvent as LobbyButtonEvent;
				OpenPanel(evt);
			}
			else if (typeof(ShopButtonEvent) == evtType)
			{
				ShopButtonEvent go = iEvent as ShopButtonEvent;

				// Closes this panel first and then raises the lobby ClosePanel event, so the lobby
				// reacts after the shop is hidden.
				if (go.action == Define.ShopAction.ClosePanel)
				{
					PanelClose();

					LobbyButtonEvent pcpEvent = LobbyButtonEvent.Instance();
					pcpEvent.action = Define.LobbyAction.ClosePanel;
					pcpEvent.Execute();

					// With this debug key present, the shop is destroyed rather than kept hidden.
					if (BinaryProperty.debugVars.ContainsKey("AsyncLoadPanels"))
					{
						Destroy(gameObject);
					}
				}
			}
			else
			{
				// Only lobby and shop button events are expected here.
				Evaluation.ASSERT(false);
			}
		}

		void OpenPanel(LobbyButtonEvent evt)
		{
			switch (evt.action)
			{
				case Define.LobbyAction.ShopOpen:
					PanelShow();

					// An extraData of 0 opens the gacha tab; any other value is cast straight to a
					// ShopAction, so it must hold a valid ShopAction value.
					var shopAction = Define.ShopAction.OpenGatha;
					if (0 != evt.extraData)
					{
						shopAction = (Define.ShopAction)evt.extraData;
					}
					ShopButtonEvent shopEvent = ShopButtonEvent.Instance();
					shopEvent.action = shopAction;
					shopEvent.Execute();
					break;

				case Define.LobbyAction.ChattingOpen:
				case Define.LobbyAction.MessageOpen:
				// These overlays open over the shop, so it stays as it is.
				case Define.LobbyAction.OptionOpen:
					break;

				default:
					PanelClose();

					if (BinaryProperty.debugVars.ContainsKey("AsyncLoadPanels"))
					{
						Destroy(gameObject);
					}
					break;
			}
		}
		#endregion
	}
}
