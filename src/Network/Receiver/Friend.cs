/*
 * Receives friend-list, add-friend and modify-friend replies through the event manager and mirrors
 * them into the shared friend and stranger bags. Start registers the component as a handler for
 * the three reply types, and OnDestroy removes it. OnEvent routes each event by its runtime type
 * to the matching OnPacket overload. Each overload does nothing when the reply carries a nonzero
 * error code. Otherwise it updates the bag singletons and then calls Proxy.NotifyContentChanged
 * with the changed content and the packet. Several paths also raise the lobby's friend-update
 * bubble with the new image.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content;
using RALNEZO.Content.Instance;
using Bag = RALNEZO.Content.Instance.Bag;
using RALNEZO.Content.Flyweight;
using Newtonsoft.Json.Linq;

namespace RALNEZO
{
    namespace Network
    {
        namespace Receiver
        {
            /// <summary>
            /// Keeps the friend bag in step with friend replies and shows the lobby's new-friend
            /// bubble.
            /// </summary>
            public class Friend : MonoSingletonUndyingPassive<Friend>, EventManager.IHandler
            {
                public Friend() { }

                //--------------------------------------------------
                // intialize
                //--------------------------------------------------
                void Start()
                {
                    // Registration is tied to the component's lifetime: it starts in Start and is
                    // undone for all three reply types in OnDestroy.
                    ListFriendRes.Register(this);
                    AddFriendRes.Register(this);
                    ModifyFriendRes.Register(this);
                }

                void OnDestroy()
                {
                    ListFriendRes.Unregister(this);
                    AddFriendRes.Unregister(this);
                    ModifyFriendRes.Unregister(this);
                }

                //--------------------------------------------------
                // handler
                //--------------------------------------------------
                public void OnEvent(IEvent iEvent)
                {
                    // Only these three reply types are handled, and any other event is ignored.
                    // Each `as` cast follows a matching `is` check, so the overload never receives
                    // null from here.
                    if(iEvent is ListFriendRes)
                    {
                        OnPacket(iEvent as ListFriendRes);
                    }
                    else if(iEvent is AddFriendRes)
                    {
                        OnPacket(iEvent as AddFriendRes);
                    }
                    else if(iEvent is ModifyFriendRes)
                    {
                        OnPacket(iEvent as ModifyFriendRes);
                    }
                }

                void OnPacket(ListFriendRes packet)
                {
                    // A failed reply leaves the bag untouched and sends no notification.
                    if(0 != packet.errorcode)
                    {
                        return;
                    }

                    Bag.Friend friendBag = Bag.Friend.Inst;
                    // The bag is rebuilt from the full list. Only friend, received and requested
                    // states are kept, and any other state is dropped.
                    friendBag.Clear();
                    // The flag becomes true as soon as any kept entry is in the Receive state. The
                    // extra check on it only avoids setting it again.
                    bool isExistNewRequestFriend = false;
                    foreach(ListFriendRes.Friend friend in packet.friend)
                    {
                        if((long)Define.FriendState.Friend == friend.state
                            || (long)Define.FriendState.Receive == friend.state
                            || (long)Define.FriendState.Request == friend.state)
                        {
                            friendBag.Add(new OtherAccount(friend));
                            if((long)Define.FriendState.Receive == friend.state && !isExistNewRequestFriend)
                            {
                                isExistNewRequestFriend = true;
                            }
                        }

                    }

                    // The notification is sent even when the reply lists no friends; listeners
                    // then see an empty bag.
                    Proxy.NotifyContentChanged(Define.Contents.FriendList, friendBag, packet);

                    // The bubble appears when at least one incoming request exists. It is never
                    // hidden from here.
                    if (isExistNewRequestFriend)
                    {
                        BubblePopupAction evt = BubblePopupAction.Instance();
                        evt.action = Define.LobbyAction.FriendUpdate;
                        evt.imageType = Define.BubbleImageType.New;
                        // This is always true here, because the block only runs when the flag is
                        // set.
                        evt.imageVisible = isExistNewRequestFriend;
                        evt.Execute();
                    }
                }

                void OnPacket(AddFriendRes packet)
                {
                    if(0 != packet.errorcode)
                    {
                        return;
                    }

                    OtherAccount account = new OtherAccount(packet.friend);

                    // A newly added friend is removed from the stranger list first, so the same
                    // account is not shown in both.
                    Bag.Stranger.Inst.Remove(account.stock.GID);

                    // The stranger list is announced before the friend bag changes, so listeners
                    // of that content run while the new friend is not yet in the friend bag.
                    Proxy.NotifyContentChanged(Define.Contents.StrangerList, Bag.Stranger.Inst, packet);
                    

                    Bag.Friend.Inst.Add(account);

                    Proxy.NotifyContentChanged(Define.Contents.Friend, account, packet);

                    // Unlike the list reply, a successful add shows the bubble every time,
                    // whatever state the added account has.
                    BubblePopupAction evt = BubblePopupAction.Instance();
                    evt.action = Define.LobbyAction.FriendUpdate;
                    evt.imageType = Define.BubbleImageType.New;
                    evt.imageVisible = true;
                    evt.Execute();
                }

                void OnPacket(ModifyFriendRes packet)
                {
                    if(0 != packet.errorcode)
                    {
                        return;
                    }

                    // The operation is compared against enum values cast to long. Any other
                    // operation is ignored and sends no notification.
                    if((long)Define.FriendOperationType.Accept == packet.operation)
                    {
                        // The entry is read before it is changed or removed, so listeners still
                        // get the account afterwards. It may be null if it is not in the bag.
                        OtherAccount temp = Bag.Friend.Inst.Get(packet.friend.FriendUserNo);
                        Bag.Friend.Inst.ChangeToFriend(packet.friend.FriendUserNo);
                        Proxy.NotifyContentChanged(Define.Contents.Friend, temp, packet);

                        // The bubble is shown after an accept even when the account was not found
                        // in the bag.
                        BubblePopupAction evt = BubblePopupAction.Instance();
                        evt.action = Define.LobbyAction.FriendUpdate;
                        evt.imageType = Define.BubbleImageType.New;
                        evt.imageVisible = true;
                        evt.Execute();
                    }
                    else if((long)Define.FriendOperationType.Delete == packet.operation)
                    {
                        // Delete and Reject are handled the same way: read the entry, remove it,
                        // then pass the read value, which may be null, to listeners. Neither
                        // raises the bubble.
                        OtherAccount temp = Bag.Friend.Inst.Get(packet.friend.FriendUserNo);
                        Bag.Friend.Inst.Remove(packet.friend.FriendUserNo);
                        Proxy.NotifyContentChanged(Define.Contents.Friend, temp, packet);
                    }
                    else if((long)Define.FriendOperationType.Reject == packet.operation)
                    {
                        OtherAccount temp = Bag.Friend.Inst.Get(packet.friend.FriendUserNo);
                        Bag.Friend.Inst.Remove(packet.friend.FriendUserNo);
                        Proxy.NotifyContentChanged(Define.Contents.Friend, temp, packet);
                    }
                }
            }
        }
    }
}
