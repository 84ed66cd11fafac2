// Stand-in for the Unity engine: AnimationCurve and Keyframe, a curve through keys evaluated with cubic Hermite segments.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}

		public float time { get; set; }
		public float value { get; set; }
		/// <summary>
		/// The tangents are internal and only set by AddKey's smoothing. In Unity, Keyframe exposes
		/// inTangent and outTangent publicly and has a four-argument constructor that sets them.
		/// </summary>
		internal float inTangent { get; set; }
		internal float outTangent { get; set; }
	}

	public class AnimationCurve
	{
		readonly List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve() { }

		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys.Clear();
				m_Keys.AddRange(value);
				m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		/// <summary>Adds a key with smooth tangents; returns its index, or -1 when a key already has that time.</summary>
		public int AddKey(float time, float value)
		{
			int i = 0;
			while (i < m_Keys.Count && m_Keys[i].time < time) i++;
			if (i < m_Keys.Count && m_Keys[i].time == time) return -1;
			m_Keys.Insert(i, new Keyframe(time, value));
			SmoothTangents(i);
			if (i > 0) SmoothTangents(i - 1);
			if (i + 1 < m_Keys.Count) SmoothTangents(i + 1);
			return i;
		}

		void SmoothTangents(int i)
		{
			Keyframe k = m_Keys[i];
			float t;
			if (m_Keys.Count < 2) t = 0f;
			else if (i == 0) t = Slope(m_Keys[0], m_Keys[1]);
			else if (i == m_Keys.Count - 1) t = Slope(m_Keys[i - 1], m_Keys[i]);
			else t = Slope(m_Keys[i - 1], m_Keys[i + 1]);
			k.inTangent = t;
			k.outTangent = t;
			m_Keys[i] = k;
		}
		static float Slope(Keyframe a, Keyframe b) { return b.time != a.time ? (b.value - a.value) / (b.time - a.time) : 0f; }

		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0) return 0f;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
			int i = 0;
			while (m_Keys[i + 1].time < time) i++;
			Keyframe a = m_Keys[i], b = m_Keys[i + 1];
			float dt = b.time - a.time;
			float s = (time - a.time) / dt;
			float s2 = s * s, s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f, h10 = s3 - 2f * s2 + s, h01 = -2f * s3 + 3f * s2, h11 = s3 - s2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}
	}
}
