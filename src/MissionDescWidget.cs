/*
 * Shows one quest's goal in a mission panel. Open takes generic content and keeps it only when it
 * is a quest flyweight. Show then turns on the one goal group that matches the quest type, fills
 * that group's label, sets the shared description and toggles the clear mark. Awake hides every
 * group first, so nothing shows until Open is called.
 */
using UnityEngine;
using System;
using RALNEZO;
using RALNEZO.Content;

namespace RALNEZO
{
	/// <summary>
	/// Mission widget.
	/// </summary>
	public class MissionDescWidget : MonoBehaviour
	{
		// distance ///////////////////////
		public GameObject distanceMission;
		public UILabel distanceLabel;
		// distance ///////////////////////
		
		// kill hUV ///////////////////////
		public GameObject killHUVMission;
		public UILabel killHUVLabel;
		// kill hUV ///////////////////////

		// score //////////////////////////
		public GameObject scoreMission;
		public UILabel scoreLabel;
		// score //////////////////////////

		// combo //////////////////////////
		public GameObject comboMission;
		public UILabel comboLabel;
		// combo //////////////////////////
		
		// Common /////////////////////////
		public UILabel missionDescription;		
		// Common /////////////////////////

		// Common /////////////////////////
		public GameObject clearMark;
		// Common /////////////////////////

		void Awake()
		{
			Evaluation.ASSERT(distanceMission);
			Evaluation.ASSERT(distanceLabel);			
			Evaluation.ASSERT(killHUVMission);
			Evaluation.ASSERT(killHUVLabel);
			Evaluation.ASSERT(missionDescription);
			Evaluation.ASSERT(scoreMission);
			Evaluation.ASSERT(scoreLabel);
			Evaluation.ASSERT(comboMission);
			Evaluation.ASSERT(comboLabel);
			Evaluation.ASSERT(clearMark);
			
			// Starting hidden means a widget that never receives a quest shows no goal group and
			// no clear mark.
			distanceMission.SetActive(false);
			killHUVMission.SetActive(false);
			scoreMission.SetActive(false);
			comboMission.SetActive(false);
			clearMark.SetActive(false);
		}

		void OnDestroy()
		{
			distanceMission = null;
			distanceLabel = null;
			killHUVMission = null;
			killHUVLabel = null;
			scoreMission = null;
			scoreLabel = null;
			comboMission = null;
			comboLabel = null;
			missionDescription = null;
			clearMark = null;
		}
	
		/// <summary>
		/// Content of any other type returns silently and leaves whatever the panel showed before.
		/// </summary>
		public void Open(IContent iContent, bool isClear)
		{
			Content.Flyweight.Quest iQuest = iContent as Content.Flyweight.Quest;
			if(iQuest == null)
				return;

			Show(iQuest,isClear);
		}


		
		void Show(Content.Flyweight.Quest quest, bool isClear)
		{
			// All four groups are turned off before one is turned on, so reopening with a
			// different quest type never leaves two goals visible. An unknown type ends with no
			// group visible but still updates the description and clear mark.
			killHUVMission.SetActive(false);
			distanceMission.SetActive(false);
			scoreMission.SetActive(false);
			comboMission.SetActive(false);			

			switch (quest.Type)
			{
				case Define.Quest.KillHUV:					
					killHUVMission.SetActive(true);
					killHUVLabel.text = quest.Value.Thousand();
					break;

				case Define.Quest.Distance:
					distanceMission.SetActive(true);
					// Only distance goals get a unit suffix: a value of 5000 becomes its
					// Thousand() text followed by " m".
					distanceLabel.text = quest.Value.Thousand() + " m";
					break;
				
				case Define.Quest.Score:
					scoreMission.SetActive(true);
					scoreLabel.text = quest.Value.Thousand();
					break;

				case Define.Quest.Combo:
					comboMission.SetActive(true);
					comboLabel.text = quest.Value.Thousand();
					break;

				default:
					Dev.Log.Error("[RALNEZO] Unknown quest type : " + quest.Type);
					break;
			}
			
			missionDescription.text = quest.Desc;

			clearMark.SetActive(isClear);
		}
	}
}
