// The framework's widgets as the shop uses them: its buttons (cButton) around the ask box, its views' fade (widgetFade).
using UnityEngine;
using Xunit;

public class UiTests
{
	static void openShop (int coins, string key = null, int value = 0)
	{
		Play.open(() => {
			gCodec.createNewTable();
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

	// A button greyed while the ask box had the shop's buttons off stays greyed when the next box closes.
	[Fact]
	public void theButtonOfAnUpgradeCompletedInTheShopStaysOff ()
	{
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

	// The views have no fade duration: the one leaving the middle is hidden at once.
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
