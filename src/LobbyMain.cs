/*
 * Registers itself as DCPanel.lobbyMain and handles escape, scene-load and content-change events
 * for the lobby. Scene loads and character or vehicle changes are forwarded as UpdateAbilityBar
 * events for the lobby character and vehicle pages. Escape presses close message boxes first, then
 * locked viewers, then the newest open panel, and ask to quit when nothing is open. When the panel
 * becomes visible, it sets up the vehicle view, the ability bar and the 3D render texture.
 */
namespace RALNEZO
{
    using System;
	using UnityEngine;
	using static RALNEZO.Define;

	public class LobbyMain : DCPanel, EventManager.IHandler
	{
		public UITexture garageRenTex;

		protected override void _Awake()
		{
			DCPanel.lobbyMain = this;
			SceneLoadCompleted.Register(this);
			EscapeState.Register(this);
			ContentChanged.Register(this);
		}

		protected override void _OnDestroy()
		{
			SceneLoadCompleted.Unregister(this);
			EscapeState.Unregister(this);
			ContentChanged.Unregister(this);
		}



		/// <summary>
		/// Clears the garage render texture while any panel, current or floating, is open;
		/// OnPanelVisible hands the texture to Update3DView again.
		/// </summary>
		public void Update()
		{
			if (null == DCPanel.currentPanel &&
				0 == DCPanel.floatingLink.Count)
				return;

			if (null == garageRenTex || null == garageRenTex.mainTexture)
				return;

			garageRenTex.mainTexture = null;
		}

		public void OnEvent(IEvent iEvent)
		{
			if (typeof(EscapeState) == iEvent.GetType())
			{
				EscapePanel();
			}
			else if (typeof(SceneLoadCompleted) == iEvent.GetType())
			{
				UpdateAbilityBar evt = UpdateAbilityBar.Instance();
				evt.page = Define.AbilityPage.LobbyMainCharacter;
				evt.contents = Contents.Character;
				// Sends one bar update for the character and one for the vehicle, so both bars
				// show account data once loading ends.
				evt.iContent = RALNEZO.Content.Instance.MyAccount.Inst.character;
				evt.Execute();

				UpdateAbilityBar evt2 = UpdateAbilityBar.Instance();
				evt2.page = Define.AbilityPage.LobbyMainVehicle;
				evt2.contents = Contents.Vehicle;
				evt2.iContent = RALNEZO.Content.Instance.MyAccount.Inst.vehicle;
				evt2.Execute();
			}
			else if (typeof(ContentChanged) == iEvent.GetType())
			{
				ContentChanged evt = iEvent as ContentChanged;
				if (evt.contents == Define.Contents.Character || evt.contents == Define.Contents.MainCharacter)
				{
					UpdateAbilityBar ev = UpdateAbilityBar.Instance();
					ev.page = Define.AbilityPage.LobbyMainCharacter;
					ev.contents = Contents.Character;
					ev.iContent = evt.iContent;
					ev.Execute();
				}
				else if (evt.contents == Contents.Vehicle)
				{
					UpdateAbilityBar ev = UpdateAbilityBar.Instance();
					ev.page = Define.AbilityPage.LobbyMainVehicle;
					// Vehicle changes are sent with Contents.MainVehicle, while the scene-load and
					// OnPanelVisible sends use Contents.Vehicle.
					ev.contents = Contents.MainVehicle;
					ev.iContent = evt.iContent;
					ev.Execute();
				}
			}
		}



		private void EscapePanel()
		{
			// Escape is ignored while the tutorial runs.
			if (TutorialManager.Inst.IsEnable)
				return;

			// An open message box takes priority and is closed through a CommonEvent keyed
			// "CloseMB".
			if (0 != MessageBox.Count)
			{
				CommonEvent evt = CommonEvent.Instance();
				evt.key = "CloseMB";
				evt.Execute();
				return;
			}

			if (null == DCPanel.currentPanel &&
				0 == DCPanel.floatingLink.Count)
			{
				// If any viewer is locked, all three are force-closed and the press ends there.
				if (DCPopup.IsLocked() || UserInfoViewer.IsLocked() || FullScreenViewer.IsLocked())
				{
					DCPopup.ForceClose();
					UserInfoViewer.ForceClose();
					FullScreenViewer.ForceClose();
					return;
				}

                // With nothing open, asks whether to quit; confirming calls Utility.Quit and
                // cancelling does nothing.
                var msg = RALNEZO.Content.Flyweight.Localize.POOL.Create("are_you_sure_you_want_to_quit");
                MessageBox.Open(
                    "DC_Mobile",
                    msg.ToString(),
                    "Quit", "Cancel",
                    new Action(Utility.Quit),
                    new Action(() => { }),
                    MessageBox.Type.Message);
            }
			else
			{
				if (DCPopup.IsLocked() || UserInfoViewer.IsLocked() || FullScreenViewer.IsLocked())
				{
					DCPopup.ForceClose();
					UserInfoViewer.ForceClose();
					FullScreenViewer.ForceClose();
					return;
				}

				Dev.Log.Warning("Escape process F");
				// Floating panels close before the current panel, newest first, one per press.
				if (0 != DCPanel.floatingLink.Count)
				{
					DCPanel dcp = DCPanel.floatingLink.Last.Value;
					dcp.PanelClose();
				}
				else
				{
					DCPanel.currentPanel.PanelClose();
				}
			}
		}
        /// <summary>
        /// Sends, in order, a CreateVehicle request for the account vehicle, its ability bar and a
        /// continuous (once false) 3D view into garageRenTex, then tries the attendance check.
        /// </summary>
        public override void OnPanelVisible()
        {
            GarageInfoEvent evt = GarageInfoEvent.Instance();
            evt.page = Define.AbilityPage.LobbyMainVehicle;
            evt.action = Define.GarageInfoEvent.CreateVehicle;
            evt.content = RALNEZO.Content.Instance.MyAccount.Inst.vehicle;
            evt.Execute();

			UpdateAbilityBar evtAB = UpdateAbilityBar.Instance();
			evtAB.page = Define.AbilityPage.LobbyMainVehicle;
			evtAB.contents = Contents.Vehicle;
			evtAB.iContent = RALNEZO.Content.Instance.MyAccount.Inst.vehicle;
			evtAB.Execute();

			
			Update3DView evt3D = Update3DView.Instance();
			evt3D.uiTexture = garageRenTex;
			evt3D.once = false;
			evt3D.page = Define.AbilityPage.LobbyMainVehicle;
			evt3D.Execute();

			#region 임시 : 출석 체크
			AttendUIManager.TryOpen();
			#endregion
		}
    }
}
