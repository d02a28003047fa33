using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// One piece of a drift zone's path, in world space: it stands at the start of its track,
	/// facing along it, and holds that corner's entrance gates and input areas as children. Points
	/// are chained both ways through weak references.
	/// </summary>
	public class ControlPoint : MonoBehaviour
	{
		static int count = 0;

		public int index;
		public Cell cell;
		public ITrack track;
		/// <summary>
		/// Set on the point where a corner starts; the gates and input areas lead up to it.
		/// </summary>
		public bool isNewConer = false;
		public System.WeakReference next = new System.WeakReference(null);
		public System.WeakReference prev = new System.WeakReference(null);

		public class Factory
		{
			public static GameObject Create(ITrack track, Cell cell)
			{
				GameObject obj = new GameObject();
				ControlPoint point = obj.AddComponent<ControlPoint>();
				point.index = ++count;
				point.track = track;
				point.cell = cell;
				obj.name = string.Format("CP_{0}", point.index);

				obj.transform.parent = DriftPath.Inst.transform;
				obj.transform.position = track.start;
				obj.transform.rotation = Quaternion.LookRotation(track.startDir);
				return obj;
			}

			public static void Destroy(ref ControlPoint point)
			{
				if (null != point)
				{
					Object.Destroy(point.gameObject);
				}
				point = null;
			}
		}

		/// <summary>
		/// Puts the point between prevPoint and nextPoint of the zone's chain.
		/// </summary>
		public void Link(Zone owner, ControlPoint prevPoint, ControlPoint nextPoint)
		{
			prev.Target = prevPoint;
			next.Target = nextPoint;
			if (null != prevPoint)
			{
				prevPoint.next.Target = this;
			}
			if (null != nextPoint)
			{
				nextPoint.prev.Target = this;
			}
		}

		/// <summary>
		/// Joins the neighbours to each other.
		/// </summary>
		public void Unlink()
		{
			ControlPoint prevPoint = prev.Target as ControlPoint;
			ControlPoint nextPoint = next.Target as ControlPoint;
			if (null != prevPoint)
			{
				prevPoint.next.Target = nextPoint;
			}
			if (null != nextPoint)
			{
				nextPoint.prev.Target = prevPoint;
			}
			prev.Target = null;
			next.Target = null;
		}

		/// <summary>
		/// The input area goes with the point.
		/// </summary>
		public void RegisterInputArea(GameObject area)
		{
			area.transform.parent = transform;
		}

		/// <summary>
		/// Debug: draws the drift line of this point.
		/// </summary>
		public void CreateLine()
		{
			const float step = 1f;
			Quaternion rot;
			Vector3 from = track.start;
			for (float along = step; along < track.lengthAbs + step; along += step)
			{
				Vector3 to = track.GetPosFromDistance(Mathf.Min(along, track.lengthAbs), 0f, out rot);
				Dev.Draw.Line(from, to, isNewConer ? Color.red : Color.yellow, 600f);
				from = to;
			}
		}
	}
}
