/*
 * Holds a straight piece as start, flat unit direction and length; Project and Evaluate map
 * between world points and (along, shift) coordinates, with shift taken toward RightOf of the
 * direction, and Part and Moved derive new Line pieces.
 */
using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// A straight piece of track.
	/// </summary>
	public class Line : ITrack
	{
		Vector3 mStart;
		Vector3 mDir;
		float mLength;

		public Line(Vector3 start, Vector3 end)
		{
			Vector3 d = end - start;
			// Height is dropped before measuring: start (0,0,0) to end (3,5,4) gives length 5 and
			// direction (0.6,0,0.8).
			d.y = 0f;
			float length = d.magnitude;
			// A zero-length piece keeps a forward direction so that it can still be followed.
			Set(start, 1e-5f < length ? d / length : Vector3.forward, length);
		}

		public Line(Vector3 start, Vector3 dir, float length)
		{
			Set(start, dir, length);
		}

		void Set(Vector3 start, Vector3 dir, float length)
		{
			mType = Define.Track.Line;
			mStart = start;
			dir.y = 0f;
			mDir = dir.normalized;
			mLength = length;
		}

		public override Vector3 start { get { return mStart; } }
		public override Vector3 end { get { return mStart + mDir * mLength; } }
		public override float lengthAbs { get { return mLength; } }

		public override void Project(Vector3 point, out float along, out float shift)
		{
			Vector3 v = point - mStart;
			along = Vector3.Dot(v, mDir);
			shift = Vector3.Dot(v, RightOf(mDir));
		}

		public override Vector3 Evaluate(float along, float shift, out Vector3 dir)
		{
			dir = mDir;
			return mStart + mDir * along + RightOf(mDir) * shift;
		}

		internal override ITrack Part(float from, float to, float shift)
		{
			Vector3 dir;
			// The part starts at from, offset sideways by shift, and a to below from yields length
			// 0.
			return new Line(Evaluate(from, shift, out dir), mDir, Mathf.Max(0f, to - from));
		}

		internal override ITrack Moved(Vector3 pos, Quaternion rot)
		{
			return new Line(pos + rot * mStart, rot * mDir, mLength);
		}
	}
}
