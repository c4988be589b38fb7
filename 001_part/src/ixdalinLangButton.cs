/*
 * Each time this is enabled, it waits until the frame ends, then activates the language button
 * only when two or more languages are selectable.
 */
using UnityEngine;
using System.Collections;

public class ixdalinLangButton : MonoBehaviour {

	public cButton langButton;
	
	void OnEnable() {
		StartCoroutine(delay());
	}
	
	IEnumerator delay () {
		yield return new WaitForEndOfFrame ();
		if (Singleton<langManager>.instance.getSelectableLanguagesCount() < 2) {
			langButton.Deactivate();
		} else {
			langButton.Activate();
		}
	}
}
