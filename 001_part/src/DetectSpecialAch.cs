/*
 * Ties the shop to the "upgradeMax" achievement. Buying clickAndClean up to UPGRADE_MAX counts
 * towards it. When achievements are requested, a clickAndClean status already at or past
 * UPGRADE_MAX completes it.
 */
using UnityEngine;

public class DetectSpecialAch : Singleton<DetectSpecialAch>
{
	void OnEnable()
	{
		ShopManager.itemBoughtEvent += itemBough;
		AchievementManager.achievementsRequestedEvent += achievementsRequested;
	}
	
	void OnDisable()
	{
		ShopManager.itemBoughtEvent  -= itemBough;			        
        AchievementManager.achievementsRequestedEvent -= achievementsRequested;
	}
	
	
	void itemBough(itemData iData, int currentItem, int itemStatus)
	{
		if(iData.name == "clickAndClean")
		{
			// Only the purchase that reaches UPGRADE_MAX counts; lower upgrade levels add nothing.
			if(itemStatus == (int)ShopManager.itemStatus.UPGRADE_MAX)
			Singleton<AchievementManager>.instance.addCount("upgradeMax");
		}
	}
	
	void achievementsRequested()
	{
		if(Singleton<AchievementManager>.instance.isAchievementActive("upgradeMax"))
		{
			// Reads the stored shop status, so an item maxed out earlier still completes the
			// achievement while it is active.
			if(Singleton<ShopManager>.instance.getShopItemStatus("clickAndClean") >= (int)ShopManager.itemStatus.UPGRADE_MAX)
			Singleton<AchievementManager>.instance.completeAchievement("upgradeMax");
		}
		
		
	}
	
}
