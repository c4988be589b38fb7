// Stand-in for the Unity engine (UnityEngine): WWW (file:// and loopback http:// fetches), AssetBundle, Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();

		readonly object gate = new object();
		byte[] data;
		string err;
		bool done;
		Texture2D tex;
		AssetBundle bundle;
		int cacheVersion = -1;

		readonly string url;

		// Starts the fetch at once; the coroutine runner waits while !isDone.
		public WWW(string url)
		{
			this.url = url;
			Uri uri;
			if (!Uri.TryCreate(url ?? "", UriKind.Absolute, out uri)) { finish(null, "invalid url: " + url); return; }
			if (uri.IsFile)
			{
				try { finish(File.ReadAllBytes(uri.LocalPath), null); }
				catch (Exception e) { finish(null, "could not read " + uri.LocalPath + ": " + e.Message); }
				return;
			}
			if (uri.Scheme != "http" && uri.Scheme != "https") { finish(null, "unsupported scheme: " + uri.Scheme); return; }
			if (!uri.IsLoopback) { finish(null, "refused: only loopback hosts may be fetched, not " + uri.Host); return; }
			fetch(uri);
		}

		async void fetch(Uri uri)
		{
			try
			{
				using (HttpResponseMessage r = await client.GetAsync(uri).ConfigureAwait(false))
				{
					byte[] body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					finish(body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
				}
			}
			catch (Exception e) { finish(null, e.Message); }
		}

		void finish(byte[] body, string error)
		{
			lock (gate) { data = body ?? new byte[0]; err = error; done = true; }
		}

		public bool isDone { get { lock (gate) return done; } }
		/// <summary>
		/// Progress jumps straight from 0 to 1 when the fetch ends, whereas Unity's WWW reports the
		/// values in between while downloading.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { lock (gate) return done ? err : null; } }
		public byte[] bytes { get { lock (gate) return done ? data : new byte[0]; } }

		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		public Texture2D texture
		{
			get
			{
				// The texture is made once and kept, so later reads give the same object, whereas
				// Unity's WWW makes a new Texture2D on each read.
				if (tex == null)
				{
					tex = new Texture2D(2, 2);
					if (isDone) tex.LoadImage(bytes);
				}
				return tex;
			}
		}

		// The bundle is a plain holder: loading a fetched file gives an empty bundle; marks url/version cached.
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && isDone && error == null)
				{
					bundle = new AssetBundle();
					bundle.name = url;
					if (cacheVersion >= 0) Caching.cached.Add(url + "#" + cacheVersion);
				}
				return bundle;
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW w = new WWW(url);
			w.cacheVersion = version;
			return w;
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> contents = new Dictionary<string, Object>();

		// Program side: puts an asset into the bundle.
		public void add(string assetName, Object asset) { contents[assetName] = asset; }

		public Object Load(string assetName) { return Load(assetName, typeof(Object)); }

		public Object Load(string assetName, Type type)
		{
			Object a;
			if (assetName != null && contents.TryGetValue(assetName, out a) && a != null && (type == null || type.IsInstanceOfType(a))) return a;
			return null;
		}
	}

	public static class Caching
	{
		internal static readonly HashSet<string> cached = new HashSet<string>();

		public static bool IsVersionCached(string url, int version) { return cached.Contains(url + "#" + version); }
	}
}
