/*
 * Sends a named message to a target on press, release or click, passing this button's GameObject
 * as the argument. The target comes from ObjectManager when targetFromObjectManager is set, and
 * otherwise falls back to this object. messageType chooses SendMessage, SendMessageUpwards or
 * BroadcastMessage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cSimpleButton : MonoBehaviour {
	
	public GameObject target;
	public string targetFromObjectManager;
	public string actionOnSelect;
	public  string actionOnPress;
	public string actionOnRelease;
	public CustomDataType.SendMessageType messageType;
	
	void Start () {
		if(targetFromObjectManager.notNullOrEmpty()){
			target = ObjectManager.getGameObject(targetFromObjectManager);
		}
		// Also covers an ObjectManager lookup that returned null.
		if(target == null){
			target = gameObject;
		}
	}
	
	
	/// <summary>
	/// Both press and release send a message, so one tap can trigger actionOnPress, actionOnRelease
	/// and actionOnSelect.
	/// </summary>
	IEnumerator OnPress(bool isDown){
		if (isDown){
			action(actionOnPress);
		} else {
			action(actionOnRelease);
		}
		yield break;
  	}
	
	IEnumerator OnSelect(bool clicked){
		if(clicked){
			action(actionOnSelect);
		}
		yield break;
	}
	
	private void action(string actionMessage){
		// An empty action name sends nothing.
		if(actionMessage.notNullOrEmpty()){
			if(messageType == CustomDataType.SendMessageType.SendMessage){
				target.SendMessage(actionMessage, gameObject, SendMessageOptions.DontRequireReceiver);
			}
			if(messageType == CustomDataType.SendMessageType.SendMessageUpwards){
				target.SendMessageUpwards(actionMessage, gameObject, SendMessageOptions.DontRequireReceiver);
			}
			if(messageType == CustomDataType.SendMessageType.BroadcastMessage){
				target.BroadcastMessage(actionMessage, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
