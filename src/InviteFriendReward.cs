/*
 * Reward row for an invite-count milestone. A click sends GetFacebookInviteRewardReq with the
 * row's target count. A successful response whose triggering request has the same target hides
 * that row's get button.
 */
namespace RALNEZO
{
    using UnityEngine;
    using RALNEZO.Network;

	
    public class InviteFriendReward : IFriendReward, EventManager.IHandler
    {
        protected override void TryGetReward( long count ) {
            GetFacebookInviteRewardReq req = GetFacebookInviteRewardReq.Instance();
            req.id_cnt = count;
            Proxy.Send( req );
        }

        public override void Open( long _targetCount, long _curCount, bool _rewarded, Gift _gift ){
            base.Open( _targetCount, _curCount, _rewarded, _gift );
            // The response listener is registered in Open rather than Awake, so a row only listens
            // after it has been filled.
            GetFacebookInviteRewardRes.Register( this );
        }
        protected override void OnDestroy(){
            base.OnDestroy();
            GetFacebookInviteRewardRes.Unregister( this );
        }
        
        // __ EventManager.IHandler ______________________________
        public void OnEvent( IEvent iEvent ){
            // Server 2 Client
            if( iEvent is GetFacebookInviteRewardRes ){
                GetFacebookInviteRewardRes res = iEvent as GetFacebookInviteRewardRes;
                // A non-zero error code leaves the button visible so the user can try again.
                if( res.errorcode != 0 ){
                    return;
                }
                GetFacebookInviteRewardReq req = res.trigger as GetFacebookInviteRewardReq;
                if( null == req ){
                    return;
                }
                // Every open row receives every response, and only the row whose target matches
                // the request hides its button.
                if( targetCount == req.id_cnt ){
                    btnGetButton.SetActive( false );
                }
            }
        }
    }
}
