// Stand-in for the Unity engine (UnityEngine): GameObject - components, activation, tags, messages and the searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true, isAsset, keepOnLoad, dying;
		readonly Transform mTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { Host.bringToLife(this); }
		internal GameObject(string name, bool quiet)
		{
			this.name = name;
			isAsset = Host.assetDepth > 0;
			mTransform = new Transform();
			attach(mTransform);
		}

		internal void attach(Component c) { c.go = this; components.Add(c); }

		public Transform transform => mTransform;
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is taken as a tag. Unity throws on a tag that is not defined, both here and
		/// in the tag searches, where this stub just gives null or an empty array.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		// ---- activation ----
		public bool activeSelf { get => activeSelfFlag; internal set => activeSelfFlag = value; }
		internal bool activeChain => activeSelfFlag && (mTransform.parentT == null || mTransform.parentT.gameObject.activeChain);
		public bool activeInHierarchy => !destroyed && !isAsset && activeChain;
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			Host.changeActivation(this, () => activeSelfFlag = value);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			attach(c);
			Cloner.applyDefaults(c);
			if (c is Behaviour b) Host.registerBehaviour(b);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}
		public T[] GetComponents<T>() => (T[])(object)GetComponents(typeof(T));
		/// <summary>
		/// An object that is not active in the hierarchy gives an empty array here, because collect
		/// is called with includeInactive false, while GetComponent still finds its components.
		/// Unity's GetComponents returns the components whether the object is active or not.
		/// </summary>
		public Component[] GetComponents(Type type) => typed(type, c => collect(c, type, false, true, true));

		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
		public Component GetComponentInChildren(Type type)
		{
			var list = new List<Component>();
			collect(list, type, false, false, false);
			return list.Count > 0 ? list[0] : null;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => (T[])(object)GetComponentsInChildren(typeof(T), includeInactive);
		public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) => typed(type, c => collect(c, type, includeInactive, false, true));

		static Component[] typed(Type type, Action<List<Component>> fill)
		{
			var list = new List<Component>();
			fill(list);
			Array a = Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), list.Count);
			for (int i = 0; i < list.Count; i++) a.SetValue(list[i], i);
			return (Component[])a;
		}

		// Depth first from this object; inactive objects are skipped unless asked for.
		void collect(List<Component> into, Type type, bool includeInactive, bool selfOnly, bool all)
		{
			if (!includeInactive && !activeChain) return;
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) { into.Add(c); if (!all) return; }
			if (selfOnly) return;
			foreach (Transform t in mTransform.children.ToArray())
			{
				if (t.destroyed) continue;
				t.gameObject.collect(into, type, includeInactive, false, all);
				if (!all && into.Count > 0) return;
			}
		}

		// ---- messages ----
		public void SendMessage(string methodName) => Messages.send(this, methodName, null, false, SendMessageOptions.RequireReceiver, 0);
		public void SendMessage(string methodName, object value) => Messages.send(this, methodName, value, true, SendMessageOptions.RequireReceiver, 0);
		public void SendMessage(string methodName, SendMessageOptions options) => Messages.send(this, methodName, null, false, options, 0);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Messages.send(this, methodName, value, true, options, 0);
		public void SendMessageUpwards(string methodName) => Messages.send(this, methodName, null, false, SendMessageOptions.RequireReceiver, 1);
		public void SendMessageUpwards(string methodName, object value) => Messages.send(this, methodName, value, true, SendMessageOptions.RequireReceiver, 1);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => Messages.send(this, methodName, null, false, options, 1);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => Messages.send(this, methodName, value, true, options, 1);
		public void BroadcastMessage(string methodName) => Messages.send(this, methodName, null, false, SendMessageOptions.RequireReceiver, 2);
		public void BroadcastMessage(string methodName, object parameter) => Messages.send(this, methodName, parameter, true, SendMessageOptions.RequireReceiver, 2);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => Messages.send(this, methodName, null, false, options, 2);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => Messages.send(this, methodName, parameter, true, options, 2);

		// ---- searches (active scene objects only) ----
		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject g in Host.liveObjects())
			{
				if (!g.activeInHierarchy || g.name != path[path.Length - 1]) continue;
				Transform t = g.transform; int i = path.Length - 1;
				while (i > 0 && t.parentT != null && t.parentT.name == path[i - 1]) { t = t.parentT; i--; }
				if (i == 0 && (!name.StartsWith("/") || t.parentT == null)) return g;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Host.liveObjects()) if (g.activeInHierarchy && g.tag == tag) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject g in Host.liveObjects()) if (g.activeInHierarchy && g.tag == tag) list.Add(g);
			return list.ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			g.AddComponent<MeshFilter>();
			g.AddComponent<MeshRenderer>();
			// Every shape but the sphere gets a BoxCollider here. Unity gives the capsule and the
			// cylinder a CapsuleCollider, and the plane and the quad a MeshCollider.
			if (type == PrimitiveType.Sphere) g.AddComponent<SphereCollider>(); else g.AddComponent<BoxCollider>();
			return g;
		}

		// ---- Unity 4 shortcuts ----
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Light light => GetComponent<Light>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
	}
}
