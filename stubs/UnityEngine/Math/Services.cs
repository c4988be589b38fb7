// Stand-in for the Unity engine (UnityEngine): Screen, Debug, Handheld and the render/audio globals
// (Shader, RenderSettings, AudioListener, GL) as plain holders.
namespace UnityEngine
{
	// Set by the program; default a landscape phone screen.
	public static class Screen
	{
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 480;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// Writes to Host.log: messages as they are, warnings and errors with a prefix.
	public static class Debug
	{
		static string Text(object m) => m == null ? "Null" : m.ToString();
		public static void Log(object message) { Host.log.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Host.log.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) { Host.log.WriteLine("Error: " + Text(message)); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Host.log.WriteLine("[vibrate]"); }
	}

	public class Shader : Object
	{
		public static Shader Find(string shaderName) { Shader s = new Shader(); s.name = shaderName; return s; }
		public static void SetGlobalVector(string propertyName, Vector4 v) { }
		public static void SetGlobalColor(string propertyName, Color c) { }
		public static void WarmupAllShaders() { }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	// Immediate-mode line drawing: nothing is drawn.
	public static class GL
	{
		public const int LINES = 1;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex(Vector3 v) { }
		public static void Color(Color c) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
	}
}
