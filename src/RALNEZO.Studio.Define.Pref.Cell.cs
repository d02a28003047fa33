using UnityEngine;
using RALNEZO;
using RALNEZO.Content.Flyweight;
using RALNEZO.Content.Helper;

namespace RALNEZO
{
	[System.Serializable]
	public class CellAllocationPref : IStagePref
	{
		[System.Serializable]
		public class BuildTime
		{
			public float combineIntervalSec = 0.1f;	// 셀 콤바인 인터벌
		}
		
		public BuildTime buildtime;
		public int preCombineCount = 5;				// 사전에 콤바인할 셀 개수
		public int minStraightCount = 7;			// 직선 도로의 최소 연결 수, 랜덤값
		public int maxStraightCount = 8;			// 직선 도로의 최대 연결 수, 랜덤값
		public int minCurveCount = 2;				// 곡선 도로의 최소 연결 수, 랜덤값
		public int maxCurveCount = 3;				// 곡선 도로의 최대 연결 수, 랜덤값
		
		public CellAllocationPref()
		{
			buildtime = new BuildTime();
		}
		
		public override void Init()
		{
		}
		
		public void Dispose()
		{
			buildtime = null;
		}
		
		/// <summary>
		/// Straight and curve counts come from the stage track when one exists; otherwise the
		/// current values stay as they are.
		/// </summary>
		public override void Extract(RALNEZO.Content.Instance.IStage instance)
		{
			Track trackFlyweight = StageHelper.TrackFly(instance);
			
			if( trackFlyweight != null )
			{
				minStraightCount = trackFlyweight.MinStraightCount;
				maxStraightCount = trackFlyweight.MaxStraightCount;
				minCurveCount 	 = trackFlyweight.MinCurveCount;
				maxCurveCount 	 = trackFlyweight.MaxCurveCount;
			}
			
			Init();
		}
	}
}
