// Stand-in for UnityEngine.AnimationCurve and UnityEngine.Keyframe (Hermite curves over keyframes).
using System;
using System.Linq;

namespace UnityEngine
{
	/// <summary>One key of a curve: time, value and the slopes into and out of it.</summary>
	[Serializable]
	public struct Keyframe
	{
		#region Fields
		float m_Time;
		float m_Value;
		float m_InTangent;
		float m_OutTangent;
		#endregion

		#region Construction
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = inTangent;
			m_OutTangent = outTangent;
		}
		#endregion

		#region Properties
		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
		#endregion
	}

	/// <summary>
	/// A curve through keyframes: cubic Hermite between keys from their tangents, clamped to the
	/// first and last value outside the keys; an infinite tangent holds the value (a step).
	/// </summary>
	[Serializable]
	public sealed class AnimationCurve
	{
		#region Fields
		Keyframe[] m_Keys;
		#endregion

		#region Construction
		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public AnimationCurve() : this(new Keyframe[0])
		{
		}

		/// <summary>A straight line between two points.</summary>
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tangent = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}
		#endregion

		#region Properties
		/// <summary>A copy of the keys, sorted by time; setting copies and sorts them.</summary>
		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set
			{
				// A stable sort: keys with equal times keep their order.
				m_Keys = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray();
			}
		}
		#endregion

		#region Evaluation
		/// <summary>The curve's value at time.</summary>
		public float Evaluate(float time)
		{
			int n = m_Keys.Length;
			if (n == 0)
				return 0f;
			if (n == 1 || time <= m_Keys[0].time)
				return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time)
				return m_Keys[n - 1].value;

			int i = 0;
			while (i < n - 2 && time >= m_Keys[i + 1].time)
				i++;
			Keyframe k0 = m_Keys[i];
			Keyframe k1 = m_Keys[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f)
				return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
				return k0.value;

			float t = (time - k0.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
		#endregion
	}
}
