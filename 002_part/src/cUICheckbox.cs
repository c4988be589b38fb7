/*
 * A checkbox that, in Start, replaces its eventReceiver with the object found by receiverByTag
 * when that tag is set.
 */
using UnityEngine;

public class cUICheckbox : UICheckbox {

	public string receiverByTag;
	
	// Use this for initialization
	public override void Awake () {
		base.Awake();
	}
	
	public override void Start () {
		base.Start();
		if(receiverByTag.notNullOrEmpty()){
			// If no object carries the tag, eventReceiver becomes null.
			eventReceiver = GameObject.FindGameObjectWithTag(receiverByTag);	
		}
	}
}
