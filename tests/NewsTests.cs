// Jobs 22-24: the rate prompt, the update hint, downloads and news, notifications and loading tips.
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test opens the game afresh through Play.open, so the values set in its callback are the
/// ones the opening scene finds.
/// </summary>
public class NewsTests
{
	// One item per language of the scene's langManager (DE, EN, FR, US).
	const string title = "<localizedTitel><text>Im Cache</text></localizedTitel>", content = "<localizedContent><text>Inhalt</text></localizedContent>",
		image = "<localizedImage><path>null</path></localizedImage>";
	/// <summary>
	/// This holds a single live entry, id 7, with one title, content and image block for each of
	/// the four languages. The no-live-entry test builds its variant only by replacing
	/// "&lt;isLive&gt;1".
	/// </summary>
	const string feed = "<feed><newsEntrys><entry id=\"7\"><date>d</date><isLive>1</isLive><link>null</link>"
		+ "<title>" + title + title + title + title + "</title><content>" + content + content + content + content + "</content>"
		+ "<image>" + image + image + image + image + "</image></entry></newsEntrys></feed>";

	// Opens the game with the saved "sval" values and, when given, a data folder with these files (name, content).
	static void open (int[] sval, params string[] files)
	{
		// Each call gets a folder with a new GUID in its name, so files written for one test are
		// never read by another.
		string dir = Path.Combine(Path.GetTempPath(), "jigsaw-data-" + Guid.NewGuid());
		Directory.CreateDirectory(dir);
		Play.made.Add(dir);
		// Files come as name and content pairs. The bound i + 1 < Length drops a trailing name
		// that has no content, so three strings write only one file.
		for (int i = 0; i + 1 < files.Length; i += 2)
			File.WriteAllText(Path.Combine(dir, files[i]), files[i + 1]);
		Play.open(() =>
		{
			gCodec.createNewTable();
			gCodec.addValue("tutDone", 1);
			gCodec.addValue("lPlayed", sval[0]);
			gCodec.addValue("rated", sval[1]);
			gCodec.save("sval");
			// The data source is pointed at the folder only when files were given, as a file URI
			// that ends in "/". Without files, the default source stays in place.
			if (files.Length > 0) Scene.dataBase = new Uri(dir + "/").AbsoluteUri;
		});
		// Both values are cleared once the game has opened, so a later test starts without this
		// folder or a server version.
		Scene.dataBase = "";
		GlobalValueManager.addStringValue("serverVersion", string.Empty);
	}

	/// <summary>
	/// The play button's collider shows whether the menu takes taps; it is off while a dialog
	/// covers the menu.
	/// </summary>
	static bool menuActive () => Play.find("playButton").GetComponent<BoxCollider>().enabled;

	/// <summary>
	/// Six rounds played gives no box and seven gives one. At nine rounds there is still no box,
	/// because rated is already 1.
	/// </summary>
	[Theory]
	[InlineData(6, 0, false)]
	[InlineData(7, 0, true)]
	[InlineData(9, 1, false)]
	public void rateBoxShowsFromTheSeventhRoundUntilAnswered (int played, int rated, bool shown)
	{
		open(new[] { played, rated });
		Assert.Equal(shown, Play.find("stdBox(Clone)") != null);
		Assert.Equal(!shown, menuActive());
	}

	/// <summary>
	/// "rate" and "no" both store rated as 1 and keep the count at 7. "later" leaves rated at 0 and
	/// resets lPlayed to 0.
	/// </summary>
	[Theory]
	[InlineData("rate", 1, 7)]
	[InlineData("no", 1, 7)]
	[InlineData("later", 0, 0)]
	public void rateAnswerIsSavedAndTheMenuComesBack (string answer, int rated, int played)
	{
		open(new[] { 7, 0 });
		Host.runSeconds(0.5f);
		Commands.tap(answer);
		Host.runSeconds(0.5f);
		Hashtable sval = gCodec.load("sval");
		Assert.Equal(rated, (int)sval["rated"]);
		Assert.Equal(played, (int)sval["lPlayed"]);
		Assert.Null(Play.find("stdBox(Clone)"));
		Assert.True(menuActive());
	}

	/// <summary>
	/// The settings screen shows version 2.0.1, so only "202" is newer; "201" is the same version
	/// and "200" is older.
	/// </summary>
	[Theory]
	[InlineData("202", true)]
	[InlineData("201", false)]
	[InlineData("200", false)]
	public void updateHintOnlyForANewerServerVersionAndOncePerSession (string server, bool shown)
	{
		open(new[] { 0, 0 }, "version.txt", server, "competition.txt", "1");
		Assert.Equal(shown, AskForUpdateManager.instance.askForUpdateNecessary());
		// The hint is asked for twice, but at most one UIRoot may appear. After that,
		// askForUpdateNecessary is false even for "202", because the hint is shown once per
		// session.
		AskForUpdateManager.instance.askForUpdate();
		AskForUpdateManager.instance.askForUpdate();
		Host.runFrames(1);
		Assert.Equal(shown ? 1 : 0, UnityEngine.Object.FindObjectsOfType(typeof(UIRoot)).Length);
		Assert.False(AskForUpdateManager.instance.askForUpdateNecessary());
		// The server version set through version.txt is cleared again so it does not carry into
		// the next test.
		GlobalValueManager.addStringValue("serverVersion", string.Empty);
	}

	[Fact]
	public void newsAreDownloadedCachedShownAndMarkedRead ()
	{
		open(new[] { 0, 0 });
		// No files are given here, so the feed comes from the default source. It is cached in
		// newsXml and stamped with today's day of the year.
		Assert.NotEqual("null", PlayerPrefs.GetString("newsXml", "null"));
		Assert.Equal(DateTime.Now.DayOfYear.ToString(), PlayerPrefs.GetString("newsXml_updateTime"));
		Assert.Equal("1", GlobalValueManager.getStringValue("competition"));
		GUIManager.instance.showGUI("news");
		GUIManager.instance.showGUI("mainMenu");
		Host.runSeconds(0.5f);
		// After the menu has shown for half a second, its counter gives two unread entries.
		Assert.Equal("2", Play.find("newsCount").GetComponent<UILabel>().text);
		Commands.tap("newsButton");
		Host.runSeconds(0.5f);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(UILabel)) as UILabel[], l => l.text == "New saw blades");
		Commands.tap("newsBackButton");
		Host.runSeconds(0.5f);
		// Leaving the news page removes the counter and saves the ids read as a comma-separated
		// list.
		Assert.Null(Play.find("newsCount"));
		Assert.Equal("1,2,3", PlayerPrefs.GetString("allreadyReadNews"));
		Assert.Empty(Host.exceptions);
	}

	// A feed without a live entry makes no news page, and a language change still reaches the labels.
	[Fact]
	public void aFeedWithoutALiveEntryMakesNoPageAndLeavesTheLanguageChange ()
	{
		// The value is cleared first, so the empty result below can only come from this start.
		GlobalValueManager.addStringValue("news", string.Empty);
		open(new[] { 0, 0 }, "news.xml", feed.Replace("<isLive>1", "<isLive>0"));
		Commands.tap("settingsButton");
		Host.runSeconds(0.5f);
		Commands.tap("langButton");
		Host.runSeconds(0.5f);
		Assert.Equal("Einstellungen", Play.find("settingsTitle").GetComponent<UILabel>().text);
		// A feed with no live entry leaves the news value empty, yet the language change still
		// relabels the settings title.
		Assert.Equal("", GlobalValueManager.getStringValue("news"));
		Assert.Empty(Host.exceptions);
	}

	// The source is missing: a cache of today is used (news parsed), an older one is kept but not parsed; nothing throws.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void missingSourceFallsBackToTheCache (bool fresh)
	{
		GlobalValueManager.addStringValue("news", string.Empty);
		Play.open(() =>
		{
			// The folder does not exist, so the download fails. The stamp "400" is past any day of
			// the year (366 at most), so that cache is never taken as today's.
			Scene.dataBase = "file:///nonexistent-jigsaw-data/";
			PlayerPrefs.SetString("competition", "1");
			PlayerPrefs.SetString("newsXml", feed);
			PlayerPrefs.SetString("newsXml_updateTime", fresh ? DateTime.Now.DayOfYear.ToString() : "400");
		});
		Scene.dataBase = "";
		Assert.Equal("1", GlobalValueManager.getStringValue("competition"));
		Assert.Equal(fresh, GlobalValueManager.getStringValue("news").Contains("Im Cache"));
		// In both cases the cache is left exactly as it was.
		Assert.Equal(feed, PlayerPrefs.GetString("newsXml"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void oneNotificationAtATimeRemovedAfterItsTime ()
	{
		Play.open();
		// The second call comes while the first toast is showing. It is dropped, not queued,
		// because after 2.5 s no list is left, and 2.5 s is well past the 1 s duration.
		NotificationManager.showNotification("inetIcon", "noInt", 1f);
		NotificationManager.showNotification("lockIcon", "timedUse", 1f);
		Host.runFrames(1);
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(ListView)));
		GameObject toast = Play.find("listViewNotification(Clone)");
		Assert.Equal("No internet connection.", toast.GetComponentInChildren<UILabel>().text);
		Assert.Equal("inetIcon", toast.GetComponentInChildren<UITexture>().mainTexture.name);
		Host.runSeconds(2.5f);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(ListView)));
		NotificationManager.showNotification("lockIcon", "timedUse", 1f);
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(ListView)));
	}

	[Fact]
	public void loadingTipsRotate ()
	{
		Play.open();
		// Four loads cycle through three tips. i = 0 shows tipps[0] and saves 1, i = 2 shows
		// tipps[2] and saves 0, and i = 3 shows tipps[0] again and saves 1.
		for (int i = 0; i < 4; i++)
		{
			Application.LoadLevel("emptyLevel");
			// Two frames give the loading screen time to set its label and texture.
			Host.runFrames(2);
			UILabel label = Play.find("tippLabel").GetComponent<UILabel>();
			Assert.Equal(langManager.instance.getText("tippText", Scene.tipps[i % 3], ""), label.text);
			Assert.Equal(Scene.tipps[i % 3], Play.find("tippTexture").GetComponent<UITexture>().material.mainTexture.name);
			Assert.Equal((i + 1) % 3, (int)gCodec.load("sval")["nTipp"]);
			Host.runSeconds(0.5f);
		}
	}
}
