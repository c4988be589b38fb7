/*
 * On every enable, logs the object's name and has langManager set label texts.
 */
using UnityEngine;

public class SetButtonTextOnEnable : MonoBehaviour {
	
	void OnEnable(){
		DebugManager.cBug(this,"SetButtonTextOnEnable from: '" + gameObject.name + "'");
		Singleton<langManager>.instance.setLabelText();
	}
}
