// Stand-in for the Unity engine (UnityEngine): Rect, Bounds and LayerMask.
using System;

namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		// Inside when min <= p < max (either sign of width/height).
		public bool Contains(Vector2 p) =>
			p.x >= Math.Min(x, x + width) && p.x < Math.Max(x, x + width) && p.y >= Math.Min(y, y + height) && p.y < Math.Max(y, y + height);
		/// <summary>
		/// Points are tested through the overload above, so a negative width or height still holds
		/// points here. Unity differs: there, both of these overloads hold no point for such a
		/// rect, and only Contains(Vector3, true) accepts an inverted one.
		/// </summary>
		public bool Contains(Vector3 p) => Contains(new Vector2(p.x, p.y));

		public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
		public static bool operator !=(Rect a, Rect b) => !(a == b);
		public override bool Equals(object o) => o is Rect r && r == this;
		public override int GetHashCode() => HashCode.Combine(x, y, width, height);
		public override string ToString() => "(x:" + Fmt.F1(x) + ", y:" + Fmt.F1(y) + ", width:" + Fmt.F1(width) + ", height:" + Fmt.F1(height) + ")";
	}

	// Axis-aligned box kept as center and extents (half size).
	public struct Bounds
	{
		Vector3 mCenter, mExtents;
		public Bounds(Vector3 center, Vector3 size) { mCenter = center; mExtents = size * 0.5f; }

		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public Vector3 size { get { return mExtents * 2f; } set { mExtents = value * 0.5f; } }
		public Vector3 min => mCenter - mExtents;
		public Vector3 max => mCenter + mExtents;

		public void SetMinMax(Vector3 min, Vector3 max) { mExtents = (max - min) * 0.5f; mCenter = min + mExtents; }
		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }

		public static bool operator ==(Bounds a, Bounds b) => a.mCenter == b.mCenter && a.mExtents == b.mExtents;
		public static bool operator !=(Bounds a, Bounds b) => !(a == b);
		public override bool Equals(object o) => o is Bounds b && b == this;
		public override int GetHashCode() => HashCode.Combine(mCenter, mExtents);
		public override string ToString() => "Center: " + mCenter + ", Extents: " + mExtents;
	}

	// A set of layers as bits (bit n = layer n).
	public struct LayerMask
	{
		int mMask;
		public int value { get { return mMask; } set { mMask = value; } }
		public static implicit operator int(LayerMask m) => m.mMask;
		public static implicit operator LayerMask(int i) => new LayerMask { mMask = i };
	}
}
