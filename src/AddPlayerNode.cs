/*
 * A friend-list row for another player with a request button. A click asks for confirmation. On OK
 * it checks friend capacity and sends an AddFriendReq with the player's GID. It then
 * re-initialises the row and calls the optional list and scroll refresh callbacks set by its
 * owner.
 */
using UnityEngine;

namespace RALNEZO {
public class AddPlayerNode : FriendWidget {
    public delegate void RefreshPanel();
    public GameObject requestButton;
    public RefreshPanel scrollRefresh;
    public RefreshPanel updateList;


    protected override void _OnAwake() {
        Evaluation.ASSERT(requestButton);
        
        UIEventListener.Get(requestButton).onClick += ClickRequestFriend;
    }
    protected override void _OnDestroy() {
        UIEventListener.Get(requestButton).onClick -= ClickRequestFriend;
        requestButton = null;
    }

    public void ClickRequestFriend(GameObject go) {
        Content.Instance.Localize needCheck = Content.Flyweight.Localize.POOL.Create("are_you_sure_you_want_to_request");
		MessageBox.Open("DC_Mobile", needCheck.ToString(), "OK", "Cancel", RequestAddFriend, () => {}, MessageBox.Type.Message);
    }
    
    public void RequestAddFriend() {
        // When the friend bag has no empty space, the player is offered the item shop instead, and
        // no request is sent.
        if (0 == RALNEZO.Content.Instance.Bag.Friend.Inst.EmptySpace) {
            Content.Instance.Localize needCheck = Content.Flyweight.Localize.POOL.Create("your_friend_count_is_Max");
			MessageBox.Open("DC_Mobile", needCheck.ToString(), "Shop", "Cancel", PageHelper.OpenItemShop, () => {}, MessageBox.Type.Message);
            return;
        }
		
		
        // iContent is expected to be an OtherAccount; with the as cast, any other content gives
        // null here.
        RALNEZO.Content.Instance.OtherAccount player = iContent as RALNEZO.Content.Instance.OtherAccount;
        
        AddFriendReq req = AddFriendReq.Instance();
        req.userno = player.stock.GID;
        RALNEZO.Network.Proxy.Send(req);

        Init();
        // Either callback may be left unset; each is invoked only when assigned.
        if (updateList != null) {
            updateList();
        }
        if (scrollRefresh != null) {
            scrollRefresh();
        }
    }
}
} // end of namespace DC
