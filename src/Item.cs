/*
 * Applies server responses about items to local state. Start hands this object to nine response
 * types' Register calls, OnDestroy undoes the same nine, and OnEvent routes each event by its
 * runtime type to the matching OnPacket overload. A handler that acts returns first on a nonzero
 * errorcode. It then edits the shared item, vehicle or friend bags or the account stock through
 * their Inst instances, and calls Proxy.NotifyContentChanged last so listeners see finished state.
 * A response type added here needs an entry in Start, OnDestroy and the OnEvent chain.
 */
using UnityEngine;

using PlayerPrefs = UnityEngine.PlayerPrefs;
using Json = Facebook.MiniJSON.Json;
using RALNEZO.Content.Flyweight;
using Convert = System.Convert;
using RALNEZO.Content.Instance;
using RALNEZO.Content.Helper;

using Bag = RALNEZO.Content.Instance.Bag;

namespace RALNEZO
{
	namespace Network
	{
		namespace Receiver
		{
			public class Item : MonoSingletonUndyingPassive<Network.Receiver.Item>
				, EventManager.IHandler
			{
				public Item()
				{}

				void Start()
				{
					UserItemRes.Register(this);
					BuyShopItemRes.Register(this);
					ResellItemRes.Register(this);
					EquipItemRes.Register(this);
					ModifyMessageboxRes.Register(this);
					RewardMainMissionRes.Register(this);
					GetFacebookInviteRewardRes.Register(this);
					GetRecommendedRewardRes.Register(this);
					UserInfo2Res.Register(this);
				}

				void OnDestroy()
				{
					UserItemRes.Unregister(this);
					BuyShopItemRes.Unregister(this);
					ResellItemRes.Unregister(this);
					EquipItemRes.Unregister(this);
					ModifyMessageboxRes.Unregister(this);
					RewardMainMissionRes.Unregister(this);
					GetFacebookInviteRewardRes.Unregister(this);
					GetRecommendedRewardRes.Unregister(this);
					UserInfo2Res.Unregister(this);
				}

				public void OnEvent(IEvent iEvent)
				{
					// The type tests run in order and stop at the first match; an event of any
					// type not listed falls through and is ignored.
					if(iEvent is UserItemRes)
						this.OnPacket(iEvent as UserItemRes);
					else
					if(iEvent is BuyShopItemRes)
						this.OnPacket(iEvent as BuyShopItemRes);
					else
					if(iEvent is ResellItemRes)
						this.OnPacket(iEvent as ResellItemRes);
					else
					if(iEvent is EquipItemRes)
						this.OnPacket(iEvent as EquipItemRes);
					else
					if(iEvent is ModifyMessageboxRes)
						this.OnPacket(iEvent as ModifyMessageboxRes);
					else
					if(iEvent is RewardMainMissionRes)
						OnPacket(iEvent as RewardMainMissionRes);
					else
					if(iEvent is GetFacebookInviteRewardRes)
						this.OnPacket(iEvent as GetFacebookInviteRewardRes);
					else
					if(iEvent is GetRecommendedRewardRes)
						this.OnPacket(iEvent as GetRecommendedRewardRes);
					else
					if(iEvent is UserInfo2Res)
						this.OnPacket(iEvent as UserInfo2Res);
				}

				private void OnPacket(UserItemRes packet)
				{
					if(packet.errorcode != 0L)
						return;

					RALNEZO.Content.Instance.Bag.Item	items = RALNEZO.Content.Instance.Bag.Item.Inst;

					// Clearing before refilling makes this response replace the whole item list
					// instead of merging into it, so an empty item list leaves the bag empty.
					items.Clear();
					foreach(UserItemRes.Item item in packet.item)
						items.Add(new RALNEZO.Content.Instance.Item(item));

					Proxy.NotifyContentChanged(Define.Contents.ItemList, items, packet);
				}

				private void OnPacket(UserInfo2Res packet)
				{}

				private void OnPacket(BuyShopItemRes packet)
				{
					if(packet.errorcode != 0L)
						return;

					RALNEZO.Content.Instance.Bag.Item	items = RALNEZO.Content.Instance.Bag.Item.Inst;
					// Prices of the bought entries are summed in these two totals and taken off
					// the account stock once, after the loop.
					System.Int64					mitoPrice = 0L;
					System.Int64					cashPrice = 0L;

					bool							expandSpace = false;
					string							mode = string.Empty;

					foreach(BuyShopItemRes.Item item in packet.item)
					{
						// Expansion ids raise a bag capacity by the entry's stack instead of
						// adding an item; for example an I_expand_garage entry with stack 5 lifts
						// the vehicle bag capacity by 5.
						switch(item.id)
						{
						case "I_expand_inven":
							RALNEZO.Content.Instance.Bag.Item.Inst.Capacity += (int)item.stack;
							expandSpace = true;
							mode = "inventory";
							break;

						case "I_expand_garage":
							RALNEZO.Content.Instance.Bag.Vehicle.Inst.Capacity += (int)item.stack;
							expandSpace = true;
							mode = "garage";
							break;

						case "I_expand_friend":
							RALNEZO.Content.Instance.Bag.Friend.Inst.Capacity += (int)item.stack;
							expandSpace = true;
							mode = "friend";
							break;

						default:
							// A non-expansion entry with gid 0 is skipped by continue, which also
							// skips the price lookup below, so it adds nothing to the deducted
							// totals.
							if(item.gid == 0L)
								continue;
							else
							{
								items.Add(new RALNEZO.Content.Instance.Item(item));
							}
							break;
						}

						RALNEZO.Content.Flyweight.Shop	shopItem = null;

						// Each entry is priced from the Shop pool by id: a nonzero PriceCash is
						// charged as cash, otherwise PriceMito as mito, never both, and an id
						// missing from the pool costs nothing. For example two entries with
						// PriceCash 0 and PriceMito 300 deduct 600 mito.
						if(RALNEZO.Content.Flyweight.Shop.POOL.Get(item.id, out shopItem))
						{
							if(shopItem.PriceCash != 0)
								cashPrice += shopItem.PriceCash;
							else
								mitoPrice += shopItem.PriceMito;

						}

						if(expandSpace)
						{
							// The increase_to_space template gets its <MessageBoxString> token
							// filled with mode, the bag name set by the expansion case.
							RALNEZO.Content.Instance.Localize	format = RALNEZO.Content.Flyweight.Localize.POOL.Create("increase_to_space");
							format.Set("<MessageBoxString>", mode);
							MessageBox.Open("DC_Mobile", format.ToString(), global::MessageBox.Type.Message);

						}

					}

					foreach(BuyShopItemRes.Itemdel item in packet.itemdel)
						items.Remove(item.gid);

					// The stock is read into a local, reduced, then assigned back to
					// MyAccount.Inst.stock before either notification goes out.
					RALNEZO.Content.Instance.MyAccount.Stock	stock = RALNEZO.Content.Instance.MyAccount.Inst.stock;

					stock.cash -= cashPrice;
					stock.mito -= mitoPrice;

					RALNEZO.Content.Instance.MyAccount.Inst.stock = stock;

					Proxy.NotifyContentChanged(Define.Contents.MyAccount, MyAccount.Inst, packet);
					Proxy.NotifyContentChanged(Define.Contents.ItemList, items, packet);
				}

				private void OnPacket(ResellItemRes packet)
				{
					if(packet.errorcode != 0L)
						return;

					// itemdel.stack is the count the server says remains after the sale, not the
					// count sold.
					RALNEZO.Content.Instance.Item	item = RALNEZO.Content.Instance.Bag.Item.Inst.Get(packet.itemdel.gid);
					System.Int64				remainStack = packet.itemdel.stack;	// 남은 갯수

					RALNEZO.Content.Instance.Item.Stock	itemStock = item.stock;
					// The sold count is taken before the stack is overwritten; an old stack of 5
					// with 2 remaining gives sellStack 3.
					int								sellStack = item.stock.stack - (int)remainStack;	// 판매한 갯수
					itemStock.stack = (int)remainStack;
					item.stock = itemStock;

					RALNEZO.Content.Instance.MyAccount.Stock	currency = RALNEZO.Content.Instance.MyAccount.Inst.stock;

					// The credit is SellPrice times the sold count in long arithmetic; SellPrice
					// 40 and sellStack 3 add 120 mito.
					currency.mito += (long)item.stock.flyweight.SellPrice * (long)sellStack;

					RALNEZO.Content.Instance.MyAccount.Inst.stock = currency;

					// 모두 판매한 아이템이면, 아이템 목록에서 지운다.
					if(item.stock.stack <= 0)
						RALNEZO.Content.Instance.Bag.Item.Inst.Remove(packet.itemdel.gid);

					Proxy.NotifyContentChanged(Define.Contents.MyAccount, MyAccount.Inst, packet);
					Proxy.NotifyContentChanged(Define.Contents.ItemList, RALNEZO.Content.Instance.Bag.Item.Inst, packet);
				}

				private void OnPacket(EquipItemRes packet)
				{
					if(packet.errorcode != 0L)
						return;

					// Each entry is found by gid and placed on the given car id and slot, with one
					// Item notification per entry and no ItemList notification.
					foreach(EquipItemRes.Item item in packet.item)
					{
						RALNEZO.Content.Instance.Item	i = RALNEZO.Content.Instance.Bag.Item.Inst.Get(item.gid);
						i.Equip(item.cargid, (int)item.carslot);
						Proxy.NotifyContentChanged(Define.Contents.Item, i, packet);
					}
				}

				private void OnPacket(ModifyMessageboxRes packet)
				{
					if(packet.errorcode != 0L)
						return;

					if(packet.item == null || packet.item.Count == 0)
						return;

					RALNEZO.Content.Instance.Bag.Item	items = RALNEZO.Content.Instance.Bag.Item.Inst;

					foreach(ModifyMessageboxRes.Item item in packet.item)
					{
						// Gacha에서만 gid가 NULL이다.
						// 그런 경우, Capcacity만 확장(증가)해 주므로, 곧바로 continue 해 준다.
						if(item.gid == 0L)
						{
							// With gid 0 only the three expansion ids have an effect, raising the
							// matching bag capacity by stack; any other id with gid 0 is passed
							// over.
							switch(item.id)
							{
							case "I_expand_inven":
								RALNEZO.Content.Instance.Bag.Item.Inst.Capacity += (int)item.stack;
								break;

							case "I_expand_garage":
								RALNEZO.Content.Instance.Bag.Vehicle.Inst.Capacity += (int)item.stack;
								break;

							case "I_expand_friend":
								RALNEZO.Content.Instance.Bag.Friend.Inst.Capacity += (int)item.stack;
								break;
							}
							continue;
						}

						// Entries with a gid are upserted: a held item is updated in place, an
						// unknown gid becomes a new item, and each sends its own Item notification
						// before the single ItemList notification after the loop.
						RALNEZO.Content.Instance.Item i = items.Get(item.gid);

						if(i != null)
						{
							i.Update(item);
							Proxy.NotifyContentChanged(Define.Contents.Item, i, packet);

						}
						else
						{
							i = new RALNEZO.Content.Instance.Item(item);
							items.Add(i);
							Proxy.NotifyContentChanged(Define.Contents.Item, i, packet);

						}
					}

					Proxy.NotifyContentChanged(Define.Contents.ItemList, items, packet);
				}

				/// <summary>
				/// Reward currency goes through an int cast before it is added, and the account is
				/// notified before the reward items are upserted by gid.
				/// </summary>
				public void OnPacket(RewardMainMissionRes packet)
				{
					if(packet.errorcode != 0L)
						return;

					MyAccount.Stock	accountStock = MyAccount.Inst.stock;

					accountStock.mito += (int)packet.rewardmito;
					accountStock.cash += (int)packet.rewardcash;

					MyAccount.Inst.stock = accountStock;

					Proxy.NotifyContentChanged(Define.Contents.MyAccount, MyAccount.Inst, packet);

					RALNEZO.Content.Instance.Bag.Item	items = RALNEZO.Content.Instance.Bag.Item.Inst;

					foreach(RewardMainMissionRes.Rewarditem item in packet.rewarditem)
					{
						RALNEZO.Content.Instance.Item i = items.Get(item.gid);

						// 여전히 보유하고 있는 아이템이면, 그 아이템을 갱신한다.
						if(i != null)
						{
							i.Update(item);

						}
						// 보유하고 있지 않은 아이템이면, 새 아이템을 추가한다.
						else
						{
							i = new RALNEZO.Content.Instance.Item(item);
							items.Add(i);

						}
					}

					Proxy.NotifyContentChanged(Define.Contents.ItemList, items, packet);
				}

				/// <summary>
				/// Only the error check runs here and in the next handler, so these two reward
				/// responses change no local state in this class.
				/// </summary>
				private void OnPacket(GetFacebookInviteRewardRes packet)
				{
					if(packet.errorcode != 0L)
						return;
				}

				private void OnPacket(GetRecommendedRewardRes packet)
				{
					if(packet.errorcode != 0L)
						return;
				}
			}

		}// namespace Receiver
	}
}
