using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// The centre line of a piece of road on the ground plane: a Line, an Arc or a LineArc (a
	/// straight lead-in, then an arc). Every question is answered through Project and Evaluate:
	/// "along" is the distance on the centre line from start (it may run past either end) and
	/// "shift" the signed side offset, positive to the right of travel. Cells keep their track in
	/// cell space; drift tracks and control points use world space.
	/// </summary>
	public abstract class ITrack
	{
		protected Define.Track mType;
		ITrack rawDriftTrack = null;

		#region Creation

		/// <summary>
		/// center is the arc centre; lines ignore it. A LineArc takes the depth of its lead-in from
		/// the track pref (see LineArc.Create).
		/// </summary>
		public static ITrack Create(Define.Track type, Vector3 start, Vector3 end, Vector3 center)
		{
			if (0 != (type & Define.Track.Arc))
			{
				return new Arc(type, start, end, center);
			}
			if (0 != (type & Define.Track.LineArc))
			{
				return LineArc.Create(type, start, end, center);
			}
			return new Line(start, end);
		}

		/// <summary>
		/// A copy of the shape; the raw drift track is not copied.
		/// </summary>
		public static ITrack Create(ITrack source)
		{
			return source.Moved(Vector3.zero, Quaternion.identity);
		}

		#endregion

		#region Shape

		public Define.Track type { get { return mType; } }
		public abstract Vector3 start { get; }
		public abstract Vector3 end { get; }
		public virtual Vector3 center { get { return Vector3.zero; } }
		public virtual float radius { get { return 0f; } }
		public abstract float lengthAbs { get; }
		/// <summary>
		/// Right turns run clockwise seen from above.
		/// </summary>
		public bool clockWise { get { return 0 != (mType & Define.Track.Right); } }
		public Vector3 startDir { get { Vector3 dir; Evaluate(0f, 0f, out dir); return dir; } }
		public Vector3 endDir { get { Vector3 dir; Evaluate(lengthAbs, 0f, out dir); return dir; } }

		public bool Is(Define.Track flag)
		{
			return Define.Track.None != flag && flag == (mType & flag);
		}

		public abstract void Project(Vector3 point, out float along, out float shift);
		public abstract Vector3 Evaluate(float along, float shift, out Vector3 dir);
		/// <summary>
		/// The piece from along "from" to "to", moved sideways by shift (positive right).
		/// </summary>
		internal abstract ITrack Part(float from, float to, float shift);
		/// <summary>
		/// The same shape turned by rot (about the up axis) and then moved by pos.
		/// </summary>
		internal abstract ITrack Moved(Vector3 pos, Quaternion rot);
		/// <summary>
		/// The circle of the arc part; false for a straight.
		/// </summary>
		internal virtual bool GetCircle(out Vector3 circleCenter, out float circleRadius)
		{
			circleCenter = Vector3.zero;
			circleRadius = 0f;
			return false;
		}

		protected static Vector3 RightOf(Vector3 dir)
		{
			return new Vector3(dir.z, 0f, -dir.x);
		}

		/// <summary>
		/// Turns an offset away from the turn's centre (outward) into a right shift. A straight has
		/// no centre, so outward is to the right.
		/// </summary>
		float OutwardToRight(float outward)
		{
			if (0 == (mType & (Define.Track.Right | Define.Track.Left)))
			{
				return outward;
			}
			return clockWise ? -outward : outward;
		}

		#endregion

		#region Queries

		public float Distance(Vector3 point)
		{
			float along, shift;
			Project(point, out along, out shift);
			return shift;
		}

		public float DistanceABS(Vector3 point)
		{
			return Mathf.Abs(Distance(point));
		}

		public float Remained(Vector3 point)
		{
			float along, shift;
			Project(point, out along, out shift);
			return lengthAbs - along;
		}

		public float RemainedInverse(Vector3 point)
		{
			float along, shift;
			Project(point, out along, out shift);
			return along;
		}

		/// <summary>
		/// Within the road band (half width plus side) and between start and end.
		/// </summary>
		public bool IsOnSurface(Vector3 point)
		{
			float along, shift;
			Project(point, out along, out shift);

			TrackPref.BuildTime buildTime = MonoSingletonUndying<Pref>.Inst.track.buildtime;
			const float tolerance = 0.01f;
			return -tolerance <= along && along <= lengthAbs + tolerance
				&& Mathf.Abs(shift) <= buildTime.trackHalfWidth + buildTime.sideWidth;
		}

		/// <summary>
		/// The left half of the road carries the oncoming lanes.
		/// </summary>
		public bool IsOnReversSide(Vector3 point)
		{
			return Distance(point) < 0f;
		}

		public bool SnapToCenter(Vector3 point, out Vector3 snapPoint, out Vector3 trackDir)
		{
			float along, shift;
			Project(point, out along, out shift);
			snapPoint = Evaluate(Mathf.Clamp(along, 0f, lengthAbs), 0f, out trackDir);
			return true;
		}

		public Vector3 GetPosFromDistance(float distance, float shift, out Quaternion rotation)
		{
			Vector3 dir;
			Vector3 pos = Evaluate(distance, shift, out dir);
			rotation = Quaternion.LookRotation(dir);
			return pos;
		}

		#endregion

		#region Parallel moves (the side offset is kept)

		public Vector3 ParallelExitPoint(Vector3 point)
		{
			float along, shift;
			Vector3 dir;
			Project(point, out along, out shift);
			return Evaluate(lengthAbs, shift, out dir);
		}

		public Vector3 ParallelExitPointInverse(Vector3 point)
		{
			float along, shift;
			Vector3 dir;
			Project(point, out along, out shift);
			return Evaluate(0f, shift, out dir);
		}

		public Vector3 ParallelMove(Vector3 point, float moveScalar)
		{
			float along, shift;
			Vector3 dir;
			Project(point, out along, out shift);
			return Evaluate(along + moveScalar, shift, out dir);
		}

		/// <summary>
		/// rotation faces the way of travel. posInfo gets the side offset, the distance from start
		/// and the distance moved in all.
		/// </summary>
		public Vector3 ParallelMove(Vector3 point, float moveScalar, out Quaternion rotation, ref CarStock.PositionInfo posInfo)
		{
			float along, shift;
			Vector3 dir;
			Project(point, out along, out shift);
			Vector3 result = Evaluate(along + moveScalar, shift, out dir);
			rotation = Quaternion.LookRotation(dir);

			if (null != posInfo)
			{
				posInfo.shiftDist = shift;
				posInfo.centralDist = along + moveScalar;
				posInfo.realDist += moveScalar;
			}
			return result;
		}

		public Vector3 ParallelMoveInverse(Vector3 point, float moveScalar)
		{
			float along, shift;
			Vector3 dir;
			Project(point, out along, out shift);
			return Evaluate(along - moveScalar, shift, out dir);
		}

		/// <summary>
		/// Travel runs back toward start, so rotation faces backward, and the side offset and the
		/// distances in posInfo are taken the way the car faces.
		/// </summary>
		public Vector3 ParallelMoveInverse(Vector3 point, float moveScalar, out Quaternion rotation, ref CarStock.PositionInfo posInfo)
		{
			float along, shift;
			Vector3 dir;
			Project(point, out along, out shift);
			Vector3 result = Evaluate(along - moveScalar, shift, out dir);
			rotation = Quaternion.LookRotation(-dir);

			if (null != posInfo)
			{
				posInfo.shiftDist = -shift;
				posInfo.centralDist = lengthAbs - (along - moveScalar);
				posInfo.realDist += moveScalar;
			}
			return result;
		}

		#endregion

		#region Cutting and joining

		/// <summary>
		/// The first or second half, moved sideways by shift (positive away from the turn's centre,
		/// so a negative shift moves toward the inside), then placed by pos and rot.
		/// </summary>
		public ITrack CutHalf(bool firstHalf, Vector3 pos, Quaternion rot, float shift)
		{
			float half = lengthAbs * 0.5f;
			float rightShift = OutwardToRight(shift);
			ITrack part = firstHalf ? Part(0f, half, rightShift) : Part(half, lengthAbs, rightShift);
			return part.Moved(pos, rot);
		}

		/// <summary>
		/// A point where the arcs of both tracks cross, inside both. When there are two, the one met
		/// first on other is taken.
		/// </summary>
		public bool ArcIntersect(ITrack other, out Vector3 point)
		{
			point = Vector3.zero;

			Vector3 c1, c2;
			float r1, r2;
			if (!GetCircle(out c1, out r1) || !other.GetCircle(out c2, out r2))
			{
				return false;
			}

			Vector3 d = c2 - c1;
			d.y = 0f;
			float dist = d.magnitude;
			if (dist < 1e-4f || r1 + r2 < dist || dist < Mathf.Abs(r1 - r2))
			{
				return false;
			}

			float x = (dist * dist + r1 * r1 - r2 * r2) / (2f * dist);
			float h = Mathf.Sqrt(Mathf.Max(0f, r1 * r1 - x * x));
			Vector3 e = d / dist;
			Vector3 basePoint = c1 + e * x;
			Vector3 across = RightOf(e) * h;

			bool found = false;
			float best = float.MaxValue;
			foreach (Vector3 candidate in new Vector3[] { basePoint + across, basePoint - across })
			{
				Vector3 p = candidate;
				p.y = start.y;
				float along;
				if (Contains(p, out along) && other.Contains(p, out along) && along < best)
				{
					best = along;
					point = p;
					found = true;
				}
			}
			return found;
		}

		/// <summary>
		/// A straight that leaves this track's arc and joins other's arc, each in its way of
		/// travel: tangent1 on this track, tangent2 on other.
		/// </summary>
		public bool CommonExternalTangent(ITrack other, out Vector3 tangent1, out Vector3 tangent2)
		{
			tangent1 = Vector3.zero;
			tangent2 = Vector3.zero;

			Vector3 c1, c2;
			float r1, r2;
			if (!GetCircle(out c1, out r1) || !other.GetCircle(out c2, out r2))
			{
				return false;
			}

			// side of each centre seen along the tangent: +1 on the right
			float s1 = clockWise ? 1f : -1f;
			float s2 = other.clockWise ? 1f : -1f;

			Vector3 d = c2 - c1;
			d.y = 0f;
			float dist = d.magnitude;
			float k = s2 * r2 - s1 * r1;
			if (dist < 1e-4f || dist < Mathf.Abs(k))
			{
				return false;
			}

			float angle = Mathf.Acos(k / dist) * Mathf.Rad2Deg;
			Vector3 e = d / dist;
			foreach (float sign in new float[] { 1f, -1f })
			{
				// n is the right-hand normal of the tangent, u its direction
				Vector3 n = Quaternion.AngleAxis(sign * angle, Vector3.up) * e;
				Vector3 u = new Vector3(-n.z, 0f, n.x);
				Vector3 t1 = c1 - n * (s1 * r1);
				Vector3 t2 = c2 - n * (s2 * r2);
				t1.y = start.y;
				t2.y = start.y;

				float along;
				if (Vector3.Dot(t2 - t1, u) <= 0f || !Contains(t1, out along) || !other.Contains(t2, out along))
				{
					continue;
				}

				tangent1 = t1;
				tangent2 = t2;
				return true;
			}
			return false;
		}

		bool Contains(Vector3 point, out float along)
		{
			float shift;
			Project(point, out along, out shift);
			const float tolerance = 0.05f;
			return -tolerance <= along && along <= lengthAbs + tolerance && Mathf.Abs(shift) < tolerance;
		}

		#endregion

		#region Drift tracks

		/// <summary>
		/// The drift line of a turn runs offset inside the centre line; a straight has none.
		/// </summary>
		public void CreateDriftTracks(float offset)
		{
			rawDriftTrack = Is(Define.Track.Line) ? null : Part(0f, lengthAbs, OutwardToRight(-offset));
		}

		/// <summary>
		/// Adds the drift line placed by the cell's transform.
		/// </summary>
		public void GetDriftTracks(Transform cellTransform, LinkedList<ITrack> tracks)
		{
			if (null == rawDriftTrack)
			{
				return;
			}
			tracks.AddLast(rawDriftTrack.Moved(cellTransform.position, cellTransform.rotation));
		}

		public ITrack GetRawDriftTrack()
		{
			return rawDriftTrack;
		}

		public void SetRawDriftTrack(ITrack driftTrack)
		{
			rawDriftTrack = driftTrack;
		}

		#endregion
	}
}
