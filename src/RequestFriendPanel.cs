/*
 * Sub-panel listing incoming friend requests. Initalize clones the prefab once for each account in
 * Bag.Friend whose stock.state is 3, keyed by the account GID, and then sorts by level. Any friend
 * or friend-list content change destroys all rows and rebuilds them. A FriendEvent AcceptFriend
 * brings the panel forward and re-sorts, Accept and ClosePanel leave it alone, and other actions
 * send it back.
 */
namespace RALNEZO
{
    using System.Collections.Generic;
    using UnityEngine;
    using RALNEZO.Content.Instance;
    using Bag = RALNEZO.Content.Instance.Bag;
    using RALNEZO.Content;
    using RALNEZO.Network;

    public class RequestFriendPanel : SubPanel, EventManager.IHandler
    {
        public UIScrollView 					scroll;
        public UIGrid							grid;
        public GameObject						prefab;
        /// <summary>
        /// Keyed by account GID. Dictionary.Add throws on a duplicate key, so DestroyWidget must
        /// clear it before Initalize runs again.
        /// </summary>
        Dictionary< long, RequestFriendNode >	requestFriendDic = new Dictionary<long, RequestFriendNode>();
		
        protected override void _Awake(){
            Evaluation.ASSERT( scroll );
            Evaluation.ASSERT( grid );
            Evaluation.ASSERT( prefab );
            // The prefab stays inactive as a template. Each clone is activated in Create.
            prefab.SetActive( false );

            FriendEvent.Register( this );
            ContentChanged.Register( this );
        }
		
        protected override void _OnDestroy(){
            FriendEvent.Unregister( this );
            ContentChanged.Unregister( this );
            scroll = null;
            grid   = null;
            prefab = null;
        }

		
        // __ EventManager.IHandler ______________________________
        public void OnEvent( IEvent iEvent ){
            // Client 2 Client		
            if( typeof(FriendEvent) == iEvent.GetType() ){
                FriendEvent evt = iEvent as FriendEvent;
                switch( evt.action ){
                case Define.FriendAction.AcceptFriend:{
                    this.MoveForward( true );
                    // The list's scroll panel sits one above this panel while shown and one below
                    // when the panel moves back.
                    scroll.panel.depth = panel.depth+1;
                    Refresh();
                    break;
                }
                case Define.FriendAction.Accept:
                case Define.FriendAction.ClosePanel:{
                    break;
                }
                default:{
                    this.MoveForward( false );
                    scroll.panel.depth = panel.depth-1;
                    break;
                }
                }
            }
            else if( iEvent is ContentChanged ){
                ContentChanged msg = iEvent as ContentChanged;
                if( msg.contents == Define.Contents.FriendList ||
                    msg.contents == Define.Contents.Friend ){
                    // The list is rebuilt from scratch rather than patched, so accepted or refused
                    // requests disappear.
                    DestroyWidget();
                    Initalize();
                }
            }
        }

        private void Create( IContent iContent, long userNo ){
            GameObject go = NGUITools.AddChild( grid.gameObject, prefab );
            Evaluation.ASSERT( go );
            go.SetActive( true );			
            RequestFriendNode node = go.GetComponent<RequestFriendNode>();
            Evaluation.ASSERT( node );
            node.Open( iContent );
            UIDragScrollView dragScroll = go.GetComponent<UIDragScrollView>();
            Evaluation.ASSERT( dragScroll );
            // Points the clone's drag handling at this panel's scroll view.
            dragScroll.scrollView = scroll;			
            BoxCollider boxCollider = go.GetComponent<BoxCollider>();
            Evaluation.ASSERT( boxCollider );
            // Sizing the collider to one grid cell lets a touch anywhere in the cell hit the row.
            boxCollider.size      = new Vector3( grid.cellWidth, grid.cellHeight, 0.0f );
            requestFriendDic.Add( userNo, node );
        }

        private void Refresh(){
            grid.repositionNow = true;
            // Sorting by level happens during the forced reposition, and the scroll view then
            // returns to its start.
            grid.sorted      = true;
            grid.sortFun     = FriendWidget.SortByLevel;
            grid.Reposition();
            scroll.ResetPosition();
        }
		
        public void Initalize(){
            // create
            Bag.Friend request = Bag.Friend.Inst;
            foreach( OtherAccount other in request ){
                // Only accounts with state 3 get a row.
                if( other.stock.state != 3 ){
                    continue;
                }

                Create( other, other.stock.GID );
            }
            Refresh();
        }

        public void DestroyWidget(){
            foreach( KeyValuePair<long, RequestFriendNode> pair in this.requestFriendDic ){
                pair.Value.SetActive( false );
                Destroy( pair.Value.gameObject );
            }
            // Clearing the keys lets the next Initalize add the same GIDs again.
            requestFriendDic.Clear();
        }
    }
}
