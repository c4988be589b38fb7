// The settings screen ("settingsGUI") and what it works with: the language button (langManager, usLang,
// CountryDetection, ixdalinLangButton, USbutton), the sound sliders (SoundVolumeManager), the link and invite
// buttons (SettingsBehaviour, FriendsShareManager), the tutorial checkbox, reset (ResetGame); the fonts per
// language, and the tutorial's hint views and their triggers on the tutorial part.
using UnityEngine;

public static partial class Scene
{
	/// <summary>Setting of the start program: the country code CountryDetection reports ("" = the system's region).</summary>
	public static string country = "";

	static readonly string[] langIds = { "de", "en", "fr", "us" };
	static GameObject tutorialCheck;
	static UISlider musicSlider, masterSlider;
	static GameObject resetButton;

	// langManager.LANGUAGE order: DE, EN, FR, DESTENS ("us"). French ships no texts and is not offered; the US
	// language reads the English tables and is offered until usLang hears of a country outside the US and Canada.
	static langManager.LanguagesClass[] languages() => new[]
	{
		lang("de", "Deutsch"), lang("en", "English"),
		new langManager.LanguagesClass { languages = "fr", languageName = "Français" }, lang("us", "English (US)"),
	};

	static langManager.TextAssetData[] tables()
	{
		string[] ids = { "button", "dbox", "shop", "global", "achievment", "socialText", "tippText" };
		var t = new langManager.TextAssetData[ids.Length];
		for (int i = 0; i < ids.Length; i++) t[i] = texts(ids[i]);
		return t;
	}

	// Assets: a font per language ("font/main_<language>", swapped by langManager) and the tutorial's hint views.
	static readonly string[] hints = { "tilt", "line", "obstacle", "jump", "clean", "cleanDestroy", "coin", "flex", "flexDestroy", "go" };
	static readonly GameObject[] hintViews = new GameObject[10];
	static UIFont mainFont;

	static void buildSettingsAssets()
	{
		using (Host.assetScope())
		{
			foreach (string id in langIds)
			{
				GameObject f = new GameObject("main_" + id);
				UIFont font = f.AddComponent<UIFont>();
				Resources.register("font/main_" + id, f);
				if (id == "en") mainFont = font;
			}
			for (int i = 0; i < hints.Length; i++)
			{
				GameObject h = new GameObject(hints[i] + "Hint");
				UILabel l = label(h, "hintLabel", "");
				l.font = mainFont;
				string sub = hints[i];
				add<SetLabelText>(l.gameObject, s => { s.textAssetCategory = "button"; s.category = "tutorial"; s.subCategory = sub; });
				add<widgetFade>(h, w => { w.duration = 0.3f; w.widgets = new UIWidget[] { l }; w.exclude = new UIWidget[0]; });
				hintViews[i] = h;
			}
		}
	}

	static void tutorialHints(TutorialManager t)
	{
		t.tiltGUI = t.tiltGUI_nexus = hintViews[0]; t.lineGUI = hintViews[1]; t.obstacleGUI = hintViews[2]; t.jumpGUI = hintViews[3];
		t.cleanGUI = hintViews[4]; t.cleanDestroyGUI = hintViews[5]; t.coinGUI = hintViews[6]; t.flexGUI = hintViews[7];
		t.flexDestroyGUI = hintViews[8]; t.goGUI = hintViews[9];
	}

	// The hints along the tutorial part (the coins lie at z 6..8), each trigger hiding the last hint and showing
	// the next; the last hint fades on the next part. Narrower than the track, so the side killers miss them.
	static void tutorialTriggers(GameObject tutorialA, GameObject tutorialB)
	{
		string[] show = { "showTilt", "showLineHint", "showObstacle", "showJump", "showClickAndClean", "showClickAndCleanDestroy", "showCoin", "showFlex", "showFlexDestroy", "showGo" };
		string[] hide = { "hideTilt", "hideLineHint", "hideObstacle", "hideJump", "hideClickAndClean", "hideClickAndCleanDestroy", "hideCoin", "hideFlex", "hideFlexDestroy", "hideGo" };
		float[] z = { 1.25f, 2, 3, 4, 5, 8.75f, 9.5f, 10.25f, 11, 11.75f };
		for (int i = 0; i <= show.Length; i++)
		{
			GameObject g = obj("tutorialHint", i < show.Length ? tutorialA : tutorialB, new Vector3(0, 0, i < show.Length ? z[i] : 2));
			box(g, new Vector3(4.8f, 2, 0.5f));
			var calls = new System.Collections.Generic.List<MessageDispatcher.MessageData>();
			if (i > 0) calls.Add(new MessageDispatcher.MessageData { functionName = hide[i - 1], targetByTagName = "tutorialManager" });
			if (i < show.Length) calls.Add(new MessageDispatcher.MessageData { functionName = show[i], targetByTagName = "tutorialManager" });
			add<TriggerManager>(g, t =>
			{
				t.triggerOnlyByTag = "all"; t.disableTriggerOnEnter = true;
				t.mAction = new[] { new MessageDispatcher.MessageAction { actionName = "hint", mData = calls.ToArray() } };
			});
		}
	}

	// GameGlobals and JigSawGlobals live on two objects (GameGlobals.resetScoreValues sends on to the tagged
	// "jigSawGlobals", which on one object would call itself): a message goes to the one that has the method.
	static string globalsTag(string function) => typeof(JigSawGlobals).GetMethod(function) != null ? "jigSawGlobals" : "gameGlobals";

	static GameObject globalsFor(string function, GameObject jigSawGlobals) =>
		globalsTag(function) == "jigSawGlobals" ? jigSawGlobals : jigSawGlobals.transform.Find("gameGlobals").gameObject;

	// A button whose label is "button"-tagged and named after its key in the "button" table.
	static GameObject textButton(GameObject parent, string name, string key, GameObject target, string message, string showGUI = null)
	{
		GameObject b = button(parent, name, "", target, message, showGUI);
		GameObject l = b.transform.Find("label").gameObject;
		l.name = key; l.tag = "button";
		l.GetComponent<UILabel>().font = mainFont;
		return b;
	}

	static void byType(GameObject button, CustomDataType.ObjectType type)
	{
		foreach (MessageDispatcher.MessageAction a in button.GetComponent<cButton>().mAction)
			foreach (MessageDispatcher.MessageData d in a.mData) d.targetByObjectType = type;
	}

	// The settings screen, opened from the main menu's settings button.
	static void buildSettings(GameObject menu, GameObject settings, GameObject tutorialBox)
	{
		textButton(menu, "settingsButton", "settingsButton", null, null, "settings");
		add<SetButtonTextOnEnable>(menu);
		SettingsBehaviour links = add<SettingsBehaviour>(settings, s =>
		{
			s.productsLink = "http://www.tools.example/products";
			s.imprintDE = "http://www.tools.example/de/impressum"; s.imprintEN = "http://www.tools.example/en/imprint"; s.imprintFR = "http://www.tools.example/fr/mentions";
		});
		add<SetButtonTextOnEnable>(settings);
		add<SwapFontOnEnable>(settings);
		UILabel title = label(settings, "settingsTitle", "");
		title.font = mainFont;
		add<SetLabelText>(title.gameObject, s => { s.textAssetCategory = "global"; s.category = "settings"; s.subCategory = "title"; });
		add<SetVersionString>(label(settings, "versionLabel", "").gameObject, v => v.prefix = "Version ");

		GameObject lang = textButton(settings, "langButton", "settings_language", null, "changeLanguage");
		byType(lang, CustomDataType.ObjectType.langManager);
		add<ixdalinLangButton>(settings, x => x.langButton = lang.GetComponent<cButton>());

		musicSlider = slider(settings, "musicSlider", "settings_music", "setMusicVolume");
		masterSlider = slider(settings, "masterSlider", "settings_master", "setMasterVolume");
		tutorialCheck = tutorialBox;
		label(tutorialBox, "settings_tutorial", "", "button").font = mainFont;

		GameObject products = textButton(settings, "productsButton", "settings_products", settings, "productsButton");
		GameObject productsUS = textButton(settings, "productsButtonUS", "settings_productsUS", settings, "productsButton");
		GameObject imprint = textButton(settings, "imprintButton", "settings_imprint", settings, "imprintButton");
		GameObject privacy = textButton(settings, "privacyButton", "settings_privacy", settings, "imprintButton");
		add<USbutton>(settings, u => { u.stdButton = products; u.usButton = productsUS; u.stdImprintButton = imprint; u.usImprintButton = privacy; });
		textButton(settings, "smsButton", "settings_sms", settings, "perSms");
		textButton(settings, "mailButton", "settings_mail", settings, "perMail");
		resetButton = textButton(settings, "resetButton", "settings_reset", null, "askForReset");
		textButton(settings, "backButton", "settings_back", null, null, "mainMenu");
	}

	static UISlider slider(GameObject parent, string name, string key, string function)
	{
		GameObject g = obj(name, parent);
		box(g, new Vector3(200, 20, 1), false);
		label(g, key, "", "button").font = mainFont;
		return add<UISlider>(g, s => s.functionName = function);
	}

	// The managers the settings reach, made after the globals: the checkbox and the sliders are wired to them.
	static void buildSettingsManagers(GameObject music, GameObject globals)
	{
		UICheckbox check = tutorialCheck.GetComponent<UICheckbox>();
		check.eventReceiver = globals; check.functionName = "tutorialSwitch";
		GameObject sound = root("SoundVolumeManager");
		musicSlider.eventReceiver = masterSlider.eventReceiver = sound;
		add<SoundVolumeManager>(sound, s => { s.musicSlider = musicSlider; s.masterSlider = masterSlider; s.aSource = music.GetComponent<AudioSource>(); });
		add<FriendsShareManager>(root("FriendsShareManager"), f => { f.textKey = "invite"; f.randomRange = new Vector2(1, 4); });
		target(resetButton, add<ResetGame>(root("ResetGame"), r => r.resetTables = new[] { "sval", "aval", "achval" }).gameObject);
		add<CountryDetection>(root("CountryDetection"), c => c.presetCountryCode = country);
	}
}
