/*
 * Root of the friend screen. It spawns the friend sub-panels under panelHolder and opens or closes
 * itself on lobby and friend events. Opening resets the starting tab and fires a FriendList
 * FriendEvent so the list panel comes forward. A ClosePanel FriendEvent closes the screen and is
 * passed on to the lobby as a ClosePanel LobbyButtonEvent. Through the two delegates, the list and
 * request panels are rebuilt on every show and torn down on every close.
 */
using UnityEngine;

namespace RALNEZO
{
	public class FriendUIManager : DCPanel, EventManager.IHandler
	{
	    public GameObject panelHolder;
	    public GameObject buttonHolder;

        UIToggle mainToggle;

        System.Action onInitialise;
        System.Action onDestroy;

		protected override void _Awake ()
		{
			Evaluation.ASSERT(this.panelHolder);
			Evaluation.ASSERT(this.buttonHolder);

			LoadSubPanels();
	        LobbyButtonEvent.Register(this);
	        FriendEvent.Register(this);
	    }

	    void LoadSubPanels()
	    {
	        GameObject go = Create("Prefab/UI/01Lobby/06Friend/MyFriendsPanel.prefab", "FriendListPanel", this.panelHolder);
	        FriendListPanel script = go.GetComponent<FriendListPanel>();
	        Evaluation.ASSERT(script);
	        // Only these two panels are wired to show and close. The other three sub-panels get no
	        // call from these delegates.
	        this.onInitialise += script.Initialise;
            this.onDestroy += script.DestroyWidget;
            
	        go = Create("Prefab/UI/01Lobby/06Friend/RequestFriendPanel.prefab", "RequestFriendPanel", this.panelHolder);
	        RequestFriendPanel temp = go.GetComponent<RequestFriendPanel>();
	        Evaluation.ASSERT(temp);
	        this.onInitialise += temp.Initalize;
            this.onDestroy += temp.DestroyWidget;
            
            go = Create("Prefab/UI/01Lobby/06Friend/AddplayerPanel.prefab", "AddPlayerPanel", this.panelHolder);
            go = Create("Prefab/UI/01Lobby/06Friend/RecommenderPanel.prefab", "RecommenderPanel", this.panelHolder);
            go = Create("Prefab/UI/01Lobby/06Friend/InviteRewardPanel.prefab", "InvitePanel", this.panelHolder);
	        
	        UIToggle[] toggles = buttonHolder.GetComponentsInChildren<UIToggle>();
	        Evaluation.ASSERT(toggles);
	        // If more than one toggle starts active, the last one found becomes mainToggle.
	        foreach (UIToggle toggle in toggles) {
	            if (toggle.startsActive) {
	                this.mainToggle = toggle;
	            }
	        }
	    }
	    
		protected override void _OnDestroy()
		{
	        LobbyButtonEvent.Unregister(this);
	        FriendEvent.Unregister(this);
		}

		#region IHandler implementation
		public void OnEvent (IEvent iEvent)
		{
			System.Type evtType = iEvent.GetType ();
			if (typeof(LobbyButtonEvent) == evtType) {
				LobbyButtonEvent evt = iEvent as LobbyButtonEvent;
				this.OpenPanel(evt);
				return;
			}

			if (typeof(FriendEvent) == evtType) { // 복귀심볼
				FriendEvent evt = iEvent as FriendEvent;
				if (evt.action == Define.FriendAction.ClosePanel) {
					SubPanel.top = null;
					PanelClose ();
					// The screen is destroyed only when the AsyncLoadPanels debug flag is set.
					// Otherwise it stays loaded but closed.
					if (BinaryProperty.debugVars.ContainsKey("AsyncLoadPanels")) {
						UnityEngine.Object.Destroy(this.gameObject);
                    }

					LobbyButtonEvent lobbyEvt = LobbyButtonEvent.Instance ();
					lobbyEvt.action = Define.LobbyAction.ClosePanel;
					lobbyEvt.Execute ();
				}
			} else {
				// Only LobbyButtonEvent and FriendEvent are expected here, as those are the two
				// types registered.
				Evaluation.ASSERT (false);
			}
		}
		#endregion

		void OpenPanel (LobbyButtonEvent evt) 
		{
			switch (evt.action) {
			case Define.LobbyAction.FriendOpen:
				SubPanel.top = null;
				PanelShow ();
                
				if (null != this.mainToggle) {
					this.mainToggle.value = true;
				}

				FriendEvent friendEvt = FriendEvent.Instance ();
				friendEvt.action = Define.FriendAction.FriendList;
				friendEvt.Execute ();
				break;
			case Define.LobbyAction.ChattingOpen:
			// The chatting, message and option screens leave this panel as it is. Any other lobby
			// action closes it.
			case Define.LobbyAction.MessageOpen:
			case Define.LobbyAction.OptionOpen:
				break;
			default:
				PanelClose();
				if (BinaryProperty.debugVars.ContainsKey("AsyncLoadPanels")) {
					UnityEngine.Object.Destroy(this.gameObject);
                }
				break;
			}
		}
		
		protected override void _Show()
		{
            // Nodes that a friend-list reply built while the screen was closed go first, so no row is doubled.
            if (null != this.onDestroy) {
                onDestroy();
            }
            if (null != this.onInitialise) {
                onInitialise();
            }
		}
		
		protected override void _Close()
		{
            // Clears both panels' rows so the next show builds them from current data.
            if (null != this.onDestroy) {
                onDestroy();
            }
		}
	}
}
