/*
 * Serializable settings for traffic cars: speed cap, honk chance, reaction distance, and headlight
 * chance, scale and speed in seconds. The constructor creates headLight; Init and Dispose do
 * nothing.
 */
using System;
using UnityEngine;

using Define = RALNEZO.Define;

namespace RALNEZO {
	[System.Serializable]
	public class TrafficPref : ICarPref
	{
		public float maxSpeedKM = 60;
		public float honkChance = 0.4f;
		public float reactionDist = 50f;

		public HeadLight headLight;

		public TrafficPref()
		{
			headLight = new HeadLight();
		}

		public override void Init() {}
		public void Dispose() {}

		[System.Serializable]
		public class HeadLight {
			public float Chance = 0.5f;
			public float Scale = 3f;
			
			/// <summary>
			/// unit: Second.
			/// </summary>
			public float Speed = .1f;
		}
	}
}
