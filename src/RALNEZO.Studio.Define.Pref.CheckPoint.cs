/*
 * Holds the spacing between checkpoints. Extract replaces the 1000 default with the stage's value,
 * which PlayerStock uses for its first checkpoint position.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content.Flyweight;
using RALNEZO.Content.Helper;

namespace RALNEZO
{
	[System.Serializable]
	public class CheckPointPref : IStagePref
	{
		public float distance = 1000f;	// 체크 포인트 간격
		
		public CheckPointPref()
		{
		}
		
		public override void Init()
		{
		}
		
		public void Dispose()
		{
		}
		
		public override void Extract(RALNEZO.Content.Instance.IStage instance)
		{		
			distance = StageHelper.CheckPointDist(instance);
			
			Init();
		}
	}
}
