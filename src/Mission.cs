/*
 * Keeps mission progress in the shared mission bag in step with server responses and raises a
 * lobby badge when a mission is ready. Daily and main list responses both add into the same
 * Bag.Mission instance without clearing it. NotifyEventRes updates the curValue of one mission,
 * picked by sparam, through OnNotifyDaily or OnNotifyMain. After an update the matching content
 * notification is sent, and a BubblePopupAction with AchieveUpdate and the New image runs when the
 * mission qualifies.
 */
using UnityEngine;

using PlayerPrefs = UnityEngine.PlayerPrefs;
using Json = Facebook.MiniJSON.Json;
using RALNEZO.Content.Flyweight;
using Convert = System.Convert;
using RALNEZO.Content.Instance;
using RALNEZO.Content.Helper;

using Bag = RALNEZO.Content.Instance.Bag;

using IMainMisison = RALNEZO.Content.Flyweight.Mission;
using IDailyMisison = RALNEZO.Content.Flyweight.Mission;
using Mission = RALNEZO.Content.Instance.Mission;
using Dictionary = System.Collections.Generic.Dictionary<string, object>;

namespace RALNEZO
{
	namespace Network
	{
		namespace Receiver
		{
			public class Mission : MonoSingletonUndyingPassive<Network.Receiver.Mission>
				, EventManager.IHandler
			{
				public Mission()
				{}

				void Start()
				{
					ListMainMissionRes.Register(this);
					ListDailyMissionRes.Register(this);
					NotifyEventRes.Register(this);
				}

				void OnDestroy()
				{
					ListMainMissionRes.Unregister(this);
					ListDailyMissionRes.Unregister(this);
					NotifyEventRes.Unregister(this);
				}

				public void OnEvent(IEvent iEvent)
				{
					if(iEvent is ListDailyMissionRes)
						this.OnPacket(iEvent as ListDailyMissionRes);
					else
					if(iEvent is ListMainMissionRes)
						this.OnPacket(iEvent as ListMainMissionRes);
					else
					if(iEvent is NotifyEventRes)
						this.OnPacket(iEvent as NotifyEventRes);
				}

				private void OnPacket(ListDailyMissionRes packet)
				{
					if(packet.errorcode != 0L)
						return;

					RALNEZO.Content.Instance.Bag.Mission	missions = RALNEZO.Content.Instance.Bag.Mission.Inst;

					// Missions are added without clearing, into the same bag the main mission list
					// fills.
					foreach(ListDailyMissionRes.Missions mission in packet.missions)
					{
						RALNEZO.Content.Instance.Mission m = new RALNEZO.Content.Instance.Mission(mission);
						missions.Add(m);
					}

					Proxy.NotifyContentChanged(Define.Contents.DailyMissionList, missions, packet);
				}

				private void OnPacket(ListMainMissionRes packet)
				{
					if(packet.errorcode != 0L)
						return;

					RALNEZO.Content.Instance.Bag.Mission	missions = RALNEZO.Content.Instance.Bag.Mission.Inst;

					bool hasSuccessMission = false;

					foreach(ListMainMissionRes.Missions mission in packet.missions)
					{
						RALNEZO.Content.Instance.Mission m = new RALNEZO.Content.Instance.Mission(mission);
						missions.Add(m);

						// A main mission qualifies for the badge when it is cleared but its reward
						// is not yet taken; one such mission is enough, and the popup runs once,
						// after the list notification.
						if(hasSuccessMission == false && m.stock.isClear == true && m.stock.isGetReward == false)
							hasSuccessMission = true;
					}

					Proxy.NotifyContentChanged(Define.Contents.MainMissionList, missions, packet);

					if(hasSuccessMission == true)
						{
						var bubblePopupAction = BubblePopupAction.Instance();
						
						bubblePopupAction.action = RALNEZO.Define.LobbyAction.AchieveUpdate;
						bubblePopupAction.imageType = RALNEZO.Define.BubbleImageType.New;
						bubblePopupAction.imageVisible = hasSuccessMission;		// param 만 쓰면 param 에 따라 뱃지 visible true / false 조정
						
						bubblePopupAction.Execute();
					}
				}

				private void OnPacket(NotifyEventRes packet)
				{
					if(packet.errorcode != 0L)
						return;

					// Event types other than DailyMission, MainMission and UpdateMainMission are
					// ignored; the two main types share OnNotifyMain, which tells them apart
					// again.
					switch((RALNEZO.Define.NotifyEventType)packet.eventtype)
					{
					case RALNEZO.Define.NotifyEventType.DailyMission:
						OnNotifyDaily(packet);
						break;

					case RALNEZO.Define.NotifyEventType.MainMission:
					case RALNEZO.Define.NotifyEventType.UpdateMainMission:
						OnNotifyMain(packet);
						break;
					}
				}

				private void OnNotifyDaily(NotifyEventRes packet)
				{
					RALNEZO.Content.Instance.Mission mission = RALNEZO.Content.Instance.Bag.Mission.Inst.Get(packet.sparam);

					// An sparam that matches no mission in the bag ends the handler with no
					// request and no notification.
					if(mission == null)
						return;

					RALNEZO.Content.Instance.Mission.Stock	stock = mission.stock;

					// nparam becomes the current value directly, narrowed to int by the cast.
					stock.curValue = (int)packet.nparam;
					mission.stock = stock;

					// 레벨업을 할 경우에는 본 메세지가 서버에서 오기 때문에, clear 정보가 성립한다. 
					Proxy.Send(ListMessageboxReq.Instance());

					Proxy.NotifyContentChanged(Define.Contents.DailyMission, mission, packet);
					
					// Daily missions raise the badge on isClear alone, without the isGetReward
					// check that the main mission paths use.
					var hasSuccessMission = mission.stock.isClear;
					
					if(hasSuccessMission == true)
						{
						var bubblePopupAction = BubblePopupAction.Instance();
						
						bubblePopupAction.action = RALNEZO.Define.LobbyAction.AchieveUpdate;
						bubblePopupAction.imageType = RALNEZO.Define.BubbleImageType.New;
						bubblePopupAction.imageVisible = hasSuccessMission;		// param 만 쓰면 param 에 따라 뱃지 visible true / false 조정
						
						bubblePopupAction.Execute();
					}
				}

				private void OnNotifyMain(NotifyEventRes packet)
				{
					RALNEZO.Content.Instance.Mission mission = RALNEZO.Content.Instance.Bag.Mission.Inst.Get(packet.sparam);

					if(mission == null)
						return;

					// MainMission carries the new value in nparam, while UpdateMainMission carries
					// it as the curvalue field of the JSON in text.
					if((RALNEZO.Define.NotifyEventType)packet.eventtype == RALNEZO.Define.NotifyEventType.MainMission)
					{
						RALNEZO.Content.Instance.Mission.Stock	stock = mission.stock;

						stock.curValue = (int)packet.nparam;
						mission.stock = stock;
					}
					else
					{
						Dictionary	jsonMain = JsonWrapper.Deserialize<Dictionary>(packet.text);
						object	curValue = null;

						// If curvalue is absent, the assert receives the still-null value and the
						// handler returns before notifying, leaving the mission unchanged.
						if(jsonMain.TryGetValue("curvalue", out curValue) == false)
						{
							Evaluation.ASSERT(curValue);
							return;
						}

						RALNEZO.Content.Instance.Mission.Stock	stock = mission.stock;
						stock.curValue = Convert.ToInt32(curValue);
						mission.stock = stock;
					}

					Proxy.NotifyContentChanged(Define.Contents.MainMission, mission, packet);
					
					bool hasSuccessMission = (mission.stock.isClear == true && mission.stock.isGetReward == false);
					
					if(hasSuccessMission == true)
						{
						var bubblePopupAction = BubblePopupAction.Instance();
						
						bubblePopupAction.action = RALNEZO.Define.LobbyAction.AchieveUpdate;
						bubblePopupAction.imageType = RALNEZO.Define.BubbleImageType.New;
						bubblePopupAction.imageVisible = hasSuccessMission;		// param 만 쓰면 param 에 따라 뱃지 visible true / false 조정
						
						bubblePopupAction.Execute();
					}
				}
			}

		}// namespace Receiver
	}
}
