/*
 * Shows either the completed or the incompleted mark for a stage, never both, depending on whether
 * StageHelper reports the stage as cleared.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.UI;
using RALNEZO.UI.Lobby.Stage.Nation;

namespace RALNEZO.UI.Lobby.Stage.Nation
{
	public class UIQuestResultMark : MonoBehaviour
	{
		public GameObject completed;
		public GameObject incompleted;
		
		public void Start()
		{
			Evaluation.ASSERT(completed);
			Evaluation.ASSERT(incompleted);
		}
		
		public void Open(Content.Instance.IStage iStageInst)
		{
			UpdateUI(Define.StageState.Cleared == Content.Helper.StageHelper.State(iStageInst));
		}
		
		void UpdateUI(bool isCompleted)
		{
			completed.SetActive(isCompleted);
			incompleted.SetActive(!isCompleted);
		}
	}
}
