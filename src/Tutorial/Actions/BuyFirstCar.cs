/*
 * Tutorial step that asks the player to buy a first vehicle. Exception runs Check. A critical
 * result ends the tutorial, an owned vehicle shows a dialog and skips the purchase, and an empty
 * garage activates the step. OnEvent ends the step when a vehicle-list change caused by a purchase
 * response arrives, and records the bought GID first.
 */
using UnityEngine;
using Instance = RALNEZO.Content.Instance;

namespace RALNEZO.Tutorial.Actions
{
	/// <summary>
	/// 보유한 차량이 없으면, 정해진 차량을 구입, 보유한 차량중 장착중인 차량을 유지, 보유한 차량이 없으면 첫번째 차량 장착
	/// </summary>
	public class BuyFirstCar : TutorialActionBase
	{
		public BuyFirstCar(Content.Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			tutorial = fly;
			panel = tutorialPanel;
			holder = rootHolder;
			uiArrow = arrow;
		}

		/// <summary>
		/// True means the purchase step is not needed; isCritical marks the case where the tutorial
		/// data is missing. When vehicles are owned, the GID it records comes from the equipped
		/// vehicle, or else from the first vehicle in the bag.
		/// </summary>
		private bool Check()
		{
			Evaluation.ASSERT(panel);
			Evaluation.ASSERT(holder);
			Evaluation.ASSERT(uiArrow);

			if (isNullOrEmpty())
			{
				isCritical = true;
				return true;
			}

			if (0 == Instance.Bag.Vehicle.Inst.Count)
				return false;

			string gid = string.Empty;

			if (null == Instance.MyAccount.Inst.vehicle)
			{
				Instance.Bag.Vehicle vehicles = Instance.Bag.Vehicle.Inst;
				foreach (Instance.Vehicle vehicle in vehicles)
				{
					Instance.Vehicle.Stock stock = vehicle.stock;
					gid = stock.GID.ToString();
					break;
				}
			}
			else
			{
				Instance.Vehicle.Stock stock = Instance.MyAccount.Inst.vehicle.stock;
				gid = stock.GID.ToString();
			}

			Singleton<TutorialProcess>.Inst.Add(tutorial.ID, gid, true);

			return true;
		}

		public override void OnEvent(IEvent iEvent)
		{
			if (iEvent is ContentChanged)
			{
				ContentChanged contentChanged = iEvent as ContentChanged;
				if (contentChanged.contents != Define.Contents.VehicleList)
					return;

				// Only a list change caused by a purchase completes the step; other vehicle-list
				// changes are ignored.
				if (contentChanged.triggerPacket is BuyCarRes)	// End condition.
				{
					BuyCarRes res = contentChanged.triggerPacket as BuyCarRes;
					Singleton<TutorialProcess>.Inst.Add(tutorial.ID, res.gid.ToString(), true);

					Execute();
				}
			}
		}

		public override void Exception()
		{
			if (Check())
			{
				if (!isCritical)
				{
					// Reached when the player already owns a vehicle; Check has already recorded
					// its GID.
					string text = "You has a Vehicle. Start next step...";
					NPCDialog.Inst.Open(tutorial.ID, string.Empty, text, panel.depth, holder);  	// can't start tutorial.
				}
				else
				{
					TerminateTutorial terminateAction = TerminateTutorial.Instance();
					terminateAction.ID = (tutorial == null) ? string.Empty : tutorial.ID;
					terminateAction.exceptionPos = "BuyFirstCar";
					terminateAction.Execute();
				}
			}
			else
			{
				ActivateTutorial activeAction = ActivateTutorial.Instance();
				activeAction.ID = tutorial.ID;
				activeAction.type = tutorial.type;
				activeAction.Execute();
			}
		}
	}
}
