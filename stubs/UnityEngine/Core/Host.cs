// Stand-in for the Unity engine (UnityEngine): the player loop that drives the scripts - frames, lifecycle calls,
// coroutines, deferred destruction and scene loading - for the start program and the tests (UnityEngine.Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		public static float frameTime = 0.02f;					// game seconds per frame
		public static bool quitRequested;
		public static bool messagesToDisabled = true;			// disabled behaviours still get SendMessage etc., as in the engine
		public static readonly List<Exception> exceptions = new List<Exception>();	// every exception the engine caught
		static TextWriter mLog;
		public static TextWriter log { get => mLog ?? Console.Out; set => mLog = value; }

		internal static int assetDepth;
		internal static readonly List<GameObject> objects = new List<GameObject>();		// scene objects, creation order
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static int pendingLevel = -1;
		static bool inFrame;
		static long tick;
		static readonly string[] hookNames = { "Start", "Update", "FixedUpdate", "LateUpdate" };
		static readonly Dictionary<Type, Messages.Receiver[]> hooks = new Dictionary<Type, Messages.Receiver[]>();

		// ---- the frame ----
		public static void runFrames(int n) { for (int i = 0; i < n; i++) frame(); }
		public static void runSeconds(float s) => runFrames((int)Math.Ceiling(s / frameTime - 1e-4));

		public static void frame()
		{
			if (inFrame) throw new InvalidOperationException("Host.frame() inside a frame");
			inFrame = true;
			try
			{
				// Every frame adds exactly frameTime times Time.timeScale to game time, whereas
				// the engine measures the real time between frames. With the default 0.02 and a
				// timeScale of 1, runSeconds(1) asks for ceil(50 - 0.0001) = 50 frames; the 1e-4
				// keeps a quotient just above a whole number from adding a frame.
				float dt = frameTime * Time.timeScale;
				Time.mDelta = dt; Time.timeD += dt;
				long frameStart = ++tick;
				int n = behaviours.Count;
				for (int i = 0; i < n; i++) { Behaviour b = behaviours[i]; if (b.live && !b.started) start(b); }
				double fdt = Time.fixedDeltaTime;
				// Fixed steps catch fixed time up to game time with no cap such as the engine's
				// Time.maximumDeltaTime. Starting from caught-up fixed time, a frameTime of 1 with
				// a fixedDeltaTime of 0.02 runs FixedUpdate and Physics.step 50 times in that one
				// frame.
				while (fdt > 0 && Time.fixedTimeD + fdt <= Time.timeD + 1e-7)
				{
					Time.fixedTimeD += fdt; Time.inFixed = true;
					try
					{
						for (int i = 0; i < n; i++) { Behaviour b = behaviours[i]; if (b.live && b.started) hook(b, 2); }
						try { Physics.step(); } catch (Exception x) { fail(x); }
					}
					finally { Time.inFixed = false; }
				}
				for (int i = 0; i < n; i++)
				{
					Behaviour b = behaviours[i];
					if (!b.live) continue;
					if (!b.started) start(b);
					if (b.live) hook(b, 1);
				}
				resume(c => c.tick < frameStart && ready(c));
				for (int i = 0; i < n; i++) { Behaviour b = behaviours[i]; if (b.live && b.started) hook(b, 3); }
				long eof = ++tick;
				resume(c => c.tick < eof && c.wait is WaitForEndOfFrame);
				processDestroys();
				if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; load(l); }
				objects.RemoveAll(g => g.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
				coroutines.RemoveAll(c => c.done);
				Input.nextFrame();
				Time.frameCount++;
			}
			finally { inFrame = false; }
		}

		static void start(Behaviour b) { b.started = true; hook(b, 0); }

		static void hook(Behaviour b, int k)
		{
			Type t = b.GetType();
			if (!hooks.TryGetValue(t, out Messages.Receiver[] rs))
			{
				rs = new Messages.Receiver[hookNames.Length];
				for (int i = 0; i < rs.Length; i++) rs[i] = Messages.pick(t, hookNames[i], null, false);
				hooks[t] = rs;
			}
			if (rs[k] != null) Messages.invoke(b, rs[k], null);
		}

		internal static void fail(Exception x) { exceptions.Add(x); log.WriteLine("Exception: " + x); }

		// ---- objects coming to life and going ----
		static void tree(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (Transform t in g.transform.children) tree(t.gameObject, into);
		}

		internal static void bringToLife(GameObject root)
		{
			if (root.isAsset) return;
			var all = new List<GameObject>();
			tree(root, all);
			foreach (GameObject g in all)
			{
				objects.Add(g);
				foreach (Component c in g.components) if (c is Behaviour b) behaviours.Add(b);
			}
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray()) if (c is Behaviour b && !b.destroyed) refresh(b);
		}

		internal static void registerBehaviour(Behaviour b)
		{
			if (b.go.isAsset) return;
			behaviours.Add(b);
			refresh(b);
		}

		// Brings a behaviour's Awake / OnEnable / OnDisable up to date with its object's activity and its enabled flag.
		internal static void refresh(Behaviour b)
		{
			GameObject g = b.go;
			bool act = g != null && !b.destroyed && g.activeInHierarchy;
			if (act && !b.awoken) { b.awoken = true; Messages.call(b, "Awake", null, false); act = !b.destroyed && g.activeInHierarchy; }
			bool want = act && b.enabledFlag;
			if (want && !b.live) { b.live = true; Messages.call(b, "OnEnable", null, false); }
			else if (!want && b.live) { b.live = false; Messages.call(b, "OnDisable", null, false); }
			if (b.wasActive && !act && b is MonoBehaviour m) stopCoroutines(m, c => true);
			b.wasActive = act;
		}

		internal static void changeActivation(GameObject g, Action change)
		{
			bool before = g.activeInHierarchy;
			change();
			if (before != g.activeInHierarchy) refreshTree(g);
		}

		static void refreshTree(GameObject g)
		{
			var all = new List<GameObject>();
			tree(g, all);
			foreach (GameObject o in all)
				foreach (Component c in o.components.ToArray()) if (c is Behaviour b && !b.destroyed) refresh(b);
		}

		internal static void destroyTree(GameObject g)
		{
			if (g.dying) return;
			var all = new List<GameObject>();
			tree(g, all);
			foreach (GameObject o in all) o.dying = true;
			foreach (GameObject o in all)
				foreach (Component c in o.components.ToArray())
					if (c is Behaviour b && b.live) { b.live = false; Messages.call(b, "OnDisable", null, false); }
			foreach (GameObject o in all)
				foreach (Component c in o.components.ToArray())
					if (c is Behaviour b && b.awoken) Messages.call(b, "OnDestroy", null, false);
			foreach (GameObject o in all)
			{
				o.destroyed = true;
				foreach (Component c in o.components) c.destroyed = true;
			}
			Transform t = g.transform;
			t.parentT?.children.Remove(t);
			t.parentT = null;
			foreach (Coroutine c in coroutines) if (c.owner.destroyed) c.done = true;
		}

		internal static void destroyComponent(Component c)
		{
			if (c is Transform) { Debug.LogError("A Transform cannot be destroyed; destroy its GameObject."); return; }
			if (c is Behaviour b)
			{
				if (b.live) { b.live = false; Messages.call(b, "OnDisable", null, false); }
				if (b.awoken) Messages.call(b, "OnDestroy", null, false);
				if (b is MonoBehaviour m) stopCoroutines(m, x => true);
			}
			c.destroyed = true;
			c.go.components.Remove(c);
		}

		static void processDestroys()
		{
			for (int guard = 0; guard < 100 && pendingDestroys.Count > 0; guard++)
			{
				var due = pendingDestroys.FindAll(p => p.due <= Time.timeD + 1e-7);
				if (due.Count == 0) break;
				pendingDestroys.RemoveAll(p => p.due <= Time.timeD + 1e-7);
				foreach (var p in due) Object.DestroyImmediate(p.obj);
			}
		}

		internal static IEnumerable<GameObject> liveObjects()
		{
			for (int i = 0; i < objects.Count; i++) if (!objects[i].destroyed) yield return objects[i];
		}

		internal static IEnumerable<Object> sceneObjectsOfType(Type type)
		{
			foreach (GameObject g in liveObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) { yield return g; continue; }
				foreach (Component c in g.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- coroutines ----
		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.go == null || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			step(c);
			return c;
		}

		internal static void stopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)owner && !c.done && which(c)) c.done = true;
		}

		// Runs a coroutine up to its next yield; a yielded IEnumerator runs nested.
		static void step(Coroutine c)
		{
			c.wait = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception x) { fail(x); c.done = true; break; }
				if (c.done) break;
				if (!more) { c.stack.Pop(); if (c.stack.Count == 0) { c.done = true; wakeWaiters(c); } continue; }
				object y = top.Current;
				if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
				c.wait = y; c.tick = tick;
				if (y is WaitForSeconds w) c.resumeAt = Time.timeD + w.seconds;
				return;
			}
		}

		// A coroutine waiting on one that just ended goes on at once.
		static void wakeWaiters(Coroutine ended)
		{
			foreach (Coroutine w in coroutines.ToArray()) if (!w.done && w.wait == (object)ended && !w.owner.destroyed && w.owner.go.activeInHierarchy) step(w);
		}

		static bool ready(Coroutine c)
		{
			switch (c.wait)
			{
				case null: return true;
				case WaitForSeconds _: return Time.timeD + 1e-6 >= c.resumeAt;
				case WaitForEndOfFrame _: return false;
				case Coroutine other: return other.done;
				case WWW www: return www.isDone;
				default: return true;
			}
		}

		static void resume(Predicate<Coroutine> due)
		{
			int n = coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine c = coroutines[i];
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				if (due(c)) step(c);
			}
		}

		// ---- scenes ----
		public static void registerScene(string name, Action build)
		{
			int i = scenes.FindIndex(s => s.name == name);
			if (i >= 0) scenes[i] = (name, build); else scenes.Add((name, build));
		}

		public static void loadScene(string name)
		{
			int i = sceneIndex(name);
			if (i >= 0) load(i);
		}

		internal static int sceneIndex(string name)
		{
			int i = scenes.FindIndex(s => s.name == name);
			if (i < 0) Debug.LogError("Level '" + name + "' couldn't be loaded: no such scene is registered.");
			return i;
		}

		internal static void requestLoad(int index)
		{
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Level " + index + " couldn't be loaded: no such scene is registered."); return; }
			pendingLevel = index;
		}

		// Destroys all but the DontDestroyOnLoad objects, builds the scene, sends OnLevelWasLoaded(index).
		static void load(int index)
		{
			foreach (GameObject g in new List<GameObject>(liveObjects()))
				if (!g.destroyed && g.transform.parentT == null && !g.keepOnLoad) Object.DestroyImmediate(g);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].name;
			Time.levelStartD = Time.timeD;
			try { scenes[index].build(); } catch (Exception x) { fail(x); }
			broadcastAll("OnLevelWasLoaded", index, true);
		}

		internal static void broadcastAll(string message, object arg, bool hasArg)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (b is MonoBehaviour && Messages.receives(b)) Messages.call(b, message, arg, hasArg);
		}

		public static void applicationPause(bool paused) => broadcastAll("OnApplicationPause", paused, true);

		// Objects created while the scope is open are assets (prefabs): no lifecycle, not in the scene.
		public static IDisposable assetScope() { assetDepth++; return new Scope(); }
		sealed class Scope : IDisposable
		{
			bool done;
			public void Dispose() { if (!done) { done = true; assetDepth--; } }
		}

		// Forgets everything: objects, scenes, time, input, resources, physics contacts.
		public static void reset()
		{
			// OnDisable and OnDestroy first, as when the engine quits, so static events lose their listeners.
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parentT == null) destroyTree(g);
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroys.Clear(); scenes.Clear(); exceptions.Clear();
			pendingLevel = -1; assetDepth = 0; quitRequested = false; frameTime = 0.02f;
			Time.reset(); Application.reset();
			Input.reset(); Resources.clear(); Physics.reset();
		}
	}
}
