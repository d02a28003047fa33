/*
 * Serializable debug switches. They cover feature toggles for traffic, buildings and random boxes,
 * drawing flags for drift and path data, and a track list. The constructor allocates nothing, and
 * Init and Dispose do nothing.
 */
using System;
using UnityEngine;

using Define = RALNEZO.Define;

namespace RALNEZO {
	[System.Serializable]
	public class DebugPref : IPreference
	{
        public BuildTime buildtime;


        public bool enableTraffic = true;
        public bool enableHUV = true;
        public bool enableBuilding = true;
		/// <summary>
		/// RandomBoxManager checks this flag in both deploy methods, so turning it off stops both
		/// item boxes and coins.
		/// </summary>
		public bool enableRandomBox = true;

		public bool autoDrift = true;
		
		public bool drawCellGate;
		public bool drawDriftLine;
		public bool drawDriftGate;
		public bool drawPridicLine;
		public bool drawPlayerPath;
        public bool drawCentrifugalForce;

		public bool showSlipForce;
		public bool foreceOnBacklight;
		public bool disableLongDrift;
        public bool parallelDrift;

		public bool showScoreMitoBooster = true;

		public bool showEvent;

		public int randomBoxIndex;

		public bool scheduledCell;

		public Define.Track[] trackList;

        public DebugPref()
		{
		}

		public override void Init() {}
		public void Dispose() {}

		[System.Serializable]
		public class BuildTime
		{
		}
	}
}
