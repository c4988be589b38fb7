// Stand-in for the Unity engine (UnityEngine): Camera, renderers, Material, textures, Mesh, Light, StaticBatchingUtility - plain holders, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		// First enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// Half the view height at distance z (camera space).
		float halfHeight(float z) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z; }

		// Simple projection: pixels from the lower left corner, z = distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = halfHeight(v.z);
			if (Mathf.Abs(h) < 1e-6f) h = 1e-6f;
			float nx = v.x / (h * aspect), ny = v.y / h;
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, v.z);
		}
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		int instancedFor;	// instance id of the renderer whose materials are its own copies (0: not yet)

		public bool enabled { get; set; } = true;
		// Nothing is drawn; visible means enabled on an active object.
		public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = value == null ? new Material[0] : (Material[])value.Clone(); instancedFor = 0; }
		}

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { Material[] m = shared.Length == 0 ? new Material[1] : (Material[])shared.Clone(); m[0] = value; shared = m; instancedFor = 0; }
		}

		// As in the engine, the first access gives this renderer its own copies.
		public Material[] materials
		{
			get
			{
				if (instancedFor != GetInstanceID())
				{
					Material[] own = new Material[Mathf.Max(1, shared.Length)];
					for (int i = 0; i < own.Length; i++)
					{
						Material src = i < shared.Length ? shared[i] : null;
						own[i] = new Material(src);
						own[i].name = (src != null ? src.name : "Default") + " (Instance)";
					}
					shared = own;
					instancedFor = GetInstanceID();
				}
				return (Material[])shared.Clone();
			}
			set { sharedMaterials = value; instancedFor = GetInstanceID(); }
		}

		public Material material
		{
			get { return materials[0]; }
			set { sharedMaterial = value; instancedFor = GetInstanceID(); }
		}

		// World bounds of the mesh (from a MeshFilter) or, without one, of a unit cube; rotation is ignored.
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Mesh m = f != null ? f.sharedMesh : null;
				Bounds b = m != null ? m.bounds : new Bounds(Vector3.zero, Vector3.one);
				Vector3 s = transform.lossyScale;
				Vector3 c = transform.TransformPoint(b.center);
				Vector3 size = new Vector3(Mathf.Abs(b.size.x * s.x), Mathf.Abs(b.size.y * s.y), Mathf.Abs(b.size.z * s.z));
				return new Bounds(c, size);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Material(Shader shader) { this.shader = shader; colors["_Color"] = Color.white; }

		public Material(Material source)
		{
			if (source == null) { colors["_Color"] = Color.white; return; }
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
			foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string n, Color c) { colors[n] = c; }
		public Color GetColor(string n) { Color c; return colors.TryGetValue(n, out c) ? c : Color.white; }
		public void SetTexture(string n, Texture t) { textures[n] = t; }
		public Texture GetTexture(string n) { Texture t; return textures.TryGetValue(n, out t) ? t : null; }
		public bool SetPass(int pass) { return true; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// Keeps the bytes and reads the size from a PNG or JPEG header; pixels are not decoded.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = be32(data, 16); height = be32(data, 20); return true;
			}
			if (data[0] == 0xFF && data[1] == 0xD8)
				for (int i = 2; i + 8 < data.Length; )
				{
					if (data[i] != 0xFF) { i++; continue; }
					int marker = data[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = (data[i + 5] << 8) | data[i + 6]; width = (data[i + 7] << 8) | data[i + 8]; return true;
					}
					i += 2 + ((data[i + 2] << 8) | data[i + 3]);
				}
			return false;
		}

		static int be32(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];

		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); } }
		public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = value == null ? new int[0] : (int[])value.Clone(); } }
		public Bounds bounds { get; set; }

		public void Clear() { verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; tris = new int[0]; bounds = new Bounds(); }
		public void MarkDynamic() { }

		internal Mesh copy()
		{
			Mesh m = new Mesh { verts = verts, norms = norms, uvs = uvs, tris = tris, bounds = bounds };
			m.name = name;
			return m;
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(); return; }
			Vector3 lo = verts[0], hi = verts[0];
			foreach (Vector3 v in verts) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}

		// Appends the meshes' vertices and triangles; the instances' matrices are not applied.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> v = new List<Vector3>(verts), n = new List<Vector3>(norms);
			List<Vector2> u = new List<Vector2>(uvs);
			List<int> t = new List<int>(tris);
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				int start = v.Count;
				v.AddRange(ci.mesh.verts); n.AddRange(ci.mesh.norms); u.AddRange(ci.mesh.uvs);
				foreach (int i in ci.mesh.tris) t.Add(start + i);
			}
			verts = v.ToArray(); norms = n.ToArray(); uvs = u.ToArray(); tris = t.ToArray();
			RecalculateBounds();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
	}

	public class MeshFilter : Component
	{
		int owner;	// instance id of the filter whose own copy sharedMesh is

		Mesh shared;
		public Mesh sharedMesh { get { return shared; } set { shared = value; owner = 0; } }

		// As in the engine, the first access copies an assigned shared mesh (or makes an empty one).
		public Mesh mesh
		{
			get
			{
				if (owner != GetInstanceID() || shared == null)
				{
					shared = shared == null ? new Mesh() : shared.copy();
					owner = GetInstanceID();
				}
				return shared;
			}
			set { shared = value; owner = GetInstanceID(); }
		}
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}

	// Draw-call batching has nothing to do here.
	public static class StaticBatchingUtility
	{
		public static void Combine(GameObject staticBatchRoot) { }
	}
}
