/*
 * Lists the stages of one nation. A nation-open stage event shows the list and rebuilds the grid
 * from event or normal stage instances, depending on whether the current world is an event world.
 * World and equipment events hide it. Each rebuild clears the grid, creates one node per stage
 * from the matching template, then repositions the grid and resets the scroll.
 */
using RALNEZO;
using RALNEZO.Content;
using RALNEZO.UI.Lobby.Stage.World;
using UnityEngine;

namespace RALNEZO.UI.Lobby.Stage.Nation
{	
    public class UINation : MonoBehaviour, EventManager.IHandler
    {
		// Public UI Components //////////////////////////////////////////////////////
		//
		public UIScrollView					uiScroll;
		public UIGrid						uiGrid;	// 일반(스테이지리스트), 이벤트(이벤트 리스트) 관련 템플릿 가진 프리팹.
		
		// Template UI Components ////////////////////////////////////////////////////
		public GameObject					templateNormal;
		public GameObject					templateEvent;
		
		// Member //////////////////////////////////////////////////////
		string				nationID = null;	// current nation stage
		
        void Awake()
        {
			// Registration happens before Hide and is undone only in OnDestroy, so the hidden
			// object stays registered for stage events.
			StageButtonEvent.Register(this);
			
			// 기본 템플릿 off.
			templateNormal.SetActive(false);
			templateEvent.SetActive(false);
			
			Hide();
		}
		
        void Start()
        {
			Evaluation.ASSERT(uiScroll);
			Evaluation.ASSERT(uiGrid);
			Evaluation.ASSERT(templateNormal);
			Evaluation.ASSERT(templateEvent);
		}
		
        void OnDestroy()
        {
			templateNormal = null;
			templateEvent = null;
			
			StageButtonEvent.Unregister(this);
		}
		
		public void OnEvent(IEvent iEvent)
		{
			if(iEvent is StageButtonEvent)
			{
				StageButtonEvent evt = (iEvent as StageButtonEvent);
				if((evt.action == Define.StageAction.OpenNormalNation) || (evt.action == Define.StageAction.OpenEventNation))
				{
					// An event without a nation ID keeps the previous one, so a later open without
					// an ID shows the last nation again.
					if(false == string.IsNullOrEmpty(evt.natinID))
						nationID = evt.natinID;
					
					Show();
				}
				
				else if(evt.action == Define.StageAction.OpenNormalWorld || evt.action == Define.StageAction.OpenEventWorld 
				        || evt.action == Define.StageAction.OpenNormalEquipment || evt.action == Define.StageAction.OpenEventEquipment)
				{
					Hide();
				}
			}
		}
		
		void Show()
		{
			this.gameObject.SetActive(true);
			
			Dev.Log.Warning("STAGETEST nation "+this.gameObject.name+" opened");;
			BuildStages();
		}
		
		void Hide()
		{
			this.gameObject.SetActive(false);
			
			Dev.Log.Warning("STAGETEST nation "+this.gameObject.name+" closed");
		}
		
		////// 현재 월드의 네이션 스테이지 리스트/ 이벤트리스트 빌드하기 //////////////////////
		// 노드 빌드 후 기존 노드 제거.
		void BuildStages()
		{
			// Old nodes are removed before the ID check, so a missing nation ID leaves an empty
			// grid.
			uiGrid.transform.RemoveAllChidren();
			if(string.IsNullOrEmpty(nationID)) return;

			if(UIWorld.CurrentWorldIsEvent)
				BuildEventStages();
			else
				BuildNormalStages();
			
			uiGrid.Reposition();
			uiScroll.ResetPosition();
		}
		
		void BuildEventStages()
		{
			var stageInsts = Content.Instance.Bag.EventStage.Inst.Collect(this.nationID);
			foreach(var inst in stageInsts)
			{
				Create(inst);
			}
		}
		
		void BuildNormalStages()
		{			
			var stageInsts = Content.Instance.Bag.NormalStage.Inst.Collect(this.nationID);
			foreach(var inst in stageInsts)
			{
				Create(inst);
			}
		}
		
		GameObject Create(Content.Instance.IStage iStageInst)
		{
			GameObject node = null;
			
			if(false == iStageInst.isEventStage)
			{
				// create
				node = NGUITools.AddChild(uiGrid.gameObject, this.templateNormal);
				
				// open
				UINormalStageWidget iWidget = node.GetComponent<UINormalStageWidget>();	
				var nstage = iStageInst as Content.Instance.NormalStage;
				
				bool isTutorial = false;
				// During the tutorial, a normal stage node whose tutorial element matches this
				// stage ID opens in tutorial mode. Otherwise isTutorial stays false.
				if(false == TutorialManager.Inst.ShutdownTutorial)
				{
					UITutorialElement element = node.GetComponent<UITutorialElement>();
					if(null != element)
						isTutorial = element.CompareData(nstage.stock.ID, uiGrid);
					
					// 튜토리얼 종료여부에 관계없이 override를 해주어야 하니까 따로 빼주었습니다.
				}
				
				iWidget.Open(nstage, isTutorial);
			}
			// 이벤트 스테이지라면?
			else
			{
				// create
				node = NGUITools.AddChild(uiGrid.gameObject, this.templateEvent);
				
				// open
				UIEventStageWidget iWidget = node.GetComponent<UIEventStageWidget>();
				// The instance is cast by its isEventStage flag, and UIEventStageWidget.Open
				// asserts it is non-null.
				iWidget.Open(iStageInst as Content.Instance.EventStage);
			}
			
			return node;
		}
    }
}
