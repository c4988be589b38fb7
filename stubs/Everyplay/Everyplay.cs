// Stand-in for the Everyplay gameplay-recording plug-in (Everyplay.SharedInstance): nothing is recorded; the state is
// kept, and every call is kept in `told` and printed to Host.log.
using System.Collections.Generic;
using UnityEngine;

public class Everyplay
{
	static Everyplay shared;
	public static Everyplay SharedInstance { get { return shared ?? (shared = new Everyplay()); } }

	// Set false to play a device without recording support.
	public static bool supported = true;
	// What Everyplay was told, one line a call.
	public static List<string> told = new List<string>();

	public bool recording, paused, hasRecording;
	public Dictionary<string, object> metadata = new Dictionary<string, object>();

	void tell(string line)
	{
		told.Add(line);
		Host.log.WriteLine("[everyplay] " + line);
	}

	public bool IsSupported() { return supported; }
	public bool IsRecording() { return recording; }
	public bool IsPaused() { return paused; }

	public void StartRecording()
	{
		recording = true;
		paused = false;
		metadata.Clear();
		tell("start recording");
	}

	public void StopRecording()
	{
		if (recording || paused) hasRecording = true;
		recording = paused = false;
		tell("stop recording");
	}

	public void SetMetadata(string key, object value)
	{
		metadata[key] = value;
		tell("metadata " + key + "=" + value);
	}

	public void PlayLastRecording() { tell(hasRecording ? "play last recording" : "play last recording (none)"); }
	public void ShowWithPath(string path) { tell("show " + path); }

	// A fresh instance and empty record (between tests).
	public static void reset()
	{
		shared = null;
		supported = true;
		told.Clear();
	}
}
