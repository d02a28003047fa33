/*
 * Closing tutorial step: on GoToLobby it clears the debug scheduled-cell flag and track list,
 * gives back the account vehicle saved in TutorialProcess, and completes; Init hides the
 * background.
 */
using UnityEngine;
using Instance = RALNEZO.Content.Instance;

namespace RALNEZO.Tutorial.Actions
{
	public class InGameOver : TutorialActionBase
	{
		public InGameOver(Content.Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			tutorial = fly;
			panel = tutorialPanel;
			holder = rootHolder;
			uiArrow = arrow;
		}

		public override void OnEvent(IEvent iEvent)
		{
			if (iEvent is GoToLobby)
			{
				DestroyTutorialTrack();
				ReturnRentCar();
				Execute();
			}
		}
		public override void Exception() { }
		public override void Init() { TutorialManager.Inst.SetActiveBG(false); }

		private void DestroyTutorialTrack()
		{
			DevSetup.Inst.dev.debug.scheduledCell = false;
			DevSetup.Inst.dev.debug.trackList = null;
		}

		private void ReturnRentCar()
		{
			// Puts back the vehicle kept in TutorialProcess.AccountVehicle as the account's
			// vehicle.
			Instance.MyAccount.Inst.vehicle = Singleton<TutorialProcess>.Inst.AccountVehicle;
		}
	}
}
