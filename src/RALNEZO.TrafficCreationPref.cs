using System;

using UnityEngine;

namespace RALNEZO {
    [System.Serializable]
    public class TrafficCreationPref : IStagePref
	{
		/// <summary>
		/// Spawn tuning for traffic, read per stage; Init and Dispose do nothing here.
		/// </summary>
		public int trafficCount = 10;
		/// <summary>
		/// Checking interval (in sec)
		/// </summary>
		public float checkInterval = .1f;
		/// <summary>
		/// Traffic generating chance, in percent.
		/// </summary>
		public float popChance = 80.0f;
		
		/// <summary>
		/// traffic count surly creating, while moving.
		/// </summary>
		public float popOnMove = 10f;
		
		/// <summary>
		/// distance between player, when a traffic generating.
		/// </summary>
		public float popDistance = 100f;

		/// <summary>
		/// withdraw distance from player.
		/// </summary>
		public int withdarwDistFromPlayerCell = 3;

		public TrafficCreationPref()
		{}

		public override void Init() {}
		public void Dispose() {}
	}

}
