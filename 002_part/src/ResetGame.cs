/*
 * Asks the player through a dialog box. On confirmation it deletes the listed PlayerPrefs keys,
 * clears all timers and the download manager's stored data, logs an analytics event and reloads
 * the level.
 */
using UnityEngine;

public class ResetGame : Singleton<ResetGame>{


	public string[] resetTables;

	public void askForReset(){
		Singleton<dBoxManager>.instance.createDialogBox("askBox", gameObject, "resetGameNow", "askForReset");
	}
	
	public void resetGameNow(forwardFuncDef param){
		// Only 1 counts as confirmation; any other value leaves the game as it is.
		if (param.paramInt[0] == 1){
			executeReset();
		}
	}
	
	public void executeReset(){
		Debug.Log("executeReset");
		foreach(string keyName in resetTables){
			if (PlayerPrefs.HasKey(keyName)){
				PlayerPrefs.DeleteKey(keyName);
			}
		}
		
		TimerManager.clearAllTimers();
		
		Singleton<DownloadManager>.instance.clearAllPlayerPrefsData();
			
		Singleton<cFlurryManager>.instance.logEvent("Options_GameReseted");
		
		// The reload comes last, so the new scene reads the state that was just cleared.
		Singleton<cGlobals>.instance.reloadLevel();
		
	}
	
}
