// Stand-in for the Unity engine (UnityEngine): how messages find their receivers - by name, through the class chain (a
// derived class's method hides the base one), any visibility, the overload picked by the argument; lookups are cached.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Messages
	{
		internal sealed class Receiver { public MethodInfo method; public Type param; }

		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), Receiver[]> cache = new Dictionary<(Type, string), Receiver[]>();

		static Receiver[] find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out Receiver[] r)) return r;
			var list = new List<Receiver>();
			var seen = new HashSet<Type>();
			bool none = false;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1) continue;
					Type p = ps.Length == 0 ? null : ps[0].ParameterType;
					if (p == null ? none : seen.Contains(p)) continue;	// hidden by a more derived one
					if (p == null) none = true; else seen.Add(p);
					list.Add(new Receiver { method = m, param = p });
				}
			return cache[(type, name)] = list.ToArray();
		}

		// With an argument: the one-parameter method that takes it (the most specific), else a parameterless one.
		internal static Receiver pick(Type type, string name, object arg, bool hasArg)
		{
			Receiver best = null, bare = null;
			foreach (Receiver r in find(type, name))
			{
				if (r.param == null) { bare ??= r; continue; }
				if (!hasArg) continue;
				bool fits = arg == null ? !r.param.IsValueType || Nullable.GetUnderlyingType(r.param) != null
					: r.param.IsInstanceOfType(arg) || widens(arg, r.param);
				if (fits && (best == null || best.param.IsAssignableFrom(r.param))) best = r;
			}
			return best ?? bare;
		}

		// An int argument reaches a float/double/long parameter, a float one a double parameter.
		static bool widens(object a, Type p) => a is int ? p == typeof(float) || p == typeof(double) || p == typeof(long) : a is float && p == typeof(double);

		internal static bool call(Component target, string name, object arg, bool hasArg)
		{
			Receiver r = pick(target.GetType(), name, arg, hasArg);
			if (r == null) return false;
			invoke(target, r, arg);
			return true;
		}

		// Runs a receiver; an exception is logged (as the engine does) and the caller goes on. An IEnumerator result runs
		// as a coroutine.
		internal static void invoke(Component target, Receiver r, object arg)
		{
			object res;
			try { res = r.method.Invoke(target, r.param == null ? null : new[] { arg }); }
			catch (TargetInvocationException x) { Host.fail(x.InnerException ?? x); return; }
			if (res is IEnumerator e && target is MonoBehaviour m) Host.startCoroutine(m, e, r.method.Name);
		}

		// mode 0: the object, 1: the object and its parents, 2: the object and all its children.
		internal static void send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options, int mode)
		{
			bool found = false;
			if (mode == 1) for (Transform t = go.transform; t != null; t = t.parentT) found |= sendTo(t.gameObject, name, arg, hasArg);
			else if (mode == 2) found = broadcast(go, name, arg, hasArg);
			else found = sendTo(go, name, arg, hasArg);
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static bool broadcast(GameObject go, string name, object arg, bool hasArg)
		{
			if (!go.activeInHierarchy) return false;
			bool found = sendTo(go, name, arg, hasArg);
			foreach (Transform t in go.transform.children.ToArray()) found |= broadcast(t.gameObject, name, arg, hasArg);
			return found;
		}

		// Inactive objects get nothing; disabled behaviours get messages unless Host.messagesToDisabled is false.
		static bool sendTo(GameObject go, string name, object arg, bool hasArg)
		{
			if (!go.activeInHierarchy) return false;
			bool found = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour m && receives(m) && call(m, name, arg, hasArg)) found = true;
			return found;
		}

		internal static bool receives(Behaviour b) => !b.destroyed && b.go != null && b.go.activeInHierarchy && (Host.messagesToDisabled || b.enabledFlag);
	}
}
