/*
 * Reward row for a recommendation-count milestone. A click sends GetRecommendedRewardReq with the
 * row's target count. A successful response whose triggering request carries the same target hides
 * this row's get button.
 */
namespace RALNEZO
{
    using UnityEngine;
    using RALNEZO.Network;

	
    public class RecommandReward : IFriendReward, EventManager.IHandler
    {
        protected override void TryGetReward( long count ) {
            GetRecommendedRewardReq req = GetRecommendedRewardReq.Instance();
            req.id_cnt = count;
            Proxy.Send( req );
        }

        public override void Open( long _targetCount, long _curCount, bool _rewarded, Gift _gift ){
            base.Open( _targetCount, _curCount, _rewarded, _gift );
            // Listening starts only once Open has set targetCount, which the response is matched
            // against.
            GetRecommendedRewardRes.Register( this );
        }
        protected override void OnDestroy(){
            base.OnDestroy();
            GetRecommendedRewardRes.Unregister( this );
        }
        
        // __ EventManager.IHandler ______________________________
        public void OnEvent( IEvent iEvent ){
            // Server 2 Client
            if( iEvent is GetRecommendedRewardRes ){
                GetRecommendedRewardRes res = iEvent as GetRecommendedRewardRes;
                // Responses with a non-zero error code leave the button untouched.
                if( res.errorcode != 0 ){
                    return;
                }
                GetRecommendedRewardReq req = res.trigger as GetRecommendedRewardReq;
                if( null == req ){
                    return;
                }
                // All open rows get the same response, and only the one whose target matches the
                // request reacts.
                if( targetCount == req.id_cnt ){
                    btnGetButton.SetActive( false );
                }
            }
        }
    }
}
