/*
 * Dispatches its message once at start, only when the language is German.
 */
using UnityEngine;

public class isGerman : MessageDispatcher {
	
	void Start () {
		if(langManager.getLangID() == (int)langManager.LANGUAGE.DE){
			dispatchMessage();
		}
		
	}
	
}
