/*
 * Sub-panel for recommendation rewards. _Start requests the recommendation count. The response
 * shows the count and opens five RecommandReward rows. A FriendEvent Recommander brings the panel
 * forward, ClosePanel leaves it alone, and any other action moves it back. Unlike the invite
 * panel, nothing here asks for the count again after the first request.
 */
namespace RALNEZO
{
    using UnityEngine;
    using RALNEZO.Content.Instance;
    using RALNEZO.Content;
    using RALNEZO.Network;

    public class RecommenderPanel : SubPanel, EventManager.IHandler
    {
        public UILabel				recommendCount;
        public RecommandReward		reward1;
        public RecommandReward		reward2;
        public RecommandReward		reward3;
        public RecommandReward		reward4;
        public RecommandReward		reward5;
		
        protected override void _Awake(){
            FriendEvent.Register( this );
            RecommendedCountRes.Register( this );
			
            Evaluation.ASSERT( recommendCount );
            Evaluation.ASSERT( reward1 );
            Evaluation.ASSERT( reward2 );
            Evaluation.ASSERT( reward3 );
            Evaluation.ASSERT( reward4 );
            Evaluation.ASSERT( reward5 );
            // Hidden until the first RecommendedCountRes supplies a number.
            recommendCount.gameObject.SetActive( false );
        }
        protected override void _Start(){
            Proxy.Send( RecommendedCountReq.Instance() );
        }
        protected override void _OnDestroy(){
            FriendEvent.Unregister( this );
            RecommendedCountRes.Unregister( this );
        }
				
        public void OnEvent( IEvent iEvent ){
            if( typeof(FriendEvent) == iEvent.GetType() ){
                FriendEvent evt = iEvent as FriendEvent;
                switch( evt.action ){
                case Define.FriendAction.Recommander:{
                    this.MoveForward( true );
                    break;
                }
                case Define.FriendAction.ClosePanel:{
                    break;
                }
                default:{
                    this.MoveForward( false );
                    break;
                }
                }
            }
            else if( iEvent is RecommendedCountRes ){
                RecommendedCountRes res = iEvent as RecommendedCountRes;
                recommendCount.gameObject.SetActive( true );
                recommendCount.text = res.cnt.ToString();
                // Five rewarded entries are expected. A shorter array throws after the earlier
                // rows are updated, and the error is logged.
                try {
                    UpdateWidget( reward1, res.cnt, res.rewarded[0] );
                    UpdateWidget( reward2, res.cnt, res.rewarded[1] );
                    UpdateWidget( reward3, res.cnt, res.rewarded[2] );
                    UpdateWidget( reward4, res.cnt, res.rewarded[3] );
                    UpdateWidget( reward5, res.cnt, res.rewarded[4] );
                }
                catch( System.Exception e ){
                    Dev.Log.Error( e.ToString() );
                }
            }
        }
        private void UpdateWidget( RecommandReward widget, long curCount, RecommendedCountRes.Rewarded info ){
            widget.Open( info.id_cnt, curCount, info.state == 1, Gift.Create( info.rewardstr ) );

            // For each rewarded row, counts of 30 or less that are multiples of 5 raise a "New"
            // bubble on the lobby's friend button. For example, 10 fires and 12 or 35 do not. With
            // several rewarded rows, the bubble action runs once per row.
            if( ( curCount <= 30 ) && ( ( curCount % 5) == 0 ) && ( info.state == 1 ) ) {
                BubblePopupAction action = BubblePopupAction.Instance();
                action.action       = Define.LobbyAction.FriendUpdate;
                action.imageType    = Define.BubbleImageType.New;
                action.imageVisible = true;
                action.Execute();
            }
        }
    }
}
