/*
 * Runs the shop: Init loads the current language's item list into iEntry and a name map, and
 * purchases flow from tryUpgrade, optionally through a confirmation dialog and checkBuyResult,
 * into upgradeItem. upgradeItem charges consumable resources, advances the item's status, writes
 * it to the sval save table, refreshes the view and raises itemBoughtEvent. currentItem and
 * upgradeStatus are shared state, and upgradeItem relies on the tier that tryUpgrade last stored.
 * Dialogs switch shop navigation off and reopen it through activateNavigation; the in-app purchase
 * callbacks restore navigation and stop serverTimeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : Singleton<ShopManager>
{
	public GameObject shopButton;

	public GameObject shopGUI;

	public GameObject upgradeButton;

	public DataSource[] dataSource;

	public GameObject[] dataSourceButtons;

	public bool askBeforBuy;

	/// <summary>
	/// Items of the current data source; currentItem indexes it.
	/// </summary>
	public itemData[] iEntry;

	private int currentItem;

	/// <summary>
	/// Tier index being bought; set by tryUpgrade, prevItem and nextItem, read and advanced by
	/// upgradeItem.
	/// </summary>
	private int upgradeStatus;

	private int cost;

	private bool scrollActive;

	/// <summary>
	/// Filled only from the first data source in Init; setDataSource changes iEntry but not this
	/// map.
	/// </summary>
	private Dictionary<string, itemData> shopItems = new Dictionary<string, itemData>();

	[Serializable]
	public class DataSource
	{
		public GameObject[] dataSourceObject;
	}

	/// <summary>
	/// Status of an upgradable item once its top tier is bought (status counts bought tiers);
	/// the items checked against it, like clickAndClean, have three tiers.
	/// </summary>
	public enum itemStatus
	{
		UPGRADE_MAX = 3
	}

	/// <summary>
	/// Receives the item, its index in iEntry and upgradeStatus.
	/// </summary>
	public static event Action<itemData, int, int> itemBoughtEvent;

	public void OnEnable()
	{
	}

	public void OnDisable()
	{
	}

	private void Awake()
	{
		Init();
	}

	/// <summary>
	/// Runs once until resetObject clears initialized. getItems restores saved progress before the
	/// items are copied, and the shop button blinks when checkForNewItems finds an affordable next
	/// tier.
	/// </summary>
	public override void Init()
	{
		if (initialized)
		{
			return;
		}
		DiagnosticManager.AwakeBegin(this);
		scrollActive = true;
		int langID = langManager.getLangID();
		itemEntry itemSource = dataSource[langID].dataSourceObject[0].GetComponent<itemEntry>();
		itemSource.getItems();
		iEntry = itemSource.enterItems;
		foreach (itemData item in iEntry)
		{
			shopItems.AddOrUpdate(item.name, item);
		}
		if (shopGUI == null)
		{
			shopGUI = ObjectManager.getGameObject("shopGUI");
		}
		currentItem = 0;
		if (checkForNewItems() && shopButton)
		{
			shopButton.getButton().addBlink();
		}
		setText();
		initialized = true;
		DiagnosticManager.AwakeEnd(this);
	}

	public void resetObject()
	{
		initialized = false;
		Init();
	}

	public itemData getShopItem(string itemName)
	{
		if (shopItems.ContainsKey(itemName))
		{
			return shopItems[itemName];
		}
		return null;
	}

	/// <summary>
	/// Returns -1 for an unknown name.
	/// </summary>
	public int getShopItemStatus(string itemName)
	{
		if (shopItems.ContainsKey(itemName))
		{
			return shopItems[itemName].status.eValue;
		}
		return -1;
	}

	/// <summary>
	/// Lowers the saved count stored under the item's name by one, never below 0, and writes it
	/// back; saved 2 gives 1, 0 stays 0. Nothing happens without a save table.
	/// </summary>
	public void subShopItemStatus(string itemName)
	{
		if (!shopItems.ContainsKey(itemName))
		{
			return;
		}
		itemData item = shopItems[itemName];
		Hashtable savedValues = gCodec.load("sval");
		if (savedValues != null)
		{
			int count = 0;
			if (savedValues.Contains(item.name))
			{
				count = (int)savedValues[item.name];
			}
			if (count > 0)
			{
				count--;
			}
			item.status.eValue = count;
			gCodec.createNewTable();
			gCodec.addValue(item.name, count);
			gCodec.save("sval");
		}
	}

	public void setDataSource(forwardFuncDef data)
	{
		setDataSource(data.paramInt[0]);
	}

	/// <summary>
	/// Switches iEntry to another source of the current language, starts at its first item and
	/// ticks that source's checkbox.
	/// </summary>
	public void setDataSource(int index)
	{
		iEntry = dataSource[langManager.getLangID()].dataSourceObject[index].GetComponent<itemEntry>().enterItems;
		currentItem = 0;
		UICheckbox checkbox = dataSourceButtons[index].GetComponent<UICheckbox>();
		checkbox.isChecked = true;
		updateView();
	}

	public void setText()
	{
	}

	/// <summary>
	/// Consumables show tier 0, upgradables their status, clamped to the last tier: with 3 tiers a
	/// finished item at status 3 shows tier 2. The tier's description wins over the item's when
	/// set.
	/// </summary>
	public void showItemDescription(object obj)
	{
		itemData item = obj as itemData;
		currentItem = getIndexByName(item.name);
		int tier = 0;
		if (item.itemBuyMode == itemData.BuyMode.CONSUMABLE)
		{
			tier = 0;
		}
		if (item.itemBuyMode == itemData.BuyMode.UPGRADABLE)
		{
			tier = item.status.eValue;
		}
		tier = Mathf.Clamp(tier, 0, item.upgradeStatus.Length - 1);
		string text;
		if (item.upgradeStatus[tier].itemDescription.notNullOrEmpty())
		{
			text = item.upgradeStatus[tier].itemDescription;
		}
		else
		{
			text = item.itemDescription;
		}
		Singleton<dBoxManager>.instance.overrideDefaultTextCategory("shop");
		Singleton<dBoxManager>.instance.createDialogBox("shopBox", gameObject, "activateNavigation", text, string.Empty, item.upgradeStatus[tier].tex);
		deActivateNavigation();
	}

	public void tryUpgrade(object obj)
	{
		itemData item = obj as itemData;
		currentItem = getIndexByName(item.name);
		Debug.Log("currentItem: " + currentItem);
		tryUpgrade();
	}

	/// <summary>
	/// Stops if the item is complete or a consumable has reached maxStatusCount. Every cost of the
	/// tier is checked, but only a coin shortfall opens a dialog and stops; other shortfalls still
	/// go on to buy.
	/// </summary>
	public void tryUpgrade()
	{
		if (iEntry[currentItem].complete)
		{
			return;
		}
		if (iEntry[currentItem].itemBuyMode == itemData.BuyMode.CONSUMABLE && iEntry[currentItem].status.eValue >= iEntry[currentItem].maxStatusCount)
		{
			return;
		}
		upgradeStatus = Mathf.Min(iEntry[currentItem].status.eValue, iEntry[currentItem].upgradeStatus.Length - 1);
		ResourceManager.ResourceCost[] resourceCosts = iEntry[currentItem].upgradeStatus[upgradeStatus].resourceCosts;
		foreach (ResourceManager.ResourceCost resourceCost in resourceCosts)
		{
			// When a cost no longer equals the eCost copy made in getItems, the resources are
			// deleted and saved.
			if (resourceCost.cost != resourceCost.eCost.eValue)
			{
				Singleton<ResourceManager>.instance.deleteResources();
				Singleton<ResourceManager>.instance.saveResources();
			}
			if (Singleton<ResourceManager>.instance.getResourceValue(resourceCost.resourceId) < resourceCost.cost)
			{
				dBoxData.textReplacer = new Hashtable();
				dBoxData.textReplacer.Clear();
				ResourceManager.Resource resource = Singleton<ResourceManager>.instance.getResource(resourceCost.resourceId);
				dBoxData.textReplacer.Add("[" + resource.resourceTextParser + "]", resourceCost.cost);
				if (resourceCost.resourceId == "coin")
				{
					deActivateNavigation();
					Singleton<dBoxManager>.instance.createDialogBox("hintBox", base.gameObject, "activateNavigation", "noCoins", string.Empty, "dBoxTex/coins");
					return;
				}
			}
		}
		// With askBeforBuy the dialog's answer arrives in checkBuyResult; navigation stays off
		// until then.
		if (askBeforBuy)
		{
			deActivateNavigation();
			Singleton<dBoxManager>.instance.createDialogBox("askBox", base.gameObject, "checkBuyResult", "askBeforBuy");
		}
		else
		{
			upgradeItem();
		}
	}

	private void checkBuyResult(forwardFuncDef boxResult)
	{
		activateNavigation();
		// 1 confirms; any other answer only restores navigation.
		if (boxResult.paramInt[0] == 1)
		{
			upgradeItem();
		}
	}

	/// <summary>
	/// Charges only resources marked consumeAble. For upgradables, upgradeStatus rises by one and
	/// the item completes when its status was the last tier: 3 tiers and status 2 give 3 and
	/// complete, saved under the name plus St, which getItems reads back as complete. Consumables
	/// add one to the count saved under their name.
	/// </summary>
	private void upgradeItem()
	{
		Hashtable table = gCodec.load("sval");
		int num = iEntry[currentItem].upgradeStatus.Length;
		if (upgradeStatus >= num)
		{
			return;
		}
		ResourceManager.ResourceCost[] resourceCosts = iEntry[currentItem].upgradeStatus[upgradeStatus].resourceCosts;
		foreach (ResourceManager.ResourceCost resourceCost in resourceCosts)
		{
			if (Singleton<ResourceManager>.instance.getResource(resourceCost.resourceId).consumeAble)
			{
				Singleton<ResourceManager>.instance.subResourceValue(resourceCost.resourceId, resourceCost.cost);
			}
		}
		Singleton<ResourceManager>.instance.saveResources();
		GlobalSoundManager.instance.playSound("buySound");
		if (iEntry[currentItem].itemBuyMode == itemData.BuyMode.UPGRADABLE)
		{
			if (iEntry[currentItem].status.eValue < num - 1)
			{
				upgradeStatus++;
			}
			else
			{
				upgradeStatus++;
				iEntry[currentItem].complete = true;
			}
			iEntry[currentItem].status.eValue = upgradeStatus;
			gCodec.createNewTable();
			gCodec.addValue(iEntry[currentItem].name + "St", upgradeStatus);
			gCodec.save("sval");
		}
		else if (iEntry[currentItem].itemBuyMode == itemData.BuyMode.CONSUMABLE)
		{
			int num2 = 0;
			if (table != null && table.Contains(iEntry[currentItem].name))
			{
				num2 = (int)table[iEntry[currentItem].name];
			}
			num2++;
			iEntry[currentItem].status.eValue = num2;
			gCodec.createNewTable();
			gCodec.addValue(iEntry[currentItem].name, num2);
			gCodec.save("sval");
		}
		Singleton<cFlurryManager>.instance.logEvent("ShopItemUpgrade_" + iEntry[currentItem].name);
		updateView();
		if (ShopManager.itemBoughtEvent != null)
		{
			ShopManager.itemBoughtEvent(iEntry[currentItem], currentItem, upgradeStatus);
		}
	}

	/// <summary>
	/// A tier counts as affordable only when each of its costs is.
	/// </summary>
	private bool checkForNewItems()
	{
		// Returns true at the first incomplete upgradable item whose current tier meets every
		// cost; a tier with no costs is not counted.
		for (int i = 0; i < iEntry.Length; i++)
		{
			itemData item = iEntry[i];
			if (item.itemBuyMode != itemData.BuyMode.UPGRADABLE || item.complete)
			{
				continue;
			}
			ResourceManager.ResourceCost[] resourceCosts = item.upgradeStatus[item.status.eValue].resourceCosts;
			bool affordable = false;
			foreach (ResourceManager.ResourceCost resourceCost in resourceCosts)
			{
				int resourceValue = Singleton<ResourceManager>.instance.getResourceValue(resourceCost.resourceId);
				if (resourceValue >= resourceCost.cost)
				{
					affordable = true;
				}
				else
				{
					affordable = false;
					break;
				}
			}
			if (affordable)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Wraps to the last item; the cost array needs an entry for each tier index used here.
	/// </summary>
	public void prevItem()
	{
		if (scrollActive)
		{
			currentItem--;
			if (currentItem < 0)
			{
				currentItem = iEntry.Length - 1;
			}
			if (iEntry[currentItem].upgradeStatus.Length > 0)
			{
				upgradeStatus = Mathf.Min(iEntry[currentItem].status.eValue, iEntry[currentItem].upgradeStatus.Length - 1);
				cost = iEntry[currentItem].cost[upgradeStatus];
			}
			shopGUI.SendMessage("scrollUp");
			shopGUI.SendMessage("setActiveDot", currentItem);
		}
	}

	public void nextItem()
	{
		if (scrollActive)
		{
			currentItem++;
			if (currentItem >= iEntry.Length)
			{
				currentItem = 0;
			}
			if (iEntry[currentItem].upgradeStatus.Length > 0)
			{
				upgradeStatus = Mathf.Min(iEntry[currentItem].status.eValue, iEntry[currentItem].upgradeStatus.Length - 1);
				cost = iEntry[currentItem].cost[upgradeStatus];
			}
			shopGUI.SendMessage("scrollDown");
			shopGUI.SendMessage("setActiveDot", currentItem);
		}
	}

	/// <summary>
	/// Logs an error and falls back to index 0 when no item has the name.
	/// </summary>
	private int getIndexByName(string name)
	{
		int index = 0;
		foreach (itemData item in iEntry)
		{
			if (item.name == name)
			{
				return index;
			}
			index++;
		}
		Debug.LogError("No item index for name '" + name + "' found!");
		return 0;
	}

	private void updateView()
	{
		shopGUI.BroadcastMessage("updateView");
	}

	/// <summary>
	/// Same broadcast as updateView after a 0.01 second wait.
	/// </summary>
	private IEnumerator updateViewDelayed()
	{
		yield return new WaitForSeconds(0.01f);
		shopGUI.BroadcastMessage("updateView");
	}

	private void showAndUpdateShopGUI()
	{
		shopGUI.SetActive(true);
		shopGUI.BroadcastMessage("MasterActivate", SendMessageOptions.RequireReceiver);
		shopGUI.BroadcastMessage("ActivateSlider", SendMessageOptions.RequireReceiver);
		updateView();
	}

	private void activateNavigation()
	{
		shopGUI.BroadcastMessage("MasterActivate", SendMessageOptions.RequireReceiver);
		shopGUI.BroadcastMessage("ActivateSlider", SendMessageOptions.RequireReceiver);
	}

	private void deActivateNavigation()
	{
		shopGUI.BroadcastMessage("MasterDeactivate", SendMessageOptions.RequireReceiver);
		shopGUI.BroadcastMessage("DeactivateSlider", SendMessageOptions.RequireReceiver);
	}

	private void showGUI()
	{
		shopGUI.SetActive(true);
	}

	private void hideGUI()
	{
		shopGUI.SetActive(false);
	}

	/// <summary>
	/// Writes iap = 1 only when a save table exists and lacks the key; isIapDone checks for exactly
	/// that value.
	/// </summary>
	private void saveIapEntry()
	{
		Hashtable hashtable = gCodec.load("sval");
		if (hashtable != null && !hashtable.Contains("iap"))
		{
			gCodec.createNewTable();
			gCodec.addValue("iap", 1);
			gCodec.save("sval");
		}
	}

	public bool isIapDone()
	{
		Hashtable hashtable = gCodec.load("sval");
		if (hashtable != null && hashtable.Contains("iap") && (int)hashtable["iap"] == 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows a notification after 15 seconds and reports failure after 30; the purchase callbacks
	/// stop it by name, which affects only a coroutine started by its string name.
	/// </summary>
	private IEnumerator serverTimeout()
	{
		yield return new WaitForSeconds(15f);
		NotificationManager.showNotification("inetIcon", "oneMoment", 3.5f);
		yield return new WaitForSeconds(15f);
		purchaseFailed("Server Timeout!");
	}

	public void buyInAppProduct(string productId)
	{
		cGlobals.showActivityView();
	}

	public void purchaseSucceeded(string productId)
	{
		saveIapEntry();
		StopCoroutine("serverTimeout");
	}

	public void purchaseCancelled()
	{
		Debug.Log("purchaseCancelled");
		shopGUI.BroadcastMessage("MasterActivate");
		shopGUI.BroadcastMessage("ActivateSlider");
		cGlobals.hideActivityView();
		StopCoroutine("serverTimeout");
	}

	/// <summary>
	/// Unlike purchaseCancelled, also hides the shop GUI.
	/// </summary>
	public void purchaseFailed(string error)
	{
		Debug.Log("purchaseFailed");
		shopGUI.BroadcastMessage("MasterActivate");
		shopGUI.BroadcastMessage("ActivateSlider");
		hideGUI();
		cGlobals.hideActivityView();
		StopCoroutine("serverTimeout");
	}
}
