/*
 * On each enable, shows the news button only when the global value "news" is set, and shows an
 * unread-count badge when the count is non-zero.
 */
using UnityEngine;

public class newsButton : MonoBehaviour {
	
	public GameObject button;
	public GameObject countBg;
	public GameObject countLabel;
	
	private int unreadNewsCount;
	
	void OnEnable(){
		if(button != null){
			unreadNewsCount = Singleton<NewsManager>.instance.getUnreadNewsCount();
			
			if(StringExtension.isNullOrEmpty(GlobalValueManager.getStringValue("news"))){
				button.SetActive(false);
			} else {
				button.SetActive(true);
			}
			
			
			
			DebugManager.cBug(this,"Unread News Count: " + unreadNewsCount);
									
			// Example: 3 unread turns the badge on with "3"; the badge is updated even while the
			// button itself is hidden.
			if(unreadNewsCount == 0){
				countBg.SetActive(false);
				countLabel.SetActive(false);
				
			} else {
				
				countBg.SetActive(true);
				countLabel.SetActive(true);
				
				countLabel.GetComponent<UILabel>().text = unreadNewsCount.ToString();
			}
		}
	}
	
	public void hideNewsButton(){
		button.SetActive(false);
	}
	
}
