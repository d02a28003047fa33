/*
 * Serializable camera tuning. There are two Mode sets, normal and drift, and each groups follow
 * position, look-at target, shake and roll. Booster damping, shield and warmup settings sit beside
 * them. The constructor allocates the nested groups so a fresh instance has defaults, but it does
 * not create boosterShield.
 */
using System;

using UnityEngine;

namespace RALNEZO {
	[System.Serializable]
	public class CameraPref : IPreference
	{
		public bool followMesh = false;
		public CameraPref.BoosterShield boosterShield;
		
		/// <summary>
		/// Speed dampening on booster executing.
		/// </summary>
		public float boosterDampMult = 0.8f;

		public Mode normal;
		public Mode drift;

		public float rotateDamp = 5f;

		public BoosterWarmup boosterWarmup;

		public CameraPref()
		{
			normal = new Mode();
			drift = new Mode();

			boosterWarmup = new BoosterWarmup();
		}

		public override void Init() {}
		/// <summary>
		/// Clears only the two Mode references; boosterShield and boosterWarmup keep theirs.
		/// </summary>
		public void Dispose() {
			normal = null;
			drift = null;
		}

		[System.Serializable]
		public class BoosterShield
		{
			public AnimationCurve speedGraph;
			public float speedAmp = 0.5f;
			public float boosterAmp = 0.5f;
		}

		[System.Serializable]
		public class Mode
		{
			public Position pos;
			public LookAt look;
			public Shake shake;
			public Roll roll;

			/// <summary>
			/// Each Mode owns its own sub-objects, so normal and drift can be tuned independently.
			/// </summary>
			public Mode()
			{
				pos = new Position();
				look = new LookAt();
				shake = new Shake();
				roll = new Roll();
			}

			[System.Serializable]
			public class Position {
				public float distance = 10f;
				public float height = 5f;
				public float distanceDamp = 10f;
				public float heightDamp = 4f;
			}

			[System.Serializable]
			public class LookAt {
				[System.Serializable]
				public class Value {
					public float distance;
					public float height = 6f;
				}
				/// <summary>
				/// Two look-at settings, slowest and fastest, each a distance plus a height
				/// defaulting to 6.
				/// </summary>
				public LookAt.Value slowest;
				public LookAt.Value fastest;
				public float fastestKM = 300f;
				public float damp = 0.5f;

				public LookAt()
				{
					slowest = new LookAt.Value();
					fastest = new LookAt.Value();
				}
			}

			[System.Serializable]
			public class Shake {
				public bool onHighSpeed = true;
				public bool onBooster = true;
				public float randLength = 0.05f;
				public float maxShake = 0.5f;
				public float damp = 0.5f;
			}

			[System.Serializable]
			public class Roll {
				public float maxRoll = 10f;
				public float amplification = 5f;
				public float damp = 5f;
			}
		}

		[System.Serializable]
		public class BoosterWarmup
		{
			public float maxOffset = 1.5f;
			public float forwardSpeed = 1f;
			/// <summary>
			/// Negative by default, unlike forwardSpeed.
			/// </summary>
			public float backwardSpeed = -1f;
		}
	}

}
