// Stand-in for the Unity engine (UnityEngine): Resources (assets the program registers, text files from disk) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		/// <summary>
		/// Only these extensions are tried, in this order. Unity also imports other kinds, such as
		/// .csv or .html, as TextAsset.
		/// </summary>
		static readonly string[] textExts = { ".txt", ".xml", ".bytes", ".json" };

		// Folder of the text files shipped with the main code: Load("x/y") reads textRoot/x/y.txt (.xml, .bytes, .json).
		public static string textRoot;

		static string key(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

		// Program side: makes an asset (e.g. a prefab built in Host.assetScope()) loadable under path.
		public static void register(string path, Object asset)
		{
			path = key(path);
			if (asset != null && string.IsNullOrEmpty(asset.name)) asset.name = path.Substring(path.LastIndexOf('/') + 1);
			assets[path] = asset;
		}

		public static void clear() { assets.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			path = key(path);
			if (type == null) type = typeof(Object);
			Object a;
			if (assets.TryGetValue(path, out a) && a != null)
			{
				if (type.IsInstanceOfType(a)) return a;
				GameObject go = a as GameObject;
				if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
				return null;
			}
			if (type.IsAssignableFrom(typeof(TextAsset)) && textRoot != null)
				foreach (string ext in textExts)
				{
					string f = Path.Combine(textRoot, path + ext);
					// Each load reads the file again into a new TextAsset, whereas Unity returns
					// the same loaded object for the same path.
					if (File.Exists(f)) return textFromFile(f);
				}
			return null;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

		public static Object[] LoadAll(string path, Type type)
		{
			path = key(path);
			if (type == null) type = typeof(Object);
			List<string> keys = new List<string>();
			foreach (string k in assets.Keys)
				if (path == "" || k == path || k.StartsWith(path + "/")) keys.Add(k);
			keys.Sort(StringComparer.Ordinal);
			List<Object> found = new List<Object>();
			foreach (string k in keys)
			{
				Object a = Load(k, type);
				if (a != null) found.Add(a);
			}
			string dir = textRoot == null ? null : Path.Combine(textRoot, path);
			if (type.IsAssignableFrom(typeof(TextAsset)) && dir != null && Directory.Exists(dir))
			{
				string[] files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string f in files)
					if (Array.IndexOf(textExts, Path.GetExtension(f)) >= 0) found.Add(textFromFile(f));
			}
			return found.ToArray();
		}

		// Nothing is held beyond the registrations, so there is nothing to unload.
		public static void UnloadUnusedAssets() { }

		static TextAsset textFromFile(string f)
		{
			TextAsset t = new TextAsset(File.ReadAllBytes(f));
			t.name = Path.GetFileNameWithoutExtension(f);
			return t;
		}
	}

	public class TextAsset : Object
	{
		byte[] data;

		public TextAsset() { data = new byte[0]; }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		public TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }

		public byte[] bytes { get { return data; } }

		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
	}
}
