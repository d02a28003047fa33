/*
 * Friend-list row for an incoming friend request, with accept and refuse buttons. Each button
 * opens a confirmation MessageBox with localized text. Confirming sends a ModifyFriendReq for the
 * row's account GID, with operation 3 for accept and 4 for refuse. Cancelling does nothing.
 */
using UnityEngine;

namespace RALNEZO
{
    using RALNEZO.Content.Instance;
    using RALNEZO.Content;
    using RALNEZO.Network;

    public class RequestFriendNode : FriendWidget
    {
        public GameObject acceptButton;
        public GameObject refuseButton;
				
        protected override void _OnAwake(){
            Evaluation.ASSERT( acceptButton );
            Evaluation.ASSERT( refuseButton );
            // Click handlers are added once at wake and removed in _OnDestroy.
            UIEventListener.Get( acceptButton ).onClick += ClickAcceptButton;
            UIEventListener.Get( refuseButton ).onClick += ClickRefuseButton;
        }

        protected override void _OnDestroy(){
            UIEventListener.Get( acceptButton ).onClick -= ClickAcceptButton;
            UIEventListener.Get( refuseButton ).onClick -= ClickRefuseButton;
            acceptButton = null;
        }
				
        public void ClickAcceptButton( GameObject go ){
            Localize text = RALNEZO.Content.Flyweight.Localize.POOL.Create("are_you_sure_you_want_to_accept");
			
            // The cancel callback is empty, so declining closes the box without a request.
            MessageBox.Open( "DC_Mobile", text.ToString(), Accept, ()=>{}, MessageBox.Type.Message );
        }

        public void ClickRefuseButton( GameObject go ){
            Localize text = RALNEZO.Content.Flyweight.Localize.POOL.Create("are_you_sure_you_want_to_refuse");
			
            MessageBox.Open( "DC_Mobile", text.ToString(), Refuse, ()=>{}, MessageBox.Type.Message );
        }

        public void Accept(){
            // iContent is the account passed to the row's Open when RequestFriendPanel creates it.
            OtherAccount other = iContent as OtherAccount;			
            ModifyFriendReq req = ModifyFriendReq.Instance();
            req.userno = other.stock.GID;
            // Operation code 3 is what this row sends to accept. Refuse sends 4.
            req.operation = 3;
            Proxy.Send( req );
        }

        public void Refuse(){
            OtherAccount other = iContent as OtherAccount;			
            ModifyFriendReq req = ModifyFriendReq.Instance();
            req.userno = other.stock.GID;
            req.operation = 4;
            Proxy.Send( req );
        }
    }
}
