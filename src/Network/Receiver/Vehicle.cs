/*
 * Applies server responses about the player's cars to client-side content. It rebuilds or edits
 * the vehicle bag, adjusts the account's mito balance, and unequips items mounted on cars that are
 * consumed or sold. Each change is announced through Proxy.NotifyContentChanged. The file also
 * holds AccelPedalController, which moves PlayerStock.accelPedal between 0 and 1 with iTween value
 * tweens in response to driving, braking, gear changes, fuel and collisions.
 */
using System.Collections;
using UnityEngine;

namespace RALNEZO.Network.Receiver {
	/// <summary>
	/// Registration happens in Start and removal in OnDestroy, so responses keep being handled
	/// while the component is disabled.
	/// </summary>
	public class Vehicle : MonoSingletonUndyingPassive<Vehicle>, EventManager.IHandler {
		void Start() {
			ListCarRes.Register(this);
			SelectCarRes.Register(this);

			BuyCarRes.Register(this);
			UpgradeCarRes.Register(this);
			ModifyMessageboxRes.Register(this);
			ResellCarRes.Register(this);

			GetFacebookInviteRewardRes.Register(this);
			GetRecommendedRewardRes.Register(this);
			UserInfo2Res.Register(this);
		}

		void OnDestroy() {
			ListCarRes.Unregister(this);
			SelectCarRes.Unregister(this);

			BuyCarRes.Unregister(this);
			UpgradeCarRes.Unregister(this);
			ModifyMessageboxRes.Unregister(this);
			ResellCarRes.Unregister(this);

			GetFacebookInviteRewardRes.Unregister(this);
			GetRecommendedRewardRes.Unregister(this);
			UserInfo2Res.Unregister(this);
		}

		public void OnEvent(IEvent iEvent) {
			// The cast on each branch selects the matching OnPacket overload; event types not
			// listed are ignored.
			if (iEvent is ListCarRes) OnPacket((ListCarRes)iEvent);
			else if (iEvent is SelectCarRes) OnPacket((SelectCarRes)iEvent);
			else if (iEvent is BuyCarRes) OnPacket((BuyCarRes)iEvent);
			else if (iEvent is UpgradeCarRes) OnPacket((UpgradeCarRes)iEvent);
			else if (iEvent is ModifyMessageboxRes) OnPacket((ModifyMessageboxRes)iEvent);
			else if (iEvent is ResellCarRes) OnPacket((ResellCarRes)iEvent);
			else if (iEvent is GetFacebookInviteRewardRes) OnPacket((GetFacebookInviteRewardRes)iEvent);
			else if (iEvent is GetRecommendedRewardRes) OnPacket((GetRecommendedRewardRes)iEvent);
			else if (iEvent is UserInfo2Res) OnPacket((UserInfo2Res)iEvent);
		}


		/// <summary>
		/// Every handler drops a packet with a nonzero errorcode without touching content. Here the
		/// bag is cleared and rebuilt from packet.car, then announced as a whole.
		/// </summary>
		private void OnPacket(ListCarRes packet) {
			if (packet.errorcode != 0)
				return;

			RALNEZO.Content.Instance.Bag.Vehicle bagVehicle = RALNEZO.Content.Instance.Bag.Vehicle.Inst;
			bagVehicle.Clear();

			foreach (ListCarRes.Car it in packet.car) {
				bagVehicle.Add(new RALNEZO.Content.Instance.Vehicle(it));
			}

			Proxy.NotifyContentChanged(Define.Contents.VehicleList, bagVehicle, packet);
		}

		/// <summary>
		/// Registered and dispatched, but it changes nothing.
		/// </summary>
		private void OnPacket(UserInfo2Res packet) {
		}

		private void OnPacket(SelectCarRes packet) {
			if (packet.errorcode != 0)
				return;

			// Looked up by gid. If the car is found, its level is updated and it becomes the
			// account's main vehicle. If not, a localised message with the packet id is shown and
			// the main vehicle is left unchanged.
			RALNEZO.Content.Instance.Vehicle vehicle = RALNEZO.Content.Instance.Bag.Vehicle.Inst.Get(packet.gid);
			if (vehicle != null) {
				RALNEZO.Content.Instance.Vehicle.Stock stock = vehicle.stock;
				stock.level = (int)packet.level;
				vehicle.stock = stock;

				RALNEZO.Content.Instance.MyAccount.Inst.vehicle = vehicle;
				Proxy.NotifyContentChanged(Define.Contents.MainVehicle, vehicle, packet);
			}
			else {
				RALNEZO.Content.Instance.Localize loc = RALNEZO.Content.Flyweight.Localize.POOL.Create("you_dont_have_a_vehicle");
				MessageBox.Open("DC_Mobile", string.Format("{0} [{1}]", loc.ToString(), packet.id), MessageBox.Type.Message);
			}
		}

		private void OnPacket(BuyCarRes packet) {
			if (packet.errorcode != 0)
				return;

			RALNEZO.Content.Flyweight.Vehicle flyweight = null;
			if (RALNEZO.Content.Flyweight.Vehicle.POOL.Get(packet.id, out flyweight)) {
				// The bag count is read before the new car is added, so a FirstFree car is free
				// only when the bag is empty. In that case no mito is deducted and no MyAccount
				// notice is sent.
				bool firstFree = flyweight.FirstFree && (0 == RALNEZO.Content.Instance.Bag.Vehicle.Inst.Count);
				if (!firstFree) {
					RALNEZO.Content.Instance.MyAccount.Stock stock = RALNEZO.Content.Instance.MyAccount.Inst.stock;
					stock.mito -= flyweight.PriceMito;

					RALNEZO.Content.Instance.MyAccount.Inst.stock = stock;

					Proxy.NotifyContentChanged(Define.Contents.MyAccount, RALNEZO.Content.Instance.MyAccount.Inst, packet);
				}
				// An id unknown to the flyweight pool adds nothing.
				RALNEZO.Content.Instance.Vehicle vehicle = new RALNEZO.Content.Instance.Vehicle(packet);
				RALNEZO.Content.Instance.Bag.Vehicle.Inst.Add(vehicle);
				Proxy.NotifyContentChanged(Define.Contents.VehicleList, vehicle, packet);
			}
		}

		private void OnPacket(UpgradeCarRes packet) {
			if (packet.errorcode != 0)
				return;

			RALNEZO.Content.Instance.MyAccount.Stock myAccountStock = RALNEZO.Content.Instance.MyAccount.Inst.stock;
			// The price is deducted whatever the outcome, before success is checked.
			myAccountStock.mito -= packet.price;
			RALNEZO.Content.Instance.MyAccount.Inst.stock = myAccountStock;
			Proxy.NotifyContentChanged(Define.Contents.MyAccount, RALNEZO.Content.Instance.MyAccount.Inst, packet);

			// Every item mounted on the material car is unequipped and reported, and the material
			// car is removed from the bag on both success and failure.
			foreach (RALNEZO.Content.Instance.Item item in RALNEZO.Content.Instance.Bag.Item.Inst) {
				RALNEZO.Content.Instance.Item.Stock stock = item.stock;
				if (stock.carGID == packet.materialgid) {
					item.Unequip();
					Proxy.NotifyContentChanged(Define.Contents.Item, RALNEZO.Content.Instance.MyAccount.Inst, packet);
				}
			}

			RALNEZO.Content.Instance.Bag.Vehicle.Inst.Remove(packet.materialgid);

			// success 1 sets the new level, and 0 shows a failure message. Any other value does
			// neither, but the notifications below still run.
			if (packet.success == 1) {
				RALNEZO.Content.Instance.Vehicle vehicle = RALNEZO.Content.Instance.Bag.Vehicle.Inst.Get(packet.gid);
				RALNEZO.Content.Instance.Vehicle.Stock vehicleStock = vehicle.stock;
				vehicleStock.level = (int)packet.level;
				vehicle.stock = vehicleStock;
			}
			else if (packet.success == 0) {
				RALNEZO.Content.Instance.Localize err = RALNEZO.Content.Flyweight.Localize.POOL.Create("sorry_failed_to_upgrade");
				MessageBox.Open("DC_Mobile", err.ToString(), MessageBox.Type.Message);
			}

			Proxy.NotifyContentChanged(Define.Contents.VehicleList, RALNEZO.Content.Instance.Bag.Vehicle.Inst, packet);

			// Sync with vehicle you've equipped
			if (RALNEZO.Content.Instance.MyAccount.Inst.vehicle != null) {
				if (packet.gid == RALNEZO.Content.Instance.MyAccount.Inst.vehicle.stock.GID)
					Proxy.NotifyContentChanged(Define.Contents.MainVehicle, RALNEZO.Content.Instance.MyAccount.Inst.vehicle, packet);
			}
		}

		private void OnPacket(ModifyMessageboxRes packet) {
			if (packet.errorcode != 0)
				return;

			// Responses without a car, or with a gid of 0, add nothing.
			if (packet.car == null || packet.car.gid == 0)
				return;

			RALNEZO.Content.Flyweight.Vehicle flyweight = null;
			// The car is added only if its id exists in the flyweight pool.
			if (RALNEZO.Content.Flyweight.Vehicle.POOL.Get(packet.car.id, out flyweight)) {
				RALNEZO.Content.Instance.Vehicle vehicle = new RALNEZO.Content.Instance.Vehicle(packet.car);
				RALNEZO.Content.Instance.Bag.Vehicle.Inst.Add(vehicle);

				Proxy.NotifyContentChanged(Define.Contents.VehicleList, vehicle, packet);
			}
		}

		private void OnPacket(ResellCarRes packet) {
			if (packet.errorcode != 0)
				return;

			RALNEZO.Content.Instance.MyAccount.Stock myAccountStock = RALNEZO.Content.Instance.MyAccount.Inst.stock;
			// The sale's mito is added first. The notifications follow only after items are
			// unequipped and the car is removed, so listeners see the finished state.
			myAccountStock.mito += packet.mito;
			RALNEZO.Content.Instance.MyAccount.Inst.stock = myAccountStock;

			foreach (RALNEZO.Content.Instance.Item item in RALNEZO.Content.Instance.Bag.Item.Inst) {
				RALNEZO.Content.Instance.Item.Stock stock = item.stock;
				if (stock.carGID == packet.cardel.gid) {
					item.Unequip();
					Proxy.NotifyContentChanged(Define.Contents.Item, RALNEZO.Content.Instance.MyAccount.Inst, packet);
				}
			}

			RALNEZO.Content.Instance.Bag.Vehicle.Inst.Remove(packet.cardel.gid);

			Proxy.NotifyContentChanged(Define.Contents.MyAccount, RALNEZO.Content.Instance.MyAccount.Inst, packet);
			Proxy.NotifyContentChanged(Define.Contents.VehicleList, RALNEZO.Content.Instance.Bag.Vehicle.Inst, packet);
		}

		/// <summary>
		/// Both reward handlers only check errorcode and change no content.
		/// </summary>
		private void OnPacket(GetFacebookInviteRewardRes packet) {
			if (packet.errorcode != 0)
				return;
		}

		private void OnPacket(GetRecommendedRewardRes packet) {
			if (packet.errorcode != 0)
				return;
		}
	}
}

namespace RALNEZO {
	/// <summary>
	/// The pedal value is changed only through iTween.ValueTo, which calls onTweenAccelPedal on
	/// each update. The time arguments scale the tween: a full 0 to 1 move lasts time seconds, and
	/// a shorter move lasts proportionally less.
	/// </summary>
	public class AccelPedalController : MonoBehaviour, EventManager.IHandler {
		private PlayerStock stock = null;
		/// <summary>
		/// prevBrake and prevDrive let FixedUpdate react only to changes, not to every step.
		/// </summary>
		private bool prevBrake = false;
		private bool prevDrive = false;
		/// <summary>
		/// Set by RunOutFuel and cleared by the next FuelChanged. While set, PushPedal does
		/// nothing.
		/// </summary>
		private bool prevFuelEmpty = false;

		/// <summary>
		/// One table is cleared and refilled for each tween.
		/// </summary>
		private Hashtable tweenHash = new Hashtable();
		/// <summary>
		/// Names used by TweenStop to stop the immediate or the delayed tween.
		/// </summary>
		private string tweenName = "PedalTween";
		private string tweenNameDelay = "PedalTweenDealy";
		/// <summary>
		/// iTween calls this method by name on the GameObject, so it has to match
		/// onTweenAccelPedal.
		/// </summary>
		private string tweenCallback = "onTweenAccelPedal";

		void OnEnable() {
			YouCanDrift.Register(this);
			EnterDriftZone.Register(this);
			PlayerPassDriftCP.Register(this);
			LeaveDriftZone.Register(this);

			PlayerCollision.Register(this);
			GearChanged.Register(this);

			RunOutFuel.Register(this);
			FuelChanged.Register(this);
		}

		void OnDisable() {
			YouCanDrift.Unregister(this);
			EnterDriftZone.Unregister(this);
			PlayerPassDriftCP.Unregister(this);
			LeaveDriftZone.Unregister(this);

			PlayerCollision.Unregister(this);
			GearChanged.Unregister(this);

			RunOutFuel.Unregister(this);
			FuelChanged.Unregister(this);

			// Stops a running tween so it no longer writes the pedal while the component is
			// disabled.
			TweenStop();
		}

		void Start() {
			stock = PlayerStock.Inst;
		}

		void OnDestroy() {
			tweenHash = null;

			// Cancels a pending delayed PushPedal scheduled after a gear change.
			CancelInvoke();
		}

		void FixedUpdate() {
			if (prevDrive != stock.drive) {
				if (stock.drive) PushPedal();
				else ReleasePedal(0.5f);
				prevDrive = stock.drive;
			}

			// pedal off while braking
			if (prevBrake == false && float.Epsilon < stock.braking) {
				ReleasePedal(0.5f);
				prevBrake = true;
			}
			else if (prevBrake == true && stock.braking < float.Epsilon) {
				PushPedal(0.5f);
				prevBrake = false;
			}
		}

		public void OnEvent(IEvent iEvent) {
			System.Type type = iEvent.GetType();

			if (typeof(PlayerCollision) == type) {
				PlayerCollision execInput = (PlayerCollision)iEvent;
				OnPlayerCollision(execInput.colState, execInput.col, execInput.drift);
			}
			else if (typeof(GearChanged) == type) {
				// During a gear change the pedal lifts toward 0 (taking at most 0.2 s), then
				// PushPedal is called after 0.2 s. CancelInvoke first keeps only one push pending.
				if (stock.drive) {
					Tween(0.0f, 0.2f);

					CancelInvoke();
					Invoke("PushPedal", 0.2f);
				}
			}
			else if (iEvent is FuelChanged) {
				// A fuel change that does not follow an empty tank leaves the pedal alone.
				if (prevFuelEmpty) {
					prevFuelEmpty = false;
					PushPedal();
				}
			}
			else if (iEvent is RunOutFuel) {
				// The flag is set before releasing, so any push during the release is refused.
				prevFuelEmpty = true;
				ReleasePedal(1.0f);
			}
		}

		/// <summary>
		/// Ignored while drifting, with the Shield or SkidRush ability, or for objects outside the
		/// three layers. On Enter only, the pedal drops to 0 at once and is pushed back over 1.5 s.
		/// </summary>
		private void OnPlayerCollision(Define.ColState colState, GameObject colObj, bool drift) {
			if (drift) return;
			if (PlayerAbilityWrapper.IsExist(Ability.Type.Shield)
			 || PlayerAbilityWrapper.IsExist(Ability.Type.SkidRush)) return;

			int layer = colObj.layer;
			int trafficLayer = MonoSingletonUndying<Layers>.Inst.trafficLayer;
			int HUVLayer = MonoSingletonUndying<Layers>.Inst.HUVLayer;
			int guardRailLayer = MonoSingletonUndying<Layers>.Inst.guardRailLayer;

			// pedal off for colliding only traffic, HUV or guard rail
			if (trafficLayer != layer &&
				HUVLayer != layer &&
				guardRailLayer != layer) return;

			if (colState == Define.ColState.Enter) {
				TweenStop();
				stock.accelPedal = 0.0f;
				PushPedal(1.5f);
			}
		}

		/// <summary>
		/// Parameterless overload, the form Unity's Invoke can call by name.
		/// </summary>
		public void PushPedal() {
			PushPedal(1.0f);
		}

		private void PushPedal(float time) {
			// Cancels a pending gear-change push before deciding. Refused when not driving or
			// while the tank is empty.
			CancelInvoke();
			if (!stock.drive || prevFuelEmpty) return;

			Tween(1.0f, time);
		}

		/// <summary>
		/// Release is always allowed, whatever the drive or fuel state.
		/// </summary>
		private void ReleasePedal(float time) {
			CancelInvoke();

			Tween(0.0f, time);
		}

		private void TweenStop() {
			iTween.StopByName(tweenName);
			iTween.StopByName(tweenNameDelay);
		}

		void Tween(float to, float time) {
			TweenStop();

			// Example: the pedal at 0.4 tweened to 1.0 with time 1.0 takes 0.6 s. At the target
			// already, the duration is 0.
			float duration = Mathf.Abs(stock.accelPedal - to) * time;

			tweenHash.Clear();
			tweenHash.Add(iTweenKey.name, tweenName);
			tweenHash.Add(iTweenKey.from, stock.accelPedal);
			tweenHash.Add(iTweenKey.to, to);
			tweenHash.Add(iTweenKey.time, duration);
			tweenHash.Add(iTweenKey.onupdate, tweenCallback);

			iTween.ValueTo(gameObject, tweenHash);
		}

		/// <summary>
		/// Same as Tween but starts after delay and uses the separate name; TweenStop stops both
		/// names.
		/// </summary>
		void TweenDelayed(float to, float time, float delay) {
			TweenStop();

			float duration = Mathf.Abs(stock.accelPedal - to) * time;

			tweenHash.Clear();
			tweenHash.Add(iTweenKey.name, tweenNameDelay);
			tweenHash.Add(iTweenKey.from, stock.accelPedal);
			tweenHash.Add(iTweenKey.to, to);
			tweenHash.Add(iTweenKey.delay, delay);
			tweenHash.Add(iTweenKey.time, duration);
			tweenHash.Add(iTweenKey.onupdate, tweenCallback);

			iTween.ValueTo(gameObject, tweenHash);
		}

		public void onTweenAccelPedal(float value) {
			stock.accelPedal = value;
		}
	}
}
