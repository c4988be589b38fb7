// Stand-in for the Unity engine (UnityEngine): Time (advanced by Host.frame) and Application (platform, language,
// reachability set by the program; LoadLevel through the scenes registered with Host).

namespace UnityEngine
{
	/// <summary>
	/// Time and Application only hold values set by the program and Host; unlike Unity,
	/// CaptureScreenshot writes no image and only logs the file name.
	/// </summary>
	public static class Time
	{
		internal static double timeD, fixedTimeD, levelStartD;
		internal static float mDelta;
		internal static bool inFixed;

		public static float time => (float)(inFixed ? fixedTimeD : timeD);
		public static float deltaTime => inFixed ? fixedDeltaTime : mDelta;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float timeSinceLevelLoad => (float)(timeD - levelStartD);
		public static int frameCount { get; internal set; }

		internal static void reset()
		{
			timeD = fixedTimeD = levelStartD = 0; mDelta = 0; inFixed = false;
			fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0;
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isPlaying => true;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name) { int i = Host.sceneIndex(name); if (i >= 0) Host.requestLoad(i); }
		public static void LoadLevel(int index) => Host.requestLoad(index);

		public static void Quit()
		{
			if (platform == RuntimePlatform.Android) Host.applicationPause(true);	// the activity is paused before it finishes
			Host.broadcastAll("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
			Host.quitRequested = true;
		}

		public static void CaptureScreenshot(string filename) => Host.log.WriteLine("[screenshot] " + filename);

		internal static void reset()
		{
			platform = RuntimePlatform.Android; systemLanguage = SystemLanguage.English;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			loadedLevel = 0; loadedLevelName = "";
		}
	}
}
