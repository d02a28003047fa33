using UnityEngine;
using RALNEZO;

namespace RALNEZO 
{
	[System.Serializable]
	public class BuildingCreationPref : IStagePref
	{
		[System.Serializable]
		public class BuildTime
		{
			public float primaryDist = 5f;			// 건물 생성 거리.
			public float secondaryDist = 1f;		// 두번째 생성 건물까지의 거리.
			public int fillerMaxSize = 10;			// 건물 생성 컬럼 사이즈.
			public int deployDistFromPlayerCell = 3;	// 생성 가능 거리.
		}
		
		public BuildTime buildtime;
		/// <summary>
		/// Count of buildings deployed at one time.
		/// </summary>
		public int deployPerSec = 100;				// 한번에 생성할 건물 개수.
		
		public BuildingCreationPref()
		{
			buildtime = new BuildTime();
		}
		
		public override void Init(){}
		
		public void Dispose()
		{
			buildtime = null;
		}
	}
}
