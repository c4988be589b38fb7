/*
 * Shows one shop item's headline, texture, cost and status from the itemData passed to
 * setHostObject. That call must come before Start runs updateView.
 */
using UnityEngine;
using static CustomDataType;

public class ShopListViewElement : MonoBehaviour {
	public GameObject upgradeButton;
	public UILabel costLabel;
	public UILabel headline;
	public UILabel description;
	public UILabel statusIndicator;
	public UITexture texture;
	
	public int resourceIndex;
	
	object hostObject;
	
	public void setHostObject(object obj) {
		hostObject = obj;
	}
	
	void Start() {
		updateView();
	}
	
	public void updateView() {
		itemData hostObj = hostObject as itemData;
		int index = 0;
		
		// Upgradable items show the stage at status.eValue, clamped to the last stage (4 stages,
		// eValue 5 gives 3). Consumables always use stage 0.
		if(hostObj.itemBuyMode == itemData.BuyMode.UPGRADABLE) {
			index = Mathf.Clamp(hostObj.status.eValue, 0, hostObj.upgradeStatus.Length-1);
		}
		
		if(hostObj.itemBuyMode == itemData.BuyMode.CONSUMABLE) {
			index = 0;
		}
		
		// A stage headline replaces the item headline when it is set.
		if(hostObj.upgradeStatus[index].itemHeadline.notNullOrEmpty())
			headline.text = langManager.instance.getText("shop", hostObj.upgradeStatus[index].itemHeadline);
		else
			headline.text = langManager.instance.getText("shop", hostObj.itemHeadline);
		
		texture.material.mainTexture = hostObj.upgradeStatus[index].tex;
		
		if(hostObj.itemBuyMode == itemData.BuyMode.UPGRADABLE) {
			if(!hostObj.complete) {
				costLabel.text = hlpManager.nummeric.delimiter(hostObj.upgradeStatus[hostObj.status.eValue].resourceCosts[resourceIndex].cost.ToString());
			}
			else {
				costLabel.text = " ";
				upgradeButton.getButton().Deactivate();
			}
			
			gameObject.BroadcastMessage("createIndicator", hostObj.status.eValue , SendMessageOptions.DontRequireReceiver);
		}
		
		if(hostObj.itemBuyMode == itemData.BuyMode.CONSUMABLE) {
			costLabel.text = hlpManager.nummeric.delimiter(hostObj.upgradeStatus[0].resourceCosts[resourceIndex].cost.ToString());
			// A consumable stops being sold at maxStatusCount. The label shows owned against
			// maximum, such as "2 / 5".
			if(hostObj.status.eValue >= hostObj.maxStatusCount) {
				costLabel.text = " ";
				upgradeButton.getButton().Deactivate();
			}
			
			statusIndicator.text = hostObj.status.eValue + " / " + hostObj.maxStatusCount;
		}
	}
}
