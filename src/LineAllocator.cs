using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// Lines a straight cell with buildings of one position layer, back to back along the road
	/// edges; it also holds the filling that the other allocators share.
	/// </summary>
	public class LineAllocator
	{
		/// <summary>
		/// distance is the offset of the building fronts from the centre line, length the run
		/// along the road; the left side is filled too when bothSides. Cross-layer pieces span the
		/// road once, in the middle of the cell.
		/// </summary>
		public static void Alloc(Define.ObjectPositionLayer layer, Cell cell, float distance, float length, Transform holder, bool bothSides)
		{
			if (null == holder || null == BuildingFactory.Inst)
			{
				return;
			}

			ITrack track = cell.track;
			if (Define.ObjectPositionLayer.OnCross == layer)
			{
				BuildingPrefab info = BuildingFactory.Inst.Peek(layer);
				if (null != info)
				{
					Vector3 dir;
					Vector3 middle = track.Evaluate(length * 0.5f, 0f, out dir);
					Quaternion rot = Quaternion.LookRotation(dir);
					Vector3 c = info.bounds.center;
					Reserve(cell, info, middle - rot * new Vector3(c.x, 0f, c.z), rot);
				}
				return;
			}

			Fill(layer, cell, track.Part(0f, length, distance), true);
			if (bothSides)
			{
				Fill(layer, cell, track.Part(0f, length, -distance), false);
			}
		}

		/// <summary>
		/// Places buildings one after another along edge (a line in the cell's space), on its right
		/// or left, facing it. A building that does not fit the rest is swapped for a filler that
		/// does, if there is one.
		/// </summary>
		internal static void Fill(Define.ObjectPositionLayer layer, Cell cell, ITrack edge, bool rightSide)
		{
			BuildingFactory factory = BuildingFactory.Inst;
			float length = edge.lengthAbs;

			for (float t = 0f; t < length; )
			{
				BuildingPrefab info = factory.Peek(layer);
				if (null == info)
				{
					return;
				}
				if (length < t + Width(info))
				{
					int hole = Mathf.FloorToInt(length - t);
					info = factory.Peek(layer, ref hole);
					if (null == info || length < t + Width(info))
					{
						return;
					}
				}

				float width = Width(info);
				Vector3 dir;
				Vector3 edgePoint = edge.Evaluate(t + width * 0.5f, 0f, out dir);
				Vector3 outward = new Vector3(dir.z, 0f, -dir.x) * (rightSide ? 1f : -1f);
				// the front (local +z side of the bounds) touches the edge, facing the road
				Quaternion rot = Quaternion.LookRotation(-outward);
				Bounds b = info.bounds;
				Reserve(cell, info, edgePoint - rot * new Vector3(b.center.x, 0f, b.max.z), rot);

				t += width;
			}
		}

		static float Width(BuildingPrefab info)
		{
			return Mathf.Max(info.bounds.size.x, 1f);
		}

		static void Reserve(Cell cell, BuildingPrefab info, Vector3 pos, Quaternion rot)
		{
			BuildingMemento memento = new BuildingMemento();
			memento.cell = cell;
			memento.prefabInfo = info;
			memento.pos = pos;
			memento.rot = rot;
			BuildingAllocator.Inst.Reserve(memento);
		}
	}
}
