// Stand-in for the Unity engine's AnimationCurve (keys in time order, cubic Hermite between them).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationCurve
	{
		List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			if (keys != null) m_Keys.AddRange(keys);
			sortKeys();
		}

		// A copy of the keys; setting replaces them all.
		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
				sortKeys();
			}
		}

		public int length { get { return m_Keys.Count; } }

		void sortKeys()
		{
			m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
		}

		// Slow at both ends, from (timeStart, valueStart) to (timeEnd, valueEnd).
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}

		// Adds a key with smooth slopes taken from its neighbours; -1 if a key already sits at that time.
		public int AddKey(float time, float value)
		{
			int index = insertIndex(time);
			if (index < 0) return -1;
			float slope = 0f;
			bool hasPrev = index > 0;
			bool hasNext = index < m_Keys.Count;
			if (hasPrev && hasNext)
			{
				Keyframe p = m_Keys[index - 1];
				Keyframe n = m_Keys[index];
				slope = ((value - p.value) / (time - p.time) + (n.value - value) / (n.time - time)) * 0.5f;
			}
			else if (hasPrev)
			{
				Keyframe p = m_Keys[index - 1];
				slope = (value - p.value) / (time - p.time);
			}
			else if (hasNext)
			{
				Keyframe n = m_Keys[index];
				slope = (n.value - value) / (n.time - time);
			}
			m_Keys.Insert(index, new Keyframe(time, value, slope, slope));
			return index;
		}

		public int AddKey(Keyframe key)
		{
			int index = insertIndex(key.time);
			if (index < 0) return -1;
			m_Keys.Insert(index, key);
			return index;
		}

		int insertIndex(float time)
		{
			int i = 0;
			while (i < m_Keys.Count && m_Keys[i].time < time) i++;
			if (i < m_Keys.Count && m_Keys[i].time == time) return -1;
			return i;
		}

		// The value at time; before the first key and after the last the end values hold.
		public float Evaluate(float time)
		{
			int count = m_Keys.Count;
			if (count == 0) return 0f;
			if (count == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[count - 1].time) return m_Keys[count - 1].value;
			int i = 1;
			while (m_Keys[i].time < time) i++;
			Keyframe k0 = m_Keys[i - 1];
			Keyframe k1 = m_Keys[i];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			// An infinite slope means a step: the value holds until the next key.
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
	}
}
