// Job 15: achievements counted during a run, completed at their end value or at level end, the score
// multiplier they give, the achievements screen, and their saved progress ("achval").
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens the game through Play.open with a save built by seed, then drives it with taps
/// and simulated seconds. Results are read back from AchievementManager, the visible labels and the
/// saved "sval" and "achval" tables.
/// </summary>
public class AchievementTests
{
	/// <summary>
	/// The order matters because seed completes a prefix of this list. The tests read it as sets of
	/// three with one set open at a time, so all 21 ids make seven sets, which the multiplier
	/// theory expects to raise the stored 10 to 17.
	/// </summary>
	static readonly string[] ids = { "score3000", "coins30inRun", "collectGas4", "beatHighScore2", "destroyKnife20", "useHeadstart",
		"score21000", "wrench20", "flexBonus", "score40000", "coins70", "collectGas11", "score75000", "upgradeMax", "useSave3",
		"jumpPlier", "scoreWithoutDamage", "coinsInPrecMode", "score100k", "breakJumper", "finishLine" };

	// A saved game past the tutorial; "achval" with the given values, the first `done` achievements completed.
	static void seed (int done, string values = "", int achMult = 10)
	{
		gCodec.createNewTable();
		gCodec.addValue("jsScore", 0); gCodec.addValue("tutDone", 1); gCodec.addValue("achMult", achMult);
		gCodec.save("sval");
		gCodec.createNewTable();
		foreach (string id in ids.Take(done)) gCodec.addValue(id, 1000000);
		// values is a comma-separated list of key=value pairs. Empty entries are dropped, so ""
		// adds nothing, while a pair without '=' throws at kv[1] and a non-number throws in
		// int.Parse.
		foreach (string[] kv in values.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(v => v.Split('=')))
			gCodec.addValue(kv[0], int.Parse(kv[1]));
		gCodec.save("achval");
	}

	static AchievementManager manager => AchievementManager.instance;

	/// <summary>
	/// Gathers the texts of active UILabels with that name and sorts them as strings, so the
	/// assertions don't depend on scene order; that is why endValue is expected as "1", "10", "2".
	/// </summary>
	static string[] shown (string field) => (UnityEngine.Object.FindObjectsOfType(typeof(UILabel)) as UILabel[])
		.Where(l => l.name == field && l.gameObject.activeInHierarchy).Select(l => l.text).OrderBy(t => t).ToArray();

	[Fact]
	public void aScoreAchievementCompletesOnTheScoreScreenRaisesTheMultiplierAndTheScreenListsTheNextSet ()
	{
		Play.open(() => seed(0, "coins30inRun=30,collectGas4=4"));
		// Each completion overwrites this, so the assertion below checks that score3000 was the
		// last achievement completed during the run.
		cAchievement completed = null;
		Action<cAchievement> onCompleted = a => completed = a;
		AchievementManager.achievementCompletedEvent += onCompleted;
		// The handler is removed in finally because the event is static; otherwise it would
		// outlive this test whenever a step throws.
		try
		{
			Commands.tap("playButton");
			Input.acceleration = new Vector3(1f, 0f, 0f);
			// Full tilt to one side for at most 120 simulated seconds, stopping as soon as the run
			// reaches the score screen.
			for (int i = 0; i < 120 && GameGlobals.instance.getGameStatus() != GameGlobals.GameStatus.SCORESCREEN; i++)
				Host.runSeconds(1f);
			((JigSawScoreScreen)UnityEngine.Object.FindObjectOfType(typeof(JigSawScoreScreen))).score = 20000;
			Host.runSeconds(6f);
		}
		finally { AchievementManager.achievementCompletedEvent -= onCompleted; }
		Assert.Equal("score3000", completed.identifier);
		Assert.Equal(11, (int)gCodec.load("sval")["achMult"]);
		Assert.Equal(20000, (int)gCodec.load("achval")["score3000"]);

		Commands.tap("mainMenuButton");
		Host.runSeconds(1f);
		// After the first set, the main menu is expected to show the +10% bonus, and the
		// achievements screen the next three achievements.
		Assert.Equal(new[] { "bonus +10%" }, shown("scoreMultValue"));
		Commands.tap("achievementsButton");
		Host.runSeconds(0.5f);
		Assert.Equal(GameGlobals.GameStatus.ACHIEVEMENTS, GameGlobals.instance.getGameStatus());
		Assert.Equal(new[] { "Better and better", "Knife breaker", "Quick start" }, shown("title"));
		Assert.Equal(new[] { "Beat your high score 2 times", "Destroy 10 knives", "Use a head start" }, shown("description"));
		Assert.Equal(new[] { "1", "10", "2" }, shown("endValue"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void openingTheScreenLetsDetectSpecialAchCompleteUpgradeMaxForAToppedItem ()
	{
		// Twelve completed ids leave score75000, upgradeMax and useSave3 as the open set. Topping
		// clickAndClean is expected to complete upgradeMax when the screen opens, after which two
		// descriptions remain.
		Play.open(() => seed(12));
		ShopManager.instance.getShopItem("clickAndClean").status.eValue = (int)ShopManager.itemStatus.UPGRADE_MAX;
		Assert.True(manager.isAchievementActive("upgradeMax"));
		Commands.tap("achievementsButton");
		Host.runSeconds(0.5f);
		Assert.True(manager.getAchievement("upgradeMax").completed);
		Assert.Equal(new[] { "Score 150000 points in one run", "Use 3 extra lives" }, shown("description"));
	}

	[Fact]
	public void onlyAnActiveAchievementCountsAndCompletesAtItsEndValueAndOnlyAFullSetRaisesTheMultiplier ()
	{
		// Two completed ids leave collectGas4, seeded at 2, as the open member of the first set.
		// coins70 is in a later set, so counting it changes nothing, and two counts bring
		// collectGas4 to 4, which finishes the set.
		Play.open(() => seed(2, "collectGas4=2"));
		manager.addCount("coins70");
		Assert.Equal(0, manager.getAchievement("coins70").curValue);
		manager.addCount("collectGas4");
		Assert.False(manager.getAchievement("collectGas4").completed);
		Assert.Equal(10, manager.getMultiplicator());
		manager.addCount("collectGas4");
		Assert.True(manager.getAchievement("collectGas4").completed);
		Assert.Equal(11, (int)gCodec.load("sval")["achMult"]);
		Assert.True(manager.isAchievementActive("beatHighScore2"));
	}

	[Fact]
	public void atLevelEndOnlyActiveAchievementsWithTheirConditionSetCompleteAndConditionsClear ()
	{
		Play.open(() => seed(0));
		manager.setConditionValue("score3000", true);
		manager.setConditionValue("score21000", true);
		Assert.False(manager.getAchievement("score3000").completed);
		// With nothing completed, only score3000 of the two flagged ids is active, so only it
		// completes. The check also clears the condition of the inactive score21000.
		manager.checkOnLevelEnd();
		Assert.True(manager.getAchievement("score3000").completed);
		Assert.False(manager.getAchievement("score21000").completed);
		Assert.False(manager.getAchievement("score21000").conditionValue);
	}

	[Theory]
	[InlineData(0, 25, 10)]
	[InlineData(21, 3, 17)]
	public void theStoredMultiplierFollowsTheFinishedSetsWithinTheClamp (int done, int stored, int expected)
	{
		// In row (0, 25, 10), a stored 25 with no finished set is put back to 10. In row (21, 3,
		// 17), seven finished sets give 10 + 7 = 17, and the score multiplier follows the stored
		// value.
		Play.open(() => seed(done, "", stored));
		Assert.Equal(expected, (int)gCodec.load("sval")["achMult"]);
		Assert.Equal(expected, JigSawGlobals.instance.getScoreMult());
	}

	[Fact]
	public void aNewRunResetsTheOpenPerRunCounts ()
	{
		Play.open(() => seed(0, "coins30inRun=5,collectGas4=2,breakJumper=10"));
		Commands.tap("playButton");
		Host.runSeconds(3f);
		// Starting a run is expected to zero only coins30inRun; collectGas4 and breakJumper keep
		// their seeded 2 and 10.
		Assert.Equal(0, manager.getAchievement("coins30inRun").curValue);
		Assert.Equal(2, manager.getAchievement("collectGas4").curValue);
		Assert.Equal(10, manager.getAchievement("breakJumper").curValue);
	}

	[Fact]
	public void progressIsSavedWhenAGameEndsAndReloadedOnTheNextStart ()
	{
		Play.open(() => seed(1, "collectGas4=1"));
		// The prefs file path is kept so that the second Play.open points the new session at the
		// same saved data.
		string prefs = PlayerPrefs.filePath;
		manager.addCount("collectGas4");
		// Progress is expected to be saved by the game end event. After reopening, collectGas4
		// should be at 2 and score3000 completed and no longer active.
		GameGlobals.instance.fireGameEndEvent();
		Play.open(() => PlayerPrefs.filePath = prefs);
		Assert.Equal(2, manager.getAchievement("collectGas4").curValue);
		Assert.True(manager.getAchievement("score3000").completed);
		Assert.False(manager.isAchievementActive("score3000"));
	}
}
