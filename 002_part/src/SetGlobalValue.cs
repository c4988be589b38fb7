/*
 * Fills a UILabel with addPrefix, the GlobalValueManager string for stringId, and addSufix. With
 * addLangId set, the key becomes stringId, "_" and the language id. The label refreshes on Start
 * and on every OnEnable.
 */
using UnityEngine;

public class SetGlobalValue : MonoBehaviour {

	public UILabel targetLabel;
	public string stringId;
	public string addPrefix;
	public string addSufix;
	

	public bool addLangId;
	
	void Awake(){
		if (targetLabel == null){
			targetLabel = GetComponent<UILabel>();	
		}
	}
	
	void Start(){
		setLabel();
	}
	
	void OnEnable(){
		setLabel();	
	}
	
	
	
	public void setLabel(){
		string strId = stringId;
		if (addLangId)
		{
			strId = stringId + "_" + langManager.getLangID().ToString();
		}
		
		DebugManager.cBug(this, "SetGlobalValue: "+strId);
		string str = GlobalValueManager.getStringValue(strId);
		// A missing key gives an empty middle, so the label shows only the prefix and suffix.
		targetLabel.text = addPrefix + str + addSufix;
	}
	
}
