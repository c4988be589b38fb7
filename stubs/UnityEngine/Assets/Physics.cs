// Stand-in for the Unity engine (UnityEngine): colliders with world bounds, Rigidbody (a holder), Physics (OverlapSphere, trigger enter/exit messages).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// World-space axis-aligned bounds.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// The rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal virtual bool sphere(out Vector3 c, out float r) { c = Vector3.zero; r = 0f; return false; }

		// Box corners in world space: the bounds enclose the box turned with its transform.
		protected Bounds worldBox(Vector3 center, Vector3 size)
		{
			Vector3 lo = Vector3.zero, hi = Vector3.zero;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
				Vector3 p = transform.TransformPoint(center + Vector3.Scale(corner, size));
				if (i == 0) { lo = p; hi = p; } else { lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p); }
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return worldBox(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;

		// World radius: the radius stretched by the largest scale along the parent chain.
		internal override bool sphere(out Vector3 c, out float r)
		{
			c = transform.TransformPoint(center);
			r = 0f;
			Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };
			foreach (Vector3 a in axes) r = Mathf.Max(r, (transform.TransformPoint(center + a * radius) - c).magnitude);
			return true;
		}

		public override Bounds bounds
		{
			get { Vector3 c; float r; sphere(out c, out r); return new Bounds(c, Vector3.one * (2f * r)); }
		}
	}

	// A holder: forces change velocity (unit mass), nothing is moved.
	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public Vector3 velocity { get; set; }

		public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * Time.fixedDeltaTime; }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
	}

	public static class Physics
	{
		struct Pair
		{
			public Collider a, b;
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) * 31 + RuntimeHelpers.GetHashCode(b); }
			public override bool Equals(object o) { return o is Pair && ReferenceEquals(((Pair)o).a, a) && ReferenceEquals(((Pair)o).b, b); }
		}

		static HashSet<Pair> touching = new HashSet<Pair>();

		static List<Collider> live()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
			}
			list.Sort((x, y) => x.GetInstanceID().CompareTo(y.GetInstanceID()));
			return list;
		}

		static bool boxSphere(Bounds b, Vector3 c, float r)
		{
			Vector3 lo = b.min, hi = b.max;
			Vector3 p = new Vector3(Mathf.Clamp(c.x, lo.x, hi.x), Mathf.Clamp(c.y, lo.y, hi.y), Mathf.Clamp(c.z, lo.z, hi.z));
			return (p - c).sqrMagnitude <= r * r;
		}

		static bool overlap(Collider a, Collider b)
		{
			Vector3 ca, cb; float ra, rb;
			bool sa = a.sphere(out ca, out ra), sb = b.sphere(out cb, out rb);
			if (sa && sb) return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
			if (sa) return boxSphere(b.bounds, ca, ra);
			if (sb) return boxSphere(a.bounds, cb, rb);
			Bounds x = a.bounds, y = b.bounds;
			Vector3 xl = x.min, xh = x.max, yl = y.min, yh = y.max;
			return xl.x <= yh.x && yl.x <= xh.x && xl.y <= yh.y && yl.y <= xh.y && xl.z <= yh.z && yl.z <= xh.z;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }

		// Enabled colliders (triggers too) of active objects on the mask's layers that touch the sphere.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in live())
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				Vector3 cc; float r;
				bool hit = c.sphere(out cc, out r) ? (cc - position).sqrMagnitude <= (r + radius) * (r + radius) : boxSphere(c.bounds, position, radius);
				if (hit) hits.Add(c);
			}
			return hits.ToArray();
		}

		// Called by the frame loop after each FixedUpdate: OnTriggerEnter(Collider) to both sides when a pair with a
		// trigger starts to overlap, OnTriggerExit when it stops (not when one side is disabled or destroyed).
		// Colliders of the same object or of the same rigidbody do not meet.
		public static void step()
		{
			List<Collider> all = live();
			HashSet<Collider> alive = new HashSet<Collider>(all);
			HashSet<Pair> now = new HashSet<Pair>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.gameObject == b.gameObject) continue;
					Rigidbody ra = a.attachedRigidbody;
					if (ra != null && ra == b.attachedRigidbody) continue;
					if (overlap(a, b)) now.Add(new Pair { a = a, b = b });
				}
			List<Pair> entered = new List<Pair>(), exited = new List<Pair>();
			foreach (Pair p in now) if (!touching.Contains(p)) entered.Add(p);
			foreach (Pair p in touching) if (!now.Contains(p) && alive.Contains(p.a) && alive.Contains(p.b)) exited.Add(p);
			touching = now;
			foreach (Pair p in entered) { send(p.a, "OnTriggerEnter", p.b); send(p.b, "OnTriggerEnter", p.a); }
			foreach (Pair p in exited) { send(p.a, "OnTriggerExit", p.b); send(p.b, "OnTriggerExit", p.a); }
		}

		static void send(Collider self, string message, Collider other)
		{
			if (self == null || other == null) return;
			GameObject go = self.gameObject;
			go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		// For Host.reset: forgets which pairs touch.
		public static void reset() { touching.Clear(); }
	}
}
