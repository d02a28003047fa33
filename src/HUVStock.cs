/*
 * Keeps the per-vehicle state for an enemy car: hit points, flee and dead flags, spawn and flee
 * times, and a boost flag. Its speed follows the player's current speed. Open resets this state
 * for each deployment, and UpdateSpeed recomputes the speed from the flags.
 */
namespace RALNEZO {
    using UnityEngine;
    using RALNEZO.Content.Flyweight;

	public class HUVStock : CarStock {
		private bool boosterOn;

		private int mCurHitPoint;
		/// <summary>
		/// Negative values are clamped to 0, so callers can subtract damage freely and then test
		/// for zero.
		/// </summary>
		public int curHitPoint { get { return mCurHitPoint; } set { mCurHitPoint = value; if (mCurHitPoint < 0) { mCurHitPoint = 0; } } }

		private int mMaxHitPoint;
		public int maxHitPoint { get { return mMaxHitPoint; } set { mMaxHitPoint = value; if (mMaxHitPoint < 0) { mMaxHitPoint = 0; } } }

		public bool flee = false;
		public bool dead = false;
		public float spawnAt = 0.0f;
		public float fleeAt = 0.0f;
		private float slowThenPlayer = 0.8f;
		private float fasterThenPlayer = 1.3f;

		public GuardRail guardRail = null;

		public override int laneNum
		{
			get
			{
				TrackPref.BuildTime buildTimePref = MonoSingletonUndying<Pref>.Inst.track.buildtime;
				float width = buildTimePref.laneWidth;
				float count = buildTimePref.laneCount;
				// The lane is the truncated count of lane widths from the far edge. For example,
				// width 4, count 3 and shiftDist -2 give (12-2)/4 = 2.5, which becomes lane 2. The
				// setter ignores writes.
				float result = (width * count + posInfo.shiftDist) / width;
				return (int)result;
			}
			set { }
		}

		protected override void _OnDestroy() {
			guardRail = null;
		}

		public void Open() {
			Content.Flyweight.HUV hud = iFlyweight as Content.Flyweight.HUV;
			mMaxHitPoint = hud.HP;
			mCurHitPoint = mMaxHitPoint;
			mMaxSpeed = PlayerStock.Inst.curSpeed * slowThenPlayer;
			boosterOn = false;
			flee = false;
			dead = false;
		}

		public override void UpdateSpeed() {
			if (flee) {
				PlayerStock player = PlayerStock.Inst;
				// A fleeing car runs at least 1.3 times the player's speed and never slows below
				// its current speed. A boost sets exactly 1.3 times, and normal driving 0.8 times.
				// For example, with the player at 100, the speeds are 130 and 80. Any result under
				// 20 is raised to 20.
				curSpeed = Mathf.Max(curSpeed, player.curSpeed * fasterThenPlayer);
			}
			else if (boosterOn) {
				curSpeed = PlayerStock.Inst.curSpeed * fasterThenPlayer;
			}
			else {
				curSpeed = PlayerStock.Inst.curSpeed * slowThenPlayer;
			}
			if (curSpeed < 20.0f) {
				curSpeed = 20.0f;
			}

			mSpeedFactor = Mathf.Min(1.0f, mCurSpeed / PlayerStock.Inst.maxSpeed);
		}

		public override void InstancBoost() {
			// A boost lasts until BoostCancel is called; HUV starts it on each non-fatal hit.
			boosterOn = true;
		}

		public override void BoostCancel() {
			boosterOn = false;
		}
    }
}
