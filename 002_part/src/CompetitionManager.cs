using UnityEngine;
using System;

/// <summary>
/// Watches the competition download of DownloadManager (named by globalValname): a competition is
/// available while the feature is on and the downloaded value is set and not "0".
/// competitionNewDataReceivedEvent is raised whenever that download is ready.
/// </summary>
public class CompetitionManager : Singleton<CompetitionManager> {
	
	public static Action competitionNewDataReceivedEvent;
	
	public string globalValname = "competition";
	
	void OnEnable () {
		DownloadManager.downLoadReadyEvent += downloadReady;
	}
	
	void OnDisable () {
		DownloadManager.downLoadReadyEvent -= downloadReady;
	}
	
	private void downloadReady (string name) {
		if (name != globalValname) { return; }
		
		DebugManager.cBug(this, "new data: " + GlobalValueManager.getStringValue(globalValname));
		if (competitionNewDataReceivedEvent != null) {
			competitionNewDataReceivedEvent();
		}
	}
	
	public bool isCompetitionAvailable () {
		if (!Singleton<Preferences>.instance.isCompetitionActivated) { return false; }
		
		string data = GlobalValueManager.getStringValue(globalValname);
		return data.notNullOrEmpty() && data.Trim() != "0";
	}
	
	/// <summary>
	/// Drops the cached download and its value, so the next check fetches it anew.
	/// </summary>
	public void clearCachedData () {
		string[] keys = { globalValname, globalValname + "_updateTime", globalValname + "_new" };
		foreach (string key in keys) {
			if (PlayerPrefs.HasKey(key)) {
				PlayerPrefs.DeleteKey(key);
			}
		}
		GlobalValueManager.addStringValue(globalValname, string.Empty);
	}
}
