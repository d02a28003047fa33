/*
 * Keeps the local account state in step with the server's account responses. Start registers this
 * singleton for eleven response types, and OnDestroy unregisters the same set. OnEvent checks each
 * event's runtime type and hands it to the matching OnPacket overload. Every handler returns early
 * on a nonzero errorcode. Most handlers read MyAccount.Inst.stock, change some fields, write it
 * back and announce the change through Proxy.NotifyContentChanged. Some also tell GPManager about
 * register, login or character changes. GeneralCmdRes and the two reward responses send a new
 * request instead of changing stock.
 */
using UnityEngine;
using RALNEZO;
using Newtonsoft.Json.Linq;
using RALNEZO.Content;
using RALNEZO.Content.Instance;
using Bag = RALNEZO.Content.Instance.Bag;
using RALNEZO.Content.Flyweight;
using Zenbeto;
using System;
using System.Collections.Generic;

namespace RALNEZO
{
    namespace Network
    {
        namespace Receiver
        {
            /// <summary>
            /// Proxy.Awake creates this singleton with CREATE, and the instance is the handler
            /// passed to each response type's Register.
            /// </summary>
            public class Account : MonoSingletonUndyingPassive<Account>, EventManager.IHandler
            {
                public Account() { }

                //--------------------------------------------------
                // intialize
                //--------------------------------------------------
                void Start()
                {
                    // Registration happens in Start, so this handler does not see responses that
                    // arrive before Unity calls Start.
                    LoginRes.Register(this);
                    RegisterRes.Register(this);
                    FenveviaLoginRes.Register(this);
                    FenveviaRegisterNicknameRes.Register(this);
                    UserInfoRes.Register(this);
                    GeneralCmdRes.Register(this);
                    UserInfo2Res.Register(this);
                    ModifyMessageboxRes.Register(this);
                    GetFacebookInviteRewardRes.Register(this);
                    GetRecommendedRewardRes.Register(this);
                    BuyFriendPointItemRes.Register(this);
                }

                void OnDestroy()
                {
                    // This must unregister the same types that Start registers; a type added in
                    // only one place would leave this destroyed object registered.
                    LoginRes.Unregister(this);
                    RegisterRes.Unregister(this);
                    FenveviaLoginRes.Unregister(this);
                    FenveviaRegisterNicknameRes.Unregister(this);
                    UserInfoRes.Unregister(this);
                    GeneralCmdRes.Unregister(this);
                    UserInfo2Res.Unregister(this);
                    ModifyMessageboxRes.Unregister(this);
                    GetFacebookInviteRewardRes.Unregister(this);
                    GetRecommendedRewardRes.Unregister(this);
                    BuyFriendPointItemRes.Unregister(this);
                }

                //--------------------------------------------------
                // handler
                //--------------------------------------------------
                public void OnEvent(IEvent iEvent)
                {
                    // The first matching type wins, and events of any type not listed here are
                    // ignored without error.
                    if(iEvent is RegisterRes)
                    {
                        OnPacket(iEvent as RegisterRes);
                    }
                    else if(iEvent is LoginRes)
                    {
                        OnPacket(iEvent as LoginRes);
                    }
                    else if(iEvent is FenveviaLoginRes)
                    {
                        OnPacket(iEvent as FenveviaLoginRes);
                    }
                    else if (iEvent is FenveviaRegisterNicknameRes)
                    {
                        OnPacket(iEvent as FenveviaRegisterNicknameRes);
                    }
                    else if(iEvent is UserInfoRes)
                    {
                        OnPacket(iEvent as UserInfoRes);
                    }
                    else if(iEvent is GeneralCmdRes)
                    {
                        OnPacket(iEvent as GeneralCmdRes);
                    }
                    else if(iEvent is UserInfo2Res)
                    {
                        OnPacket(iEvent as UserInfo2Res);
                    }
                    else if(iEvent is ModifyMessageboxRes)
                    {
                        OnPacket(iEvent as ModifyMessageboxRes);
                    }
                    else if(iEvent is GetFacebookInviteRewardRes)
                    {
                        OnPacket(iEvent as GetFacebookInviteRewardRes);
                    }
                    else if(iEvent is GetRecommendedRewardRes)
                    {
                        OnPacket(iEvent as GetRecommendedRewardRes);
                    }
                    else if(iEvent is BuyFriendPointItemRes)
                    {
                        OnPacket(iEvent as BuyFriendPointItemRes);
                    }
                }

                /// <summary>
                /// Only userid is taken from this response; every other stock field keeps its
                /// current value.
                /// </summary>
                void OnPacket(RegisterRes packet)
                {
                    if(0 != packet.errorcode)
                    {
                        return;
                    }

                    MyAccount.Stock stock = MyAccount.Inst.stock;
                    stock.userid = packet.userid;
                    MyAccount.Inst.stock = stock;
                    // Listeners receive the whole account as the changed content and this response
                    // as the trigger before GPManager is told.
                    Proxy.NotifyContentChanged(Define.Contents.MyAccount, MyAccount.Inst, packet);

                    GPManager.OnRegister();
                }

                void OnPacket(LoginRes packet)
                {
                    if(0 != packet.errorcode)
                    {
                        return;
                    }

                    MyAccount.Stock stock = MyAccount.Inst.stock;
                    stock.nickName = packet.nickname;
                    MyAccount.Inst.stock = stock;
                    Proxy.NotifyContentChanged(Define.Contents.MyAccount, MyAccount.Inst, packet);

                    GPManager.OnLogedIn();
                }

                void OnPacket(FenveviaLoginRes packet)
                {
                    if(0 != packet.errorcode)
                    {
                        return;
                    }

                    MyAccount.Stock stock = MyAccount.Inst.stock;
                    stock.userid = packet.userid;
                    stock.nickName = packet.nickname;
                    stock.ucbGameAccount = packet.ucbgameaccount;
                    MyAccount.Inst.stock = stock;
                    // The stock is written back even when the nickname is empty, but listeners and
                    // GPManager are told only when a nickname is present.
                    if (false == string.IsNullOrEmpty(packet.nickname))
                    {
                        Proxy.NotifyContentChanged(Define.Contents.MyAccount, MyAccount.Inst, packet);

                        GPManager.OnLogedIn();
                    }
                }

                void OnPacket(FenveviaRegisterNicknameRes packet)
                {
                    if (0 != packet.errorcode)
                    {
                        return;
                    }

                    MyAccount.Stock stock = MyAccount.Inst.stock;
                    stock.nickName = packet.nickname;
                    MyAccount.Inst.stock = stock;
                    Proxy.NotifyContentChanged(Define.Contents.MyAccount, MyAccount.Inst, packet);

                    GPManager.OnRegister();
                }

                /// <summary>
                /// The main character and vehicle are looked up by ID, so Bag.Character and
                /// Bag.Vehicle must already hold them when this response is handled.
                /// </summary>
                void OnPacket(UserInfoRes packet)
                {
                    if(0 != packet.errorcode)
                    {
                        return;
                    }

                    // 캐릭터
                    string charID = packet.info.curcharacter;		// 캐릭터 ID
                    // The character is matched by string ID, while the vehicle below is matched by
                    // a long unique number.
                    MyAccount.Inst.character = Bag.Character.Inst.Get(charID);
                    Proxy.NotifyContentChanged(Define.Contents.MainCharacter, MyAccount.Inst.character, packet);

                    // 메인차량
                    long carID = packet.info.curcar;				// 메인차량 고유번호
                    MyAccount.Inst.vehicle = Bag.Vehicle.Inst.Get(carID);
                    Proxy.NotifyContentChanged(Define.Contents.MainVehicle, MyAccount.Inst.vehicle, packet);

                    // 서버타임 동기화
                    (Singleton<DCTime>.Inst).Init(packet.time);

                    // 인벤토리 용량 증가 (구매 슬롯)
                    int capExtendByCash = (int)packet.info.inven_size_add_cash;
                    int capGarageExtendByCash = (int)packet.info.garage_size_add_cash;
                    int capExtendByMito = (int)packet.info.inven_size_add_mito;
                    int capGarageExtendByMito = (int)packet.info.garage_size_add_mito;
                    int capFriendExtendByCash = (int)packet.info.friend_count_add_cash;
                    int capFriendExtendByMito = (int)packet.info.friend_count_add_mito;

                    // Each capacity is a base plus the slots bought with either currency. For
                    // example, inven_size_add_cash 10 and inven_size_add_mito 5 give 30 + 10 + 5 =
                    // 45 item slots. The garage base is 10 and the friend base is 30.
                    int capItem = 30 + capExtendByCash + capExtendByMito;
                    int capCar = 10 + capGarageExtendByCash + capGarageExtendByMito;
                    int capFriend = 30 + capFriendExtendByCash + capFriendExtendByMito;

                    Bag.Item.Inst.Capacity = capItem;
                    Bag.Vehicle.Inst.Capacity = capCar;
                    Bag.Friend.Inst.Capacity = capFriend;

                    MyAccount.Stock stock = MyAccount.Inst.stock;
                    stock.serverSec = packet.time;
                    stock.mito = packet.info.gold;
                    stock.cash = packet.info.diamond;
                    stock.stamina = packet.info.stamina;
                    stock.staminagen = packet.info.staminagen;
                    stock.friendpoint = packet.info.friendpoint;
                    // last_mito_gacha_date counts milliseconds from the Unix epoch, so a value of
                    // 86,400,000 lands exactly one day after it.
                    stock.lastMitoGachaDate = new DateTime(1970, 1, 1).AddMilliseconds(packet.info.last_mito_gacha_date);
                    // This must run after serverSec and staminagen are set. It reads
                    // MyAccount.Inst.stock, the same object as stock, so it sees the new values.
                    stock.staminaChargeAt = CalcNextStaminaChargeTime();
                    // The stock is written back before notifying, so listeners read the new values
                    // through MyAccount.Inst.
                    MyAccount.Inst.stock = stock;
                    Proxy.NotifyContentChanged(Define.Contents.MyAccount, MyAccount.Inst, packet);

                    // This handler calls GPManager.OnCharacterChange, not a login or register
                    // hook, because it may have replaced the main character.
                    GPManager.OnCharacterChange();
                }

                void OnPacket(UserInfo2Res packet)
                {
                    if (0 != packet.errorcode)
                    {
                        return;
                    }

                    // 랭킹정보
                    if(packet.info.UserNo == Zenbeto.Network.Manager.INST.userNo)
                    {
                        // Rank is stored only when the response describes the logged-in user,
                        // matched by the network manager's userNo. A response about another user
                        // still sends the notification below, but MyAccount is left as it was.
                        Content.Instance.Rank rank = new Content.Instance.Rank(packet.info);
                        MyAccount.Inst.rank = rank;
                    }

                    Proxy.NotifyContentChanged(Define.Contents.MyAccount, MyAccount.Inst, packet);
                }

                void OnPacket(ModifyMessageboxRes packet)
                {
                    if (0 != packet.errorcode) return;

                    // A response carrying any item, or a car with a nonzero gid, is skipped here
                    // entirely. A null list or null car counts as absent, so only pure cash, mito
                    // and stamina grants reach the stock.
                    if (null != packet.item && 0 != packet.item.Count) return;
                    if (null != packet.car && 0 != packet.car.gid) return;

                    MyAccount.Stock stock = MyAccount.Inst.stock;
                    // The values are deltas: cash 100 with packet.cash 20 becomes 120.
                    stock.cash += packet.cash;
                    stock.mito += packet.mito;
                    stock.stamina += packet.stamina;
                    MyAccount.Inst.stock = stock;
                    Proxy.NotifyContentChanged(Define.Contents.MyAccount, MyAccount.Inst, packet);
                }

                void OnPacket(GetFacebookInviteRewardRes packet)
                {
                    if (0 != packet.errorcode) return;

                    // Nothing is applied locally; the reward only leads to a new ListMessageboxReq
                    // being sent.
                    Proxy.Send(ListMessageboxReq.Instance());
                }

                void OnPacket(GetRecommendedRewardRes packet)
                {
                    if (0 != packet.errorcode) return;

                    Proxy.Send(ListMessageboxReq.Instance());
                }

                void OnPacket(BuyFriendPointItemRes packet)
                {
                    if (0 != packet.errorcode) return;

                    // Only the first item's rewardstr is read, and it is parsed as a JSON object.
                    // packet.item must hold at least one entry.
                    var rewards = JsonWrapper.Deserialize<Dictionary<string, object>>(packet.item[0].rewardstr);
                    object itemTypeObj;
                    // When rewardtype is missing, the handler asserts and returns before the
                    // friend-point cost is taken, so the stock is not changed.
                    if (false == rewards.TryGetValue("rewardtype", out itemTypeObj))
                    {
                        Evaluation.ASSERT(false, "BuyFriendPointItemRes check..");
                        return;
                    }
                    var itemtype = Convert.ToInt32(itemTypeObj);

                    MyAccount.Stock stock = MyAccount.Inst.stock;
                    // A fixed 100 friend points is charged and the result is clamped at zero. For
                    // example, 60 points gives -40, which is stored as 0.
                    stock.friendpoint = MyAccount.Inst.stock.friendpoint - 100;
                    if (0 > stock.friendpoint) stock.friendpoint = 0;

                    // Reward types 1 and 2 add nothing to the stock here. Any other type adds the
                    // mito, cash and stamina amounts found in the reward, and a missing key counts
                    // as 0.
                    if (1 != itemtype && 2 != itemtype)
                    {
                        var mito = (rewards.ContainsKey("mito")) ? Convert.ToInt64(rewards["mito"]) : 0;
                        var cash = (rewards.ContainsKey("cash")) ? Convert.ToInt64(rewards["cash"]) : 0;
                        var stamina = (rewards.ContainsKey("stamina")) ? Convert.ToInt64(rewards["stamina"]) : 0;
                        stock.cash += cash;
                        stock.mito += mito;
                        stock.stamina += stamina;
                    }
                    // The write happens for every reward type, so the friend-point charge applies
                    // even when nothing is added.
                    MyAccount.Inst.stock = stock;
                    Proxy.NotifyContentChanged(Define.Contents.MyAccount, MyAccount.Inst, packet);
                }

                void OnPacket(GeneralCmdRes packet)
                {
                    if (0 != packet.errorcode)
                    {
                        // On failure the error code is only logged, and no refresh is requested.
                        Dev.Log.NetError(string.Format("GeneralCmdRes : {0}", packet.errorcode));

                        return;
                    }
                    // On success a full UserInfoReq is sent, and its UserInfoRes answer is handled
                    // by the handler above, which rebuilds stock and capacities.
                    Proxy.Send(UserInfoReq.Instance());
                }


                /// <summary>
                /// Returns the Unity Time.time at which the next stamina charge is due, or -1 when
                /// staminagen is 0. For example, with a 600-second interval, serverSec 1000 and
                /// staminagen 100 give 900 elapsed. 900 % 600 leaves 300, and 600 - 300 = 300, so
                /// the result is Time.time + 300.
                /// </summary>
                public float CalcNextStaminaChargeTime()
                {
                    var stock = MyAccount.Inst.stock;
                    if (0 == stock.staminagen)
                    {
                        return -1;
                    }

                    // 서버로부터 10분(600초)의 주기로 스테미너가 충전된다.
                    // 아래와 같은 계산으로 다음 충전 호출 시간(초)을 얻을 수 있다.
                    var spanFromStart = stock.serverSec - stock.staminagen;
                    var spanFromLast = spanFromStart % Consts.staminaChargeIntervalSec;         // 10분(600초) 주기로 충전된다.
                    var nextTime = Consts.staminaChargeIntervalSec - spanFromLast;              // 10분으로 채우기 위해 남은 시간(초)
                    // The result is on the local Time.time clock, not the server clock, so callers
                    // must compare it against Time.time.
                    return UnityEngine.Time.time + nextTime;
                }
            }
        }
    }
}
