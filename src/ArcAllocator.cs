using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// Lines a turning cell with buildings of one position layer, along the outer edge of the arc
	/// and, where the turn is wide enough, the inner one.
	/// </summary>
	public class ArcAllocator
	{
		public static void Alloc(Define.ObjectPositionLayer layer, Cell cell, float distance, Transform holder)
		{
			if (null == holder || null == BuildingFactory.Inst || Define.ObjectPositionLayer.OnCross == layer)
			{
				return;
			}

			ITrack track = cell.track;
			// the inner edge (right on a right turn) exists only while the turn is wider than it
			bool innerFits = distance < track.radius;
			if (!track.clockWise || innerFits)
			{
				LineAllocator.Fill(layer, cell, track.Part(0f, track.lengthAbs, distance), true);
			}
			if (track.clockWise || innerFits)
			{
				LineAllocator.Fill(layer, cell, track.Part(0f, track.lengthAbs, -distance), false);
			}
		}
	}
}
