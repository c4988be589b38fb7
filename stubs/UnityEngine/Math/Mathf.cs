// Stand-in for the Unity engine (UnityEngine): Mathf and Random.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Deg2Rad = MathF.PI / 180f;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int i) => Math.Abs(i);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static float Sqrt(float f) => MathF.Sqrt(f);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Cos(float f) => MathF.Cos(f);
		public static float Tan(float f) => MathF.Tan(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);

		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Min(params float[] v) { if (v.Length == 0) return 0; float m = v[0]; foreach (float f in v) if (f < m) m = f; return m; }
		public static float Max(params float[] v) { if (v.Length == 0) return 0; float m = v[0]; foreach (float f in v) if (f > m) m = f; return m; }

		// Halves go to the even number, as in the engine.
		public static float Round(float f) => MathF.Round(f);
		public static float Floor(float f) => MathF.Floor(f);
		public static float Ceil(float f) => MathF.Ceiling(f);
		public static int CeilToInt(float f) => (int)MathF.Ceiling(f);

		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Repeat(float t, float len) => Clamp(t - MathF.Floor(t / len) * len, 0f, len);

		public static bool Approximately(float a, float b) =>
			Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), 1.1754944e-38f * 8f);
	}

	// Backed by System.Random; set `seed` for a repeatable run.
	public static class Random
	{
		static int mSeed = Environment.TickCount;
		static System.Random rng = new System.Random(mSeed);

		public static int seed
		{
			get { return mSeed; }
			// A given seed yields System.Random's sequence here, which differs from the numbers
			// the engine's own generator gives for the same seed.
			set { mSeed = value; rng = new System.Random(value); }
		}

		// Upper bound excluded; max <= min gives min.
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		// Both bounds included (either order).
		public static float Range(float min, float max) => min + (max - min) * value;
		public static float value => (float)(rng.Next(0, 0x1000001) / (double)0x1000000);
	}
}
