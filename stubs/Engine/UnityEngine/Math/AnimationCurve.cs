// Stand-in for the Unity engine: UnityEngine.AnimationCurve and Keyframe (a curve of keys, evaluated by linear interpolation).
using System;

namespace UnityEngine
{
	// Serializable, as Unity's serializer keeps curves in a component's fields.
	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	// Serialized, as in Unity: a view's curve is copied with its object.
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public AnimationCurve()
			: this(new Keyframe[0])
		{
		}

		// The keys, kept sorted by time.
		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set
			{
				m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length { get { return m_Keys.Length; } }

		// Before the first key and after the last the end values hold; an empty curve gives 0.
		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0)
				return 0f;
			if (time <= m_Keys[0].time)
				return m_Keys[0].value;
			for (int i = 1; i < m_Keys.Length; i++)
			{
				Keyframe k1 = m_Keys[i];
				if (time <= k1.time)
				{
					Keyframe k0 = m_Keys[i - 1];
					float span = k1.time - k0.time;
					float t = span > 0f ? (time - k0.time) / span : 1f;
					return k0.value + (k1.value - k0.value) * t;
				}
			}
			return m_Keys[m_Keys.Length - 1].value;
		}
	}
}
