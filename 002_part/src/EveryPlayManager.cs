/*
 * Records gameplay video through the Everyplay plugin, driven by GameGlobals events. Recording
 * starts on game start when activated() is true. A normal game end stops it and marks a recording
 * as available for playback, while an end by the user stops it without marking one. Activation
 * needs both the build preference, backed by device support, and the user's choice, which is
 * stored in PlayerPrefs and toggled by switchUserActivation.
 */
using UnityEngine;

public class EveryPlayManager : Singleton<EveryPlayManager> {
	
	private bool activatedInBuild;
	private bool activatedByUser;
	private bool lastVidAv;
	
	void OnEnable() {
		GameGlobals.gameStartEvent += gameStart;
		GameGlobals.gameEndEvent += gameEnd;
		GameGlobals.gameEndByUserEvent += gameEndByUser;
		GameGlobals.pauseOnEvent += gamePauseOn;
		GameGlobals.pauseOffEvent += gamePauseOff;
	}
	
	void OnDisable() {
		GameGlobals.gameStartEvent -= gameStart;
		GameGlobals.gameEndEvent -= gameEnd;
		GameGlobals.gameEndByUserEvent -= gameEndByUser;
		GameGlobals.pauseOnEvent -= gamePauseOn;
		GameGlobals.pauseOffEvent -= gamePauseOff;
	}
	
	void Awake () {
		Init();
	}
	
	public override void Init (){
		if(initialized) { return; }
		
		DontDestroyOnLoad(this);
		
		activatedInBuild = Singleton<Preferences>.instance.isEveryPlayActivated;
		
		if(!Everyplay.SharedInstance.IsSupported()) {
			activatedInBuild = false;
		}
		
		// -1 means the user never chose. Recording then defaults to on, except when lodInfo
		// reports a render detail of 2 or lower.
		int uAct = PlayerPrefs.GetInt("everyPlayActivatedByUser",-1);
		
		if(uAct != -1){
			if(uAct == 0) {
				activatedByUser = false;
			} else {
				activatedByUser = true;
			}
		} else {
			activatedByUser = true;
			
			if(lodInfo.getRenderDetail() <= 2) { activatedByUser = false; }
		}
		
		DebugManager.cBug(this,"Awake materAct: '"+activatedInBuild+"' userAct: '"+activatedByUser+"'");
		
		initialized = true;
		DiagnosticManager.AwakeEnd(this);
	}
	
	public bool activated() {
		if(activatedInBuild && activatedByUser) {
			return true;
		} else {
			return false;
		}
	}
	
	private void gameStart() {
		DebugManager.cBug(this,"gameStart()");
		
		if(activated()) {
			Everyplay.SharedInstance.StartRecording();
			// Cleared at start so that playBackAviable reports no video while the new recording
			// runs.
			lastVidAv = false;
		}
	}
	
	private void gameEnd () {
		DebugManager.cBug(this,"gameEnd()");
		// Checks IsRecording rather than activated(), so a recording still stops if the user
		// turned the feature off during the game.
		if(Everyplay.SharedInstance.IsRecording()) {
			Everyplay.SharedInstance.StopRecording();
			lastVidAv = true;
		}
	}
	
	private void gameEndByUser() {
		DebugManager.cBug(this,"gameEndByUser()");
		
		// Also stops a paused recording. Its result is discarded, so lastVidAv stays false.
		if (Everyplay.SharedInstance.IsRecording() || Everyplay.SharedInstance.IsPaused()) {
			if (Everyplay.SharedInstance.IsRecording() || Everyplay.SharedInstance.IsPaused()) {
				Everyplay.SharedInstance.StopRecording();
				lastVidAv = false;
			}
		}
		
	}
	
	private void gamePauseOn() {
	}
	
	private void gamePauseOff() {
	}
	
	public bool playBackAviable() {
		return lastVidAv;
	}
	
	public void setScore(int score) {
		Everyplay.SharedInstance.SetMetadata("score", score);
	}
	
	public void startPlayBack() {
		Everyplay.SharedInstance.PlayLastRecording();
	}
	
	public void switchUserActivation() {
		
		if (activatedByUser) {
			activatedByUser = false;
			PlayerPrefs.SetInt("everyPlayActivatedByUser",0);
			DebugManager.cBug(this,"Everyplay turned off");
		} else {
			activatedByUser = true;
			PlayerPrefs.SetInt("everyPlayActivatedByUser",1);
			DebugManager.cBug(this,"Everyplay turned on");
		}
	}
	
	public bool isEveryPlayActivatedByUser() {
		return activatedByUser;
	}
	
	public void showService() {
		Everyplay.SharedInstance.ShowWithPath("/feed/game");
	}
}
