/*
 * Prepares the first tutorial race. Init schedules a fixed twelve-piece debug track, sets
 * ignore.DontIngameOver, which UsebleBoosterEnd clears, and activates the step. Exception first
 * saves the player's own vehicle in TutorialProcess.AccountVehicle. It then swaps in a vehicle
 * built from the tutorial's contentsID. No event completes the step here.
 */
using RALNEZO.Content.Flyweight;
using Flyweight = RALNEZO.Content.Flyweight;
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
	public class StartFirtsStage : TutorialActionBase 
	{
        public StartFirtsStage(Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
        {
            this.tutorial = fly;
            this.panel = tutorialPanel;
            this.holder = rootHolder;
            this.uiArrow = arrow;
        }

        public override void OnEvent(IEvent iEvent)
        {
        }

        public override void Exception()
        {
            // Without a current vehicle nothing is saved or replaced.
            if (null == Content.Instance.MyAccount.Inst.vehicle)
            {
                return;
            }

            Singleton<TutorialProcess>.Inst.AccountVehicle = Content.Instance.MyAccount.Inst.vehicle;
            
            //차량을 강제로 줌
            Content.Instance.Vehicle.Stock vehicleStock;
            vehicleStock = new Content.Instance.Vehicle.Stock();
            vehicleStock.ID = tutorial.contentsID;
            // The substituted vehicle always gets GID 1.
            vehicleStock.GID = 1;
            vehicleStock.flyweight = Content.Flyweight.Vehicle.POOL.Get(vehicleStock.ID);

            Content.Flyweight.VehicleUpgrade upgrade = null;
            Content.Flyweight.VehicleUpgrade.POOL.Get(vehicleStock.ID, out upgrade);
            // Clamped to 1..MaxLevel of the vehicle's upgrade data: vehicleLevel 0 gives 1, and 50
            // with a MaxLevel of 30 gives 30.
            vehicleStock.level = Mathf.Clamp(GameStartingInfo.vehicleLevel, 1, upgrade.MaxLevel);

            Content.Instance.Vehicle vehicle = new Content.Instance.Vehicle(ref vehicleStock);
            Content.Instance.MyAccount.Inst.vehicle = vehicle;
        }

        public override void Init()
        {
            BuildTrack();
            Singleton<TutorialProcess>.Inst.ignore.DontIngameOver = true;
            ActivateTutorial at = ActivateTutorial.Instance();
            at.ID = this.tutorial.ID;
            at.type = this.tutorial.type;
            at.Execute();
        }

        private void BuildTrack()
        {
            DevSetup.Inst.dev.debug.scheduledCell = true;

            // Five Line pieces then ShortRight, repeated with ShortLeft at the end: twelve pieces
            // in all.
            DevSetup.Inst.dev.debug.trackList = new Define.Track[]
                {
                    Define.Track.Line,
			        Define.Track.Line,
			        Define.Track.Line,

			        Define.Track.Line,
			        Define.Track.Line,
			        Define.Track.ShortRight,

			        Define.Track.Line,
			        Define.Track.Line,
			        Define.Track.Line,

			        Define.Track.Line,
			        Define.Track.Line,
			        Define.Track.ShortLeft
                };
        }
    }
}
