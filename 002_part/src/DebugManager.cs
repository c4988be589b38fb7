using UnityEngine;

/// <summary>
/// Debug output of the project's scripts, printed through Debug.Log only while
/// Preferences.isDebugManagerActivated is set. Each line names the sender's type and, where
/// given, a category such as "errors" or "init".
/// </summary>
public class DebugManager : Singleton<DebugManager> {
	
	public static void cBug (object sender, object msg) {
		if (isActive()) {
			Debug.Log(format(sender, null, msg));
		}
	}
	
	public static void cBug (object sender, string category, string msg) {
		if (isActive()) {
			Debug.Log(format(sender, category, msg));
		}
	}
	
	public static void cBugError (object sender, string msg) {
		if (isActive()) {
			Debug.LogError(format(sender, null, msg));
		}
	}
	
	public static void cBugWarning (object sender, string msg) {
		if (isActive()) {
			Debug.LogWarning(format(sender, null, msg));
		}
	}
	
	/// <summary>
	/// Instance forms for callers that reach the manager through Singleton&lt;DebugManager&gt;.
	/// </summary>
	public void debug (object sender, string msg) {
		cBug(sender, msg);
	}
	
	public void debug (object sender, string category, string msg) {
		cBug(sender, category, msg);
	}
	
	private static bool isActive () {
		return Singleton<Preferences>.instance.isDebugManagerActivated;
	}
	
	private static string format (object sender, string category, object msg) {
		string senderName = sender == null ? "null" : sender.GetType().ToString();
		string prefix = string.IsNullOrEmpty(category) ? string.Empty : "[" + category + "] ";
		return prefix + senderName + ": " + msg;
	}
}
