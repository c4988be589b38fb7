// Jobs 17-21: the settings screen (language, sound, links and invites, tutorial, reset) and the rules they rest on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	/// <summary>
	/// beforeOpen runs inside Play.open, where tests seed PlayerPrefs or saves before the scene
	/// reads them.
	/// </summary>
	static void openSettings (Action beforeOpen = null)
	{
		Play.open(beforeOpen);
		tap("settingsButton");
		Host.runSeconds(0.3f);
	}

	// A tap and the button's action delay.
	static void tap (string name)
	{
		Commands.tap(name);
		Host.runSeconds(0.2f);
	}

	static string text (string name) => Play.find(name).GetComponent<UILabel>().text;

	[Fact]
	public void theLanguageButtonRelabelsSwapsFontsAndSavesTheChoice ()
	{
		openSettings();
		Assert.Equal("Language: English", text("settings_language"));
		Assert.Equal("Version 2.0.1", text("versionLabel"));
		// One tap moves the language from English to Deutsch, stores index 0 under "cl" and swaps
		// the label fonts to main_de.
		tap("langButton");
		Assert.Equal("Sprache: Deutsch", text("settings_language"));
		Assert.Equal("Einstellungen", text("settingsTitle"));
		Assert.Equal("main_de", Play.find("settings_reset").GetComponent<UILabel>().font.name);
		Assert.Equal(0, PlayerPrefs.GetInt("cl"));
		tap("backButton");
		Host.runSeconds(0.3f);
		// After going back, the menu's own settings label follows the new language too.
		Assert.Equal("Einstellungen", Play.find("settingsButton").transform.Find("settingsButton").GetComponent<UILabel>().text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void aUsCountryGivesTheUsLanguageAndGreysTheLanguageButton ()
	{
		Scene.country = "US";
		// The finally block resets the country even if opening fails, so later tests are not
		// affected.
		try { openSettings(); } finally { Scene.country = ""; }
		Assert.Equal("us", langManager.instance.getLangEntity());
		// With only one selectable language, the language button's label is drawn with alpha below
		// 1.
		Assert.Equal(1, langManager.instance.getSelectableLanguagesCount());
		Assert.NotNull(Play.find("productsButtonUS"));
		Assert.Null(Play.find("productsButton"));
		tap("backButton");
		tap("settingsButton");
		Assert.True(Play.find("langButton").GetComponent<cButton>().label.color.a < 1);
		tap("privacyButton");
		Assert.Contains("PrivacyPolicy", EtceteraAndroid.lastWebViewUrl);
		// A later start begins in the saved US language.
		Scene.country = "US";
		// Index 3 is US in the DE, EN, FR, US order of the languages.
		try { Play.open(() => PlayerPrefs.SetInt("cl", 3)); } finally { Scene.country = ""; }
		Assert.Empty(Host.exceptions);
	}

	// The stored index wins over the system language; one not offered moves on to the next offered one.
	[Theory]
	[InlineData(-1, "en")]
	[InlineData(0, "de")]
	[InlineData(2, "en")]
	public void theStoredLanguageIndexIsTakenAtStart (int stored, string entity)
	{
		openSettings(() => { if (stored >= 0) PlayerPrefs.SetInt("cl", stored); });
		Assert.Equal(entity, langManager.instance.getLangEntity());
		// Whatever language was taken at start is written back to "cl", including the case where
		// no index was stored.
		Assert.Equal(langManager.getLangID(), PlayerPrefs.GetInt("cl"));
	}

	[Fact]
	public void theSlidersSetTheVolumesAndTheGameSavesThem ()
	{
		openSettings();
		// The music slider drags 100 left and ends at 0.5; the master slider drags 50 left and
		// ends at 0.75. Neither is saved until loadMainMenu runs.
		UICamera.drag(Play.find("musicSlider"), new Vector2(-100, 0));
		UICamera.drag(Play.find("masterSlider"), new Vector2(-50, 0));
		Assert.Equal(0.75f, AudioListener.volume, 3);
		Assert.Equal(0.5f, ObjectManager.getGameObject("globalMusic").GetComponent<AudioSource>().volume, 3);
		Assert.False(PlayerPrefs.HasKey("mV"));
		GameGlobals.instance.loadMainMenu();
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("mV"), 3);
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("sV"), 3);
	}

	[Fact]
	public void theLinksOpenByLanguageAndTheInvitesCarryTheLocalizedText ()
	{
		// Index 0 is German, so the links carry "de". The SMS text is one of three German lines,
		// followed by a blank line and the app link.
		openSettings(() => PlayerPrefs.SetInt("cl", 0));
		tap("productsButton");
		Assert.Equal("http://www.tools.example/products?locale=de", EtceteraAndroid.lastWebViewUrl);
		tap("imprintButton");
		Assert.Equal("http://www.tools.example/de/impressum", EtceteraAndroid.lastWebViewUrl);
		tap("smsButton");
		Assert.EndsWith("\n\nhttp://app.example/jigsaw", EtceteraAndroid.lastSmsText);
		Assert.Contains(EtceteraAndroid.lastSmsText.Split('\n')[0], new[] { "Ich säge gerade um die Wette. Spiel mit!", "Schaffst du meinen Highscore? Probier es aus!", "Komm mit auf die Sägestrecke!" });
		tap("mailButton");
		Assert.Contains("http://app.example/jigsaw", EtceteraAndroid.lastEmail);
	}

	[Fact]
	public void aFirstRunPlaysTheTutorialHintsInOrderAndSavesTutDone ()
	{
		Play.open();
		Assert.True(TutorialManager.instance.tutorialOn);
		tap("playButton");
		var seen = new List<string>();
		// This runs up to 400 × 0.1 s, that is 40 s, until the score screen. Each distinct
		// non-empty hint is recorded in the order it first appears.
		for (int i = 0; i < 400 && GameGlobals.instance.getGameStatus() != GameGlobals.GameStatus.SCORESCREEN; i++)
		{
			Host.runSeconds(0.1f);
			foreach (UILabel l in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)) as UILabel[])
				if (l.name == "hintLabel" && l.text != "" && !seen.Contains(l.text)) seen.Add(l.text);
		}
		Assert.Equal(new[] { "Tilt the device to steer", "Stay close to the line", "Avoid the obstacles", "Tap to jump",
			"The vacuum makes you invulnerable", "With the vacuum you destroy obstacles", "Collect coins",
			"Flex lets you glide sideways", "With flex, obstacles give coins", "Go!" }, seen);
		Assert.Null(Play.find("goHint(Clone)"));
		Assert.True(TutorialManager.instance.tutorialDone);
		Assert.Equal(1, (int)gCodec.load("sval")["tutDone"]);
	}

	[Fact]
	public void theTutorialCheckboxSwitchesTheTutorial ()
	{
		// tutDone = 1 turns the tutorial off. The checkbox turns it back on and saves tutDone as
		// 0.
		openSettings(() => { gCodec.createNewTable(); gCodec.addValue("tutDone", 1); gCodec.save("sval"); });
		Assert.False(TutorialManager.instance.tutorialOn);
		tap("tutorialCheckBox");
		Assert.True(TutorialManager.instance.tutorialOn);
		Assert.Equal(0, (int)gCodec.load("sval")["tutDone"]);
	}

	[Theory]
	[InlineData("no")]
	[InlineData("yes")]
	public void resetAsksAndOnlyYesDeletesTheSavedGame (string answer)
	{
		openSettings(() => { gCodec.createNewTable(); gCodec.addValue("jsScore", 500); gCodec.addValue("achMult", 10); gCodec.save("sval"); });
		tap("resetButton");
		Host.runSeconds(0.5f);
		Assert.Equal("Reset the game? All progress will be lost.", text("Label_headline"));
		tap(answer);
		Host.runSeconds(1f);
		// After "yes", the save may be missing or lack jsScore, and the menu's high score shows
		// "0". After "no", the 500 is kept.
		Hashtable saved = gCodec.load("sval");
		if (answer == "yes")
		{
			Assert.False(saved != null && saved.ContainsKey("jsScore"));
			Assert.Equal("0", GameObject.FindGameObjectWithTag("mainIntroSceneHighScoreValue").GetComponent<UILabel>().text);
			Assert.Contains(FlurryAndroid.logged, l => l.Contains("Options_GameReseted"));
			// The reloaded scene asks again: dBoxManager and its templates are kept across the load.
			tap("settingsButton");
			Host.runSeconds(0.3f);
			tap("resetButton");
			Assert.NotNull(Play.find("stdBox(Clone)"));
		}
		else
			Assert.Equal(500, (int)saved["jsScore"]);
		Assert.Empty(Host.exceptions);
	}

	// After the reset the achievements start from the cleared save (the first set, no progress, no bonus), also at the next game over.
	[Fact]
	public void aResetStartsTheAchievementsOver ()
	{
		// These saved values give a multiplier of 11 before the reset. After it, the first set is
		// active again at 10, and the game over saves collectGas4 as 0.
		openSettings(() => { gCodec.createNewTable(); gCodec.addValue("score3000", 20000); gCodec.addValue("coins30inRun", 30); gCodec.addValue("collectGas4", 4); gCodec.addValue("beatHighScore2", 1); gCodec.save("achval"); });
		Assert.Equal(11, AchievementManager.instance.getMultiplicator());
		tap("resetButton");
		Host.runSeconds(0.5f);
		tap("yes");
		Host.runSeconds(1f);
		tap("playButton");
		Host.runSeconds(3f);
		// Taking a whole life ends the run, so the score screen follows without any hazard.
		JigSawGlobals.instance.subLifeStatus(1f);
		Host.runSeconds(6f);
		Assert.Equal(GameGlobals.GameStatus.SCORESCREEN, GameGlobals.instance.getGameStatus());
		Assert.Equal(new[] { "score3000", "coins30inRun", "collectGas4" }, AchievementManager.instance.getActiveAchievements().Select(a => a.identifier));
		Assert.Equal(10, AchievementManager.instance.getMultiplicator());
		Assert.Equal(0, (int)gCodec.load("achval")["collectGas4"]);
	}

	// The "key=value;" format: keys trimmed, values kept; a part without "=", an empty last part after a
	// final ";" or a repeated key throw.
	[Theory]
	[InlineData("a=1;\n b= two ", null)]
	[InlineData("a=1;", typeof(IndexOutOfRangeException))]
	[InlineData("a=1;b", typeof(IndexOutOfRangeException))]
	[InlineData("a=1;a=2", typeof(ArgumentException))]
	public void theTextFormatParsesOrThrows (string content, Type error)
	{
		if (error != null)
		{
			Assert.Throws(error, () => hlpManager.list.createDictionaryFromTextAsset(new TextAsset(content)));
			return;
		}
		// The key "b" loses its leading newline and space, while the value keeps its spaces.
		var d = hlpManager.list.createDictionaryFromTextAsset(new TextAsset(content));
		Assert.Equal("1", d["a"]);
		Assert.Equal(" two ", d["b"]);
	}

	[Fact]
	public void aMissingKeyGivesNullTextAndATaggedLabelWithoutKeySaysSo ()
	{
		openSettings();
		// A missing key yields the string "null", not a null reference.
		Assert.Equal("null", langManager.instance.getText("button", "noSuchKey"));
		// The back label is renamed to a key that does not exist, so relabelling shows the
		// not-found text.
		Play.find("settings_back").name = "noSuchKey";
		langManager.instance.changeLanguage();
		Assert.Equal("Translation Not Found", text("noSuchKey"));
	}

	// A stored index past the configured languages (e.g. one removed since) starts in the fallback language.
	[Fact]
	public void aStoredLanguageIndexPastTheLanguagesStartsInEnglish ()
	{
		// Index 4 is past the four configured languages.
		Play.open(() => PlayerPrefs.SetInt("cl", 4));
		Assert.Equal("en", langManager.instance.getLangEntity());
		Assert.Equal("Settings", Play.find("settingsButton").transform.Find("settingsButton").GetComponent<UILabel>().text);
		Assert.Empty(Host.exceptions);
	}
}
