/*
 * Holds the state of one jig-saw run (life, score parts, mode timers and usage counters) and takes
 * each run from reload to game over. Init loads the saved table, creates the mode timers and calls
 * reloadGame, which resets the level singletons and applies shop-level values for the clean and
 * flex modes. During play, addFloatingScore and subLifeStatus feed calculateScore and the HUD.
 * When life reaches zero, either the extra-life offer or gameOver runs. gameOver computes the
 * exact score, packs the run counters into an encrypted competition query, shows the score screen
 * and saves, with gameIsOver keeping the round from being counted twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JigSawGlobals : Singleton<JigSawGlobals>
{
	/// <summary>
	/// Life as a fraction from 0 to 1, starting full at 1. subLifeStatus and addLifeStatus clamp it
	/// to that range.
	/// </summary>
	private FakedSaveFloat lifeStatus = new FakedSaveFloat(1f);

	/// <summary>
	/// Keeps the fractional saw score, so that small hits add up before sawScore truncates the
	/// total to an int.
	/// </summary>
	private FakedSaveFloat floatingScore = new FakedSaveFloat();

	/// <summary>
	/// Whole-number saw score before the multiplier. It is the truncated floatingScore.
	/// </summary>
	private SaveInt sawScore = new SaveInt();

	private SaveInt sawScoreMult = new SaveInt();

	private SaveInt healthScore = new SaveInt();

	private SaveInt machineStateScore = new SaveInt();

	/// <summary>
	/// Score multiplier in tenths: 10 means 1.0x and 13 means 1.3x. calculateScore divides it by
	/// 10.
	/// </summary>
	private SaveInt scoreMultInt = new SaveInt();

	public GameObject heartType;

	public GameObject coinType;

	public GameObject plopParticleType;

	public SaveInt extraLifeUsed = new SaveInt();

	public SaveInt headStartUsed = new SaveInt();

	public SaveInt obstacleCollision = new SaveInt();

	public SaveInt procPartTriggerCollision = new SaveInt();

	public SaveInt roundsPlayed = new SaveInt();

	public SaveFloat normalModeTime = new SaveFloat();

	public SaveFloat clickAndCleanModeTime = new SaveFloat();

	public SaveFloat flexModeTime = new SaveFloat();

	public SaveFloat precisionControlModeTime = new SaveFloat();

	public SaveFloat headStartModeTime = new SaveFloat();

	public SaveFloat resetModeTime = new SaveFloat();

	public SaveFloat godModeTime = new SaveFloat();

	public SaveInt finishReached = new SaveInt();

	/// <summary>
	/// Cap on limited collisions. Only its value is read here, when it is encoded into the
	/// competition query.
	/// </summary>
	public SaveInt limObstacleCollisionMax = new SaveInt();

	/// <summary>
	/// Limited-collision counter. addLifeStatus sets it back to 0 each time life is restored.
	/// </summary>
	public SaveInt limObstacleCollision = new SaveInt();

	public SaveInt totalObstacleCollision = new SaveInt();

	public SaveInt godModeObstacleCollision = new SaveInt();

	/// <summary>
	/// Multiplier read from the saved "achMult" divided by 10. It is set by loadGame only.
	/// </summary>
	private EncodedFloat scoreMult = new EncodedFloat(1f);

	private EncodedInt score = new EncodedInt();

	public JigSawController jigSawController;

	/// <summary>
	/// Set outside this class. buildScoreString scales it by 1000 before encoding, so 0.25 becomes
	/// 250.
	/// </summary>
	public float lifeStatusAfterCollision;

	private float scoreMultViz;

	/// <summary>
	/// High score read from the save by loadGame. gameOver reloads it before comparing, so during a
	/// run it holds the value stored before that run.
	/// </summary>
	private int highScore;

	private int newHighScore;

	private float magnetRadius;

	private int flexCoins;

	/// <summary>
	/// Found once in Init, before reloadGame calls hide on it.
	/// </summary>
	public static JigSawScoreScreen scoreScreen;

	private string ccSound;

	private SoundManager globalMusic;

	/// <summary>
	/// Set by gameOver so that a second gameOver returns early and saveGame skips its own round
	/// count. giveExtraLife clears it.
	/// </summary>
	private bool gameIsOver;

	public bool jumpAllowed = true;

	/// <summary>
	/// Built by buildScoreString and opened by participateNow. It stays unset until a game over
	/// that is not faked.
	/// </summary>
	private string url;

	/// <summary>
	/// The URL-escaped encrypted query, kept only until gameOver adds it to the analytics data and
	/// clears it.
	/// </summary>
	private string tmpCode;

	private void OnEnable()
	{
		AchievementManager.achievementCompletedEvent += achievementCompleted;
	}

	private void OnDisable()
	{
		AchievementManager.achievementCompletedEvent -= achievementCompleted;
	}

	private void Awake()
	{
		Init();
	}

	/// <summary>
	/// Runs on the unpause event only (pause false). It opens the in-game options menu if the game
	/// is not already paused, more than 0.5 s have been played, and the controller is not in RESET
	/// mode.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (!pause && !Singleton<GameGlobals>.instance.isGamePause() && Singleton<GameGlobals>.instance.getPlayTime() > 0.5f && JigSawController.instance.getGamePlayMode() != JigSawController.GamePlayMode.RESET)
		{
			GUIManager.instance.showGUI("inGameOptions");
			Singleton<GameGlobals>.instance.loadInGameMenu();
		}
	}

	/// <summary>
	/// Guarded by initialized, so repeated calls do nothing. loadGame runs first so that highScore
	/// is set before the intro label is filled. The 10 s ends of cleanMode and flexMode are
	/// replaced by shop-based values in setGamePlayValues during reloadGame.
	/// </summary>
	public override void Init()
	{
		DiagnosticManager.AwakeBegin(this);
		if (!initialized)
		{
			initialized = true;
			loadGame();
			TimerManager.createTimer("cleanMode", 0f, 10f, false);
			TimerManager.createTimer("flexMode", 0f, 10f, false);
			TimerManager.createTimer("precisionControlMode", 0f, 32f, false);
			TimerManager.createTimer("precisionControlMode_hud", 0f, 42f, false);
			TimerManager.createTimer("headStartMode", 0f, 6f, false);
			TimerManager.createTimer("hurtPause", 0f, 0.5f, false);
			TimerManager.createTimer("coughing", 0f, 3.5f, false);
			TimerManager.createTimer("shareBox", 0f, 720f, true).addOnUpdate = true;
			TimerManager.createTimer("scoreShare", 0f, 480f, true).addOnUpdate = true;
			// reloadGame below calls scoreScreen.hide, so the screen must be found before it runs.
			scoreScreen = FindObjectOfType(typeof(JigSawScoreScreen)) as JigSawScoreScreen;
			ObjectManager.getGameObject("settingsGUI").SetActive(false);
			ObjectManager.getGameObject("competitionButton").SetActive(false);
			reloadGame();
			setIntroSceneHighScoreLabel();
			setGlobalMusic("mainLoop");
			DiagnosticManager.AwakeEnd(this);
		}
	}

	/// <summary>
	/// Clears only the saw part of the score. The clean-mode and play-time parts are worked out
	/// again by calculateScore.
	/// </summary>
	public void resetScoreValues()
	{
		floatingScore.eValue = 0f;
		sawScore.eValue = 0;
	}

	public void setGlobalMusic(string sound)
	{
		StartCoroutine(music(sound));
	}

	/// <summary>
	/// Waits a short moment before stopping and restarting the sound on the "globalMusic" object,
	/// which is looked up again for each call.
	/// </summary>
	private IEnumerator music(string sound)
	{
		yield return new WaitForSeconds(0.001f);
		ObjectManager.getGameObject("globalMusic").GetComponent<SoundManager>().stopSound();
		ObjectManager.getGameObject("globalMusic").GetComponent<SoundManager>().playSound(sound);
	}

	/// <summary>
	/// Any completed achievement reloads the tenths multiplier from the saved "achMult", or uses 1
	/// when it is missing.
	/// </summary>
	private void achievementCompleted(cAchievement cAch)
	{
		scoreMultInt.eValue = Singleton<AchievementManager>.instance.getMultiplicator();
	}

	/// <summary>
	/// Skipped when the game is marked faked or the app version is -1, which leaves url and tmpCode
	/// as they were. Each value except the country code is passed through gCodec.nE with the same
	/// random seed and then gCodec.aC. The seed itself goes only through aC, so it travels in the
	/// query as v5.
	/// </summary>
	public void buildScoreString()
	{
		if (Singleton<GameGlobals>.instance.isGameFaked() || Singleton<GameGlobals>.instance.getAppVersion() == -1)
		{
			return;
		}
		// The integer overload of Random.Range excludes the upper bound, so the seed lies between
		// 1234 and 99998.
		int seed = Random.Range(1234, 99999);
		string seedCode = string.Empty;
		string sawScoreCode = string.Empty;
		string cleanModeCountCode = string.Empty;
		string playTimeCode = string.Empty;
		string scoreCode = string.Empty;
		string scoreMultCode = string.Empty;
		string countryCode = string.Empty;
		string appVersionCode = string.Empty;
		string extraLifeUsedCode = string.Empty;
		string headStartUsedCode = string.Empty;
		string limCollisionMaxCode = string.Empty;
		string obstacleCollisionCode = string.Empty;
		string godModeCollisionCode = string.Empty;
		string totalCollisionCode = string.Empty;
		string lifeStatusCode = string.Empty;
		string procPartCollisionCode = string.Empty;
		string normalModeTimeCode = string.Empty;
		string cleanModeTimeCode = string.Empty;
		string flexModeTimeCode = string.Empty;
		string godModeTimeCode = string.Empty;
		string resetModeTimeCode = string.Empty;
		string fakeCode = string.Empty;
		string coinCode = string.Empty;
		string platformCode = string.Empty;
		string roundsPlayedCode = string.Empty;
		string precisionModeTimeCode = string.Empty;
		string finishReachedCode = string.Empty;
		string query = string.Empty;
		seedCode = gCodec.aC(seed.ToString());
		sawScoreCode = gCodec.aC(gCodec.nE(sawScoreMult.eValue, seed).ToString());
		cleanModeCountCode = gCodec.aC(gCodec.nE(Singleton<GameGlobals>.instance.getCleanModeCount(), seed).ToString());
		playTimeCode = gCodec.aC(gCodec.nE((int)Singleton<GameGlobals>.instance.getPlayTime(), seed).ToString());
		scoreCode = gCodec.aC(gCodec.nE(score.eValue, seed).ToString());
		scoreMultCode = gCodec.aC(gCodec.nE(scoreMultInt.eValue, seed).ToString());
		countryCode = Singleton<CountryDetection>.instance.countryCode;
		appVersionCode = gCodec.aC(gCodec.nE(Singleton<GameGlobals>.instance.getAppVersion(), seed).ToString());
		extraLifeUsedCode = gCodec.aC(gCodec.nE(extraLifeUsed.eValue, seed).ToString());
		headStartUsedCode = gCodec.aC(gCodec.nE(headStartUsed.eValue, seed).ToString());
		limCollisionMaxCode = gCodec.aC(gCodec.nE(limObstacleCollisionMax.eValue, seed).ToString());
		obstacleCollisionCode = gCodec.aC(gCodec.nE(obstacleCollision.eValue, seed).ToString());
		godModeCollisionCode = gCodec.aC(gCodec.nE(godModeObstacleCollision.eValue, seed).ToString());
		totalCollisionCode = gCodec.aC(gCodec.nE(totalObstacleCollision.eValue, seed).ToString());
		// Life is sent in thousandths so that an integer can carry it.
		lifeStatusCode = gCodec.aC(gCodec.nE((int)(lifeStatusAfterCollision * 1000f), seed).ToString());
		procPartCollisionCode = gCodec.aC(gCodec.nE(procPartTriggerCollision.eValue, seed).ToString());
		normalModeTimeCode = gCodec.aC(gCodec.nE((int)normalModeTime.eValue, seed).ToString());
		cleanModeTimeCode = gCodec.aC(gCodec.nE((int)clickAndCleanModeTime.eValue, seed).ToString());
		flexModeTimeCode = gCodec.aC(gCodec.nE((int)flexModeTime.eValue, seed).ToString());
		godModeTimeCode = gCodec.aC(gCodec.nE((int)godModeTime.eValue, seed).ToString());
		resetModeTimeCode = gCodec.aC(gCodec.nE((int)resetModeTime.eValue, seed).ToString());
		// int.Parse throws if the fake code is not a plain integer string, and the query is then
		// not built.
		fakeCode = gCodec.aC(gCodec.nE(int.Parse(Singleton<GameGlobals>.instance.getFakeCode()), seed).ToString());
		coinCode = gCodec.aC(gCodec.nE(Singleton<ResourceManager>.instance.getResourceValue("coin"), seed).ToString());
		// The platform defaults to 0. iPhone sets 1 and Android sets 2; Android is tested last, so
		// it wins if both tests pass.
		platformCode = gCodec.aC(gCodec.nE(0, seed).ToString());
		if (cGlobals.isPlatformIPhonePlayer())
		{
			platformCode = gCodec.aC(gCodec.nE(1, seed).ToString());
		}
		if (cGlobals.isPlatformAndroidPlayer())
		{
			platformCode = gCodec.aC(gCodec.nE(2, seed).ToString());
		}
		roundsPlayedCode = gCodec.aC(gCodec.nE(roundsPlayed.eValue, seed).ToString());
		precisionModeTimeCode = gCodec.aC(gCodec.nE((int)precisionControlModeTime.eValue, seed).ToString());
		finishReachedCode = gCodec.aC(gCodec.nE(Singleton<JigSawGlobals>.instance.finishReached.eValue, seed).ToString());
		query = "v1=" + sawScoreCode;
		query = query + "&v2=" + cleanModeCountCode;
		query = query + "&v3=" + playTimeCode;
		query = query + "&v4=" + scoreCode;
		query = query + "&v5=" + seedCode;
		query = query + "&v6=" + scoreMultCode;
		query = query + "&v7=" + countryCode;
		query = query + "&v8=" + appVersionCode;
		query = query + "&v9=" + extraLifeUsedCode;
		query = query + "&v10=" + headStartUsedCode;
		query = query + "&v11=" + limCollisionMaxCode;
		query = query + "&v12=" + obstacleCollisionCode;
		query = query + "&v13=" + godModeCollisionCode;
		query = query + "&v14=" + totalCollisionCode;
		query = query + "&v15=" + lifeStatusCode;
		query = query + "&v16=" + procPartCollisionCode;
		query = query + "&v17=" + normalModeTimeCode;
		query = query + "&v18=" + cleanModeTimeCode;
		query = query + "&v19=" + flexModeTimeCode;
		query = query + "&v20=" + godModeTimeCode;
		query = query + "&v21=" + resetModeTimeCode;
		query = query + "&v22=" + fakeCode;
		query = query + "&v23=" + coinCode;
		query = query + "&v24=" + platformCode;
		query = query + "&v25=" + roundsPlayedCode;
		query = query + "&v26=" + precisionModeTimeCode;
		query = query + "&v27=" + finishReachedCode;
		// The AES key is joined from three gCodec parts and the local copy is cleared right after
		// encryption. The ciphertext is URL-escaped, because it is appended to the form address as
		// a query parameter.
		string key = Singleton<gCodec>.instance.p1 + Singleton<gCodec>.instance.p2 + Singleton<gCodec>.instance.p3;
		string code = Crypto.AesEncrypt(query, key);
		key = string.Empty;
		code = WWW.EscapeURL(code);
		tmpCode = code;
		url = "http://www.competition.example/click-clean-system_mobile/form?code=" + code;
	}

	public void participateNow()
	{
		cGlobals.showWebPage(url);
	}

	private void setIntroSceneHighScoreLabel()
	{
		// The high score is shown with digit delimiters, so 12000 is displayed with a group
		// separator.
		UILabel highScoreLabel = GameObject.FindGameObjectWithTag("mainIntroSceneHighScoreValue").GetComponent<UILabel>();
		if (highScoreLabel != null)
		{
			highScoreLabel.text = hlpManager.nummeric.delimiter(highScore.ToString());
		}
	}

	/// <summary>
	/// Resets the game, level and controller singletons, goes back to the intro camera, and applies
	/// the shop values before the tutorial and the first level part are set up, at difficulty 1.
	/// </summary>
	public void reloadGame()
	{
		Singleton<GameGlobals>.instance.resetObject();
		Singleton<ProcLevelManager>.instance.resetObject();
		jigSawController.resetObject();
		scoreScreen.hide();
		GameGlobals.mainCamera.enabled = false;
		GameGlobals.introCamera.enabled = true;
		setGamePlayValues();
		Singleton<ProcLevelManager>.instance.setDiffLevel(1);
		Singleton<TutorialManager>.instance.initTutorial();
		Singleton<ProcLevelManager>.instance.loadStartPart();
	}

	/// <summary>
	/// initTutorial runs after either switch so that the new tutorial state takes effect right
	/// away.
	/// </summary>
	public void tutorialSwitch(bool active)
	{
		DebugManager.cBug(this, active);
		if (active)
		{
			Singleton<TutorialManager>.instance.switchTutorialOn();
		}
		else
		{
			Singleton<TutorialManager>.instance.switchTutorialOff();
		}
		Singleton<TutorialManager>.instance.initTutorial();
	}

	/// <summary>
	/// Reads shop levels only outside the tutorial; in the tutorial level 0 is used. Each level
	/// indexes the value arrays in GameItemValues. For example, clean level 2 reads
	/// clickAndCleanDuration.value[2] and picks the sound "vacumCleaner_2".
	/// </summary>
	public void setGamePlayValues()
	{
		int cleanLevel = 0;
		if (!Singleton<TutorialManager>.instance.tutorialOn)
		{
			cleanLevel = Singleton<ShopManager>.instance.getShopItemStatus("clickAndClean");
		}
		float cleanDuration = Singleton<GameItemValues>.instance.gameItemValues["clickAndCleanDuration"].value[cleanLevel];
		TimerManager.setEndTime("cleanMode", cleanDuration);
		// The timers outlive a reload, so a run left in a mode would shorten the next run's first one.
		TimerManager.resetTimer("cleanMode");
		magnetRadius = Singleton<GameItemValues>.instance.gameItemValues["ccMagnetRadius"].value[cleanLevel];
		ccSound = "vacumCleaner_" + cleanLevel;
		if (Singleton<TutorialManager>.instance.tutorialOn)
		{
			ccSound = "vacumCleaner_0";
		}
		int flexLevel = 0;
		if (!Singleton<TutorialManager>.instance.tutorialOn)
		{
			flexLevel = Singleton<ShopManager>.instance.getShopItemStatus("flex");
		}
		float flexDuration = Singleton<GameItemValues>.instance.gameItemValues["flexDuration"].value[flexLevel];
		if (Singleton<TutorialManager>.instance.tutorialOn)
		{
			// The tutorial sets flex to 6 s whatever the table holds, but flex coins still come
			// from value[0].
			flexDuration = 6f;
		}
		TimerManager.setEndTime("flexMode", flexDuration);
		TimerManager.resetTimer("flexMode");
		flexCoins = (int)Singleton<GameItemValues>.instance.gameItemValues["flexCoins"].value[flexLevel];
	}

	/// <summary>
	/// Copies the saved tenths multiplier into scoreMultInt; it becomes 1 if "achMult" is missing.
	/// </summary>
	public void setScoreValues()
	{
		scoreMultInt.eValue = getScoreMult();
	}

	/// <summary>
	/// Shown only when a competition is available, the game is not faked, and the current score
	/// beats the stored high score. A score equal to it does not qualify.
	/// </summary>
	public bool showParticipationButton()
	{
		if (!Singleton<CompetitionManager>.instance.isCompetitionAvailable())
		{
			return false;
		}
		if (Singleton<GameGlobals>.instance.isGameFaked())
		{
			return false;
		}
		if (highScore < score.eValue)
		{
			return true;
		}
		return false;
	}

	public float getMagnetRadius()
	{
		return magnetRadius;
	}

	public int getFlexCoins()
	{
		return flexCoins;
	}

	public string getCcSound()
	{
		return ccSound;
	}

	/// <summary>
	/// roundsPlayed goes up here for a run left through the in-game menu; a run that ended counted
	/// its round in gameOver, so the save of restart or loadMainMenu after it counts none.
	/// </summary>
	public void saveGame(bool saveHighscore)
	{
		// Starts a fresh table, so this save holds only the keys added here: jsScore when asked
		// for, tutDone once the tutorial is done, and roundsPlayed.
		gCodec.createNewTable();
		if (saveHighscore)
		{
			gCodec.addValue("jsScore", score.eValue);
		}
		if (Singleton<TutorialManager>.instance.tutorialDone)
		{
			gCodec.addValue("tutDone", 1);
		}
		if (!gameIsOver)
		{
			roundsPlayed.eValue++;
		}
		gCodec.addValue("roundsPlayed", roundsPlayed.eValue);
		gCodec.save("sval");
		TimerManager.saveTimers();
		Singleton<ResourceManager>.instance.saveResources();
	}

	public int getScore()
	{
		return score.eValue;
	}

	/// <summary>
	/// Returns the stored multiplier in tenths, for example 10 for 1.0x. The default of 1 becomes
	/// 0.1 in calculateScore, which then raises it to 1.0.
	/// </summary>
	public int getScoreMult()
	{
		Hashtable savedValues = gCodec.load("sval");
		if (savedValues != null && savedValues.ContainsKey("achMult"))
		{
			return (int)savedValues["achMult"];
		}
		return 1;
	}

	/// <summary>
	/// With no saved table it writes the defaults instead, and scoreMultViz stays 0 until it is
	/// raised to 1. The bonus string is the percent above 1x: achMult 13 gives 1.3 and round(0.3 ×
	/// 100) = 30, published as "30".
	/// </summary>
	public void loadGame()
	{
		Hashtable savedValues = gCodec.load("sval");
		if (savedValues != null)
		{
			if (savedValues.ContainsKey("jsScore"))
			{
				highScore = (int)savedValues["jsScore"];
				// Read only when jsScore exists, and cast straight from the table, so "achMult"
				// has to be stored together with jsScore.
				scoreMult.eValue = (int)savedValues["achMult"] / 10f;
				scoreMultViz = (int)savedValues["achMult"] / 10f;
			}
			if (savedValues.ContainsKey("roundsPlayed"))
			{
				roundsPlayed.eValue = (int)savedValues["roundsPlayed"];
			}
			if (savedValues.ContainsKey("version"))
			{
				checkVersion((int)savedValues["version"]);
			}
		}
		else
		{
			saveInitValues();
		}
		if (scoreMultViz < 1f)
		{
			scoreMultViz = 1f;
		}
		int bonusPercent = (int)Mathf.Round((scoreMultViz - 1f) * 100f);
		GlobalValueManager.addStringValue("scoreMult", bonusPercent.ToString());
	}

	/// <summary>
	/// Acts only when the running app version is newer than the saved one. It writes the new
	/// version, clears the cached competition data, locates the country again and then patches from
	/// the old version.
	/// </summary>
	private void checkVersion(int savedVersion)
	{
		if (Singleton<GameGlobals>.instance.getAppVersion() > savedVersion)
		{
			gCodec.createNewTable();
			gCodec.addValue("version", Singleton<GameGlobals>.instance.getAppVersion());
			gCodec.save("sval");
			Singleton<CompetitionManager>.instance.clearCachedData();
			Singleton<CountryDetection>.instance.LocateNow();
			patchVersion(savedVersion, Singleton<GameGlobals>.instance.getAppVersion());
		}
	}

	/// <summary>
	/// Saves written before version 201 get the achievement patch. Newer saves pass through
	/// unchanged.
	/// </summary>
	private void patchVersion(int savedVersion, int currentVersion)
	{
		if (savedVersion < 201)
		{
			patchAchievements_v200();
		}
	}

	/// <summary>
	/// Each score achievement that has any progress is completed. coins70 is completed only for a
	/// current value of exactly 150, 70 or 100. The achievement data is then saved and the manager
	/// set up again.
	/// </summary>
	private void patchAchievements_v200()
	{
		cAchievement achievement = Singleton<AchievementManager>.instance.getAchievement("score3000");
		if (achievement.curValue > 0)
		{
			Singleton<AchievementManager>.instance.completeAchievement("score3000");
		}
		achievement = Singleton<AchievementManager>.instance.getAchievement("score21000");
		if (achievement.curValue > 0)
		{
			Singleton<AchievementManager>.instance.completeAchievement("score21000");
		}
		achievement = Singleton<AchievementManager>.instance.getAchievement("score40000");
		if (achievement.curValue > 0)
		{
			Singleton<AchievementManager>.instance.completeAchievement("score40000");
		}
		achievement = Singleton<AchievementManager>.instance.getAchievement("score75000");
		if (achievement.curValue > 0)
		{
			Singleton<AchievementManager>.instance.completeAchievement("score75000");
		}
		achievement = Singleton<AchievementManager>.instance.getAchievement("score100k");
		if (achievement.curValue > 0)
		{
			Singleton<AchievementManager>.instance.completeAchievement("score100k");
		}
		achievement = Singleton<AchievementManager>.instance.getAchievement("coins70");
		int curValue = achievement.curValue;
		if (curValue == 150 || curValue == 70 || curValue == 100)
		{
			Singleton<AchievementManager>.instance.completeAchievement("coins70");
		}
		cAchievementDefinition.saveData();
		Singleton<AchievementManager>.instance.reInit();
	}

	/// <summary>
	/// Defaults for a first start: high score 0, tutorial not done, multiplier 10 (1.0x) and the
	/// current app version. Resources are saved and a first-start event is logged.
	/// </summary>
	private void saveInitValues()
	{
		gCodec.createNewTable();
		gCodec.addValue("jsScore", 0);
		gCodec.addValue("tutDone", 0);
		gCodec.addValue("achMult", 10);
		gCodec.addValue("version", Singleton<GameGlobals>.instance.getAppVersion());
		gCodec.save("sval");
		Singleton<ResourceManager>.instance.saveResources();
		Singleton<cFlurryManager>.instance.logEvent("TheVeryFirstStart");
	}

	/// <summary>
	/// Ignored in god mode. For example, life 0.3 with a hit of 0.5 gives -0.2, which is clamped to
	/// 0. At 0, the extra-life offer runs if the shop holds one and the controller's hole flag is
	/// false; otherwise gameOver starts.
	/// </summary>
	public void subLifeStatus(float val)
	{
		if (Singleton<Preferences>.instance.godMode)
		{
			return;
		}
		lifeStatus.eValue -= val;
		lifeStatus.eValue = Mathf.Clamp01(lifeStatus.eValue);
		Hud.instance.setLifeBar(lifeStatus.eValue);
		if (lifeStatus.eValue <= 0f)
		{
			if (Singleton<ShopManager>.instance.getShopItemStatus("extraLife") > 0 && !jigSawController.hole)
			{
				initExtraLifeRoutine();
			}
			else
			{
				StartCoroutine(gameOver());
			}
		}
	}

	/// <summary>
	/// Pauses movement and hides the head-start button before the timed offer starts. The offer is
	/// started by name so that giveExtraLife can stop it with StopCoroutine("extraLifeRoutine").
	/// </summary>
	private void initExtraLifeRoutine()
	{
		Hud.instance.showExtraLifeButton();
		Singleton<GameGlobals>.instance.movePauseOn();
		Hud.instance.hideHeadStartButton();
		StartCoroutine("extraLifeRoutine");
	}

	/// <summary>
	/// The offer lasts 5.5 s: 2.5 s shown, then 3 s blinking, then hidden. Unless giveExtraLife
	/// stops it first, it ends in gameOver.
	/// </summary>
	private IEnumerator extraLifeRoutine()
	{
		Hud.instance.showExtraLifeButton();
		yield return new WaitForSeconds(2.5f);
		Hud.instance.blinkExtraLifeButton();
		yield return new WaitForSeconds(3f);
		Hud.instance.hideExtraLifeButton();
		StartCoroutine(gameOver());
	}

	/// <summary>
	/// Clears gameIsOver and restores life to full through addLifeStatus, which also resets the
	/// limited-collision counter. From the fourth use on, the game is marked faked with 301, which
	/// blocks the competition query and button.
	/// </summary>
	public void giveExtraLife()
	{
		gameIsOver = false;
		Singleton<ShopManager>.instance.subShopItemStatus("extraLife");
		Hud.instance.hideExtraLifeButton();
		addLifeStatus(1f);
		extraLifeUsed.eValue++;
		if (extraLifeUsed.eValue >= 4)
		{
			Singleton<GameGlobals>.instance.setGameFake(301);
		}
		Singleton<GameGlobals>.instance.movePauseOff();
		StopCoroutine("extraLifeRoutine");
		jigSawController.initResetMove();
		Singleton<AchievementManager>.instance.addCount("useSave3");
	}

	/// <summary>
	/// Started by name so that giveHeadStart can stop the button's timer once the player takes the
	/// offer.
	/// </summary>
	public void initHeadStartButtonRoutine()
	{
		StartCoroutine("headStartButtonRoutine");
	}

	/// <summary>
	/// The button is visible for 2.5 s, blinks for 2 s, then hides on its own if it is not used.
	/// </summary>
	public IEnumerator headStartButtonRoutine()
	{
		Hud.instance.showHeadStartButton();
		yield return new WaitForSeconds(2.5f);
		Hud.instance.blinkHeadStartButton();
		yield return new WaitForSeconds(2f);
		Hud.instance.hideHeadStartButton();
	}

	public void giveHeadStart()
	{
		headStartUsed.eValue++;
		StopCoroutine("headStartButtonRoutine");
		StartCoroutine(initHeadStartRoutine());
	}

	/// <summary>
	/// Uses up one head-start shop item, then holds movement paused for 1.55 s while the crane and
	/// the controller's head-start mode begin.
	/// </summary>
	private IEnumerator initHeadStartRoutine()
	{
		Singleton<ShopManager>.instance.subShopItemStatus("headStart");
		Hud.instance.hideHeadStartButton();
		Singleton<GameGlobals>.instance.movePauseOn();
		Singleton<CraneController>.instance.initCrane();
		jigSawController.actHeadStartMode();
		yield return new WaitForSeconds(1.55f);
		Singleton<GameGlobals>.instance.movePauseOff();
	}

	/// <summary>
	/// Adding 1 always gives full life because of the clamp. The limited-collision counter starts
	/// again from 0 on every call.
	/// </summary>
	public void addLifeStatus(float val)
	{
		lifeStatus.eValue += val;
		lifeStatus.eValue = Mathf.Clamp01(lifeStatus.eValue);
		limObstacleCollision.eValue = 0;
		Hud.instance.setLifeBar(lifeStatus.eValue);
	}

	public float getLifeStatus()
	{
		return lifeStatus.eValue;
	}

	/// <summary>
	/// The game-end event fires on every call, before the guard, so a repeated call still raises
	/// it. loadGame runs again so that highScore holds the stored value. buildScoreString has to
	/// follow calculateScore(true), because it encodes the final score parts.
	/// </summary>
	public IEnumerator gameOver()
	{
		Singleton<GameGlobals>.instance.fireGameEndEvent();
		if (gameIsOver)
		{
			yield break;
		}
		gameIsOver = true;
		Hud.instance.deActivatePauseButton();
		Singleton<GameGlobals>.instance.gamePauseOn();
		loadGame();
		calculateScore(true);
		updateHud();
		buildScoreString();
		yield return new WaitForSeconds(1f);
		GUIManager.instance.hideGUI("hud");
		DebugManager.cBug(this, "total collisions: " + totalObstacleCollision.eValue);
		DebugManager.cBug(this, "Collisions in GOD MODE: " + godModeObstacleCollision.eValue);
		showScoreScreen();
		// Only a new high score is logged, shared and written with the score. Both branches still
		// save, and the round is counted once, here.
		roundsPlayed.eValue++;
		if (score.eValue > highScore)
		{
			Singleton<AchievementManager>.instance.addCount("beatHighScore2");
			GlobalValueManager.addStringValue("score", score.eValue.ToString());
			if (TimerManager.hasTimerFinished("scoreShare"))
			{
				Singleton<SocialPost>.instance.postScore();
				TimerManager.resetTimer("scoreShare");
			}
			Dictionary<string, string> data = new Dictionary<string, string>
			{
				{
					"highscore",
					score.eValue.ToString()
				},
				{
					"cleanModeCount",
					Singleton<GameGlobals>.instance.getCleanModeCount().ToString()
				},
				{
					"flexModeCount",
					Singleton<GameGlobals>.instance.getFlexModeCount().ToString()
				},
				{
					"playTime",
					Singleton<GameGlobals>.instance.getPlayTime().ToString()
				},
				{
					"progressLevel",
					Singleton<GameGlobals>.instance.getProgressLevel().ToString()
				},
				{
					"sawScore",
					sawScoreMult.eValue.ToString()
				},
				{
					"healthScore",
					healthScore.eValue.ToString()
				},
				{
					"machineStateScore",
					machineStateScore.eValue.ToString()
				},
				{
					"scoreMultInt",
					scoreMultInt.eValue.ToString()
				},
				{
					"code",
					tmpCode
				}
			};
			// Cleared once it has been handed to the analytics data, so a later high score cannot
			// send an old code.
			tmpCode = string.Empty;
			Singleton<cFlurryManager>.instance.logEvent("Game_GameOver", data, false);
			saveGame(true);
		}
		else
		{
			saveGame(false);
		}
		cAchievementDefinition.saveData();
	}

	/// <summary>
	/// The saw score grows at six times the given value, so 0.5 adds 3. The HUD shows the rough
	/// score, and gameOver works out the exact one.
	/// </summary>
	public void addFloatingScore(float val)
	{
		floatingScore.eValue += val * 6f;
		sawScore.eValue = (int)floatingScore.eValue;
		calculateScore(false);
		updateHud();
	}

	public void updateHud()
	{
		Hud.instance.setScore(score.eValue);
	}

	/// <summary>
	/// Sums three parts, each scaled by the tenths multiplier clamped to 1.0 to 1.7. The health
	/// part is a gCodec.nD value times the clean-mode count. The time part is 1000 points per
	/// minute: at 90.7 s the rough form gives ceil(1511.67) = 1512, while the exact form cuts to 90
	/// s and gives 90000 / 60 = 1500. With multiplier 13 and a saw score of 100, the saw part is
	/// ceil(130) = 130.
	/// </summary>
	private void calculateScore(bool exact)
	{
		healthScore.eValue = gCodec.nD(5928092, 1) * Singleton<GameGlobals>.instance.getCleanModeCount();
		if (exact)
		{
			machineStateScore.eValue = (int)Mathf.Ceil((int)Singleton<GameGlobals>.instance.getPlayTime() * 1000 / 60);
		}
		else
		{
			machineStateScore.eValue = (int)Mathf.Ceil(Singleton<GameGlobals>.instance.getPlayTime() * 1000f / 60f);
		}
		float mult = scoreMultInt.eValue / 10f;
		mult = Mathf.Clamp(mult, 1f, 1.7f);
		sawScoreMult.eValue = (int)Mathf.Ceil(sawScore.eValue * mult);
		healthScore.eValue = (int)Mathf.Ceil(healthScore.eValue * mult);
		machineStateScore.eValue = (int)Mathf.Ceil(machineStateScore.eValue * mult);
		score.eValue = sawScoreMult.eValue + healthScore.eValue + machineStateScore.eValue;
	}

	/// <summary>
	/// Releases the level and unused assets, then hands the score parts and the high score from
	/// before this run to the score screen.
	/// </summary>
	private void showScoreScreen()
	{
		Singleton<ProcLevelManager>.instance.resetObject();
		Resources.UnloadUnusedAssets();
		scoreScreen.sawScore = sawScoreMult.eValue;
		scoreScreen.healthScore = healthScore.eValue;
		scoreScreen.machineStateScore = machineStateScore.eValue;
		scoreScreen.oldHighScores = highScore;
		scoreScreen.score = score.eValue;
		scoreScreen.show();
		GameGlobals.mainCamera.enabled = false;
	}

	/// <summary>
	/// Started by name, like the other timed routines in this class.
	/// </summary>
	public void resumeGame()
	{
		StartCoroutine("endPauseRoutine");
	}

	/// <summary>
	/// GameGlobals resumes first and the pause button stays off during a 3, 2, 1, GO countdown of
	/// 0.1 s plus four steps of 0.5 s (2.1 s in all). Only then does endPause release the game and
	/// the button come back.
	/// </summary>
	private IEnumerator endPauseRoutine()
	{
		Hud.instance.deActivatePauseButton();
		Singleton<GameGlobals>.instance.resumeGame();
		yield return new WaitForSeconds(0.1f);
		Hud.instance.setPauseEndLabel("3");
		yield return new WaitForSeconds(0.5f);
		Hud.instance.setPauseEndLabel("2");
		yield return new WaitForSeconds(0.5f);
		Hud.instance.setPauseEndLabel("1");
		yield return new WaitForSeconds(0.5f);
		Hud.instance.setPauseEndLabel("GO!");
		yield return new WaitForSeconds(0.5f);
		Hud.instance.deactivatePauseEndLabel();
		Singleton<GameGlobals>.instance.endPause();
		Hud.instance.activatePauseButton();
	}
}
