// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and in the file at `filePath`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// File format: one entry a line, "i|f|s <TAB> key <TAB> value", with \\, \t, \n, \r escaped.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> data = new Dictionary<string, object>();
		static string mPath;
		static bool loaded = true;

		// Where the prefs are kept; null = memory only. Setting it (even to the same path) drops what is in
		// memory and loads the file on the next use.
		public static string filePath
		{
			get { return mPath; }
			set { mPath = value; loaded = false; }
		}

		static Dictionary<string, object> Store
		{
			get
			{
				if (!loaded) Load();
				return data;
			}
		}

		static void Load()
		{
			data.Clear();
			loaded = true;
			if (mPath == null || !File.Exists(mPath)) return;
			foreach (string line in File.ReadAllLines(mPath))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), val = Unescape(p[2]);
				switch (p[0])
				{
					case "i": if (int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) data[key] = i; break;
					case "f": if (float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) data[key] = f; break;
					case "s": data[key] = val; break;
				}
			}
		}

		public static void Save()
		{
			var d = Store;
			if (mPath == null) return;
			var sb = new StringBuilder();
			foreach (var kv in d)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(mPath));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(mPath, sb.ToString());
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		// A key stored under another type reads as the default, as in the engine.
		public static int GetInt(string key, int defaultValue = 0) => Store.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Store.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) { Store[key] = value; }
		public static void SetFloat(string key, float value) { Store[key] = value; }
		public static void SetString(string key, string value) { Store[key] = value ?? ""; }
		public static bool HasKey(string key) => Store.ContainsKey(key);
		public static void DeleteKey(string key) { Store.Remove(key); }
	}
}
