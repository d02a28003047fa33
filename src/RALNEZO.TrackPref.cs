/*
 * Serializable track build settings that can be refreshed from a stage. Extract copies lane, arc,
 * side-width and texture values from the stage's track flyweight. It then calls Init to derive
 * trackHalfWidth, which is not serialized and exists only after Init runs.
 */
using System;

using RALNEZO.Content.Instance;
using RALNEZO.Content.Helper;

namespace RALNEZO {
	[System.Serializable]
	public class TrackPref : IStagePref
	{
		public TrackPref.BuildTime buildtime;

		public TrackPref() {
			buildtime = new TrackPref.BuildTime();
		}

		public override void Init() {
			// Per-side lanes times lane width: 2 lanes of 4.5 give 9. Rerun after changing
			// laneCount or laneWidth.
			buildtime.trackHalfWidth = buildtime.laneCount * buildtime.laneWidth;
		}
		public void Dispose() {
			buildtime = null;
		}

		public override void Extract(IStage instance) {
			var trackFly = StageHelper.TrackFly(instance);

			// Stored per side: 4 total lanes give 2. Integer division truncates, so 5 also gives
			// 2.
			buildtime.laneCount = trackFly.TotalLaneCount / 2;
			buildtime.laneWidth = trackFly.PerLaneWidth;

			buildtime.lineArcDepth = trackFly.LineArcDepth;
			buildtime.sideWidth = trackFly.OutsideWidth;

			buildtime.trackTexture = trackFly.TrackTexture;
			buildtime.outsideTexture = trackFly.OutsideTexture;

			// Recomputes the derived half width from the values just copied.
			Init();
		}

		[System.Serializable]
		public class BuildTime
		{
			public bool useLineGeometry;

			[NonSerialized]
			public float trackHalfWidth;
			public int laneCount = 2;
			public float laneWidth = 4.5f;
			public float lineArcDepth = 5f;
			public float sideWidth = 2f;
			public string trackTexture = string.Empty;
			public string outsideTexture = string.Empty;

			// for Line buildup
			public int rectHeight = 10;
			public float lineWidth = 0.1f;

			public float roadTexture_V = 0.05f;
		}
	}
}
