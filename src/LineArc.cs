using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// A straight lead-in followed by an arc that starts tangent to it.
	/// </summary>
	public class LineArc : ITrack
	{
		Line lead;
		Arc arc;

		LineArc(Define.Track type, Line lead, Arc arc)
		{
			mType = type;
			this.lead = lead;
			this.arc = arc;
		}

		static Define.Track ArcType(Define.Track type)
		{
			return (type & ~Define.Track.LineArc) | Define.Track.Arc;
		}

		/// <summary>
		/// start lies lineArcDepth before the arc's first point, and center is the arc centre as
		/// if the arc were tangent there (Utility.GetLineArcCenter). The lead-in keeps that
		/// direction; the arc is the one tangent to it at its end that passes through end. When
		/// start is already on the circle through end, there is no lead-in (a piece cut out of the
		/// arc part).
		/// </summary>
		public static new ITrack Create(Define.Track type, Vector3 start, Vector3 end, Vector3 center)
		{
			float sign = 0 != (type & Define.Track.Right) ? 1f : -1f;
			Vector3 toCenter = center - start;
			toCenter.y = 0f;
			Vector3 fromCenter = end - center;
			fromCenter.y = 0f;
			float dist = toCenter.magnitude;
			float depth = MonoSingletonUndying<Pref>.Inst.track.buildtime.lineArcDepth;

			if (Mathf.Abs(dist - fromCenter.magnitude) < 0.01f || depth <= 0f || dist <= depth)
			{
				Vector3 tangent = RightOf(toCenter.normalized) * -sign;
				return new LineArc(type, new Line(start, tangent, 0f), new Arc(ArcType(type), start, end, center));
			}

			// the lead-in leaves the line to the centre by the angle whose cosine is depth / dist
			float angle = Mathf.Acos(depth / dist) * Mathf.Rad2Deg;
			Vector3 forward = Quaternion.AngleAxis(-sign * angle, Vector3.up) * (toCenter / dist);
			Vector3 arcStart = start + forward * depth;
			Vector3 inward = RightOf(forward) * sign;

			Vector3 chord = end - arcStart;
			chord.y = 0f;
			float across = Vector3.Dot(chord, inward);
			if (across <= 1e-4f)
			{
				return new Line(start, end);
			}

			Vector3 arcCenter = arcStart + inward * (chord.sqrMagnitude / (2f * across));
			return new LineArc(type, new Line(start, forward, depth), new Arc(ArcType(type), arcStart, end, arcCenter));
		}

		public override Vector3 start { get { return lead.start; } }
		public override Vector3 end { get { return arc.end; } }
		public override Vector3 center { get { return arc.center; } }
		public override float radius { get { return arc.radius; } }
		public override float lengthAbs { get { return lead.lengthAbs + arc.lengthAbs; } }

		public override void Project(Vector3 point, out float along, out float shift)
		{
			lead.Project(point, out along, out shift);
			if (along <= lead.lengthAbs)
			{
				return;
			}
			arc.Project(point, out along, out shift);
			along += lead.lengthAbs;
		}

		public override Vector3 Evaluate(float along, float shift, out Vector3 dir)
		{
			if (along <= lead.lengthAbs)
			{
				return lead.Evaluate(along, shift, out dir);
			}
			return arc.Evaluate(along - lead.lengthAbs, shift, out dir);
		}

		internal override ITrack Part(float from, float to, float shift)
		{
			float leadLength = lead.lengthAbs;
			if (to <= leadLength)
			{
				return lead.Part(from, to, shift);
			}
			if (leadLength <= from)
			{
				return arc.Part(from - leadLength, to - leadLength, shift);
			}
			return new LineArc(mType, (Line)lead.Part(from, leadLength, shift), (Arc)arc.Part(0f, to - leadLength, shift));
		}

		internal override ITrack Moved(Vector3 pos, Quaternion rot)
		{
			return new LineArc(mType, (Line)lead.Moved(pos, rot), (Arc)arc.Moved(pos, rot));
		}

		internal override bool GetCircle(out Vector3 circleCenter, out float circleRadius)
		{
			return arc.GetCircle(out circleCenter, out circleRadius);
		}
	}
}
