/*
 * Defines a shop item with its tiers and a component holding a list of items; getItems restores
 * saved progress into them from the sval table. Keys per item: its name plus St for upgradable
 * tiers bought, plus StSub for sub status, and the bare name for a consumable count.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class itemData
{
	public enum BuyMode
	{
		UPGRADABLE,
		CONSUMABLE
	}

	/// <summary>
	/// One tier; resourceCosts is its price and tex the picture passed to the description dialog.
	/// </summary>
	[Serializable]
	public class UpgradeStatus
	{
		public Texture2D tex;

		public Texture2D alpha;

		public ResourceManager.ResourceCost[] resourceCosts;

		public string itemHeadline;

		public string itemDescription;
	}

	public string name;

	public int[] cost;

	public int[] coins;

	public string itemHeadline;

	public string itemDescription;

	public int subStatusCount;

	[HideInInspector]
	public int subStatus;

	public int maxStatusCount;

	/// <summary>
	/// Tiers bought for upgradables, purchase count for consumables.
	/// </summary>
	[HideInInspector]
	public SaveInt status = new SaveInt();

	[HideInInspector]
	public bool complete;

	public BuyMode itemBuyMode;

	public UpgradeStatus[] upgradeStatus;

	public GameObject prefabObject;

	public Texture2D itemBG;
}
public class itemEntry : MonoBehaviour
{
	public itemData[] enterItems;

	/// <summary>
	/// With no save table, items keep their inspector defaults; the costs are copied either way.
	/// </summary>
	public void getItems()
	{
		Hashtable savegameHashtableDefault = gCodec.load("sval");
		if (savegameHashtableDefault == null)
		{
			savegameHashtableDefault = new Hashtable();
		}
		itemData[] array = enterItems;
		foreach (itemData itemData in array)
		{
			itemData.UpgradeStatus[] upgradeStatus = itemData.upgradeStatus;
			foreach (itemData.UpgradeStatus upgradeStatus2 in upgradeStatus)
			{
				ResourceManager.ResourceCost[] resourceCosts = upgradeStatus2.resourceCosts;
				foreach (ResourceManager.ResourceCost resourceCost in resourceCosts)
				{
					// Copies each cost into eCost, which tryUpgrade compares with cost.
					resourceCost.eCost.eValue = resourceCost.cost;
				}
			}
			if (itemData.itemBuyMode == itemData.BuyMode.UPGRADABLE)
			{
				if (itemData.subStatusCount > 0 && savegameHashtableDefault.Contains(itemData.name + "StSub"))
				{
					itemData.subStatus = (int)savegameHashtableDefault[itemData.name + "StSub"];
				}
				if (savegameHashtableDefault.Contains(itemData.name + "St"))
				{
					itemData.status.eValue = (int)savegameHashtableDefault[itemData.name + "St"];
					// Complete when the saved status equals the tier count: 3 tiers saved as 3 is
					// complete, 2 is not. Items without a saved key keep their current complete
					// value.
					if (itemData.status.eValue == itemData.upgradeStatus.Length)
					{
						itemData.complete = true;
					}
					else
					{
						itemData.complete = false;
					}
				}
			}
			if (itemData.itemBuyMode == itemData.BuyMode.CONSUMABLE && savegameHashtableDefault.Contains(itemData.name))
			{
				itemData.status.eValue = (int)savegameHashtableDefault[itemData.name];
			}
		}
	}
}
