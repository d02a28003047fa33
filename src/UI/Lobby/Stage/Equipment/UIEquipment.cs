/*
 * Runs the pre-race equipment page. A stage button event for a normal or event stage shows the
 * page, and other stage navigation hides it. On opening, the page fills a pooled grid of helper
 * nodes from friends and up to three strangers, loads four fixed usable items and opens the
 * mission widget. The player then picks at most one helper and any items, and each item click
 * checks the combined Mito price. GameStart checks stamina and event-stage cash, then gameStart
 * packs the stage, the helper GID and the item IDs into a StageSelected event. Grid sorting and
 * tutorial markers are applied after each reposition.
 */
using System;
using System.Collections.Generic;
using RALNEZO;
using RALNEZO.Content;
using UnityEngine;

namespace RALNEZO.UI.Lobby.Stage.Equipment
{
	////
	//// Stage 관련 이벤트를 받아 처리하는 Equipment 페이지.
	////
    public class UIEquipment : MonoBehaviour, EventManager.IHandler
	{
		// UI Component /////////////////////////////////////////////////////////
		public GameObject			startButton;	// Start button
		public MissionDescWidget	mission;	// Mission widget
		
		public UIGrid				grid;			// 도우미 그리드
		public UIScrollView			scroll;			// 그리드를 포괄하는 스크롤뷰
		public GameObject			prefab;			// 프리팹
		public UIWidget				helperListRoot;	// 전체 도우미 리스트 활성, 비활성

		public UIUsableItem			usableItem1;
		public UIUsableItem			usableItem2;
		public UIUsableItem			usableItem3;
		public UIUsableItem			usableItem4;
		// Member ///////////////////////////////////////////////////////////////
		List<HelperNode> helperList = new List<HelperNode>();
		/// <summary>
		/// Stage being prepared. It stays null until an equipment event arrives, and while it is
		/// null GameStart does nothing.
		/// </summary>
		Content.Instance.IStage iStageInst = null;
		/// <summary>
		/// At most one helper is selected at a time, and the selection is cleared by every
		/// InitNodes.
		/// </summary>
		HelperNode selectedHelper = null;

		void Awake()
		{	
			Evaluation.ASSERT(startButton);
			Evaluation.ASSERT(mission);
			Evaluation.ASSERT(grid);
			Evaluation.ASSERT(scroll);
			Evaluation.ASSERT(prefab);
			
			Evaluation.ASSERT(helperListRoot);

			Evaluation.ASSERT(usableItem1);
			Evaluation.ASSERT(usableItem2);
			Evaluation.ASSERT(usableItem3);
			Evaluation.ASSERT(usableItem4);

			// The prefab stays inactive as a template, and Create activates each clone.
			prefab.SetActive(false);
			
			UIEventListener.Get(startButton).onClick 		+= this.GameStart;
			UIEventListener.Get(usableItem1.gameObject).onClick	+= OnClickUsableItem;
			UIEventListener.Get(usableItem2.gameObject).onClick	+= OnClickUsableItem;
			UIEventListener.Get(usableItem3.gameObject).onClick	+= OnClickUsableItem;
			UIEventListener.Get(usableItem4.gameObject).onClick	+= OnClickUsableItem;

			// Registered in Awake and unregistered in OnDestroy, so the page keeps receiving stage
			// events while it is hidden.
			StageButtonEvent.Register(this);
		}

		void Start()
		{	
		}		

		void OnDestroy()
		{
			UIEventListener.Get(startButton).onClick 	-= this.GameStart;

			StageButtonEvent.Unregister(this);
		}
				
		public void OnEvent(IEvent iEvent)
		{
			if(iEvent is StageButtonEvent)
			{
				StageButtonEvent evt = (iEvent as StageButtonEvent);
				if(evt.action == Define.StageAction.OpenNormalEquipment)
				{
					// Normal stages show the helper list fully opaque and fill it. Event stages
					// dim it to half alpha and leave every node empty.
					helperListRoot.alpha = 1f;

					iStageInst = evt.iStageInst;
					Show();

					InitNodes();

					InitUsableItems();
					
					
					// One timestamp is shared by all nodes, so every node compares against the
					// same moment.
					DateTime now = System.DateTime.Now;
					int index=0;

					// 친구 넣기
					var helperFriend = Content.Instance.Bag.Friend.Inst;
					// Only accounts flagged as friends are placed. Each takes the next node in
					// order, so friends fill the front of the pool before strangers do.
					foreach(Content.Instance.OtherAccount iAccount in helperFriend)
					{
						if(false == iAccount.stock.isFriend)
							continue;

						HelperNode node = helperList[index];
						node.Open(iAccount, now);
						index++;
					}
					
				
					// Stranger
					var helperStranger = Content.Instance.Bag.Stranger.Inst;
					int addCount=0;
					foreach(Content.Instance.OtherAccount iAccount in helperStranger)
					{
						// Strangers are capped at three: five strangers in the bag still fill only
						// three nodes.
						if(addCount >= 3)
							break;

						HelperNode node = helperList[index];
						node.Open(iAccount, now);	
						index++;
						addCount++;
					}
					
					
					// Sorting and tutorial handling run after the nodes are filled, because Sort
					// reads each node's account.
					Refresh();


					// mission
					bool isCleared = (Define.StageState.Cleared == Content.Helper.StageHelper.State(iStageInst));
					mission.Open(Content.Helper.StageHelper.QuestFly(iStageInst), isCleared);
				}

				else if(evt.action == Define.StageAction.OpenEventEquipment)
				{
					helperListRoot.alpha = .5f;

					iStageInst = evt.iStageInst;
					Show();

					InitNodes();

					InitUsableItems();

					Refresh();


					// mission
					bool isCleared = (Define.StageState.Cleared == Content.Helper.StageHelper.State(iStageInst));
					mission.Open(Content.Helper.StageHelper.QuestFly(iStageInst), isCleared);
				}
				
				else if(evt.action == Define.StageAction.OpenNormalWorld || evt.action == Define.StageAction.OpenEventWorld ||
						evt.action == Define.StageAction.OpenNormalNation || evt.action == Define.StageAction.OpenEventNation)
				{
					Hide();
				}
			}
		}
		

	
		void Show()
		{
			this.gameObject.SetActive(true);
		}
		
		void Hide()
		{
			this.gameObject.SetActive(false);
		}
		
		void InitNodes()
		{
			// Pool size is the friend total plus the stranger count. If 4 nodes exist and 2
			// friends plus 5 strangers are needed, 3 new nodes are created and each is hooked to
			// OnHelperSelected.
			int helperCount = Content.Instance.Bag.Friend.Inst.TotalCount + Content.Instance.Bag.Stranger.Inst.Count;
			if(helperList.Count < helperCount)
			{
				for(int index=helperList.Count; index<helperCount; ++index)
				{	
					HelperNode node = Create();
					UIEventListener.Get(node.gameObject).onClick 	+= this.OnHelperSelected;
					helperList.Add(node);
				}
			}
			
			// The selection is dropped here because Init(false) resets every node.
			selectedHelper = null;
			foreach(HelperNode node in helperList)
			{
				node.Init(false);
			}
		}
				
		HelperNode Create() 
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, prefab);

			Evaluation.ASSERT(go);
			go.SetActive(true);
			
			BoxCollider bc = go.GetComponent<BoxCollider>();
			
			Evaluation.ASSERT(bc);
			
			// The collider matches one grid cell so the whole cell is clickable, and the drag
			// component forwards drags to the shared scroll view.
			Vector3 size = new Vector3(grid.cellWidth, grid.cellHeight, 0);
			bc.size = size;
			
			UIDragScrollView ds = go.GetComponent<UIDragScrollView>();
			Evaluation.ASSERT(ds);
			
			ds.scrollView = scroll;
			
			HelperNode getObj = go.GetComponent<HelperNode>();
			Evaluation.ASSERT(getObj);
			return getObj;
		}

		void Refresh()
		{
			// The handler is added on every call and removes itself in OnReposition, so it runs
			// once per Refresh.
			grid.onReposition += this.OnReposition;
			
			// 셋팅
			grid.sorted = true;
			grid.sortFun = Sort;
			grid.Reposition();	
			scroll.ResetPosition();
		}



		/// <summary>
		/// While the tutorial is running, only the first node at or above the grid's local origin
		/// keeps its tutorial element, with related drag disabled, and every other node's element
		/// is removed. If no node qualifies and the list is not empty, a right-pointing button
		/// element is added to the first node. Once the tutorial is shut down, all tutorial
		/// elements under the grid are removed.
		/// </summary>
		void OnReposition()
		{
			grid.onReposition -= this.OnReposition;
			
			// refresh
			if(false == TutorialManager.Inst.ShutdownTutorial)
			{
				// find pos y > 0
				bool hasDragNode = false;
				string failTuroialAlertName = string.Empty;
				foreach(HelperNode helperNode in helperList)
				{
					UITutorialElement element = helperNode.gameObject.GetComponent<UITutorialElement>();
					
					// drag 가능 노드.
					if(false == hasDragNode)
					{
						if(0 <= helperNode.transform.localPosition.y)
						{
							element.DisableRelatedDrag();
							hasDragNode = true;
							continue;
						}
					}
	
					element.RemoveElement();
				}
	
				// 처음부터 짤려있어 선택이 불가능한 케이스.
				// 일단 디폴트로 추가해 놓음.
				if(false == hasDragNode && helperList.Count > 0)
				{
					Evaluation.ASSERT("Tutorial Error (helper node select) ");
					
					UITutorialElement element = helperList[0].gameObject.AddComponent<UITutorialElement>();
					element.ID = failTuroialAlertName;
					element.arrowDir = UITutorialElement.TutorialArrow.Right;
					element.unmaskRange = UITutorialElement.UnmaskRange.Button;
				}
			}
			// tutorial Element 형제들 싹 제거.
			else
			{
				Transform parent = grid.transform;
				for(var i=0; i<parent.childCount;i++)
				{
					var child = parent.GetChild(i);
					UITutorialElement utElement = child.GetComponent<UITutorialElement>();
					if(null != utElement)
					{
						utElement.RemoveElement();	
					}
				}
			}// removeTutorial	
		}

		
		void InitUsableItems()
		{
			// The four slots always hold these shop IDs in this order, and Open resets each slot's
			// selection.
			usableItem1.Open("I_cs_turbo");
			usableItem2.Open("I_cs_startfuel");
			usableItem3.Open("I_cs_boostercharge");
			usableItem4.Open("I_cs_endfuel");
		}

		/// <summary>
		/// Without a network proxy, the stamina and event checks are skipped and the game starts
		/// directly. With a proxy, too little stamina shows a message and stops. An event stage
		/// already played at least once asks for confirmation and returns; the game then starts
		/// only from the confirm callback, and only if cash is at least 1.
		/// </summary>
		public void GameStart(GameObject go)
		{
			// 콘텐츠가 없다.
			if(iStageInst == null)
				return;

			// 그리고 나서 조건 확인.
			if(MonoSingletonUndyingPassive<Network.Proxy>.INST)
			{
				// Stamina 가 부족하다.
				if(Content.Instance.MyAccount.Inst.stock.stamina < Content.Helper.StageHelper.Stamina(iStageInst))
				{
					var message = Content.Flyweight.Localize.POOL.Create("not_enough_stamina");
					MessageBox.Open("DC_Mobile", message.ToString(), MessageBox.Type.Message);
					return;
				}

				// 이벤트 스테이지라면
				if(iStageInst.isEventStage)
				{
					// 1회 이상 진행하지 않았다면
					Define.StageState playState = Content.Helper.StageHelper.State(iStageInst);
					if(playState == Define.StageState.None)
					{
						// 패스
					}
					else
					{
						// 캐시가 부족하나?
						MessageBox.Open("DC_Mobile", "Starting game will requires 1Cash and Stamina. Start Game?", ()=>{
								if(Content.Instance.MyAccount.Inst.stock.cash < 1) // 이벤트 시작 캐시.
								{
									var message = Content.Flyweight.Localize.POOL.Create("not_enough_cash");
									MessageBox.Open("DC_Mobile", message.ToString(), MessageBox.Type.Message);
									return;
								}
								else
								{
									gameStart();
								}
							},
							()=>{
							},
						MessageBox.Type.Message);
					
						return;
					}
				}
			}
			
			
			// 모두 통과.
			gameStart();
		}


		// 중복 코드가 조금 있어 내부 메소드화 시켰습니다.
		void gameStart()
		{
			// A buddy number of 0 is sent when no helper is selected.
			Content.Instance.OtherAccount iOther = (null != selectedHelper) ? selectedHelper.Account : null;
			
			StageSelected result = StageSelected.Instance();
			result.iStageInst = this.iStageInst;
			result.raceBuddyNo = (null != iOther) ? iOther.stock.GID : 0;
			
			if(usableItem1.selected)
				result.items.Add(usableItem1.shopFly.ItemId);
			
			if(usableItem2.selected)
				result.items.Add(usableItem2.shopFly.ItemId);
			
			if(usableItem3.selected)
				result.items.Add(usableItem3.shopFly.ItemId);
			
			if(usableItem4.selected)
				result.items.Add(usableItem4.shopFly.ItemId);
			
			
			// 어떠한 이팩트 없이 바로 넘어간다. (씬전환)
			result.Execute();
		}

		/// <summary>
		/// Clicking the selected helper again clears the selection, and clicking another helper
		/// moves the selection to it. A node with no account, or one not registered as a helper,
		/// clears the selection. For example, with A selected, clicking B selects B, and clicking B
		/// again leaves none selected.
		/// </summary>
		public void OnHelperSelected(GameObject go)
		{
			HelperNode helperNode = go.GetComponent<HelperNode>();
			
			if(null != selectedHelper)
			{
				selectedHelper.UnSelected();
			}
			
			if(null == helperNode)
			{
				selectedHelper = null;
			}
			else if(null == helperNode.Account)
			{
				selectedHelper = null;
			}
			else if(false == helperNode.IsHelp)
			{
				selectedHelper = null;
			}
			else if(null == selectedHelper)
			{
				selectedHelper = helperNode;
			}
			else if(selectedHelper.Account.stock.GID != helperNode.Account.stock.GID)
			{
				selectedHelper = helperNode;
			}
			else
			{
				selectedHelper = null;
			}
			
			if(null != selectedHelper)
			{
				selectedHelper.Selected();
			}
		}
		
		public void OnClickUsableItem(GameObject go)
		{
			UIUsableItem usableItem = go.GetComponent<UIUsableItem>();
			
			if(null == usableItem)
				return;
			
			// The item is selected first so that CalcSelectedItemsPrice includes it. If Mito is
			// short, it is unselected again and the shop prompt opens. This check applies only
			// with a network proxy, a loaded account and the tutorial shut down.
			if(usableItem.selected)
			{
				usableItem.UnSelected();
			}
			else
			{
				usableItem.Selected();
				
				int tempPrice = CalcSelectedItemsPrice();
				
				if(MonoSingletonUndyingPassive<Network.Proxy>.INST && Content.Instance.MyAccount.Inst != null && Content.Instance.MyAccount.Inst.stock.mito < tempPrice && TutorialManager.Inst.ShutdownTutorial)
				{
					usableItem.UnSelected();
					
					var message = Content.Flyweight.Localize.POOL.Create("not_enough_mito");
					
					MessageBox.Open(
						"DC_Mobile",
						message.ToString(),
						"Shop",
						"Cancel",
						PageHelper.OpenMitoShop,
						()=>{},
						MessageBox.Type.Message);
					
					return;
				}
			}
		}
		
		/// <summary>
		/// Only selected items the player does not already own add their Mito price. With slots 1
		/// and 3 selected, slot 1 owned and slot 3 priced 500, the result is 500.
		/// </summary>
		int CalcSelectedItemsPrice()
		{
			int price = 0;

			if(usableItem1.selected && null == Content.Instance.Bag.Item.Inst.GetExtraItem(usableItem1.shopFly.ItemId))
				price += usableItem1.shopFly.PriceMito;
			
			if(usableItem2.selected && null == Content.Instance.Bag.Item.Inst.GetExtraItem(usableItem2.shopFly.ItemId))
				price += usableItem2.shopFly.PriceMito;
			
			if(usableItem3.selected && null == Content.Instance.Bag.Item.Inst.GetExtraItem(usableItem3.shopFly.ItemId))
				price += usableItem3.shopFly.PriceMito;
			
			if(usableItem4.selected && null == Content.Instance.Bag.Item.Inst.GetExtraItem(usableItem4.shopFly.ItemId))
				price += usableItem4.shopFly.PriceMito;

			return price;
		}

		/// <summary>
		/// Grid comparator. Nodes without an account go last, then registered helpers come first,
		/// then friends, then higher level, then nickname order, then lower GID first. For two
		/// friendly helpers at levels 12 and 9, the level 12 node returns -1 and sorts ahead.
		/// </summary>
		public int Sort(Transform a, Transform b)
		{		
			HelperNode lhsNode = a.GetComponent<HelperNode>();
			HelperNode rhsNode = b.GetComponent<HelperNode>();
			
			// Account 없는것이 항상 뒤로간다.
			if(lhsNode.Account == null && rhsNode.Account == null)		return 0;
			if(lhsNode.Account == null && rhsNode.Account != null)		return 1;
			if(lhsNode.Account != null && rhsNode.Account == null)		return -1;
			
			// 도우미 등록된 도우미가 앞으로 온다.
			if(lhsNode.IsHelp && !rhsNode.IsHelp)						return -1;
			if(!lhsNode.IsHelp && rhsNode.IsHelp)						return 1;
			
			// 친구가 랜덤대원보다 앞으로 온다.
			bool lhsIsF = lhsNode.Account.stock.isFriend;
			bool rhsIsF = rhsNode.Account.stock.isFriend;
			if(lhsIsF && !rhsIsF)										return -1;
			if(!lhsIsF && rhsIsF)				 						return 1;
			
			// 레벨이 높은쪽이 앞즈로 온
			int lhsL = lhsNode.Account.character.stock.level;
			int rhsL = rhsNode.Account.character.stock.level;
			if(lhsL < rhsL)												return 1;
			if(lhsL > rhsL)												return -1;
			
			// 이름 순 정렬
			int lhsNC = lhsNode.Account.stock.nickName.CompareTo(rhsNode.Account.stock.nickName);
			if(lhsNC!=0)												return lhsNC;
			
			// GID 순
			if(lhsNode.Account.stock.GID < rhsNode.Account.stock.GID)	return -1;
			if(lhsNode.Account.stock.GID > rhsNode.Account.stock.GID)	return 1;
			
			return 0;
		}
    }
}
