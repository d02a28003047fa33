/*
 * First step of the equip-parts tutorial. Exception checks whether the equipped vehicle already
 * has a part fitted. If so it shows a dialog and sets the shared ignore.EquipParts flag that the
 * later steps read; a missing vehicle or empty item bag ends the tutorial, and otherwise the step
 * is activated.
 */
using UnityEngine;
using Instance = RALNEZO.Content.Instance;

namespace RALNEZO.Tutorial.Actions
{
	public class EquipParts1 : TutorialActionBase
	{
		public EquipParts1(Content.Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			tutorial = fly;
			panel = tutorialPanel;
			holder = rootHolder;
			uiArrow = arrow;
		}

		public override void OnEvent(IEvent iEvent) 
		{
		}

		/// <summary>
		/// True as soon as any item's carGID equals the equipped vehicle's GID; false when items
		/// exist but none belong to that vehicle.
		/// </summary>
		private bool Check()
		{
			if (null == Instance.MyAccount.Inst.vehicle || 0 == Instance.Bag.Item.Inst.Count)
			{
				isCritical = true;
				return true;
			}

			long car_gid = Instance.MyAccount.Inst.vehicle.stock.GID;

			Instance.Bag.Item parts = Instance.Bag.Item.Inst;
			foreach (Instance.Item part in parts)
			{
				if (car_gid == part.stock.carGID)
					return true;
			}
				
			return false;
		}

		public override void Exception()
		{
			if (Check())
			{
				if (!isCritical)
				{
					string text = "You equiped Parts. Start next step...";
					NPCDialog.Inst.Open(tutorial.ID, string.Empty, text, panel.depth, holder);      // can't start tutorial.
					// Later equip-parts steps see this flag and complete at once.
					Singleton<TutorialProcess>.Inst.ignore.EquipParts = true;
				}
				else
				{
					TerminateTutorial terminateAction = TerminateTutorial.Instance();
					terminateAction.ID = (tutorial == null) ? string.Empty : tutorial.ID;
					terminateAction.type = (tutorial == null) ? string.Empty : tutorial.type;
					terminateAction.exceptionPos = "EquipParts1";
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
