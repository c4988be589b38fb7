/*
 * Turns dragging of a panel on or off by enabling or disabling a UIDragPanelContents; if none is
 * assigned, Start takes the one on this object.
 */
using UnityEngine;

public class ScrollControl : MonoBehaviour {

	public UIDragPanelContents drager;
	
	void Start () {
		if(drager==null){
			drager = gameObject.GetComponent<UIDragPanelContents>();	
		}
	}
	
	public void deactivateScroller(){
		DebugManager.cBug(this, "deactivateScroller");
		drager.enabled = false;	
	}
	
	public void activateScroller(){
		DebugManager.cBug(this, "activateScroller");
		drager.enabled = true;	
	}
}
