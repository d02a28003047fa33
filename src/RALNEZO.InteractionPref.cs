/*
 * Serializable interaction tuning: booster charge per event, a high-speed threshold, danger-area
 * padding and a projector check distance. It also holds the coin attraction values that CoinBox
 * and RandomBox read.
 */
using System;
using UnityEngine;

namespace RALNEZO {
	[System.Serializable]
	public class InteractionPref : IPreference
	{
		public Booster boosterCharge;
		public float highSpeedThreshold = 10f; // unit: KM
		public Vector3 dangerousAreaExpand = new Vector3(2f/*X*/, 0f, 2f/*Z*/);

		public float projectorCheckDist = 30f;

		// random box
		public float coinToPlayerDist = 15f;
		/// <summary>
		/// Added to a pickup's pull fraction every fixed step, capped at 1. The default 0.05
		/// reaches full pull after 20 steps.
		/// </summary>
		public float cointSpeedFactor = .05f;
		
        // friend -> used above on random box values. (renamed)
        public float friendLifetimeSec = 60f;

        public InteractionPref()
		{
			boosterCharge = new Booster();
		}

		public override void Init() {}

		void OnDestroy() {
			boosterCharge = null;
		}
		
		[System.Serializable]
		public class Booster {
			public int onNormalDrift = 10;
			public int onPerfectDrift = 20;
			public int highSpeedInversePerSec = 2;
			public int onDangeroudDrive = 2;
			public int loseOnCrash = 5;
		}
	}

}
