/*
 * Dispatches a message when a collider enters this trigger and passes the tag filter, then
 * optionally disables or destroys itself, its collider or the entering collider.
 */
using UnityEngine;

public class TriggerManager : MessageDispatcher
{
	public string triggerOnlyByTag;
	
	public bool triggerActive = true;
	
	// what to send - collider or void
	public bool sendSelf;
	public bool sendCollider;
	public bool disableTriggerOnEnter;
	public bool destroyGameObjectOnEnter;
	public bool disableColliderOnEnter;
	public bool destroyColliderOnEnter;
	public bool destroyOtherColliderOnEnter;
	public bool disableOtherColliderOnEnter;
	
	
	void OnTriggerEnter(Collider colObject)
	{
		if (triggerActive) {
			// Fires if the entering object's tag matches, the filter is "all", or this object's
			// own tag matches the filter.
			if (colObject.tag == triggerOnlyByTag || triggerOnlyByTag == "all" || gameObject.tag == triggerOnlyByTag) { triggerNow(colObject); }			
		}
	}
	
	void triggerNow(Collider colObject)
	{
		if (sendCollider) {
			dispatchMessage(colObject);
		} else {
			dispatchMessage();
		}
		
		// Unity defers Destroy to the end of the frame, so the later steps still act on these
		// objects.
		if (destroyColliderOnEnter) { Destroy(collider); }
		if (destroyGameObjectOnEnter) { Destroy(gameObject); }
		if (disableColliderOnEnter) { collider.enabled = false; }
		if (disableTriggerOnEnter) { triggerActive = false; }
		if (destroyOtherColliderOnEnter) { Destroy(colObject); }
		if (disableOtherColliderOnEnter) { colObject.enabled = false; }
	}
}
