// Stand-in for the Unity engine (UnityEngine): the base of all engine objects - identity, the "destroyed is null"
// comparison, Instantiate as a deep copy, deferred Destroy, DontDestroyOnLoad and the scene-wide searches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Engine object base whose == and bool treat a destroyed object as null; Destroy only queues
	/// the object with a due time on Host's list, and Instantiate copies the hierarchy through
	/// Cloner by reflection.
	/// </summary>
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string mName;
		internal bool destroyed;

		public virtual string name { get => mName; set => mName = value; }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		/// <summary>
		/// Equals is plain reference identity, so a destroyed object does not Equals null; in
		/// Unity, Equals on another Object uses the same destroyed-aware comparison as ==.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;

		static bool dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => dead(a) ? dead(b) : !dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !dead(o);

		// ---- creation ----
		public static Object Instantiate(Object original) => Cloner.clone(original, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.clone(original, true, position, rotation);

		// ---- destruction ----
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (dead(obj)) return;
			Host.pendingDestroys.Add((obj, Time.timeD + Math.Max(0f, t)));
		}
		public static void DestroyImmediate(Object obj)
		{
			if (dead(obj)) return;
			if (obj is GameObject go) Host.destroyTree(go);
			else if (obj is Component c) Host.destroyComponent(c);
			else obj.destroyed = true;
		}
		public static void DontDestroyOnLoad(Object target)
		{
			// Only a root object is kept, as in the engine; on a child it has no effect.
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null && go.transform.parent == null) go.keepOnLoad = true;
		}

		// ---- searches (active scene objects only, typed arrays) ----
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Host.sceneObjectsOfType(type)) return o;
			return null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>(Host.sceneObjectsOfType(type));
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}

		internal Object shallowCopy() { Object o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }
	}

	// Instantiate: copies a GameObject hierarchy and its components' fields. References into the copied hierarchy are
	// pointed at the copy; [Serializable] plain classes and arrays/lists are cloned; other engine objects are kept.
	static class Cloner
	{
		const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		enum Rule { Deep, Value }
		static readonly Dictionary<Type, (FieldInfo f, Rule r)[]> fieldCache = new Dictionary<Type, (FieldInfo, Rule)[]>();
		static readonly Dictionary<Type, FieldInfo[]> defaultCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object clone(Object original, bool placed, Vector3 pos, Quaternion rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			// Any engine object that is not a GameObject or Component is copied by
			// MemberwiseClone, so every field is copied, serialized or not, and its arrays, lists
			// and plain objects are shared with the original; Unity clones such objects through
			// serialization, so the copy gets its own collections.
			if (srcGo == null) { Object copy = original.shallowCopy(); copy.destroyed = false; copy.name = original.name + "(Clone)"; return copy; }

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component src, Component dst)>();
			GameObject root = copyTree(srcGo, null, map, pairs);
			foreach (var (src, dst) in pairs) copyFields(src, dst, src.GetType(), map);
			foreach (var (_, dst) in pairs) applyDefaults(dst);
			root.name = srcGo.name + "(Clone)";
			Transform rt = root.transform, st = srcGo.transform;
			rt.localScale = st.localScale;
			rt.position = placed ? pos : st.position;
			rt.rotation = placed ? rot : st.rotation;
			Host.bringToLife(root);
			return (Object)map[original];
		}

		static GameObject copyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject go = new GameObject(src.name, true);
			go.tag = src.tag; go.layer = src.layer; go.activeSelf = src.activeSelf;
			map[src] = go; map[src.transform] = go.transform;
			Transform t = go.transform, s = src.transform;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			t.lp = s.lp; t.lr = s.lr; t.ls = s.ls;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				go.attach(d);
				if (c is Behaviour b) ((Behaviour)d).enabledFlag = b.enabledFlag;
				map[c] = d; pairs.Add((c, d));
			}
			foreach (Transform ch in s.children.ToArray()) if (!ch.destroyed) copyTree(ch.gameObject, t, map, pairs);
			return go;
		}

		static bool isCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == null;
		static bool has(FieldInfo f, string attr) { foreach (object a in f.GetCustomAttributes(false)) if (a.GetType().Name == attr) return true; return false; }
		static bool serialized(FieldInfo f) => (f.IsPublic || has(f, "SerializeField")) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false);
		static bool plainSerializable(Type t) => t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
			&& !(t.Namespace ?? "").StartsWith("System");
		static bool serializableType(Type t)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Namespace == "UnityEngine") return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && serializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return serializableType(t.GetGenericArguments()[0]);
			return plainSerializable(t);
		}

		// Which fields a copy takes: serialized ones deep (remapped), others only plain values and engine references.
		// Engine stand-ins (namespace UnityEngine) keep all their state, as the engine copies its native data.
		static (FieldInfo, Rule)[] fieldsOf(Type type)
		{
			if (fieldCache.TryGetValue(type, out var r)) return r;
			var list = new List<(FieldInfo, Rule)>();
			for (Type t = type; !isCore(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Inst))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					bool engine = t.Namespace == "UnityEngine";
					Type ft = f.FieldType;
					if (engine || (serialized(f) && serializableType(ft))) list.Add((f, Rule.Deep));
					else if (!f.IsInitOnly && (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft))) list.Add((f, Rule.Value));
				}
			return fieldCache[type] = list.ToArray();
		}

		static void copyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth = 0)
		{
			foreach (var (f, rule) in fieldsOf(type))
			{
				object v = f.GetValue(src);
				f.SetValue(dst, rule == Rule.Deep ? deep(v, map, depth) : v is Object o && map.TryGetValue(o, out object m) ? m : v);
			}
		}

		static object deep(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			// Past depth 8, plain objects, arrays and lists come back as the same instance, so the
			// original and the copy share them; Unity's serializer never shares a plain
			// serializable instance between copies.
			if (t.IsValueType || v is string || depth > 8) return v;
			if (v is Array a && t.GetArrayRank() == 1)
			{
				Array c = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) c.SetValue(deep(a.GetValue(i), map, depth + 1), i);
				return c;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList c = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) c.Add(deep(e, map, depth + 1));
				return c;
			}
			if (plainSerializable(t))
			{
				// A new instance runs the field initializers, as the engine's deserializer does.
				object c = t.GetConstructor(Inst, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				copyFields(v, c, t, map, depth + 1);
				return c;
			}
			return v;
		}

		// Serialized string fields "" and array/List fields empty instead of null, as the editor leaves them.
		internal static void applyDefaults(Component c)
		{
			Type type = c.GetType();
			if (!defaultCache.TryGetValue(type, out FieldInfo[] fs))
			{
				var list = new List<FieldInfo>();
				for (Type t = type; !isCore(t); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Inst))
					{
						Type ft = f.FieldType;
						if (!serialized(f) || f.IsLiteral) continue;
						if (ft == typeof(string) || (ft.IsArray && ft.GetArrayRank() == 1)
							|| (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))) list.Add(f);
					}
				defaultCache[type] = fs = list.ToArray();
			}
			foreach (FieldInfo f in fs)
			{
				if (f.GetValue(c) != null) continue;
				Type ft = f.FieldType;
				f.SetValue(c, ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
			}
		}
	}
}
