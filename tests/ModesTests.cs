// Jobs 8 and 9: the power modes picked up on the track, the head start and the extra life.
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class ModesTests
{
	// Opens the game past the tutorial with the saved values given (name, value), and starts a run.
	static JigSawController run (params object[] saved)
	{
		Play.open(() => {
			gCodec.createNewTable();
			gCodec.addValue("tutDone", 1);
			gCodec.addValue("achMult", 10);
			for (int i = 0; i < saved.Length; i += 2)
				gCodec.addValue((string)saved[i], (int)saved[i + 1]);
			gCodec.save("sval");
		});
		Commands.tap("playButton");
		Host.runSeconds(2.2f);
		return JigSawController.instance;
	}

	// Drops a prefab onto the saw and runs a frame, so the saw's trigger picks it up.
	static void hit (GameObject prefab)
	{
		Object.Instantiate(prefab, JigSawController.instance.targetTransform.position, Quaternion.identity);
		Host.frame();
	}

	static GameObject precisionItem () =>
		ProcLevelManager.instance.pSectionTypes[1].specialParts[0].GetComponentsInChildren<ProcPartDetail>(true)[0].instObject[0];

	static GameObject spawned (int section, int bundle, int part = 0) =>
		ProcLevelManager.instance.pSectionTypes[section].pPartTypes[bundle].procParts[part].GetComponentsInChildren<ProcPartDetail>(true)[0].instObject[0];

	// Puts a prefab on the saw's way, `ahead` units in front of it, and returns the life before it.
	static float ahead (GameObject prefab, float ahead)
	{
		Transform saw = JigSawController.instance.targetTransform;
		Object.Instantiate(prefab, saw.position + saw.forward * ahead, Quaternion.identity);
		return JigSawGlobals.instance.getLifeStatus();
	}

	[Fact]
	public void aCleanItemCleansWithGodModeTheBarAndALifeBonusForItsTime ()
	{
		run();
		JigSawGlobals.instance.subLifeStatus(0.4f);
		hit(ProcLevelManager.instance.specialObjects[0]);
		Assert.True(GameGlobals.instance.isCleanModeActive());
		Assert.Equal(12, GameGlobals.instance.getCleanModeCount());
		Host.runSeconds(2f);
		Assert.True(Hud.instance.ccBarGui.activeSelf);
		float life = JigSawGlobals.instance.getLifeStatus();
		Assert.True(life > 0.95f);
		hit(spawned(0, 1));
		Assert.Equal(life, JigSawGlobals.instance.getLifeStatus());
		Assert.Equal(1, JigSawGlobals.instance.godModeObstacleCollision.eValue);
		Host.runSeconds(10f);
		Assert.False(GameGlobals.instance.isCleanModeActive());
		Assert.False(Hud.instance.ccBarGui.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	// Clean and flex last their shop tier's time (GameItemValues), precision its fixed 32 s, after the start-up
	// pause; each counts once and fills only its own bar's colour; precision ends into ENDPRECISIONCONTROL until
	// the closing part.
	[Theory]
	[InlineData(0, "clickAndCleanSt", 2, 15.5f, 1.5f, "ccBarGui")]
	[InlineData(1, "flexSt", 1, 10.5f, 5f, "flexBarGui")]
	[InlineData(2, null, 0, 32.5f, 0f, "precisionControlBarGui")]
	public void aModeEndsWhenItsTierTimerDoes (int item, string tierKey, int tier, float end, float tierValue, string bar)
	{
		JigSawController saw = tierKey == null ? run() : run(tierKey, tier);
		Preferences.instance.godMode = true;
		if (item == 2)
			ProcLevelManager.instance.setSection(1);
		hit(item == 2 ? precisionItem() : ProcLevelManager.instance.specialObjects[item]);
		Host.runSeconds(end / 2f);
		GameObject gui = Play.find(bar);
		Assert.True(gui.activeSelf);
		UIFilledSprite fill = gui.GetComponentsInChildren<UIFilledSprite>()[0];
		Assert.Equal(Color.Lerp(Color.red, Color.green, fill.fillAmount), fill.color);
		if (item != 0)
			Assert.Equal(Color.white, Hud.instance.ccBar.color);
		Assert.Equal(item == 0 ? 12 : 1, new[] { GameGlobals.instance.getCleanModeCount(), GameGlobals.instance.getFlexModeCount(), GameGlobals.instance.getPrecisionControlModeCount() }[item]);
		if (tierKey != null)
			Assert.Equal(tierValue, item == 0 ? JigSawGlobals.instance.getMagnetRadius() : JigSawGlobals.instance.getFlexCoins());
		Host.runSeconds(end / 2f - 0.1f);
		Assert.Equal(item == 2 ? JigSawController.GamePlayMode.PRECISIONCONTROL : item == 1 ? JigSawController.GamePlayMode.FLEX : JigSawController.GamePlayMode.NORMAL, saw.getGamePlayMode());
		Assert.True(GameGlobals.instance.isCleanModeActive() || GameGlobals.instance.isFlexModeActive() || GameGlobals.instance.isPrecisionControlModeActive());
		Host.runSeconds(0.2f);
		Assert.Equal(item == 2 ? JigSawController.GamePlayMode.ENDPRECISIONCONTROL : JigSawController.GamePlayMode.NORMAL, saw.getGamePlayMode());
		Assert.Equal(item == 2, GameGlobals.instance.isCleanModeActive() || GameGlobals.instance.isFlexModeActive() || GameGlobals.instance.isPrecisionControlModeActive());
		Host.runSeconds(item == 2 ? 15f : 0f);
		Assert.False(GameGlobals.instance.isPrecisionControlModeActive());
		Assert.Equal(JigSawController.GamePlayMode.NORMAL, saw.getGamePlayMode());
		Assert.Empty(Host.exceptions);
	}

	// The mode timers outlive the reload: a run restarted in clean mode still gives the next clean mode its full time.
	[Fact]
	public void aRestartInCleanModeLeavesTheNextCleanModeItsFullTime ()
	{
		run();
		hit(ProcLevelManager.instance.specialObjects[0]);
		Host.runSeconds(7f);
		Commands.tap("pauseButton");
		Host.runSeconds(0.5f);
		Commands.tap("restartButton");
		Host.runSeconds(3f);
		hit(ProcLevelManager.instance.specialObjects[0]);
		Host.runSeconds(11.4f);
		Assert.True(GameGlobals.instance.isCleanModeActive());
		Host.runSeconds(0.2f);
		Assert.False(GameGlobals.instance.isCleanModeActive());
	}

	// The head start is offered at the run's start while one is owned: a tap uses one (speed 12 with the crane
	// for 6 s), no tap lets the offer lapse and keeps the count.
	[Theory]
	[InlineData(0, false)]
	[InlineData(2, true)]
	[InlineData(2, false)]
	public void aHeadStartIsOfferedAndUsesOne (int owned, bool tap)
	{
		JigSawController saw = run("headStart", owned);
		Host.runSeconds(0.5f);
		Assert.Equal(owned > 0, Hud.instance.headStartButton.activeSelf);
		if (tap)
		{
			Commands.tap("headStartButton");
			Host.runSeconds(2f);
			Assert.Equal(JigSawController.GamePlayMode.HEADSTART, saw.getGamePlayMode());
			Assert.True(CraneController.instance.craneObject.activeSelf);
			Assert.Equal(12f, saw.speed.eValue);
			Host.runSeconds(5.7f);
			Assert.Equal(JigSawController.GamePlayMode.NORMAL, saw.getGamePlayMode());
			Assert.False(CraneController.instance.craneObject.activeSelf);
		}
		Host.runSeconds(5f);
		Assert.False(Hud.instance.headStartButton.activeSelf);
		int left = tap ? owned - 1 : owned;
		Assert.Equal(left, ShopManager.instance.getShopItemStatus("headStart"));
		Assert.Equal(left, (int)gCodec.load("sval")["headStart"]);
		Assert.Empty(Host.exceptions);
	}

	// Jobs 3 and 8: a touch lifts the saw over a plier, which counts "jumpPlier" and costs no life; in precision
	// mode the saw keeps to the line, and only tilt rolls it past an obstacle on its way.
	[Fact]
	public void aJumpClearsAPlierAndTiltRollsThePrecisionSawPastAnObstacle ()
	{
		run();
		foreach (string id in cAchievementDefinition.achievements.Keys.TakeWhile(id => id != "jumpPlier").ToArray())
			AchievementManager.instance.completeAchievement(id);
		Host.runSeconds(1f);
		float life = ahead(spawned(0, 2, 1), 1f);
		Commands.run("touch 100 100");
		Host.runSeconds(1f);
		Assert.Equal(1, AchievementManager.instance.getAchievement("jumpPlier").curValue);
		Assert.InRange(life - JigSawGlobals.instance.getLifeStatus(), 0f, 0.03f);
		hit(precisionItem());
		Host.runSeconds(2f);
		foreach (float tilt in new[] { 1f, 0f })
		{
			Input.acceleration = new Vector3(tilt, 0, 0);
			Host.runSeconds(1f);
			life = ahead(spawned(0, 1), 2f);
			Host.runSeconds(1.5f);
			Assert.Equal(tilt == 0f ? 0.5f : 0f, life - JigSawGlobals.instance.getLifeStatus(), 3);
		}
	}

	// At zero life an owned extra life is offered: a tap gives the life back, pulls the saw onto the line with
	// the 3-2-1 hint, sets off from there once, and uses one; without one, or without a tap, the game is over.
	[Theory]
	[InlineData(0, false)]
	[InlineData(1, true)]
	[InlineData(1, false)]
	public void anExtraLifeIsOfferedAtZeroLife (int owned, bool tap)
	{
		JigSawController saw = run("extraLife", owned);
		JigSawGlobals.instance.subLifeStatus(1f);
		Host.runSeconds(1f);
		Assert.Equal(owned > 0, Hud.instance.extraLifeButton.activeSelf);
		if (tap)
		{
			Commands.tap("extraLifeButton");
			Host.runSeconds(0.2f);
			Assert.Equal(1f, JigSawGlobals.instance.getLifeStatus());
			Assert.Equal(JigSawController.GamePlayMode.RESET, saw.getGamePlayMode());
			Assert.Equal("3", Hud.instance.pauseEndLabel.text);
			Host.runSeconds(1.5f);
			Assert.Equal(JigSawController.GamePlayMode.NORMAL, saw.getGamePlayMode());
			Assert.True(saw.speed.eValue > 0.5f);
		}
		Host.runSeconds(6f);
		Assert.Equal(tap ? GameGlobals.GameStatus.RUNNING : GameGlobals.GameStatus.SCORESCREEN, GameGlobals.instance.getGameStatus());
		Assert.Equal(tap ? 0 : owned, (int)gCodec.load("sval")["extraLife"]);
		Assert.Empty(Host.exceptions);
	}
}
