/*
 * Holds the cell cluster radius for a stage. Extract replaces the default 50 with the radius from
 * the stage's track data when that data exists, then calls Init.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content.Flyweight;
using RALNEZO.Content.Helper;

namespace RALNEZO 
{
	[System.Serializable]
	public class CellCreationPref : IStagePref
	{
		[System.Serializable]
		public class BuildTime
		{
			public float cellRadius = 50f;	// 셀 클러스터 반경
		}
		
		public BuildTime buildtime;
		
		public CellCreationPref()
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
		
		public override void Extract(RALNEZO.Content.Instance.IStage instance)
		{
			Track trackFlyweight = StageHelper.TrackFly(instance);
			
			// Without track data, the previous radius is kept.
			if( trackFlyweight != null )
			{
				buildtime.cellRadius = trackFlyweight.CellRadius;
			}
			
			Init();
		}
	}
}
