/*
 * Opens the Android SMS or email composer through EtceteraAndroid with a localized share text
 * followed by the app redirect link. The text key is textKey, then "_", then a random integer
 * taken from randomRange. Prompt results are only logged.
 */
using UnityEngine;

public class FriendsShareManager : Singleton<FriendsShareManager> {

	public string textKey;
	public Vector2 randomRange;
	
	void Awake() {
		Init();
	}
	
	public override void Init() {
		if(initialized) { return; }
		DiagnosticManager.AwakeBegin(this);
		initialized = true;
		DiagnosticManager.AwakeEnd(this);
	}
	

	void OnEnable() {
		EtceteraAndroidManager.promptFinishedWithTextEvent += promptFinishedWithText;
		EtceteraAndroidManager.promptCancelledEvent += promptCancelled;
	}
	
	void OnDisable() {
	
		EtceteraAndroidManager.promptFinishedWithTextEvent -= promptFinishedWithText;
		EtceteraAndroidManager.promptCancelledEvent -= promptCancelled;
	}
	
	public void setTextKey(string key) {
		textKey = key;
	}
	
	private void promptFinishedWithText(string txt) {
		Debug.Log("promptFinishedWithText: " + txt);
	}
	
	private void promptCancelled() {
		Debug.Log("promptCancelled");
	}
	
	public void sendSmsForReward() {
		if(EtceteraAndroid.isSMSComposerAvailable()) {
			// Integer Random.Range excludes its maximum, so randomRange (1,4) picks textKey_1 to
			// textKey_3. Nothing opens when no SMS composer is available.
			EtceteraAndroid.showSMSComposer(langManager.instance.getText("socialText",textKey + "_" + Random.Range((int)randomRange.x, (int)randomRange.y)) + "\n\n" + Preferences.instance.appRedirectLink);
		}
	}
	
	public void smsComposerFinished (string result) {
		
	}
	
	public void sendMailForReward() {
		// Unlike the SMS path, this opens the composer without first checking that one is
		// available.
		EtceteraAndroid.showEmailComposer(string.Empty,"Dust Fighter",langManager.instance.getText("socialText",textKey + "_" + Random.Range((int)randomRange.x, (int)randomRange.y)) + "\n\n" + Preferences.instance.appRedirectLink, false);
	}
	
	public void mailComposerFinished (string result) {
		
	}
}
