using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// A circular piece of track. Angles are headings from the centre (0 along +z, growing toward
	/// +x), so a right turn (clockwise) runs with growing angle.
	/// </summary>
	public class Arc : ITrack
	{
		Vector3 mCenter;
		float mRadius;
		float mStartAngle;
		float mSweep;

		/// <summary>
		/// The radius comes from start; end only marks where the arc stops.
		/// </summary>
		public Arc(Define.Track type, Vector3 start, Vector3 end, Vector3 center)
		{
			center.y = start.y;
			Vector3 s = start - center;
			s.y = 0f;
			Vector3 e = end - center;
			e.y = 0f;

			float startAngle = Mathf.Atan2(s.x, s.z);
			float sweep = Mathf.Repeat((Mathf.Atan2(e.x, e.z) - startAngle) * Sign(type), 2f * Mathf.PI);
			Set(type, center, s.magnitude, startAngle, sweep);
		}

		Arc(Define.Track type, Vector3 center, float radius, float startAngle, float sweep)
		{
			Set(type, center, radius, startAngle, sweep);
		}

		void Set(Define.Track type, Vector3 center, float radius, float startAngle, float sweep)
		{
			mType = type;
			mCenter = center;
			mRadius = Mathf.Max(radius, 1e-4f);
			mStartAngle = startAngle;
			mSweep = Mathf.Max(sweep, 0f);
		}

		static float Sign(Define.Track type)
		{
			return 0 != (type & Define.Track.Right) ? 1f : -1f;
		}

		public override Vector3 start { get { Vector3 dir; return Evaluate(0f, 0f, out dir); } }
		public override Vector3 end { get { Vector3 dir; return Evaluate(lengthAbs, 0f, out dir); } }
		public override Vector3 center { get { return mCenter; } }
		public override float radius { get { return mRadius; } }
		public override float lengthAbs { get { return mRadius * mSweep; } }

		float AngleAt(float along)
		{
			return mStartAngle + Sign(mType) * along / mRadius;
		}

		/// <summary>
		/// Points outside the arc's span count from the nearer end, half the gap on each side.
		/// </summary>
		public override void Project(Vector3 point, out float along, out float shift)
		{
			Vector3 v = point - mCenter;
			v.y = 0f;
			float gap = (2f * Mathf.PI - mSweep) * 0.5f;
			float turned = Mathf.Repeat((Mathf.Atan2(v.x, v.z) - mStartAngle) * Sign(mType) + gap, 2f * Mathf.PI) - gap;

			along = turned * mRadius;
			// right of travel is toward the centre on a right turn
			shift = Sign(mType) * (mRadius - v.magnitude);
		}

		public override Vector3 Evaluate(float along, float shift, out Vector3 dir)
		{
			float angle = AngleAt(along);
			float sin = Mathf.Sin(angle);
			float cos = Mathf.Cos(angle);
			float r = mRadius - Sign(mType) * shift;

			dir = new Vector3(cos, 0f, -sin) * Sign(mType);
			return mCenter + new Vector3(sin, 0f, cos) * r;
		}

		internal override ITrack Part(float from, float to, float shift)
		{
			return new Arc(mType, mCenter, mRadius - Sign(mType) * shift, AngleAt(from), Mathf.Max(0f, to - from) / mRadius);
		}

		internal override ITrack Moved(Vector3 pos, Quaternion rot)
		{
			return new Arc(mType, pos + rot * mCenter, mRadius, mStartAngle + rot.eulerAngles.y * Mathf.Deg2Rad, mSweep);
		}

		internal override bool GetCircle(out Vector3 circleCenter, out float circleRadius)
		{
			circleCenter = mCenter;
			circleRadius = mRadius;
			return true;
		}
	}
}
