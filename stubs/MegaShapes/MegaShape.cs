// Stand-in for the MegaShapes spline plug-in (MegaShape, MegaShapeArc, MegaShapeFollow, MegaPathTarget): a small
// working replacement. Splines are cubic Bezier knots in the object's local space, read in world space through its
// transform; alpha runs 0..1 along a spline by arc length.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MegaKnot
{
	// Local position and the Bezier handles before (invec) and after (outvec) it.
	public Vector3 p, invec, outvec;

	public MegaKnot() { }
	public MegaKnot(Vector3 p, Vector3 invec, Vector3 outvec) { this.p = p; this.invec = invec; this.outvec = outvec; }
}

[Serializable]
public class MegaSpline
{
	public List<MegaKnot> knots = new List<MegaKnot>();
	public bool closed;

	const int steps = 16;	// samples a segment for the length table

	public void AddKnot(Vector3 p, Vector3 invec, Vector3 outvec) { knots.Add(new MegaKnot(p, invec, outvec)); }

	public int segments { get { return knots.Count < 2 ? 0 : (closed ? knots.Count : knots.Count - 1); } }

	// Local point of segment s at Bezier parameter t.
	public Vector3 bezier(int s, float t)
	{
		MegaKnot a = knots[s], b = knots[(s + 1) % knots.Count];
		float u = 1f - t;
		return a.p * (u * u * u) + a.outvec * (3f * u * u * t) + b.invec * (3f * u * t * t) + b.p * (t * t * t);
	}

	// Cumulative local lengths at every sample; the last entry is the length.
	float[] table()
	{
		int n = segments;
		var l = new float[n * steps + 1];
		Vector3 prev = n > 0 ? knots[0].p : Vector3.zero;
		for (int i = 1; i <= n * steps; i++)
		{
			Vector3 q = bezier((i - 1) / steps, ((i - 1) % steps + 1) / (float)steps);
			l[i] = l[i - 1] + (q - prev).magnitude;
			prev = q;
		}
		return l;
	}

	// Local point at alpha (0..1 by arc length), with its segment and Bezier parameter.
	public Vector3 interp(float alpha, out int seg, out float t)
	{
		seg = 0; t = 0f;
		int n = segments;
		if (n == 0) return knots.Count > 0 ? knots[0].p : Vector3.zero;
		alpha = closed ? Mathf.Repeat(alpha, 1f) : Mathf.Clamp01(alpha);
		float[] l = table();
		float d = alpha * l[l.Length - 1];
		int i = 1;
		while (i < l.Length - 1 && l[i] < d) i++;
		float span = l[i] - l[i - 1];
		float f = ((i - 1) % steps + (span > 0f ? (d - l[i - 1]) / span : 0f)) / steps;
		seg = (i - 1) / steps;
		t = f;
		return bezier(seg, t);
	}
}

public class MegaShape : MonoBehaviour
{
	public List<MegaSpline> splines = new List<MegaSpline>();
	public int selcurve;

	protected virtual void Awake() { refresh(); }

	// Shapes made from parameters (MegaShapeArc) rebuild their knots here when the parameters changed.
	protected virtual void refresh() { }

	MegaSpline spline(int curve)
	{
		refresh();
		if (splines == null || splines.Count == 0) return null;
		return splines[Mathf.Clamp(curve, 0, splines.Count - 1)];
	}

	// The shape's line is not drawn; only the renderer the callers reach for is made sure of.
	public void BuildMesh()
	{
		refresh();
		if (GetComponent<MeshFilter>() == null) gameObject.AddComponent<MeshFilter>();
		if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
	}

	// Local point at alpha along a spline (always by arc length).
	public Vector3 InterpCurve3D(int curve, float alpha, bool type)
	{
		MegaSpline s = spline(curve);
		if (s == null) return Vector3.zero;
		int seg; float t;
		return s.interp(alpha, out seg, out t);
	}

	public Vector3 InterpCurveWorld(int curve, float alpha)
	{
		return transform.TransformPoint(InterpCurve3D(curve, alpha, true));
	}

	// Length of a spline in world units (measured through the transform).
	public float worldLength(int curve, int samples = 64)
	{
		float len = 0f;
		Vector3 prev = InterpCurveWorld(curve, 0f);
		for (int i = 1; i <= samples; i++)
		{
			Vector3 q = InterpCurveWorld(curve, i / (float)samples);
			len += (q - prev).magnitude;
			prev = q;
		}
		return len;
	}

	// Unit world direction of travel at alpha.
	public Vector3 tangentWorld(int curve, float alpha)
	{
		const float e = 0.001f;
		MegaSpline s = spline(curve);
		float a0 = alpha - e, a1 = alpha + e;
		if (s != null && !s.closed) { a0 = Mathf.Max(0f, a0); a1 = Mathf.Min(1f, a1); }
		return (InterpCurveWorld(curve, a1) - InterpCurveWorld(curve, a0)).normalized;
	}

	// Nearest world point of the selected spline to p: `iterations` samples along it, then a narrowing search around
	// the best one. Gives back the segment, the world direction of travel there, and the alpha.
	public Vector3 FindNearestPointWorld(Vector3 p, int iterations, ref int seg, ref Vector3 tangent, ref float alpha)
	{
		MegaSpline s = spline(selcurve);
		if (s == null || s.segments == 0)
		{
			seg = 0; alpha = 0f; tangent = Vector3.zero;
			return s == null ? transform.position : InterpCurveWorld(selcurve, 0f);
		}
		int n = Mathf.Max(iterations, 4);
		float best = 0f, bestD = float.MaxValue;
		for (int i = 0; i <= n; i++)
		{
			float a = i / (float)n;
			float d = (InterpCurveWorld(selcurve, a) - p).sqrMagnitude;
			if (d < bestD) { bestD = d; best = a; }
		}
		float lo = best - 1f / n, hi = best + 1f / n;
		if (!s.closed) { lo = Mathf.Max(0f, lo); hi = Mathf.Min(1f, hi); }
		for (int k = 0; k < 24; k++)
		{
			float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
			if ((InterpCurveWorld(selcurve, m1) - p).sqrMagnitude < (InterpCurveWorld(selcurve, m2) - p).sqrMagnitude) hi = m2;
			else lo = m1;
		}
		float r = (lo + hi) * 0.5f;
		alpha = s.closed ? Mathf.Repeat(r, 1f) : Mathf.Clamp01(r);
		float t;
		s.interp(alpha, out seg, out t);
		tangent = tangentWorld(selcurve, alpha);
		return InterpCurveWorld(selcurve, alpha);
	}
}

// An arc in the local XZ plane around the object's origin: angles in degrees from local +X towards +Z, the point at
// angle a is (radius cos a, 0, radius sin a); the spline runs from `from` to `to` (either way round).
public class MegaShapeArc : MegaShape
{
	public float radius = 1f;
	public float from = 0f;
	public float to = 90f;

	float builtRadius, builtFrom, builtTo;
	bool built;

	protected override void refresh()
	{
		if (built && radius == builtRadius && from == builtFrom && to == builtTo && splines != null && splines.Count > 0) return;
		built = true;
		builtRadius = radius; builtFrom = from; builtTo = to;
		int n = Mathf.Max(1, Mathf.CeilToInt(Mathf.Abs(to - from) / 90f));
		float step = (to - from) / n;
		// Handle length of a Bezier quarter-or-less arc; signed, so handles point the way the arc runs.
		float h = 4f / 3f * Mathf.Tan(step * Mathf.Deg2Rad / 4f) * radius;
		var s = new MegaSpline();
		for (int i = 0; i <= n; i++)
		{
			float a = (from + step * i) * Mathf.Deg2Rad;
			var p = new Vector3(radius * Mathf.Cos(a), 0f, radius * Mathf.Sin(a));
			var dir = new Vector3(-Mathf.Sin(a), 0f, Mathf.Cos(a));
			s.AddKnot(p, p - dir * h, p + dir * h);
		}
		splines = new List<MegaSpline> { s };
	}
}

[Serializable]
public class MegaPathTarget
{
	public MegaShape shape;
	public int curve;
	public float weight = 1f;
}

// Moves its object along the weighted targets' splines: `speed` world units a second (negative runs back),
// `Alpha` 0..1 where it stands, `distance` the same place in world units along the path. Setting Alpha or
// distance from outside moves it there (Alpha wins when both change). Open paths stop at their ends, closed ones wrap.
public class MegaShapeFollow : MonoBehaviour
{
	public List<MegaPathTarget> Targets = new List<MegaPathTarget>();
	public float speed;
	public float Alpha;
	public float distance;
	// Turn the object to face the way the path runs.
	public bool rot = true;

	float lastAlpha;

	void Update()
	{
		float len = 0f, w = 0f;
		bool closed = false;
		foreach (MegaPathTarget pt in Targets)
		{
			if (pt == null || pt.shape == null || pt.weight <= 0f) continue;
			len += pt.shape.worldLength(pt.curve) * pt.weight;
			w += pt.weight;
			if (pt.shape.splines.Count > 0) closed |= pt.shape.splines[Mathf.Clamp(pt.curve, 0, pt.shape.splines.Count - 1)].closed;
		}
		if (w <= 0f) return;
		len /= w;
		if (len <= 0f) return;
		if (Alpha != lastAlpha) distance = Alpha * len;
		distance += speed * Time.deltaTime;
		distance = closed ? Mathf.Repeat(distance, len) : Mathf.Clamp(distance, 0f, len);
		Alpha = lastAlpha = distance / len;

		Vector3 pos = Vector3.zero, dir = Vector3.zero;
		foreach (MegaPathTarget pt in Targets)
		{
			if (pt == null || pt.shape == null || pt.weight <= 0f) continue;
			pos += pt.shape.InterpCurveWorld(pt.curve, Alpha) * (pt.weight / w);
			dir += pt.shape.tangentWorld(pt.curve, Alpha) * pt.weight;
		}
		transform.position = pos;
		if (rot && dir.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(speed < 0f ? -dir : dir);
	}
}
