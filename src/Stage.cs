/*
 * Applies stage responses to local stage, account and record state. Normal stage lists merge into
 * Bag.NormalStage, while event stage lists replace Bag.EventStage. StartStageRes and EndStageRes
 * both act on the stage held in Pref's IStageInst, so that instance must be the one being played
 * when they arrive. EndStageRes credits rewards and experience, fills GameRecord for the lobby,
 * and then sets the stage's clear state through ProcessNormalStage or ProcessEventStage.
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
			public class Stage : MonoSingletonUndyingPassive<Network.Receiver.Stage>
				, EventManager.IHandler
			{
				public Stage()
				{}

				void Start()
				{
					ListStageRes.Register(this);
					ListEventStageRes.Register(this);
					EndStageRes.Register(this);
					StartStageRes.Register(this);
				}

				void OnDestroy()
				{
					ListStageRes.Unregister(this);
					ListEventStageRes.Unregister(this);
					EndStageRes.Unregister(this);
					StartStageRes.Unregister(this);
				}

				public void OnEvent(IEvent iEvent)
				{
					if(iEvent is ListStageRes)
						this.OnPacket(iEvent as ListStageRes);
					else
					if(iEvent is ListEventStageRes)
						this.OnPacket(iEvent as ListEventStageRes);
					else
					if(iEvent is EndStageRes)
						this.OnPacket(iEvent as EndStageRes);
					else
					if(iEvent is StartStageRes)
						this.OnPacket(iEvent as StartStageRes);
				}

				private void OnPacket(ListStageRes packet)
				{
					if(packet.errorcode != 0L)
						return;

					RALNEZO.Content.Instance.Bag.NormalStage	stages = RALNEZO.Content.Instance.Bag.NormalStage.Inst;

					foreach(ListStageRes.Stage stage in packet.stage)
					{
						// An Uncleared state from the server is stored as Active; stages already
						// in the bag are updated, new ids are added, and stages missing from the
						// response stay as they are.
						if(stage.state == (long)Define.StageState.Uncleared)
							stage.state = (long)Define.StageState.Active;

						RALNEZO.Content.Instance.NormalStage	instance = stages.Get(stage.id);

						if(instance != null)
							instance.Update(stage);
						else
							stages.Add(new RALNEZO.Content.Instance.NormalStage(stage));
					}

					Proxy.NotifyContentChanged(Define.Contents.StageList, stages, packet);
				}

				private void OnPacket(ListEventStageRes packet)
				{
					if(packet.errorcode != 0L)
						return;

					RALNEZO.Content.Instance.Bag.EventStage	stages = RALNEZO.Content.Instance.Bag.EventStage.Inst;

					// Event stages are cleared and rebuilt, unlike the merge above, yet both
					// handlers send the same StageList content id.
					stages.Clear();

					foreach(ListEventStageRes.Stage stage in packet.stage)
						stages.Add(new RALNEZO.Content.Instance.EventStage(stage));

					Proxy.NotifyContentChanged(Define.Contents.StageList, stages, packet);
				}

				private void OnPacket(EndStageRes packet)
				{
					if(packet.errorcode != 0L)
						return;

					EndStageRes.Result			result = packet.result;

					// 보상 적용
					//// 재화 보상
					EndStageRes.Reward			reward = packet.reward;
					// Currency collects in this local across the whole handler, box cash and mito
					// included, and is assigned back only after the box loop, so assigning it
					// earlier would lose the box currency.
					RALNEZO.Content.Instance.MyAccount.Stock	moneyStock = RALNEZO.Content.Instance.MyAccount.Inst.stock;

					moneyStock.mito += reward.mito;
					moneyStock.cash += reward.cash;

					//// 캐릭터 경험치 보상
					RALNEZO.Content.Instance.Character.Stock	expStock = RALNEZO.Content.Instance.MyAccount.Inst.character.stock;
					expStock.totalExp += reward.exp;

					int	oldLevel = expStock.level;
					// newLevel is the level after ForceUpdateLevel runs on the raised totalExp; an
					// old level 4 and new level 6 give changedLevel 2 below, and OnLevelUp is
					// called once however many levels were gained.
					int	newLevel = expStock.ForceUpdateLevel();

					RALNEZO.Content.Instance.MyAccount.Inst.character.stock = expStock;

					if(oldLevel != newLevel)
						GPManager.OnLevelUp();

					//// 게임 종료후, 로비에서 보여주는 기록을 위해 이를 GameRecord에 저장해 둔다.
					Singleton<GameRecord>.Inst.score = result.point;
					Singleton<GameRecord>.Inst.bestScore = result.bestpoint;
					Singleton<GameRecord>.Inst.distance = result.distance;
					Singleton<GameRecord>.Inst.huvkillcnt = (int)result.huvkillcnt;
					Singleton<GameRecord>.Inst.crashcnt = (int)result.crashcnt;

					Singleton<GameRecord>.Inst.driftcntperfect = (int)result.driftcntperfect;
					Singleton<GameRecord>.Inst.driftcntgood = (int)result.driftcntgood;
					Singleton<GameRecord>.Inst.driftcntbad = (int)result.driftcntbad;

					Singleton<GameRecord>.Inst.questsuccess = result.questsuccess == 1L;	// 1이면 참, 2이면 거짓
					Singleton<GameRecord>.Inst.bonusPointBoost = (int)result.bonuspoint;

					Singleton<GameRecord>.Inst.changedLevel = newLevel - oldLevel;
					// GameRecord.mito holds only reward.mito; mito from boxes reaches the account
					// but not this field.
					Singleton<GameRecord>.Inst.mito = (int)reward.mito;
					Singleton<GameRecord>.Inst.experience = reward.exp;

					//// 최고기록을 갱신했는지 판단해서, 갱신했다면, 로컬에 저장과, GameRecord에 사실을 저장해 두어, 로비에서 표시할 수 있도록.. 
					if(false == MonoSingletonUndying<Pref>.Inst.IStageInst.isEventStage)
					{
						// Best score and distance are saved only for normal stages, and the flags
						// returned by SaveStageRecord are kept for the lobby.
						RALNEZO.Content.Flyweight.IStage	flyweight = StageHelper.IFlyweight(MonoSingletonUndying<Pref>.Inst.IStageInst);

						Singleton<GameRecord>.Inst.bestScoreUpdated = Utility.SaveStageRecord(flyweight, result.point, true);
						Singleton<GameRecord>.Inst.bestDistUpdated = Utility.SaveStageRecord(flyweight, result.distance, false);
					}

					// PlayerPrefs.Save writes the preference changes to disk now instead of
					// waiting for the application to quit.
					UnityEngine.PlayerPrefs.Save();

					//// 박스 보상 적용
					foreach(EndStageRes.Boxreward box in reward.boxreward)
					{
						GameRecord.Reward	boxReward = new GameRecord.Reward();

						// Box types compare case-insensitively. Item and car boxes record the
						// reward and request a fresh item or car list, cash and mito boxes add to
						// the local stock, and any other type is skipped without a record.
						if(string.Compare(box.type, "item", true) == 0)
						{
							boxReward.content = Define.Contents.Item;
							boxReward.id = box.result_id;
							boxReward.count = (int)box.count;
							
							Proxy.Send(UserItemReq.Instance());
						}
						else
						if(string.Compare(box.type, "car", true) == 0)
						{
							boxReward.content = Define.Contents.Vehicle;
							boxReward.id = box.result_id;
							boxReward.count = (int)box.count;
							// int.Parse throws a FormatException when prop_etc is not an integer,
							// ending the handler before the account stock is written.
							boxReward.level = int.Parse(box.prop_etc);
							
							Proxy.Send(ListCarReq.Instance());
						}
						else
						if(string.Compare(box.type, "cash", true) == 0)
						{
							boxReward.content = Define.Contents.Cash;
							boxReward.count = (int)box.count;

							moneyStock.cash += boxReward.count;
						}
						else
						if(string.Compare(box.type, "mito", true) == 0)
						{
							boxReward.content = Define.Contents.Mito;
							boxReward.count = (int)box.count;

							moneyStock.mito += boxReward.count;
						}
						else
						{
							continue;
						}

						Singleton<GameRecord>.Inst.Add(boxReward);
					}

					//// 보상 적용
					RALNEZO.Content.Instance.MyAccount.Inst.stock = moneyStock;

					// Stage state is updated only after the account stock is assigned, and
					// UserInfoReq is sent last to reload user data from the server.
					if(false == MonoSingletonUndying<Pref>.Inst.IStageInst.isEventStage)
						ProcessNormalStage(packet);
					else
						ProcessEventStage(packet);
					
					Proxy.NotifyContentChanged(Define.Contents.Character, RALNEZO.Content.Instance.MyAccount.Inst.character, packet);
					Proxy.NotifyContentChanged(Define.Contents.MyAccount, RALNEZO.Content.Instance.MyAccount.Inst, packet);

					Proxy.Send(UserInfoReq.Instance());
				}

				private void OnPacket(StartStageRes packet)
				{
					if(packet.errorcode != 0L)
						return;

					RALNEZO.Content.Instance.IStage	instance = MonoSingletonUndying<Pref>.Inst.IStageInst;

					// The server's stage id is checked against the locally selected stage before
					// any state changes.
					Evaluation.ASSERT(packet.id == StageHelper.ID(instance), "[DC] Stage ID is not equal with local and server. " + packet.id);

					RALNEZO.Content.Instance.Bag.Item	bagItem = RALNEZO.Content.Instance.Bag.Item.Inst;

					// Only stacks of items already in the bag are overwritten; gids the bag does
					// not hold are ignored, and ClearInvalidItems runs after the loop.
					foreach(StartStageRes.Item item in packet.item)
					{
						RALNEZO.Content.Instance.Item	instanceItem = bagItem.Get(item.gid);

						if(instanceItem != null)
						{
							RALNEZO.Content.Instance.Item.Stock	itemStock = instanceItem.stock;

							itemStock.stack = (int)item.stack;
							instanceItem.stock = itemStock;
						}
					}

					bagItem.ClearInvalidItems();

					//// 스태미나 갱신
					RALNEZO.Content.Instance.MyAccount.Stock	moneyStock = RALNEZO.Content.Instance.MyAccount.Inst.stock;

					// Stamina and the two paid prices are subtracted, but friendpoint is replaced
					// by the server's value; for example stamina 10 and a stage cost of 2 leave 8.
					moneyStock.stamina -= StageHelper.Stamina(instance);
					moneyStock.mito -= packet.price_mito;
					moneyStock.cash -= packet.price_cash;
					moneyStock.friendpoint = packet.friendpoint;

					RALNEZO.Content.Instance.MyAccount.Inst.stock = moneyStock;

					//// 도움 보낸 시간 갱신
					StartStageReq	request = packet.trigger as StartStageReq;
					Evaluation.ASSERT(request);

					RALNEZO.Content.Instance.OtherAccount	otherAccount = RALNEZO.Content.Instance.Bag.Friend.Inst.Get(request.friendhelp);

					if(otherAccount == null)
						otherAccount = RALNEZO.Content.Instance.Bag.Stranger.Inst.Get(request.friendhelp);

					if(otherAccount != null)
					{
						RALNEZO.Content.Instance.OtherAccount.Stock	otherAccountStock = otherAccount.stock;

						// helpDate is taken from the local clock converted by DCTime, not from a
						// time sent by the server.
						otherAccountStock.helpDate = Singleton<DCTime>.Inst.Time2ServerMilisec(System.DateTime.Now);

						otherAccount.stock = otherAccountStock;
					}

					Proxy.NotifyContentChanged(Define.Contents.MyAccount, RALNEZO.Content.Instance.MyAccount.Inst, packet);
					Proxy.NotifyContentChanged(Define.Contents.StageList, instance, packet);
				}

				private void ProcessNormalStage(EndStageRes packet)
				{
					RALNEZO.Content.Instance.NormalStage	instance = MonoSingletonUndying<Pref>.Inst.IStageInst as RALNEZO.Content.Instance.NormalStage;

					if(instance != null)
					{
						// The state check keeps a cleared stage cleared: Active with questsuccess
						// 1 becomes Cleared, Active with any other value stays Active, and Cleared
						// is never set back.
						RALNEZO.Content.Instance.NormalStage.Stock	stock = instance.stock;

						// Cleared인 상태로 갱신되는 것을 막기 위해 이런 조건문이 필요하다.
						if(stock.state != Define.StageState.Cleared)
							stock.state = packet.result.questsuccess == 1L ? Define.StageState.Cleared : Define.StageState.Active;

						instance.stock = stock;

						Proxy.NotifyContentChanged(Define.Contents.Stage, instance, packet);
					}
					else
					{
						Evaluation.ASSERT(false, "게임 초기화 중(테이블 링크)에, 인스턴스가 생성되야 한다. ");
					}
				}

				private void ProcessEventStage(EndStageRes packet)
				{
					RALNEZO.Content.Instance.EventStage	instance = MonoSingletonUndying<Pref>.Inst.IStageInst as RALNEZO.Content.Instance.EventStage;

					if(instance != null)
					{
						// The same rule that keeps Cleared applies here, to the event stage cast
						// of the same Pref instance.
						RALNEZO.Content.Instance.EventStage.Stock	stock = instance.stock;

						// Cleared인 상태로 갱신되는 것을 막기 위해 이런 조건문이 필요하다.
						if(stock.state != Define.StageState.Cleared)
							stock.state = packet.result.questsuccess == 1L ? Define.StageState.Cleared : Define.StageState.Active;

						instance.stock = stock;

						Proxy.NotifyContentChanged(Define.Contents.Stage, instance, packet);
					}
					else
					{
						Evaluation.ASSERT(false, "ListEventStageReq로부터 인스턴스가 생성되야 한다. ");
					}
				}
			}

		}// namespace Receiver
	}
}
