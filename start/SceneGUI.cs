// The scene's GUI: the intro screen with the play button and the high score, settings, the HUD, the in-game
// options and the GUIManager actions that switch them.
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Builds the GUI under one root placed 1000 units below the world: main menu, shop, settings,
	/// HUD, in-game options and achievements. News is added later by buildNews. Buttons aimed at
	/// the saw or the globals start with null targets, and wireButtons fills them once those
	/// objects exist.
	/// </summary>
	static void buildGUI()
	{
		GameObject all = root("all_GUI", null, new Vector3(0, -1000, 0));
		add<ObjectData>(all, o => o.registerObjectByName = "all_GUI");
		GameObject managerObj = obj("GUIManager", all);

		// The main menu is tagged "mainGUI". The high score label carries a tag of its own name so
		// it can be looked up by tag.
		GameObject menu = obj("mainMenu", all, default(Vector3), "mainGUI");
		// Kept so that wireButtons can aim its "prepareGame" message at the saw.
		playButton = button(menu, "playButton", "Play", null, "prepareGame");
		label(menu, "mainIntroSceneHighScoreValue", "0", "mainIntroSceneHighScoreValue");
		GameObject competition = obj("competitionButton", menu);
		add<ObjectData>(competition, o => o.registerObjectByName = "competitionButton");

		GameObject shop = buildShopGUI(all, menu);
		GameObject settings = obj("settingsGUI", all);
		add<ObjectData>(settings, o => o.registerObjectByName = "settingsGUI");
		GameObject tutorialBox = obj("tutorialCheckBox", settings);
		tutorialBox.AddComponent<UICheckbox>();
		add<ObjectData>(tutorialBox, o => o.registerObjectByName = "tutorialCheckBox");
		// buildSettings gets the menu, the settings page and the tutorial checkbox it needs.
		buildSettings(menu, settings, tutorialBox);

		GameObject wood = obj("mainWood_GUI", all);
		// Kept in a static field because buildSaw, which runs later, hands it to the controller as
		// mainWood_GUI.
		mainWood = wood;

		GameObject hudObj = obj("hud", all);
		obj("Camera", hudObj);
		UILabel score = label(hudObj, "scoreLabel", "0");
		UIFilledSprite life = obj("lifeBar", hudObj).AddComponent<UIFilledSprite>();
		// The life bar starts full, and its ColorManager has three colours, from red to green.
		life.fillAmount = 1f;
		ColorManager lifeColor = add<ColorManager>(life.gameObject, c => { c.initOnStart = true; c.color = new[] { Color.red, Color.yellow, Color.green }; });
		GameObject cc = obj("ccBarGui", hudObj), flex = obj("flexBarGui", hudObj), prec = obj("precisionControlBarGui", hudObj);
		UIFilledSprite ccBar = obj("ccBar", cc).AddComponent<UIFilledSprite>();
		// The clean bar has two colours; the flex and precision bars get theirs from barColor.
		ColorManager ccColor = add<ColorManager>(ccBar.gameObject, c => { c.initOnStart = true; c.color = new[] { Color.red, Color.green }; });
		UIFilledSprite flexBar = obj("flexBar", flex).AddComponent<UIFilledSprite>();
		UIFilledSprite precBar = obj("precisionControlBar", prec).AddComponent<UIFilledSprite>();
		ColorManager flexColor = barColor(flexBar), precColor = barColor(precBar);
		GameObject extraLife = button(hudObj, "extraLifeButton", "Extra life", null, "giveExtraLife");
		GameObject headStart = button(hudObj, "headStartButton", "Head start", null, "giveHeadStart");
		// The extra-life and head-start buttons start hidden.
		extraLife.SetActive(false);
		headStart.SetActive(false);
		UILabel pauseEnd = label(hudObj, "pauseEndLabel", "");
		// Pause sends "loadInGameMenu" and also shows "inGameOptions" through showGUI.
		GameObject pause = button(hudObj, "pauseButton", "Pause", null, "loadInGameMenu", "inGameOptions");
		add<Hud>(hudObj, h =>
		{
			h.scoreLabel = score; h.lifeBar = life; h.lifeBarColor = lifeColor;
			h.ccBarGui = cc; h.flexBarGui = flex; h.precisionControlBarGui = prec;
			h.ccBar = ccBar; h.flexBar = flexBar; h.precisionControlBar = precBar; h.ccBarColor = ccColor;
			h.flexBarColor = flexColor; h.precisionControlBarColor = precColor;
			h.extraLifeButton = extraLife; h.headStartButton = headStart;
			h.pauseEndLabel = pauseEnd; h.pauseButton = pause.GetComponent<cButton>();
		});

		GameObject options = obj("inGameOptions", all);
		GameObject resume = button(options, "resumeButton", "Resume", null, "resumeGame");
		GameObject restart = button(options, "restartButton", "Restart", null, "restart");
		GameObject mainMenu = button(options, "mainMenuButton", "Main menu", null, "loadMainMenu");
		options.SetActive(false);
		// Every button here that targets the globals must be in this list, or its target stays
		// null.
		hudButtons = new[] { extraLife, headStart, pause, resume, restart, mainMenu };

		// Each action shows its objects and sets a game status; settings uses NONE. buildNews
		// appends a "news" action later, so this array is not final.
		add<GUIManager>(managerObj, m => m.guiActions = new[]
		{
			guiAction("mainMenu", GameGlobals.GameStatus.MAINMENU, menu),
			guiAction("hud", GameGlobals.GameStatus.RUNNING, hudObj),
			guiAction("inGameOptions", GameGlobals.GameStatus.OPTIONS, options),
			guiAction("settings", GameGlobals.GameStatus.NONE, settings),
			shopAction(m, shop),
		});
		buildAchievements(all, menu);
	}

	static GameObject playButton, mainWood;
	static GameObject[] hudButtons;

	// The buttons' targets (the saw, the globals) are made after the GUI; they are set here before anything wakes.
	static void wireButtons(GameObject saw, GameObject globals)
	{
		// The play button goes to the saw; every HUD and options button goes to the globals.
		target(playButton, saw);
		foreach (GameObject b in hudButtons) target(b, globals);
	}

	static void target(GameObject button, GameObject to)
	{
		// Each message of the button gets the new target. If the target carries JigSawGlobals,
		// globalsFor picks the object by function name; otherwise the target object itself is
		// used.
		foreach (MessageDispatcher.MessageAction a in button.GetComponent<cButton>().mAction)
			foreach (MessageDispatcher.MessageData d in a.mData) d.target = to.GetComponent<JigSawGlobals>() ? globalsFor(d.functionName, to) : to;
	}

	/// <summary>
	/// Unused fields get empty arrays and empty strings instead of null.
	/// </summary>
	static GUIManager.GuiAction guiAction(string name, GameGlobals.GameStatus status, params GameObject[] show) => new GUIManager.GuiAction
	{
		actionName = name, setGameStatus = status, activateObjects = show,
		instantiateObjectsByReference = new GameObject[0], instantiateObjectsFromResource = new string[0],
		messageOnActivation = "", messageOnDeactivation = "",
	};
}
