/*
 * Runs the add-player screen, where a fixed pool of row nodes shows either one user found by
 * nickname search or a list of suggested strangers. A SuggestUser FriendEvent brings the panel
 * forward and either sends a search request or reuses the cached stranger list, depending on how
 * old that list is. Replies arrive as ContentChanged events, which clear the pool, fill rows from
 * the stranger bag and re-sort the grid. Rows call back through their scrollRefresh and updateList
 * delegates, and isSearched decides whether updateList triggers a fresh request.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	public class AddPlayerPanel : SubPanel, EventManager.IHandler
	{
		public UIScrollView scroll;
		public UIGrid grid;
		public GameObject prefab;
		public UILabel inputLabel;
		public GameObject searchButton;

		/// <summary>
		/// Pool size, read once in _Awake. ShowAllUser stops at this count, so strangers beyond it
		/// get no row.
		/// </summary>
		public int limitCount = 10;
		AddPlayerNode[] nodeArray;
		/// <summary>
		/// True after a nickname search is sent or a searched user is shown.
		/// RequestSearchOrShowUsers sets it back to false.
		/// </summary>
		bool isSearched = false;
		UIInput input;

		protected override void _Awake ()
		{
			Evaluation.ASSERT(scroll);
			Evaluation.ASSERT(grid);
			Evaluation.ASSERT(prefab);
			Evaluation.ASSERT(inputLabel);
			Evaluation.ASSERT(searchButton);

			prefab.SetActive(false);
			// add
			nodeArray = new AddPlayerNode[limitCount];
			for (int i = 0; i < limitCount; ++i) {
				nodeArray[i] = Create ();
			}

			UIEventListener.Get(searchButton).onClick += SearchFriend;

			Transform parent = inputLabel.transform.parent;
			this.input = parent.GetComponent<UIInput>();
			Evaluation.ASSERT(this.input);

			FriendEvent.Register (this);
			RALNEZO.ContentChanged.Register (this);
		}

		protected override void _Start ()
		{
			Refresh ();
		}

		protected override void _OnDestroy ()
		{
			UIEventListener.Get(searchButton).onClick -= SearchFriend;

			FriendEvent.Unregister (this);
			ContentChanged.Unregister (this);

			foreach (AddPlayerNode node in nodeArray) {
				node.Init ();
			}
			nodeArray = null;

			scroll = null;
			grid = null;
			prefab = null;
			inputLabel = null;
			searchButton = null;
		}

		#region IHandler implementation
		public void OnEvent (IEvent iEvent)
		{
			if (typeof(FriendEvent) == iEvent.GetType ()) {
				FriendEvent evt = iEvent as FriendEvent;
				switch (evt.action) {
				case Define.FriendAction.SuggestUser:
					// Brings the panel forward and puts the scroll panel one depth above it, so
					// rows draw over the panel.
					MoveForward (true);
					scroll.panel.depth = this.panel.depth + 1;
					RequestSearchOrShowUsers ();
					Refresh ();
					break;
				case Define.FriendAction.ClosePanel:
					break;
				case Define.FriendAction.Request:
					break;
				default:
					// Any other action belongs to another screen, so this panel steps back below
					// it and drops the typed text. ClosePanel and Request leave the panel as it
					// is.
					MoveForward (false);
					scroll.panel.depth = this.panel.depth - 1;
					inputLabel.text = string.Empty;
					break;
				}
			} else if (iEvent is ContentChanged) {
				ContentChanged evt = iEvent as ContentChanged;
				if (evt.triggerPacket is FindNicknameRes) {
					// 검색 결과 화면 갱신
					ResetNodeArray ();
					// Once every row is cleared, a Stranger reply shows the searched user and
					// falls back to the full list when none is stored. A StrangerList reply clears
					// the search bar and shows the list.
					if (evt.contents == Define.Contents.Stranger) {
						ShowSearchedUser (true);
					} else if (evt.contents == Define.Contents.StrangerList) {
						input.value = string.Empty;
						inputLabel.text = string.Empty;
						ShowAllUser ();
					}
					Refresh ();
				} else if (evt.triggerPacket is AddFriendRes) {
					if (evt.contents == Define.Contents.Friend) {
						Content.Instance.Localize localize = Content.Flyweight.Localize.POOL.Create("succeeded_it_takes_several_minutes");
						MessageBox.Open("DC_Mobile", localize.ToString(), MessageBox.Type.Message);  // Notice
					}

					if (Content.Instance.Bag.Stranger.Inst.searched == null) { 
// 조회했던 게 없으면 서치바 초기화
						input.value = string.Empty;
						inputLabel.text = string.Empty;
					}
				}
			}
		}
		#endregion
		

		/// <summary>
		/// Fills only the first row with the searched user and clears the search bar. With
		/// allIfNone false and no searched user, nothing changes.
		/// </summary>
		void ShowSearchedUser (bool allIfNone)
		{
			// 조회했던 유저가 있을 시 보여줌
			Content.Instance.Bag.Stranger stranger = Content.Instance.Bag.Stranger.Inst;
			if (stranger.searched != null) {
				nodeArray [0].Open (stranger.searched);
				input.value = string.Empty;
				inputLabel.text = string.Empty;
				isSearched = true;
			} else if(allIfNone) {
				ShowAllUser ();
			}
		}

		void ShowAllUser ()
		{
			int index = 0;
			// 아니면 추천 노드를 보여줌
			Content.Instance.Bag.Stranger stranger = Content.Instance.Bag.Stranger.Inst;
			foreach (Content.Instance.OtherAccount element in stranger) {
				if (limitCount <= index) {
					break;
				}
				
				nodeArray [index].Open (element);
				++index;
			}
		}

		void RequestSearchOrShowUsers ()
		{
			// A user with no character or vehicle equipped gets a notice instead of a search, and
			// isSearched keeps its value.
			if (Content.Instance.MyAccount.Inst.character == null ||
			    Content.Instance.MyAccount.Inst.vehicle == null) {
				Content.Instance.Localize localize = Content.Flyweight.Localize.POOL.Create("equip_your_character_and_vehicle");
				MessageBox.Open("DC_Mobile", localize.ToString(), MessageBox.Type.Message);  // Notice
				return;
			}
			
			Content.Instance.Bag.Stranger stranger = Content.Instance.Bag.Stranger.Inst;
			// Example: dirtyAt 100, UpdateIntervalSec 30 and Time.time 140 give 130 < 140, so a
			// new FindNicknameReq goes out. At Time.time 120 the cached strangers are drawn
			// instead.
			if (stranger.dirtyAt + stranger.UpdateIntervalSec < Time.time) { // 검색 제한갱신 시간보다 이전이면 갱신요청
				RALNEZO.Network.Proxy.Send(FindNicknameReq.Instance());
			} else {
				ResetNodeArray();
				ShowAllUser();
			}
			
			isSearched = false;
		}
		
		AddPlayerNode Create ()
		{
			// Each clone gets the scroll view for dragging and a collider sized to one grid cell,
			// so a touch anywhere in the cell reaches it.
			GameObject go = NGUITools.AddChild(grid.gameObject, prefab);
			Evaluation.ASSERT(go);
			go.SetActive(true);
			
			UIDragScrollView drag = go.GetComponent<UIDragScrollView>();
			Evaluation.ASSERT(drag);
			drag.scrollView = scroll;
			
			BoxCollider box = go.GetComponent<BoxCollider>();
			Evaluation.ASSERT(box);
			box.size = new Vector3(grid.cellWidth, grid.cellHeight, 0f);
			
			AddPlayerNode script = go.GetComponent<AddPlayerNode>();
			// Rows call back into this panel to re-sort the grid and to re-request the list.
			script.scrollRefresh = Refresh;
			script.updateList = UpdateList;
			Evaluation.ASSERT(script);
			
			script.Init();
			
			return script;
		}
		
		void ResetNodeArray ()
		{
			foreach (AddPlayerNode node in nodeArray) {
				node.Init ();
			}
			Refresh();
		}
		
		/// <summary>
		/// Sorts rows by level text through FriendWidget.SortByLevel, lays the grid out again and
		/// scrolls back to the start.
		/// </summary>
		public void Refresh()
		{
			grid.sorted = true;
			grid.sortFun = FriendWidget.SortByLevel;
			grid.Reposition ();
			scroll.ResetPosition ();
		}
		
		void UpdateList ()
		{
			// Only a panel showing a search result re-requests. The suggestion list is left alone.
			if (isSearched == false) {
				return;
			}
			
			RequestSearchOrShowUsers ();
		}
		
		void SearchFriend (GameObject go)
		{
			// nickname 검색
			if (string.Empty == inputLabel.text) {
				return;
			}
			
			FindNicknameReq packet = FindNicknameReq.Instance ();
			packet.nickname = inputLabel.text;
			RALNEZO.Network.Proxy.Send (packet);
			
			isSearched = true;
		}
	}
}
