/*
 * Broadcasts disableBtn to this object and its children; a zero duration uses 0.325 seconds, other
 * values last for that one call.
 */
using UnityEngine;

public class forwardDisable : MonoBehaviour {
	
	public float duration;
	
	void Start () {
		duration = 0.325f;
	}
	
	public void disableAll (float duration) {
		if(duration != 0f){
			this.duration = duration;
		}
		this.gameObject.BroadcastMessage("disableBtn", this.duration, SendMessageOptions.DontRequireReceiver);
		this.duration = 0.325f;
	}
	
}
