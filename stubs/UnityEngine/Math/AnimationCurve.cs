// Stand-in for the Unity engine (UnityEngine): AnimationCurve and Keyframe (cubic Hermite between keys).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Evaluates cubic Hermite segments with tangents scaled by segment length, holding the end key
	/// values outside the key range, as Unity's default clamp wrap does.
	/// </summary>
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0; outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{ this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	// Outside the keys' time range the curve holds the end values.
	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> mKeys = new List<Keyframe>();

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys)
		{
			mKeys = new List<Keyframe>(keys ?? new Keyframe[0]);
			mKeys.Sort((p, q) => p.time.CompareTo(q.time));
		}

		public float Evaluate(float t)
		{
			int n = mKeys.Count;
			if (n == 0) return 0f;
			if (t <= mKeys[0].time) return mKeys[0].value;
			if (t >= mKeys[n - 1].time) return mKeys[n - 1].value;
			int i = 1;
			while (mKeys[i].time < t) i++;
			Keyframe k0 = mKeys[i - 1], k1 = mKeys[i];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float s = (t - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			float h00 = 2 * s3 - 3 * s2 + 1, h10 = s3 - 2 * s2 + s, h01 = -2 * s3 + 3 * s2, h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}

		internal float endTime { get { return mKeys.Count > 0 ? mKeys[mKeys.Count - 1].time : 0f; } }

		public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
		{
			float slope = t1 == t0 ? 0f : (v1 - v0) / (t1 - t0);
			return new AnimationCurve(new Keyframe(t0, v0, 0, slope), new Keyframe(t1, v1, slope, 0));
		}
	}
}
