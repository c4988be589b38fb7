/*
 * Runs the shop screen through taps. Each test puts coins and upgrade levels into the "sval" save,
 * opens the shop, taps a numbered buy button and answers the ask box, then checks the coins, the
 * item status, the save and the button looks. The tests show which button sells what: button 1 is
 * clickAndClean, 2 is flex, 3 is headStart and 4 is extraLife. A tap is followed by half a second
 * of play, so each box is open or closed before the next step runs.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests
{
	// Opens the game with coins (and other saved "sval" values) and the shop screen shown.
	static void openShop (int coins, string key = null, int value = 0)
	{
		Play.open(() => {
			gCodec.createNewTable();
			gCodec.addValue("jsScore", 0);
			gCodec.addValue("achMult", 10);
			gCodec.addValue("tutDone", 1);
			gCodec.addValue("coin", coins);
			if (key != null)
				gCodec.addValue(key, value);
			gCodec.save("sval");
		});
		tap("shopButton");
	}

	static void tap (string name)
	{
		Commands.tap(name);
		Host.runSeconds(0.5f);
	}

	/// <summary>
	/// The ?. operator yields null when no box is open.
	/// </summary>
	static string boxHeadline () => Play.find("Label_headline")?.GetComponent<UILabel>().text;

	[Fact]
	public void buyingAnUpgradeAndAConsumableSpendsCoinsAndSavesThem ()
	{
		openShop(2000);
		Assert.Equal(GameGlobals.GameStatus.SHOP, GameGlobals.instance.getGameStatus());
		string bought = null;
		// The status passed to the event is the item's new tier, 1 after the first purchase.
		System.Action<itemData, int, int> onBought = (item, index, status) => bought = item.name + " " + status;
		ShopManager.itemBoughtEvent += onBought;
		try
		{
			tap("buyButton 2");
			Assert.Equal("Buy this item?", boxHeadline());
			tap("yes");
			Assert.Equal("flex 1", bought);
			tap("buyButton 3");
			tap("yes");
		}
		finally { ShopManager.itemBoughtEvent -= onBought; }
		// Flex and headStart together cost 2000 - 1200 = 800 coins.
		Assert.Equal(1200, ResourceManager.instance.getResourceValue("coin"));
		Assert.Equal(1, ShopManager.instance.getShopItemStatus("flex"));
		Assert.Equal(1, ShopManager.instance.getShopItemStatus("headStart"));
		Assert.Equal("buySound", GlobalSoundManager.instance.GetComponent<AudioSource>().clip.name);
		// The third row, child 2, shows flex at tier 1 of 5.
		Assert.Equal("1 / 5", Play.find("items").transform.GetChild(2).Find("statusIndicator").GetComponent<UILabel>().text);
		Assert.Equal(1, (int)gCodec.load("sval")["flexSt"]);
		Assert.Equal(1200, (int)gCodec.load("sval")["coin"]);
		// The flex tier sets the mode values of a run.
		JigSawGlobals.instance.setGamePlayValues();
		// Flex tier 1 gives 5 flex coins in a run.
		Assert.Equal(5, JigSawGlobals.instance.getFlexCoins());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void tooFewCoinsOpenTheHintBoxWithTheCost ()
	{
		openShop(400);
		tap("buyButton 1");
		// clickAndClean costs 500 coins, so 400 is too few; the box names the cost, and nothing is
		// bought.
		Assert.Equal("Not enough coins! You need 500 coins.", boxHeadline());
		tap("ok");
		Assert.Null(Play.find("Label_headline"));
		Assert.Equal(0, ShopManager.instance.getShopItemStatus("clickAndClean"));
		Assert.Equal(400, ResourceManager.instance.getResourceValue("coin"));
	}

	[Fact]
	public void onlyYesBuys ()
	{
		openShop(2000);
		tap("buyButton 4");
		tap("no");
		Assert.Equal(0, ShopManager.instance.getShopItemStatus("extraLife"));
		Assert.Equal(2000, ResourceManager.instance.getResourceValue("coin"));
	}

	[Fact]
	public void aCompleteUpgradeCannotBeBoughtAgain ()
	{
		// A clickAndCleanSt of 3 marks the upgrade complete, so its button opens no box and spends
		// nothing.
		openShop(9000, "clickAndCleanSt", 3);
		Assert.True(ShopManager.instance.getShopItem("clickAndClean").complete);
		tap("buyButton 1");
		Assert.Null(Play.find("Label_headline"));
		Assert.Equal(9000, ResourceManager.instance.getResourceValue("coin"));
		Assert.Equal(3, ShopManager.instance.getShopItemStatus("clickAndClean"));
	}

	[Fact]
	public void aTamperedCostDeletesTheCoins ()
	{
		openShop(2000);
		// Lowering the cost in memory to 1 sets the coins to 0, both in memory and in the save,
		// and the box then reports the changed cost.
		ShopManager.instance.getShopItem("flex").upgradeStatus[0].resourceCosts[0].cost = 1;
		tap("buyButton 2");
		Assert.Equal(0, ResourceManager.instance.getResourceValue("coin"));
		Assert.Equal(0, (int)gCodec.load("sval")["coin"]);
		Assert.Equal("Not enough coins! You need 1 coins.", boxHeadline());
	}

	[Fact]
	public void purchasesAreLoadedOnTheNextStart ()
	{
		openShop(2000);
		tap("buyButton 1");
		tap("yes");
		string prefs = PlayerPrefs.filePath;
		// The second start reuses the same prefs file, so it reads the first purchase:
		// clickAndClean at tier 1 and 2000 - 500 = 1500 coins.
		Play.open(() => PlayerPrefs.filePath = prefs);
		Assert.Equal(1, ShopManager.instance.getShopItemStatus("clickAndClean"));
		Assert.Equal(1500, ResourceManager.instance.getResourceValue("coin"));
	}

	// A shop button (cButton) greyed while the ask box had the shop's buttons off stays greyed when the
	// next box closes.
	[Fact]
	public void theButtonOfAnUpgradeCompletedInTheShopStaysOff ()
	{
		// At tier 2, one more purchase completes clickAndClean. Its button's background must stay
		// at alpha 0.25 after another box has come and gone.
		openShop(9000, "clickAndCleanSt", 2);
		tap("buyButton 1");
		tap("yes");
		Assert.True(ShopManager.instance.getShopItem("clickAndClean").complete);
		tap("buyButton 4");
		tap("no");
		tap("buyButton 1");
		Transform buy = Play.find("items").transform.GetChild(0).Find("buyButton");
		Assert.Equal(0.25f, buy.Find("bg").GetComponent<UISprite>().color.a, 3);
	}

	// The views have no fade duration (widgetFade): the one leaving the middle is hidden at once.
	[Fact]
	public void theShopViewLeavingTheMiddleIsHidden ()
	{
		openShop(0);
		Transform middle = null;
		foreach (viewDetail v in Object.FindObjectsOfType(typeof(viewDetail)) as viewDetail[])
			if (v.curPos == 0) middle = v.transform;
		Assert.Equal(1f, middle.Find("frame").GetComponent<UISprite>().color.a);
		tap("nextButton");
		Assert.Equal(0f, middle.Find("frame").GetComponent<UISprite>().color.a);
		Assert.True(middle.GetComponent<widgetFade>().hidden);
	}
}
