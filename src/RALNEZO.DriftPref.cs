/*
 * Serializable drift tuning. It holds back-light strength for normal and drift driving, drift-line
 * offset and force limits, prediction time with distance bounds, and the input zone with good and
 * perfect areas. The constructor leaves every nested object unallocated, and Init and Dispose do
 * nothing.
 */
using System;

using UnityEngine;

namespace RALNEZO {
	[System.Serializable]
	public class DriftPref : IPreference
	{
		public BuildTime buildTime;
		public BackLightStrength lightStrength;

		public float driftLineOffset = 4f;
		public float maxStableForce = 2000f;
		public float breackingFactor = 4f;
		
		//한계속도 도달까지 걸리는 최대 시간.(초)
		public float approachMaxSec = 1f;
		//한계속도 도달에 걸리는 최대 속도.(km/h)
		public float approachMaxSpeed = 5f;
		public float headingSpeed = 2f;
			
		/// <summary>
		/// Time span in seconds for the predicted player path; predicMinDist and predicMaxDist are
		/// kept beside it.
		/// </summary>
		public float predicSec = 1f;		//어느 정도의 시간을 플레이어 예상경로로 삼을 것인가?
		public float predicMinDist = 20f;
		public float predicMaxDist = 60f;

		public InputArea inputArea;

		public DriftPref()
		{
		}

		public override void Init() {}
		public void Dispose() {}

		[System.Serializable]
		public class BackLightStrength
		{
			public float normal = 0.3f;
			public float drift = 2f;
		}

		[System.Serializable]
		public class InputArea
		{
			public float distanceToStart = 0;
			public Area goodArea;
			public Area perfectArea;
			public float showSignBeforeSec = 2.5f;
			
			/// <summary>
			/// One input zone: its material plus length and rectangle height.
			/// </summary>
			[System.Serializable]
			public class Area {
				public Material material;
				public float length = 5f;
				public float rectHeight = 5f;
			}
		}

		[System.Serializable]
		public class BuildTime
		{
			public bool splitDriftZoneWithDirection;
			public bool cutDriftLineOnCellEdge;
		}
	}

}
