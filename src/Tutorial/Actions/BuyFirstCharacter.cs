/*
 * Tutorial step that asks the player to buy a first character. Exception uses Check: missing
 * tutorial data ends the tutorial, an owned character shows a dialog and skips ahead, and no
 * characters activates the step. A character-list change caused by a purchase response records the
 * bought ID and completes the step.
 */
using UnityEngine;
using Instance = RALNEZO.Content.Instance;

namespace RALNEZO.Tutorial.Actions
{
	public class BuyFirstCharacter : TutorialActionBase
	{
		public BuyFirstCharacter(Content.Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			tutorial = fly;
			panel = tutorialPanel;
			holder = rootHolder;
			uiArrow = arrow;
		}

		/// <summary>
		/// Returns false only when the bag has no characters. Otherwise it records the ID of the
		/// equipped character, or of the first one in the bag, under this tutorial's ID.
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

			if (0 == Instance.Bag.Character.Inst.Count)
				return false;

			string id = string.Empty;

			if (null == Instance.MyAccount.Inst.character)
			{
				Instance.Bag.Character chars = Instance.Bag.Character.Inst;
				foreach (Instance.Character character in chars)
				{
					Instance.Character.Stock stock = character.stock;
					id = stock.ID;
					break;
				}
			}
			else
			{
				id = Instance.MyAccount.Inst.character.stock.ID;
			}

			Singleton<TutorialProcess>.Inst.Add(tutorial.ID, id, true);

			return true;
		}

		public override void OnEvent(IEvent iEvent)
		{
			if (iEvent is ContentChanged)
			{
				ContentChanged contentChanged = iEvent as ContentChanged;
				if (contentChanged.contents != Define.Contents.CharacterList)
					return;

				// Changes from anything other than a purchase response leave the step waiting.
				if (contentChanged.triggerPacket is BuyCharacterRes)		// End condition.
				{
					BuyCharacterRes res = contentChanged.triggerPacket as BuyCharacterRes;
					Singleton<TutorialProcess>.Inst.Add(tutorial.ID, res.id, true);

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
					string text = "You has a Character. Start next step...";
					NPCDialog.Inst.Open(tutorial.ID, string.Empty, text, panel.depth, holder);  	// can't start tutorial.
				}
				else
				{
					TerminateTutorial terminateAction = TerminateTutorial.Instance();
					terminateAction.ID = (tutorial == null) ? string.Empty : tutorial.ID;
					terminateAction.exceptionPos = "BuyFirstCharacter";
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
