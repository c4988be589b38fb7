using UnityEngine;

/// <summary>
/// Posts the player's new high score through SocialNetworkingInterface. The text is the
/// "socialText" entry textKey with "[score]" replaced by the global value "score", followed by the
/// app link. Nothing is sent without Facebook; SocialNetworkingInterface drops posts without a
/// session or publish rights.
/// </summary>
public class SocialPost : Singleton<SocialPost> {
	
	public string textKey = "scorePost";
	
	public void postScore () {
		if (!Singleton<Preferences>.instance.isFacebookActivated) { return; }
		
		string content = Singleton<langManager>.instance.getText("socialText", textKey);
		content = content.Replace("[score]", GlobalValueManager.getStringValue("score"));
		content += "\n\n" + Singleton<Preferences>.instance.appRedirectLink;
		
		Singleton<SocialNetworkingInterface>.instance.post(content, postFinished);
	}
	
	private void postFinished (string error, object result) {
		if (error.notNullOrEmpty()) {
			DebugManager.cBug(this, "errors", "postScore: " + error);
		} else {
			DebugManager.cBug(this, "postScore: posted");
		}
	}
}
