/*
 * Keeps named stopwatches in a static dictionary shared by all callers. It also logs awake and
 * start progress for components when Preferences.debugLogOnStartAwake is set. startWatch creates a
 * watch on first use or resumes an existing one, optionally zeroing it first, and stopWatch and
 * resetWatch ignore unknown names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class DiagnosticManager : MonoBehaviour {
    
	private static Dictionary<string, Stopwatch> watchList = new Dictionary<string, Stopwatch>();
	
	void Awake () {
		AwakeBegin(this);
		// Keeps this object across scene loads, while the static watch dictionary lives
		// independently of any instance.
		DontDestroyOnLoad(this);
		AwakeEnd(this);
	}
	
	public static void startWatch(string name, bool resetTimer) {
		
		if (watchList.ContainsKey(name)) {
			if(resetTimer) { watchList[name].Reset(); }
			watchList[name].Start();
		} else {
			Stopwatch sw = new Stopwatch();
			sw.Start();
			watchList.Add(name,sw);
		}
	}
	
	public static void stopWatch(string name) {
		
		if (watchList.ContainsKey(name)) {
			watchList[name].Stop();
		}
	}
	
	public static void resetWatch(string name) {
		
		if (watchList.ContainsKey(name)) {
			watchList[name].Reset();
		}
	}

	public static void debugTime(string name) {
		
		// An unknown name logs a fresh watch that was never started, so it reports 0 ms and 0 s. A
		// watch with 1500 ms elapsed logs "ms: 1500 , s: 1.5".
		Stopwatch sw = new Stopwatch();
		if(watchList.ContainsKey(name)) {
			sw = watchList[name];
		}

		Debug.Log("DiagnosticManager: " + name + " - ms: " + sw.ElapsedMilliseconds + " , s: " + ((double)sw.ElapsedMilliseconds/1000));
	}
	
	public static void AwakeBegin(object val) {
		if(Singleton<Preferences>.instance.debugLogOnStartAwake) { Debug.Log("Awake: " + val.ToString()); }
	}
	
	public static void AwakeEnd(object val) {
		if(Singleton<Preferences>.instance.debugLogOnStartAwake) { Debug.Log("Awake OK: " + val.ToString()); }
	}
	
	public static void StartBegin(object val) {
		if(Singleton<Preferences>.instance.debugLogOnStartAwake) { Debug.Log("Start: " + val.ToString()); }
	}
	
	public static void StartEnd(object val) {
		if(Singleton<Preferences>.instance.debugLogOnStartAwake) { Debug.Log("Start OK: " + val.ToString()); }
	}
}
