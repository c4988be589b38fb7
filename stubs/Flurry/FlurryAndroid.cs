// Stand-in for the Flurry analytics plug-in for Android (FlurryAndroid): no service; every call is kept in `logged`
// and printed to Host.log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
	// What Flurry was told, one line a call.
	public static List<string> logged = new List<string>();

	static void tell(string line)
	{
		logged.Add(line);
		Host.log.WriteLine("[flurry] " + line);
	}

	public static void setContinueSessionMillis(long milliseconds) { tell("continue session ms " + milliseconds); }
	public static void onStartSession(string apiKey) { tell("start session"); }
	public static void onEndSession() { tell("end session"); }
	public static void logEvent(string eventName) { tell("event " + eventName); }
	public static void logEvent(string eventName, bool isTimed) { tell((isTimed ? "timed event " : "event ") + eventName); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		string p = parameters == null ? "" : " {" + string.Join(", ", parameters.Select(kv => kv.Key + "=" + kv.Value)) + "}";
		tell((isTimed ? "timed event " : "event ") + eventName + p);
	}

	public static void endTimedEvent(string eventName) { tell("end timed event " + eventName); }
}
