using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	[System.Serializable]
	public class HUVPref : ICarPref
	{
		public float spawnInterval = 5f;			// 수배 차량 소환 주기
		public float spawnDistance = 100f;			// 수배 차량 소환 거리
		public float approachingTime = 3f;			// 수배 차량 다가오는 시간
		public float lifeTime = 60f;				// 수배 차량 생존 시간
		
		public override void Init(){}
		public void Dispose(){}
	}
}
