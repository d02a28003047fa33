/*
 * Shows one normal stage entry. Open fills the name, description, stamina cost, stored best
 * records and quest mark, and sets the lock and new marks. A tap picks the intro scenario on first
 * play and sends OpenNormalEquipment.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content;

namespace RALNEZO.UI.Lobby.Stage.Nation
{
	public class UINormalStageWidget : MonoBehaviour
	{		
		// UI Component
		public GameObject	locked;				// lock icon
		public UILabel		uiName;				// 스테이지 이름
		public UILabel		uiDesc;				// 짧은 설명
		public UILabel		uiStamina;			// 스테미나
		public UILabel		uiBestScore;		// 서버 베스트 기록
		public UILabel		uiBestDistance;		// 서버 베스트 거리
		public GameObject 	uiNewMark;			// New 마크
		
		// 퀘스트 완료여부 ////////////////////////////////////////////////////
		public UIQuestResultMark uiQuestResult;
		
		// member
		Content.Instance.NormalStage stageInst = null;
		
		public void Start()
		{
			Evaluation.ASSERT(locked);
			Evaluation.ASSERT(uiName);
			Evaluation.ASSERT(uiDesc);
			Evaluation.ASSERT(uiStamina);
			Evaluation.ASSERT(uiBestScore);
			Evaluation.ASSERT(uiBestDistance);
			Evaluation.ASSERT(uiNewMark);
			Evaluation.ASSERT(uiQuestResult);
		}
		
		public void Open(Content.Instance.NormalStage iNewStage, bool isTutorial)
		{
			// 멤버 변수 변경
			stageInst = iNewStage;
			
			this.gameObject.SetActive(true);
			
			////////////// 이하 UI 갱신 ////////////////
			Content.Flyweight.NormalStage fly = stageInst.stock.flyweight;
			// In tutorial mode, the name reads "Tutorial Stage" and the stamina cost shows as
			// zero, whatever the stage data says.
			Evaluation.ASSERT(iNewStage);
			Evaluation.ASSERT(false==iNewStage.isEventStage);

			// 스테이지 이름.
			uiName.text = (isTutorial) ? "Tutorial Stage" : fly.Name;
			// 짧은 설명.
			uiDesc.text = fly.Desc;
			// 스테미나
			uiStamina.text = (isTutorial) ? "- 0" : "- {0}".F(fly.Stamina);
			// 서버 베스트(단일) // 기록 얻어오기
			long distance = Utility.LoadStageRecord(fly, true);		// 단위
			double score = Utility.LoadStageRecord(fly, false);		// 단위
			uiBestScore.text = distance.Thousand();
			uiBestDistance.text = score.Thousand() + " M";
			// 퀘스트 완료 마크
			uiQuestResult.Open(stageInst);

			// 언락상태
			bool isNew = stageInst.IsPlayedNever();
			// The lock icon follows IsLocked, and the new mark shows only for an unlocked stage
			// that has never been played.
			bool isLock = stageInst.IsLocked();
			locked.gameObject.SetActive(true == isLock);
			uiNewMark.SetActive(!isLock && true == isNew);
		}
		
		// Touch 메소드
		public void OnClick()
		{
			// Same scenario rule as the event widget: the scenario is set on first play only once
			// the tutorial is finished or disabled, and is cleared otherwise.
			if(stageInst.IsPlayedNever())
			{
				if(Singleton<TutorialProcess>.Inst.IsFinish || false == TutorialManager.Inst.IsEnable)
					Singleton<ScenarioProcess>.Inst.Scenario = Content.Flyweight.Scenario.POOL.Get(stageInst.stock.flyweight.ID);
				else
					Singleton<ScenarioProcess>.Inst.Scenario = null; // 튜토리얼중이야
			}
			else
			{
				Singleton<ScenarioProcess>.Inst.Scenario = null;
			}
			
			StageButtonEvent evt = StageButtonEvent.Instance();
			evt.action = Define.StageAction.OpenNormalEquipment;
			evt.iStageInst = stageInst;
			evt.Execute();
		}
	}
}
