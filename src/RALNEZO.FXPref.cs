/*
 * Serializable effect settings: smoke offset and range, plus build-time counts and sizes for skid
 * and smoke rectangles. The constructor creates buildtime, and Dispose clears it.
 */
using System;
using UnityEngine;

namespace RALNEZO {
	[System.Serializable]
	public class FXPref : IPreference
	{
		public float smokeStartOffset = 1f;
		public Vector2 smokeRange;

		public BuildTime buildtime;
		public FXPref()
		{
			buildtime = new FXPref.BuildTime();
		}

		public override void Init() {}
		public void Dispose() {
			buildtime = null;
		}

		[System.Serializable]
		public class BuildTime {
			public int skidRectCount = 10;
			public float skidWidth = 0.1f;

			public int smokeRectCount = 5;

			public float skidFrameHeight = 1f;
            public float skidFrameStartOffset = 1f;
		}
	}

}
