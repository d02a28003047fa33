/*
 * Shows one event stage entry in a nation list. Open fills the name, description and reward, and
 * sets the lock and new marks from the stage state. Tapping the entry picks an intro scenario on
 * first play and sends OpenEventEquipment. Tapping the locker asks for confirmation and sends the
 * same event through Unlock.
 */
using System;
using RALNEZO;
using RALNEZO.Content;
using UnityEngine;

namespace RALNEZO.UI.Lobby.Stage.Nation
{
	public class UIEventStageWidget : MonoBehaviour
	{		
		// UI 멤버 //////////////////////////////////////////////////////////////
		public UILabel		uiName		= null;	// 이벤트 스테이지 이름
		public UILabel		uiDesc		= null;	// 스테이지 설명

		public UILabel		uiLifeLabel		= null;
		public UISprite		uiLifeIcon		= null;
		
		public GameObject	uiNewMark = null;
		
		public UIItemWidget uiGiftWidget = null;
		
		// 잠금장치 ////////////////////////////////////////////////////////////
		public GameObject	uiLocker			= null;
		public UILabel		uiUnlockTimer		= null;
		
		// 멤버 //////////////////////////////////////////////////////////////
		Content.Instance.EventStage stageInst = null;
		
		// METHOD ///////////////////////////////////////////////////////////////
		public void Awake()
		{
			Evaluation.ASSERT(uiName);
			Evaluation.ASSERT(uiDesc);
			Evaluation.ASSERT(uiLifeLabel);
			Evaluation.ASSERT(uiLifeIcon);
			Evaluation.ASSERT(uiGiftWidget);
			Evaluation.ASSERT(uiNewMark);
			Evaluation.ASSERT(uiLocker);
			Evaluation.ASSERT(uiUnlockTimer);

			// The unlock timer is always hidden, while the locker stays clickable and routes to
			// TryUnlock.
			Dev.Log.Warning("시간 처리 확정시까지 스테이지 언락까지 남은시간 비활성화.");
			uiUnlockTimer.gameObject.SetActive(false);
			UIEventListener.Get(uiLocker).onClick += TryUnlock;
		}
		
		public void Open(Content.Instance.EventStage iNewStage)
		{
			Evaluation.ASSERT(iNewStage);
			stageInst = iNewStage;
			
			this.gameObject.SetActive(true);
			
			////////////// 이하 UI 갱신 ////////////////
			Evaluation.ASSERT(iNewStage);
			Evaluation.ASSERT(true==iNewStage.isEventStage);
			
			// 스테이지 이름
			uiName.text = Content.Helper.StageHelper.Name(stageInst);
			// 짧은 설명.
			uiDesc.text = Content.Helper.StageHelper.Desc(stageInst);

			// 잠김상태 표기
			if(stageInst.stock.state != Define.StageState.None)
				uiLocker.SetActive(true);
			else
				uiLocker.SetActive(false);
			
			// New 표시.
			uiGiftWidget.Open(Content.Helper.StageHelper.Reward(stageInst));
			// The locker above appears when the stored state is anything other than None, while
			// the new mark appears when StageHelper reports None.
			uiNewMark.SetActive(Content.Helper.StageHelper.State(stageInst) == Define.StageState.None ? true : false);
		}
		
		public void OnClick()
		{
			// The intro scenario is set only on the first play, and only once the tutorial is
			// finished or disabled. Otherwise the scenario is cleared, so an earlier one does not
			// carry over to this stage.
			if(stageInst.IsPlayedNever())
			{
				if(Singleton<TutorialProcess>.Inst.IsFinish || false == TutorialManager.Inst.IsEnable)
					Singleton<ScenarioProcess>.Inst.Scenario = Content.Flyweight.Scenario.POOL.Get(stageInst.stock.flyweight.ID);
				else
					Singleton<ScenarioProcess>.Inst.Scenario = null;
			}
			else
			{
				Singleton<ScenarioProcess>.Inst.Scenario = null;
			}
			
			StageButtonEvent evt = StageButtonEvent.Instance();
			evt.action = Define.StageAction.OpenEventEquipment;
			evt.iStageInst = stageInst;
			evt.Execute();	
		}
		
		public void TryUnlock(GameObject go)
		{
			if(stageInst == null)
				return;
			
			// Declining does nothing, and confirming calls Unlock.
			MessageBox.Open("DC_Mobile", "Starting game will requires 1Cash and Stamina. Start Game?", Unlock, ()=>{},
				MessageBox.Type.Message);
		}
		
		/// <summary>
		/// Sends the same event as OnClick but leaves the scenario unchanged.
		/// </summary>
		public void Unlock()
		{
			if(stageInst == null)
				return;
			
			// 이벤트 스테이지만 선택시 바로 이벤트 스테이지로 전환 /////////////////////////////////////
			StageButtonEvent evt = StageButtonEvent.Instance();
			evt.action = Define.StageAction.OpenEventEquipment;
			evt.iStageInst = stageInst;
			evt.Execute();
		}
	}
}
