/*
 * Drives one pooled enemy vehicle after HUVManager has placed it: it holds its HUVStock, its model
 * transform and its sound effects. Open attaches the movement behaviours and starts the engine
 * sound. Player or friend collisions wear down hit points until the vehicle crashes; a non-fatal
 * hit instead gives it a boost and a punch animation. A time-over event makes it flee, and
 * withdrawal by the manager raises HUVEscaped unless it has already fled or died. GameOver and the
 * crash both remove the movement behaviours through DisableAllAction.
 */
namespace RALNEZO {
	using UnityEngine;
	using System.Collections;

	/// <summary>
	/// Awake needs an "FX" child and a HUVStock on the same object. Start needs a "Geometry" child,
	/// and SetGeomBody needs "Geometry/Body".
	/// </summary>
	public class HUV : MonoBehaviour, EventManager.IHandler {
		private HUVStock mStock;
		private Transform tx;
		private Transform fxHolder;
		private Transform model;
		/// <summary>
		/// This rest pose of the model is recorded in Start. FixedUpdate eases the model back to it
		/// after punch tweens.
		/// </summary>
		private Vector3 modelLocalPos;
		private Quaternion modelLocalRot;
		private Effect engineSfx;
		private Effect hitSfx;

		/// <summary>
		/// These tween names let StopTween cancel a running punch before StartTween starts a new
		/// one.
		/// </summary>
		private string posTween = "punchHUVPos";
		private string rotTween = "punchHUVRot";
		private Hashtable posTweenHash = new Hashtable();
		private Hashtable rotTweenHash = new Hashtable();

		public HUVStock stock { get { return mStock; } }
		public Transform FXHolder { get { return fxHolder; } }

		void Awake() {
			tx = base.transform;
			fxHolder = tx.FindChild("FX");
			mStock = GetComponent<HUVStock>();
			Evaluation.ASSERT(mStock);
			Evaluation.ASSERT(fxHolder);
		}

		void Start() {
			InitEngineSfx();

			model = base.transform.Find("Geometry");
			Evaluation.ASSERT(model);
			// The resting local pose is captured after JiggleNPC is added, and it is the target
			// FixedUpdate returns the model to.
			model.gameObject.AddComponent<JiggleNPC>();
			modelLocalPos = model.transform.localPosition;
			modelLocalRot = model.transform.localRotation;

			rigidbody.centerOfMass = Vector3.forward;
		}

		void OnEnable() {
			Reactor.Reaction leaveEverything = new Reactor.Reaction();
			leaveEverything.player = Reactor.ReactionType.Avoid;
			leaveEverything.huv = Reactor.ReactionType.Avoid;
			leaveEverything.traffic = Reactor.ReactionType.Avoid;

			// Rotation and height are locked, so collisions can only push the body in the
			// horizontal plane.
			rigidbody.constraints = RigidbodyConstraints.FreezeRotationX |
									RigidbodyConstraints.FreezeRotationY |
									RigidbodyConstraints.FreezeRotationZ |
									RigidbodyConstraints.FreezePositionY;

			// This registration is paired with Unregister in OnDisable, so only an enabled vehicle
			// receives time-over and game-over events.
			HUVTimeOver.Register(this);
			GameOver.Register(this);
		}

		/// <summary>
		/// HUVManager.Deploy calls this after setting the stock's cell and timing. mStock.Open
		/// resets the hit points, speed and flags before the behaviours start.
		/// </summary>
		public void Open() {
			mStock.Open();

			SemiParallelMove.Create(gameObject);
			StayWithPlayer.Create(gameObject, 4.0f, 40.0f);
			Reactor.Create(gameObject, Reactor.ReactionType.Avoid,
									   Reactor.ReactionType.Avoid,
									   Reactor.ReactionType.Avoid,
									   Reactor.ReactionType.Avoid);
			KeepInsideTrack.Create(gameObject);

			PlayEngineSfx();
		}

		void OnDisable() {
			VehicleCrash.Disable(gameObject);

			StopTween();

			StopEngineSfx();

			HUVTimeOver.Unregister(this);
			GameOver.Unregister(this);
		}

		void OnDestroy() {
			mStock = null;
			tx = null;
			model = null;
			fxHolder = null;
			posTweenHash = null;
			rotTweenHash = null;

			DestroyAllSound();
		}

		void OnApplicationQuit() {
			HUVManager.Inst.WithDraw(gameObject);
		}

		/// <summary>
		/// Each physics step moves the model 1% of the way back to its rest pose, so a punch offset
		/// decays smoothly. The easing stops once the vehicle has no cell or has zero hit points.
		/// </summary>
		void FixedUpdate() {
			if (null == mStock.cell || mStock.curHitPoint == 0)
				return;

			model.transform.localPosition = Vector3.Lerp(model.transform.localPosition, modelLocalPos, 0.01f);
			model.transform.localRotation = Quaternion.Slerp(model.transform.localRotation, modelLocalRot, 0.01f);
		}

		public void OnEvent(IEvent iEvent) {
			System.Type type = iEvent.GetType();
			if (type == typeof(HUVTimeOver)) {
				HUVTimeOver timeOver = iEvent as HUVTimeOver;
				// HUVTimeOver is broadcast to every registered vehicle, so any event naming
				// another object is ignored.
				if (gameObject != timeOver.huvObj)
					return; // not me

				// The flag check makes HUVEscaped fire at most once per life. OnWithDraw checks
				// the same flags, so a vehicle that fled is not reported again.
				if (!mStock.flee && !mStock.dead) {
					mStock.flee = true;
					HUVEscaped.EXECUTE();
				}
				return;
			}
			if (iEvent is GameOver) {
				DisableAllAction();
				return;
			}
		}

		public void SetGeomBody(GameObject geom, string prefName) {
			Transform placeholder = transform.Find("Geometry/Body");
			Evaluation.ASSERT(placeholder);
			geom.SetParent(placeholder);

			// Bounds are recomputed after the body is parented, so they include the newly attached
			// geometry.
			Utility.SetTriggerColliderRootAccessor(gameObject, geom);
			mStock.UpdateBounds();
			mStock.PrefabName = prefName;

			AppearBody appear = geom.AddComponent<AppearBody>();
			appear.Root = gameObject;
			appear.Geom = geom.transform;
			appear.PrefabName = prefName;
		}

		public void OnWithDraw() {
			if (mStock.dead || mStock.flee) {
				return;
			}

			HUVEscaped.EXECUTE();
		}

		void OnCollisionEnter(Collision col) {
			Layers layer = MonoSingletonUndying<Layers>.Inst;
			int collidedLayer = col.gameObject.layer;
			if (collidedLayer == layer.playerLayer ||
				collidedLayer == layer.friendLayer) {
				// The curHitPoint setter clamps at zero, so the equality checks work even when
				// CrashPower exceeds the remaining points. For example, 5 points hit for 8 become
				// 0, and the vehicle is destroyed.
				if (mStock.curHitPoint != 0) {
					Status status = PlayerAbilityWrapper.GetStat();
					mStock.curHitPoint -= status.CrashPower;

					HUVHitpointChanged hpEvent = HUVHitpointChanged.Instance();
					hpEvent.huvObj = gameObject;
					hpEvent.isInBooster = PlayerStock.Inst.IsInBooster;
					hpEvent.happenByPlayer = (collidedLayer == layer.playerLayer);
					hpEvent.maxHP = mStock.maxHitPoint;
					hpEvent.curHP = mStock.curHitPoint;
					hpEvent.Execute();

					if (mStock.curHitPoint == 0) {
						HUVDestroyed destroyed = HUVDestroyed.Instance();
						destroyed.iFlyweight = mStock.iFlyweight;
						destroyed.Execute();

						WithDraw(col);
					}
					else {
						mStock.InstancBoost();
						StartTween();
					}
				}
			}

			// The hit effect is created once and reused. If it is still playing from an earlier
			// hit, a separate unmanaged HIT effect is spawned at the vehicle's position so that
			// overlapping hits stay visible.
			if (collidedLayer == layer.playerLayer ||
				collidedLayer == layer.friendLayer) {
				if (null == hitSfx) {
					hitSfx = MonoSingleton<FXManager>.Inst.Create(Define.EffectType.HIT_HUV);
					EffectInput effectInput = new EffectInput();
					effectInput.Init();
					effectInput.owner.Target = this.transform;
					effectInput.location = Define.Attachement.Coordinate;
					effectInput.managed = true;
					effectInput.followOwner = true;
					effectInput.pos = col.contacts[0].point;
					effectInput.rot = Quaternion.LookRotation(Vector3.up);
					hitSfx.Open(effectInput);
				}

				if (hitSfx.IsPlaying() == false) {
					hitSfx.Play();
				}
				else {
					Effect hit = MonoSingleton<FXManager>.Inst.Create(Define.EffectType.HIT);
					EffectInput effectInput = new EffectInput();
					effectInput.Init();
					effectInput.owner.Target = this.transform;
					effectInput.location = Define.Attachement.Coordinate;
					effectInput.managed = false;
					effectInput.followOwner = true;
					effectInput.pos = this.transform.position;
					effectInput.rot = Quaternion.LookRotation(Vector3.up);
					hit.Open(effectInput);
					hit.Play();
				}

				FX fx = FXFactory.CREATE(Define.FxType.HitVehicle, true, true);
				fx.transform.position = col.contacts[0].point;
				fx.transform.rotation = transform.rotation;
				fx.transform.SetParent(transform);
			}
		}

		void WithDraw(Collision col) {
			// The dead flag guards this, so a second fatal collision cannot start another crash.
			// The movement behaviours are removed before VehicleCrash takes over.
			if (mStock.dead) {
				return;
			}
			mStock.dead = true;

			DisableAllAction();

			VehicleCrash crash = VehicleCrash.Create(gameObject);
			crash.Open(Define.Car.HUV, col, rigidbody.worldCenterOfMass, tx.forward, 9000.0f, 5.0f, 1.0f, 2.5f, 0.0f);
		}

		void DisableAllAction() {
			SemiParallelMove.Disable(gameObject);
			StayWithPlayer.Disable(gameObject);
			Reactor.Disable(gameObject);
			KeepInsideTrack.Disable(gameObject);
		}

		/// <summary>
		/// Called from Start and guarded against repeats, so the engine effect is created once per
		/// component and released only in DestroyAllSound.
		/// </summary>
		private void InitEngineSfx() {
			if (null != engineSfx) {
				return;
			}

			var engineSouundEffectInput = new EffectInput();
			engineSouundEffectInput.Init();
			engineSouundEffectInput.owner.Target = tx;
			engineSouundEffectInput.location = Define.Attachement.Root;
			engineSouundEffectInput.managed = true;
			engineSouundEffectInput.followOwner = true;

			engineSfx = MonoSingleton<FXManager>.Inst.Create(Define.EffectType.TRAFFIC_ENGINE);
			engineSfx.Open(engineSouundEffectInput);
		}

		private void PlayEngineSfx() {
			if (null == engineSfx) {
				return;
			}

			engineSfx.Play();
		}

		private void StopEngineSfx() {
			if (null == engineSfx) {
				return;
			}

			engineSfx.Stop();
		}

		private void DestroyAllSound() {
			if (null != engineSfx) {
				engineSfx.Stop();
				MonoSingleton<FXManager>.Inst.Release(engineSfx);
				engineSfx = null;
			}

			if (null != hitSfx) {
				hitSfx.Stop();
				MonoSingleton<FXManager>.Inst.Release(hitSfx);
				hitSfx = null;
			}
		}

		private void StartTween() {
			StopTween();
			// The punch pushes the model along world X, away from the player, with a length of 3.
			// For example, a vehicle at x=10 with the player at x=4 gives (6,0,0), normalized to
			// (1,0,0), times 3 = (3,0,0).
			Vector3 amount = tx.position - Player.Inst.transform.position;
			amount.y = 0.0f;
			amount.z = 0.0f;
			amount.Normalize();
			amount *= 3.0f;

			posTweenHash.Clear();
			posTweenHash.Add(iTweenKey.name, posTween);
			posTweenHash.Add(iTweenKey.amount, amount);
			posTweenHash.Add(iTweenKey.islocal, true);
			posTweenHash.Add(iTweenKey.time, 5.0f);
			iTween.PunchPosition(model.gameObject, posTweenHash);

			rotTweenHash.Clear();
			rotTweenHash.Add(iTweenKey.name, rotTween);
			rotTweenHash.Add(iTweenKey.y, 25.0f);
			rotTweenHash.Add(iTweenKey.islocal, true);
			rotTweenHash.Add(iTweenKey.time, 3.0f);
			iTween.PunchRotation(model.gameObject, rotTweenHash);
		}

		private void StopTween() {
			iTween.StopByName(posTween);
			iTween.StopByName(rotTween);
		}
	}
}
