using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	[System.Serializable]	
	public class PlayerPref : ICarPref
	{
		[System.Serializable] 
		public class Drive
		{
			public float dragNormal = 0.1f; // 기본 마찰력
			public float dragEmptyFuel = 5f; // 연료가 떨어졌을 때 마찰력
			public float angularSpeed = 180; // 조향 각속도 (deg/sec)
			public float maxSteer = 45f; // 최대 조향 각도 (deg)
		};
		
		[System.Serializable]
		public class Fuel
		{
			/// <summary>
			/// Starting fuel capacity.
			/// </summary>
			public float startingCapacity = 50f;	// 초기 연료 용량?
			public float decreasingPerCheckPont = 1f;	// 체크 포인트당 연료 감소량
			public float maxDecreasingCapacity = 15f;	// 최대 연료 감소량
		};
		
		[System.Serializable]
		public class Booster
		{
			/// <summary>
			/// Upper bound for PlayerStock.CurBooster.
			/// </summary>
			public int			maxBooster = 100;		// 최대 부스터 게이지
			public float		accelKM = 10f;			// 부스터 사용시 추가 가속도
			public float		speedKM = 50f;			// 부스터 사용시 추가 속도
		};
		
		public Drive drive = null;
		public Fuel fuel = null;
		public Booster booster;
		
		public PlayerPref()
		{
			fuel = new Fuel();
			booster = new Booster();
			drive = new Drive();
		}
		
		public override void Init()
		{
		}
		
		public void Dispose()
		{
			fuel = null;
			booster = null;
			drive = null;
		}
	}
}
