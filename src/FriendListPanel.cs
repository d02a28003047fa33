/*
 * Shows the player's friends as grid rows keyed by account GID, and keeps the grid and a "count /
 * capacity" label in step with friend data. Initialise builds the rows from the friend bag and
 * DestroyWidget removes them; the friend UI manager calls both on show and close. Single-friend
 * replies add or remove one row, while a full FriendList reply rebuilds every row.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEZO;

namespace RALNEZO
{
    public class FriendListPanel : SubPanel, EventManager.IHandler
    {
        public UIScrollView scroll;
        public UIGrid grid;
        public GameObject prefab;
        public UILabel friendCountLabel;
        
        /// <summary>
        /// Holds one row per GID. Adding a GID that is already present throws, which Initialise
        /// catches and logs.
        /// </summary>
        Dictionary<long, FriendNode> nodeList = new Dictionary<long, FriendNode> ();

		protected override void _Awake()
		{
            Evaluation.ASSERT(scroll);
            Evaluation.ASSERT(grid);
            Evaluation.ASSERT(prefab);
            Evaluation.ASSERT(friendCountLabel);

			FriendEvent.Register(this);
			ContentChanged.Register(this);
		}

		protected override void _OnDestroy()
		{
			FriendEvent.Unregister(this);
			ContentChanged.Unregister(this);

			this.scroll = null;
			this.grid = null;
			this.prefab = null;
			this.friendCountLabel = null;
		}

		#region IHandler implementation
		public void OnEvent (IEvent iEvent)
		{
			if (typeof(FriendEvent) == iEvent.GetType()) {
				FriendEvent evt = iEvent as FriendEvent;
				switch (evt.action) {
				case Define.FriendAction.FriendList:
					MoveForward(true);
					// Raises the scroll panel one depth above this panel so its rows draw on top.
					scroll.panel.depth = this.panel.depth + 1;
					Refresh();
					break;
			   	case Define.FriendAction.ClosePanel:
					break;
				default:
					MoveForward(false);
					scroll.panel.depth = this.panel.depth - 1;
					break;
				}
			} else if (typeof(ContentChanged) == iEvent.GetType()) {
				ContentChanged evt = iEvent as ContentChanged;

				switch (evt.contents) {
				case Define.Contents.Friend:
					if (evt.triggerPacket is ModifyFriendRes) {
						RALNEZO.ModifyFriendRes response = evt.triggerPacket as RALNEZO.ModifyFriendRes;
                        // Operation 5 is the removal code that FriendNode sends, so the row for
                        // that GID is removed. Operation 3 adds a row for the account.
                        if (5 == response.operation) {
                            Content.Instance.OtherAccount element = evt.iContent as Content.Instance.OtherAccount;
                            this.RemoveNode(element.stock.GID);
                        } else if (3 == response.operation) {
							Content.Instance.OtherAccount element = evt.iContent as Content.Instance.OtherAccount;
							CreateNode(element, System.DateTime.Now);
						}
						Refresh ();
					} else if (evt.triggerPacket is AddFriendRes) {
						AddFriendRes response = evt.triggerPacket as AddFriendRes;
						
						Content.Instance.OtherAccount element = evt.iContent as Content.Instance.OtherAccount;
						CreateNode(element, System.DateTime.Now);
						Refresh ();
					}
					break;
				case Define.Contents.FriendList:
					// A full list reply replaces every row instead of merging into the existing
					// ones.
					DestroyWidget ();
					Initialise ();
					break;
				}
			}
		}
		#endregion
		

		
		FriendNode CreateNode(IContent iContent, System.DateTime now)
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, prefab);
			Evaluation.ASSERT(go);
			go.SetActive(true);
			
			UIDragScrollView drag = go.GetComponent<UIDragScrollView>();
			Evaluation.ASSERT(drag);
			drag.scrollView = scroll;
			
			BoxCollider box = go.GetComponent<BoxCollider>();
			Evaluation.ASSERT(box);
			box.size = new Vector3(grid.cellWidth, grid.cellHeight, 0f);
			
			FriendNode script = go.GetComponent<FriendNode>();
			Evaluation.ASSERT(script);
			
			script.Open(iContent, now);

            Content.Instance.OtherAccount element = iContent as Content.Instance.OtherAccount;
            this.nodeList.Add(element.stock.GID, script);

			return script;
		}
		
        void RemoveNode(long userNo)
        {
            // An empty dictionary or an unknown GID does nothing.
            if (0 == nodeList.Count) {
                return;
            }

            RALNEZO.FriendNode node = null;
            if (this.nodeList.TryGetValue(userNo, out node) && null != node) {
                nodeList.Remove(userNo);
                // Hides the row at once, because Destroy takes effect only at the end of the
                // current frame.
                node.SetActive(false);
                Destroy(node.gameObject);
            }
        }
		
		void Refresh()
		{
			grid.sorted = true;
			// Rows sort by state ascending, then by level descending, then by name.
			grid.sortFun = FriendWidget.SortByState;
			grid.Reposition ();
			scroll.ResetPosition ();

            // Example: 12 friends out of 50 slots shows "12 / 50".
            string text = string.Format("{0} / {1}",
                RALNEZO.Content.Instance.Bag.Friend.Inst.FriendCount,
                RALNEZO.Content.Instance.Bag.Friend.Inst.Capacity);
            this.friendCountLabel.text = text;
		}

		public void Initialise ()
		{
			// One timestamp for all rows, so every row's send button is judged against the same
			// moment.
			System.DateTime now = System.DateTime.Now;
            foreach (Content.Instance.OtherAccount element in Content.Instance.Bag.Friend.Inst) {
				// Only accounts in state 1 or 2 get a row. Other states are skipped.
				if(element.stock.state != 1 && element.stock.state != 2) {
					continue;
				}

				// A failing row is logged and skipped so the rest of the list still builds.
				try {
					CreateNode(element, now);
				} catch (System.Exception e) {
					Dev.Log.Error(e.ToString());
				}
			}
			
			Refresh ();
		}
		

		public void DestroyWidget()
		{
            foreach (KeyValuePair<long, FriendNode> node in nodeList){
                node.Value.SetActive(false);
                Destroy(node.Value.gameObject);
			}
            // Clearing the dictionary lets a later Initialise add the same GIDs again.
            nodeList.Clear();
		}
	}
}
