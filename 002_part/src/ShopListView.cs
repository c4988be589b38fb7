/*
 * Builds the shop list from ShopManager's entries once in Start and then hides itself. Each later
 * enable broadcasts updateView so every element refreshes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopListView : ListView {
	bool initialized;
	
	void OnEnable() {
		if(initialized) {
			gameObject.BroadcastMessage("updateView");
		}
	}
	
	void Start() {
		itemData [] iStatusGroup = ShopManager.instance.iEntry;
		List<itemData> lStatusGroup = new List<itemData>(iStatusGroup);
		
		List<object> oStatusGroup = hlpManager.list.genericListToObjectList<itemData>(lStatusGroup);

		createElements(oStatusGroup);
		gameObject.BroadcastMessage("updateView");
		
		initialized = true;
		gameObject.SetActive(false);
	}
}
