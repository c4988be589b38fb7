// Stand-in for the Unity engine (UnityEngine): Quaternion rotations.
using System;

namespace UnityEngine
{
	// Rotations as unit quaternions. Euler angles in degrees, applied about Z, then X, then Y.
	public struct Quaternion : IEquatable<Quaternion>
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public Quaternion normalized
		{
			get
			{
				float m = MathF.Sqrt(x * x + y * y + z * z + w * w);
				return m < 1e-12f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
			}
		}

		public static Quaternion AngleAxis(float degrees, Vector3 axis)
		{
			axis = axis.normalized;
			if (axis.sqrMagnitude < 1e-12f) return identity;
			float h = degrees * Mathf.Deg2Rad * 0.5f, s = MathF.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(h));
		}

		public static Quaternion Euler(Vector3 e) =>
			AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, Vector3.right) * AngleAxis(e.z, Vector3.forward);

		public Vector3 eulerAngles
		{
			get
			{
				float m00, m01, m02, m10, m11, m12, m22;
				Rows(out m00, out m01, out m02, out m10, out m11, out m12, out m22);
				float ex, ey, ez;
				if (MathF.Abs(m12) < 0.99999f)
				{
					ex = MathF.Asin(-m12);
					ey = MathF.Atan2(m02, m22);
					ez = MathF.Atan2(m10, m11);
				}
				else
				{
					// Looking straight up or down: the Y and Z turns coincide; put it all in Y.
					ex = m12 < 0 ? MathF.PI / 2 : -MathF.PI / 2;
					ey = m12 < 0 ? MathF.Atan2(m01, m00) : MathF.Atan2(-m01, m00);
					ez = 0;
				}
				return new Vector3(Wrap360(ex * Mathf.Rad2Deg), Wrap360(ey * Mathf.Rad2Deg), Wrap360(ez * Mathf.Rad2Deg));
			}
			set { this = Euler(value); }
		}

		static float Wrap360(float a) { a %= 360f; if (a < 0) a += 360f; return a >= 360f || a == 0f ? 0f : a; }

		void Rows(out float m00, out float m01, out float m02, out float m10, out float m11, out float m12, out float m22)
		{
			Quaternion q = normalized;
			m00 = 1 - 2 * (q.y * q.y + q.z * q.z); m01 = 2 * (q.x * q.y - q.w * q.z); m02 = 2 * (q.x * q.z + q.w * q.y);
			m10 = 2 * (q.x * q.y + q.w * q.z); m11 = 1 - 2 * (q.x * q.x + q.z * q.z); m12 = 2 * (q.y * q.z - q.w * q.x);
			m22 = 1 - 2 * (q.x * q.x + q.y * q.y);
		}

		// The rotation whose local axes x, y, z are the given orthonormal vectors.
		static Quaternion FromAxes(Vector3 ax, Vector3 ay, Vector3 az)
		{
			float tr = ax.x + ay.y + az.z;
			Quaternion q;
			if (tr > 0)
			{
				float s = MathF.Sqrt(tr + 1f) * 2f;
				q = new Quaternion((ay.z - az.y) / s, (az.x - ax.z) / s, (ax.y - ay.x) / s, 0.25f * s);
			}
			else if (ax.x > ay.y && ax.x > az.z)
			{
				float s = MathF.Sqrt(1f + ax.x - ay.y - az.z) * 2f;
				q = new Quaternion(0.25f * s, (ay.x + ax.y) / s, (az.x + ax.z) / s, (ay.z - az.y) / s);
			}
			else if (ay.y > az.z)
			{
				float s = MathF.Sqrt(1f + ay.y - ax.x - az.z) * 2f;
				q = new Quaternion((ay.x + ax.y) / s, 0.25f * s, (az.y + ay.z) / s, (az.x - ax.z) / s);
			}
			else
			{
				float s = MathF.Sqrt(1f + az.z - ax.x - ay.y) * 2f;
				q = new Quaternion((az.x + ax.z) / s, (az.y + ay.z) / s, 0.25f * s, (ax.y - ay.x) / s);
			}
			return q.normalized;
		}

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			// A zero forward gives identity here without any message. Unity also returns identity
			// but logs that the viewing vector is zero.
			if (forward.sqrMagnitude < 1e-12f) return identity;
			Vector3 az = forward.normalized;
			Vector3 ax = Vector3.Cross(upwards, az);
			if (ax.sqrMagnitude < 1e-12f) ax = Vector3.Cross(MathF.Abs(az.y) < 0.9f ? Vector3.up : Vector3.forward, az);
			ax = ax.normalized;
			return FromAxes(ax, Vector3.Cross(az, ax), az);
		}
		public void SetLookRotation(Vector3 view, Vector3 up) { this = LookRotation(view, up); }

		static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		public static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			return n < 1e-12f ? identity : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		static Quaternion Nlerp(Quaternion a, Quaternion b, float t)
		{
			if (Dot(a, b) < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			return new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t).normalized;
		}
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));
		static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			a = a.normalized; b = b.normalized;
			float d = Dot(a, b);
			if (d < 0) { d = -d; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
			if (d > 0.9995f) return Nlerp(a, b, t);
			float th = MathF.Acos(d), s = MathF.Sin(th);
			float wa = MathF.Sin((1 - t) * th) / s, wb = MathF.Sin(t * th) / s;
			return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb).normalized;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2 u x (u x v), u = (x, y, z)
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
		public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
		public bool Equals(Quaternion o) => x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w);
		public override bool Equals(object o) => o is Quaternion q && Equals(q);
		public override int GetHashCode() => HashCode.Combine(x, y, z, w);
		public override string ToString() => "(" + Fmt.F1(x) + ", " + Fmt.F1(y) + ", " + Fmt.F1(z) + ", " + Fmt.F1(w) + ")";
	}
}
