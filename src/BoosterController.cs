/*
 * Runs the player's boost: it keeps the booster gauge in PlayerStock.CurBooster and drives
 * PlayerStock.AddBoostSpeed and AddBoostAccel while a boost lasts. Drift input and ability events
 * charge the gauge. A perfect drift raises a BoostWarmUp for an instant boost, and BoostStart
 * chooses which of four boosters to start. Every physics step asks each booster for its state;
 * active ones ramp speed up through IncreaseSpeed. When the last one stops, the added speed and
 * accel are zeroed and BoostEnd is raised. Every gauge change is reported as a BoostChanged event.
 */
using UnityEngine;

namespace RALNEZO {
	public class BoosterController : MonoBehaviour, EventManager.IHandler {
		/// <summary>
		/// Set in Awake and cleared in OnDestroy; Awake asserts that no other instance already
		/// holds it.
		/// </summary>
		public static BoosterController Inst = null;

		/// <summary>
		/// Each booster keeps its own worker state; the controller only calls Start and Update on
		/// them and passes itself in.
		/// </summary>
		private ManualBooster manualBooster = new ManualBooster();
		private InstantBooster instantBooster = new InstantBooster();
		private SkidrushBooster skidrushBooster = new SkidrushBooster();
		private ItemBooster itemBooster = new ItemBooster();

		/// <summary>
		/// True from a BoostWarmUp until the next BoostStart; while it is set, Charge and Lose
		/// change nothing.
		/// </summary>
		private bool locked = false;
		private Effect boostSFX;

		/// <summary>
		/// The combined booster state from the previous physics step, used to detect the end of a
		/// boost and to refuse ordinary charging during one.
		/// </summary>
		private bool wasBoosterActive = false;

		// From a boost's warm-up to its start.
		public bool IsWarmingUp {
			get { return locked; }
		}

		void Awake() {
			Evaluation.ASSERT(null == Inst);
			Inst = this;
		}

		void OnEnable() {
			PerfectDrift.Register(this);
			DriftInput.Register(this);
			BoostWarmUp.Register(this);
			BoostStart.Register(this);

			PlayerAbilityExecuted.Register(this);
		}

		void OnDisable() {
			PerfectDrift.Unregister(this);
			DriftInput.Unregister(this);
			BoostWarmUp.Unregister(this);
			BoostStart.Unregister(this);

			PlayerAbilityExecuted.Unregister(this);
		}

		void OnDestroy() {
			boostSFX = null;
			Inst = null;
		}

		void FixedUpdate() {
			// All four Update calls run every step rather than in one short-circuited expression,
			// so each booster advances and expires on its own. Two active boosters each call
			// IncreaseSpeed, so speed climbs twice as fast.
			bool instActive = instantBooster.Update(this);
			bool mnlActive = manualBooster.Update(this);
			bool skidActive = skidrushBooster.Update(this);
			bool itemActive = itemBooster.Update(this);

			if (false == instActive
			 && false == mnlActive
			 && false == skidActive
			 && false == itemActive)
				DecreaseSpeed();

			bool isBoosterActive = instActive || mnlActive || skidActive || itemActive;
			// Falling edge, when the last active booster reports inactive. DecreaseSpeed already
			// ran above in this same step, and the reset below then zeroes the added speed
			// outright.
			if (wasBoosterActive && !isBoosterActive) {
				PlayerStock stock = PlayerStock.Inst;
				stock.AddBoostAccel = 0.0f;
				stock.AddBoostSpeed = 0.0f;

				BoostEnd.EXECUTE();

				StopBoosterSound();
			}

			wasBoosterActive = isBoosterActive;
		}

		public void OnEvent(Event.IEvent iEvent) {
			if (iEvent is PerfectDrift) {
				OnPerfectDriftFinished();
			}
			else if (iEvent is DriftInput) {
				DriftInput driftInput = iEvent as DriftInput;

				switch (driftInput.input) {
					case Define.UserInput.BadDrift: {
						break;
					}
					case Define.UserInput.NormalDrift: {
						Charge(Pref.Inst.interAct.boosterCharge.onNormalDrift);
						break;
					}
					case Define.UserInput.PerfectDrift: {
						Charge(Pref.Inst.interAct.boosterCharge.onPerfectDrift);
						break;
					}
				}
			}
			else if (iEvent is BoostWarmUp) {
				// Locks charging for the gap between warm-up and start.
				locked = true;
			}
			else if (iEvent is BoostStart) {
				// An unrecognised booster type still clears the lock and plays the sound, but it
				// starts no booster.
				locked = false;
				PlayBoosterSound();

				BoostStart boostStart = (iEvent as BoostStart);

				if (boostStart.type == Define.BoosterType.Manual)
					manualBooster.Start(this);
				else if (boostStart.type == Define.BoosterType.Instant)
					instantBooster.Start(this);
				else if (boostStart.type == Define.BoosterType.SkidRush)
					skidrushBooster.Start(this);
				else if (boostStart.type == Define.BoosterType.UsableItem)
					itemBooster.Start(this);
			}
			else if (iEvent is PlayerAbilityExecuted) {
				PlayerAbilityExecuted execInput = iEvent as PlayerAbilityExecuted;
				// The BoosterCharge ability passes force true, so it can charge during an active
				// boost. It is still refused while locked or with SkidRush.
				if (execInput.ability is Ability.BoosterCharge) {
					Ability.BoosterCharge boost = (execInput.ability as Ability.BoosterCharge);
					Charge(boost.chargePercent, true);
				}
				else if (execInput.ability is Ability.SkidRush) {
					// SkidRush raises BoostStart directly and skips BoostWarmUp, so locked is
					// never set for it.
					BoostStart boostStart = BoostStart.Instance();
					boostStart.type = Define.BoosterType.SkidRush;
					boostStart.Execute();
				}
			}
		}

		public void OnPerfectDriftFinished() {
			// This class is registered for BoostWarmUp, so its own handler sets locked until the
			// matching BoostStart arrives.
			BoostWarmUp boost = BoostWarmUp.Instance();
			boost.type = Define.BoosterType.Instant;
			boost.Execute();
		}

		/// <summary>
		/// Each call adds speedKM * deltaTime / 1.5 and caps at speedKM, so one booster brings the
		/// added speed from zero to full in 1.5 s. Example: speedKM 30 and a 0.02 s step give +0.4
		/// per step and reach 30 after 75 steps.
		/// </summary>
		public void IncreaseSpeed() {
			PlayerStock p = PlayerStock.Inst;

			float boostSpeed = Pref.Inst.player.booster.speedKM;
			float speed = p.AddBoostSpeed;

			speed += boostSpeed * (Time.deltaTime / 1.5f);
			if (boostSpeed <= speed)
				speed = boostSpeed;

			p.AddBoostSpeed = speed;
		}

		/// <summary>
		/// Falls at a third of the rise rate, so from full to zero takes 3 s, and the result is
		/// floored at 0.
		/// </summary>
		public void DecreaseSpeed() {
			PlayerStock p = PlayerStock.Inst;

			float boostSpeed = Pref.Inst.player.booster.speedKM;
			float speed = p.AddBoostSpeed;
			speed -= boostSpeed * (Time.deltaTime / 3.0f);
			if (0.0f >= speed)
				speed = 0.0f;

			p.AddBoostSpeed = speed;
		}

		/// <summary>
		/// The previous sound is stopped first, so boostSFX holds at most one effect. The new
		/// effect is attached to the player's root and follows it.
		/// </summary>
		private void PlayBoosterSound() {
			StopBoosterSound();

			boostSFX = MonoSingleton<FXManager>.Inst.Create(Define.EffectType.PlayerBoosterSound);
			EffectInput input;
			input = new EffectInput();
			input.Init();
			input.owner.Target = Player.Inst.transform;
			input.location = Define.Attachement.Root;
			input.managed = true;
			input.followOwner = true;

			boostSFX.Open(input);
			boostSFX.Play();
		}

		/// <summary>
		/// Does nothing when no sound is held. After stopping, it releases the effect back to
		/// FXManager and clears the field, so a second call returns early.
		/// </summary>
		private void StopBoosterSound() {
			if (null == boostSFX)
				return;

			boostSFX.Stop();
			MonoSingleton<FXManager>.Inst.Release(boostSFX);
			boostSFX = null;
		}

		/// <summary>
		/// Adds the raw amount to CurBooster. The call is refused while locked, while a boost was
		/// active last step, or while the SkidRush ability exists.
		/// </summary>
		public void Charge(int charge) {
			if (locked) return;
			if (wasBoosterActive) return;
			if (PlayerAbilityWrapper.IsExist(Ability.Type.SkidRush)) return;

			PlayerStock stock = PlayerStock.Inst;
			stock.CurBooster += charge;

			OnBoostChanged();
		}

		/// <summary>
		/// chargeRate is a percentage of maxBooster, rounded up. Example: maxBooster 105 and rate
		/// 10 give 10.5, which becomes 11. With force, the active-boost check is skipped; the lock
		/// and SkidRush checks still apply.
		/// </summary>
		public void Charge(float chargeRate, bool force) {
			if (locked) return;
			if (wasBoosterActive && !force) return;
			if (PlayerAbilityWrapper.IsExist(Ability.Type.SkidRush)) return;

			PlayerStock stock = PlayerStock.Inst;

			int maxBooster = Pref.Inst.player.booster.maxBooster;
			int charge = Mathf.CeilToInt(maxBooster * (chargeRate * 0.01f));
			stock.CurBooster += charge;

			OnBoostChanged();
		}

		/// <summary>
		/// Uses the same lock and active-boost guards as Charge but has no SkidRush check.
		/// </summary>
		public void Lose(int loseBoost) {
			if (locked) return;
			if (wasBoosterActive) return;

			PlayerStock stock = PlayerStock.Inst;
			stock.CurBooster -= loseBoost;

			OnBoostChanged();
		}

		public void OnBoostChanged() {
			int maxBooster = Pref.Inst.player.booster.maxBooster;
			// CurBooster is rounded to the nearest int for the event because ManualBooster drains
			// it by fractional amounts.
			int curBooster = Mathf.RoundToInt(PlayerStock.Inst.CurBooster);

			BoostChanged boostEvent = BoostChanged.Instance();
			boostEvent.cur = curBooster;
			boostEvent.max = maxBooster;
			boostEvent.Execute();
		}
	}
}
