/*
 * Describes one track layout read from a single row of the track table: cell radius, line arc
 * depth, straight and curve count ranges, lane count and widths, and texture names. TrackPool
 * creates each Track, calls Load with its row, and keeps it under both its numeric and string ID.
 * After that the values are exposed only through read-only properties.
 */
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class Track : IFlyweight
	{
		protected float cellRadius;
		protected float lineArcDepth;

		protected int minStraightCount;
		protected int maxStraightCount;
		protected int minCurveCount;
		protected int maxCurveCount;

		protected int totalLaneCount;
		protected float perLaneWidth;
		protected float outsideWidth;

		protected string trackTexture;
		protected string outsideTexture;

		public float CellRadius { get { return cellRadius; } }
		public float LineArcDepth { get { return lineArcDepth; } }
		public int MinStraightCount { get { return minStraightCount; } }
		public int MaxStraightCount { get { return maxStraightCount; } }
		public int MinCurveCount{ get { return minCurveCount; } }
		public int MaxCurveCount { get { return maxCurveCount; } }

		public int TotalLaneCount { get { return totalLaneCount; } }
		public float PerLaneWidth { get { return perLaneWidth; } }
		public float OutsideWidth { get { return outsideWidth; } }

		public string TrackTexture { get { return trackTexture; } }
		public string OutsideTexture { get { return outsideTexture; } }

		public Track() {}
		public override void Dispose() {}
		public static TrackPool POOL
		{
			get { return TrackPool.Inst; }
		}
		
		/// <summary>
		/// Each row.Get writes straight into a field through out. The inherited id and idNum, read
		/// from the id and idnum columns, become the two keys TrackPool stores the track under.
		/// </summary>
		public void Load(CSVRow row)
		{
			row.Get("id", out id);
			row.Get("idnum", out idNum);
			
			row.Get("cell_radius", out cellRadius);
			row.Get("line_arc_depth", out lineArcDepth);
			
			row.Get("min_straight_count", out minStraightCount);
			row.Get("max_straight_count", out maxStraightCount);
			row.Get("min_curve_count", out minCurveCount);
			row.Get("max_curve_count", out maxCurveCount);
			
			row.Get("total_lane_count", out totalLaneCount);
			row.Get("per_lane_width", out perLaneWidth);
			row.Get("outside_width", out outsideWidth);
			
			row.Get("track_texture", out trackTexture);
			row.Get("outside_texture", out outsideTexture);
		}

		/// <summary>
		/// There is nothing to resolve after loading, so this does no work when TrackPool's Link
		/// calls it.
		/// </summary>
		public void Link(){}
	}
}
