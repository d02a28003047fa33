/*
 * Modal dialog that shows a user's profile. It sends a user-info request, waits for the matching
 * response, and only then opens. It then fires ability-bar and garage events for either the local
 * account or another account. When the garage reports that the requested car model has been built,
 * the render texture is drawn and shown. A single instance is tracked in Inst, and both event
 * subscriptions are removed on destroy.
 */
using UnityEngine;

using RALNEZO;
using RALNEZO.Content.Flyweight;

namespace RALNEZO {
public class UserInfoViewer : DCModalDialog, EventManager.IHandler{
	public UITexture renderTex;

	public static UserInfoViewer Inst = null;
	/// <summary>
	/// Does nothing while a viewer already exists, so only one can be open at a time.
	/// </summary>
	public static void Create(long userGID) {
		if (null != Inst) { return; }
		MonoSingletonUndyingPassive<PopupPrefabLoader>.INST.OpenUserInfoViewer(userGID);
	}
	public static bool IsLocked() {
		if (null == Inst) { return false; }
		return Inst.IsLock;
	}
	public static void ForceClose() {
		if (null == Inst) { return; }
		Inst.Close();
	}

	protected override void _Awake() {
		// The assert expects Inst to be empty before this instance claims it.
		Evaluation.ASSERT(null == Inst);
		Inst = this;

		Evaluation.ASSERT(renderTex);
		UserInfo2Res.Register(this);
		RALNEZO.CarModelCompleted.Register(this);

		// Hidden until CarModelCompleted arrives for the requested vehicle, so no stale render is
		// shown.
		renderTex.gameObject.SetActive(false);
	}
	protected override void _OnDestroy() {
		UserInfo2Res.Unregister(this);
		RALNEZO.CarModelCompleted.Unregister(this);
		Inst = null;
		renderTex = null;
	}

	protected override void _OnUserChoiced() {
		Destroy(this.gameObject);
	}

	protected override void _Hide() { }

	/// <summary>
	/// -1 means no request is pending; responses for any other user number are ignored.
	/// </summary>
	private long waitingUserNo = -1;
	
	public void Open(long userGID) {
		// Non-positive IDs are rejected and no request is sent.
		if (userGID <= 0) { return; }
		UserInfo2Req packet = UserInfo2Req.Instance();
		packet.infouserno = userGID;
		RALNEZO.Network.Proxy.Send(packet);
		waitingUserNo = userGID;
	}

	private IContent asyncVehicle = null;
	public void OnEvent(IEvent iEvent) {
		if (iEvent is UserInfo2Res) {
			UserInfo2Res packet = iEvent as UserInfo2Res;
			// Error responses and replies for another user are dropped while waiting continues.
			if(packet.errorcode != 0) { return; }
			if(packet.info.UserNo != waitingUserNo) { return; }
			
			// 이거 뜨기전에 렌더텍스쳐 가져오는게 밀려가지구.. 텍스쳐 사라지고 rendercamera depth이동....하면 배경이 까맣게 나타나
			// Open()을 뒤로 밀겠으...
			base.Open();
			waitingUserNo = -1;
			
			// The local user is shown from MyAccount; any other user is built into an OtherAccount
			// from the packet.
			if(packet.info.UserNo == MonoSingletonUndyingPassive<Zenbeto.Network.Manager>.INST.userNo) {

				renderTex.gameObject.SetActive(false);
				UpdateAbilityBar eventPacket = RALNEZO.UpdateAbilityBar.Instance();
				eventPacket.page = Define.AbilityPage.AccountInfo;
				eventPacket.contents = Define.Contents.MyAccount;
				eventPacket.iContent = RALNEZO.Content.Instance.MyAccount.Inst;
				eventPacket.Execute();

				asyncVehicle = RALNEZO.Content.Instance.MyAccount.Inst.vehicle;
				RALNEZO.GarageInfoEvent garageEvent = RALNEZO.GarageInfoEvent.Instance();
				garageEvent.page = Define.AbilityPage.AccountInfo;
				garageEvent.action = RALNEZO.Define.GarageInfoEvent.CreateVehicle;
				garageEvent.content = asyncVehicle;
				garageEvent.Execute();

			} else {

				renderTex.gameObject.SetActive(false);
				RALNEZO.Content.Instance.OtherAccount otherAccount = new RALNEZO.Content.Instance.OtherAccount(packet.info);
				// The bags must be filled before the events fire.
				SetMultiPlayerVehicleAndItem(packet, otherAccount.vehicle);

				RALNEZO.UpdateAbilityBar eventPacket = RALNEZO.UpdateAbilityBar.Instance();
				eventPacket.page = Define.AbilityPage.AccountInfo;
				eventPacket.contents = Define.Contents.OtherAccount;
				eventPacket.iContent = otherAccount;
				eventPacket.Execute();

				asyncVehicle = otherAccount.vehicle;
				RALNEZO.GarageInfoEvent garageEvent = RALNEZO.GarageInfoEvent.Instance();
				garageEvent.page = Define.AbilityPage.AccountInfo;
				garageEvent.action = RALNEZO.Define.GarageInfoEvent.CreateVehicle;
				garageEvent.content = asyncVehicle;
				garageEvent.Execute();
			}
		} else if (iEvent is RALNEZO.CarModelCompleted) {
			RALNEZO.CarModelCompleted packet = iEvent as CarModelCompleted;

			// Only the completion for the vehicle requested here triggers the draw; clearing
			// asyncVehicle makes it run once.
			if(asyncVehicle != null && packet.vehicle == asyncVehicle) {
				asyncVehicle = null;
				RTCamera.Inst.Draw(renderTex);
				renderTex.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Replaces the shared multiplayer bags with this user's single vehicle and their items, and
	/// announces each list change with the packet attached.
	/// </summary>
	private void SetMultiPlayerVehicleAndItem(RALNEZO.UserInfo2Res packet, RALNEZO.Content.Instance.Vehicle vehicle) {
		RALNEZO.Content.Instance.Bag.MultiPlayerVehicle vehicleBag = RALNEZO.Content.Instance.Bag.MultiPlayerVehicle.Inst;
		vehicleBag.Clear ();
		vehicleBag.Add(vehicle);
		RALNEZO.Network.Proxy.NotifyContentChanged(RALNEZO.Define.Contents.MultiPlayerVehicleList, vehicleBag, packet);
		
		RALNEZO.Content.Instance.Bag.MultiPlayerItem itemBag = RALNEZO.Content.Instance.Bag.MultiPlayerItem.Inst;
		itemBag.Clear ();
		
		foreach (UserInfo2Res.Item item in packet.item) {
			RALNEZO.Content.Instance.Item eachItem = new RALNEZO.Content.Instance.Item(item);
			itemBag.Add(eachItem);
		}			
		RALNEZO.Network.Proxy.NotifyContentChanged(RALNEZO.Define.Contents.MultiPlayerItemList, itemBag, packet);
	}
}
}
