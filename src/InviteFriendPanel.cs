/*
 * Sub-panel for friend-invitation rewards. _Start asks the server for the invite count. The
 * response fills the count label and opens five InviteFriendReward rows with that count, their
 * target, their state and their gift. A FacebookInviteFinished event asks again, so the numbers
 * refresh after inviting. A FriendEvent InviteFriend brings the panel forward, ClosePanel leaves
 * it alone, and any other action moves it back.
 */
namespace RALNEZO
{
    using UnityEngine;
    using RALNEZO.Content.Instance;
    using RALNEZO.Content;
    using RALNEZO.Network;

    public class InviteFriendPanel : SubPanel, EventManager.IHandler
    {
        public UILabel				invitedCount;
        public InviteFriendReward	reward1;
        public InviteFriendReward	reward2;
        public InviteFriendReward	reward3;
        public InviteFriendReward	reward4;
        public InviteFriendReward	reward5;

        protected override void _Awake(){
            FriendEvent.Register( this );
            FacebookInviteCountRes.Register( this );
            FacebookInviteFinished.Register( this );
			
            Evaluation.ASSERT( invitedCount );
            Evaluation.ASSERT( reward1 );
            Evaluation.ASSERT( reward2 );
            Evaluation.ASSERT( reward3 );
            Evaluation.ASSERT( reward4 );
            Evaluation.ASSERT( reward5 );
            // The count label is hidden until the first response arrives.
            invitedCount.gameObject.SetActive( false );
        }
        protected override void _Start(){
            Proxy.Send( FacebookInviteCountReq.Instance() );
        }
        protected override void _OnDestroy(){
            FriendEvent.Unregister( this );
            FacebookInviteCountRes.Unregister( this );
            FacebookInviteFinished.Unregister( this );
        }
				
        public void OnEvent( IEvent iEvent ){
            if( typeof(FriendEvent) == iEvent.GetType() ){
                FriendEvent evt = iEvent as FriendEvent;
                switch( evt.action ){
                case Define.FriendAction.InviteFriend:{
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
            else if( iEvent is FacebookInviteCountRes ){
                FacebookInviteCountRes res = iEvent as FacebookInviteCountRes;
                invitedCount.text = res.cnt.ToString();
                invitedCount.gameObject.SetActive( true );
                // rewarded needs at least five entries. A shorter array throws; the exception is
                // logged, and rows before the failing index keep their update.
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
            else if( iEvent is FacebookInviteFinished ){
                // Repeating the count request refreshes both the label and each row's button
                // state.
                Proxy.Send( FacebookInviteCountReq.Instance() );
            }
        }
        private void UpdateWidget( InviteFriendReward widget, long curCount, FacebookInviteCountRes.Rewarded info ){
            // A state of 1 is passed as already rewarded. The gift is parsed from rewardstr.
            widget.Open( info.id_cnt, curCount, info.state == 1, Gift.Create( info.rewardstr ) );
        }
    }
}
