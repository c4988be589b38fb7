/*
 * Shows an update hint dialog when the version number published by the server is higher than the
 * running app version. The server version is read from a global string value at init and again
 * whenever competition data arrives, and an empty value counts as 0, so no hint appears. The done
 * flag limits the automatic prompt and askForUpdate to one showing per session. The two
 * askForUpdateBefore methods show the hint every time an update is needed, and otherwise go on
 * with the requested GUI or participation.
 */
using UnityEngine;

public class AskForUpdateManager : Singleton<AskForUpdateManager> {
	
	public string appName;
	public string valueKeyForServerVersion;
	private bool done = false;
	
	private SaveInt serverVersion = new SaveInt();

	void Awake () {
		Init();
	}
	
	public override void Init() {
		if(initialized) { return; }
		
		done = false;
		getServerVersion();
		
		initialized = true;
	}
	
	void OnEnable() {
		CompetitionManager.competitionNewDataReceivedEvent += competitionNewDataReceived;
	}
	
	void OnDisable () {
		CompetitionManager.competitionNewDataReceivedEvent -= competitionNewDataReceived;
	}
	
	private void getServerVersion() {
		
		if(GlobalValueManager.getStringValue(valueKeyForServerVersion).notNullOrEmpty()) {
			serverVersion.eValue = int.Parse(GlobalValueManager.getStringValue(valueKeyForServerVersion));
		} else {
			serverVersion.eValue = 0;
		}
	}
	
	private void competitionNewDataReceived() {
		getServerVersion();
		
		// The automatic prompt appears only on the main menu or the score screen. Data that
		// arrives mid-game still refreshes the version but shows nothing and leaves done false for
		// a later call.
		if(Singleton<GameGlobals>.instance.getGameStatus() == GameGlobals.GameStatus.MAINMENU || Singleton<GameGlobals>.instance.getGameStatus() == GameGlobals.GameStatus.SCORESCREEN) {
			if(needToUpdate() && !done) {
				done = true;
				dBoxManager.instance.createDialogBox("askForUpdateBox",this.gameObject,string.Empty,"updateHint");
			}
		}
	}
	
	///Abfrage nach dem Update Hinweis
	private bool needToUpdate() {
		// Example: app version 3 with server version 4 gives true, while an equal or lower server
		// version gives false.
		if (Singleton<GameGlobals>.instance.getAppVersion() < serverVersion.eValue) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Abfrage nach dem Update-Hinweis darf nicht mehr als einmal pro Session kommen.'
	/// Mit dieser Methode kann überprüft werden, ob die Frage schon gestellt wurde
	/// </summary>
	/// <returns>
	/// Ob die Update Frage noch gestellt werden kann
	/// </returns>
	public bool askForUpdateNecessary() {
		if (needToUpdate() && !done) { return true; }
		return false;
	}
	
	public void askForUpdate() {
		if(needToUpdate() && !done) {
			done = true;
			dBoxManager.instance.createDialogBox("askForUpdateBox",this.gameObject,string.Empty,"updateHint");
		}
	}
	
	/// <summary>
	/// Unlike askForUpdate, this neither checks nor sets done, so the hint can appear each time.
	/// When the hint is shown, the GUI named by showGui is not opened.
	/// </summary>
	public void askForUpdateBeforGui(string showGui) {
		if (needToUpdate()) {
			dBoxManager.instance.createDialogBox("askForUpdateBox",this.gameObject,string.Empty,"updateHint");
		} else {
			GUIManager.instance.showGUI(showGui);
		}
	}
	
	public void askForUpdateBeforeParticipate() {
		if (needToUpdate()) {
			dBoxManager.instance.createDialogBox("askForUpdateBox",this.gameObject,string.Empty,"updateHint");
		} else {
			GameObject.FindGameObjectWithTag("jigSawGlobals").SendMessage("participateNow", SendMessageOptions.DontRequireReceiver);
		}
	}
}
