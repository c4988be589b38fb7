// Jobs 10-14: pause and resume, the quit prompt, game over and the score screen, restart and main menu, the
// competition score link; and the rules they rest on (high score kept unless beaten, one round per run, the
// fake flags, the link's fields).
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a run from a seeded save, drives it by taps, tilt and simulated time, and
/// checks the game status, label texts and the saved "sval" table.
/// </summary>
public class EndTests
{
	/// <summary>
	/// highScore is saved as jsScore. The three seconds after the tap let the run get under way
	/// before a test acts on it.
	/// </summary>
	static void start (int highScore = 0)
	{
		Play.open(() => {
			gCodec.createNewTable();
			gCodec.addValue("jsScore", highScore);
			gCodec.addValue("tutDone", 1);
			gCodec.addValue("achMult", 10);
			gCodec.save("sval");
		});
		Commands.tap("playButton");
		Host.runSeconds(3f);
	}

	// Steers into the side killers and waits until the score screen has counted up.
	static void crash ()
	{
		Input.acceleration = new Vector3(1f, 0f, 0f);
		Host.runSeconds(12f);
		// Tilt is reset so it doesn't carry into later steps of the test.
		Input.acceleration = Vector3.zero;
	}

	/// <summary>
	/// Waits half a second after the tap so screen changes have happened before the test reads
	/// them.
	/// </summary>
	static void tap (string name)
	{
		Commands.tap(name);
		Host.runSeconds(0.5f);
	}

	/// <summary>
	/// Reads saved data rather than live state, so assertions check what was actually written.
	/// </summary>
	static int saved (string key) { return (int)gCodec.load("sval")[key]; }
	static string text (string label) { return Play.find(label).GetComponent<UILabel>().text; }
	/// <summary>
	/// A missing or inactive object both count as not shown.
	/// </summary>
	static bool shown (string name) { GameObject g = Play.find(name); return g != null && g.activeInHierarchy; }
	static GameGlobals.GameStatus status { get { return GameGlobals.instance.getGameStatus(); } }

	[Fact]
	public void pausingOpensTheOptionsAndResumingCountsDown ()
	{
		start();
		tap("pauseButton");
		Assert.Equal(GameGlobals.GameStatus.OPTIONS, status);
		Assert.True(GameGlobals.instance.isGamePause());
		// A score taken while paused must stay the same over one simulated second.
		int score = JigSawGlobals.instance.getScore();
		Host.runSeconds(1f);
		Assert.Equal(score, JigSawGlobals.instance.getScore());
		Commands.tap("resumeButton");
		Host.runSeconds(0.2f);
		// 0.2 s after resuming, the countdown label reads "3"; 2.5 s later the game is expected to
		// be running and scoring again.
		Assert.Equal("3", text("pauseEndLabel"));
		Host.runSeconds(2.5f);
		Assert.False(GameGlobals.instance.isGamePause());
		Assert.Equal(GameGlobals.GameStatus.RUNNING, status);
		Assert.True(JigSawGlobals.instance.getScore() > score);
		// Sending the app to the background and back during a run is expected to reopen the pause
		// options.
		Host.applicationPause(true);
		Host.applicationPause(false);
		Host.frame();
		Assert.Equal(GameGlobals.GameStatus.OPTIONS, status);
		Assert.True(shown("resumeButton"));
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData("Yes", true)]
	[InlineData("No", false)]
	[InlineData(null, false)]
	public void escapeAsksBeforeQuitting (string answer, bool quits)
	{
		Play.open();
		Commands.run("key Escape");
		Assert.Equal("Quit game", EtceteraAndroid.pendingAlert.title);
		Assert.Equal(new[] { "Yes", "No" }, EtceteraAndroid.pendingAlert.buttons);
		Assert.True(GameGlobals.instance.isMasterGamePause());
		// A null answer stands for dismissing the dialog. Only "Yes" is expected to quit, and
		// every path lifts the master pause the prompt set.
		Commands.run(answer == null ? "cancel" : "answer " + answer);
		Assert.Equal(quits, Host.quitRequested);
		Assert.False(GameGlobals.instance.isMasterGamePause());
	}

	// At zero life, or past the finish line (test values bring the end part at once).
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void gameOverCountsUpTheScoreScreenAndSavesTheHighScore (bool atFinish)
	{
		start();
		if (atFinish)
		{
			Preferences.instance.useTestValues = true;
			// Forty seconds with test values are expected to reach the finish, which sets
			// finishReached to 1; the other row ends by crashing.
			Host.runSeconds(40f);
		}
		else
			crash();
		Assert.Equal(atFinish ? 1 : 0, JigSawGlobals.instance.finishReached.eValue);
		int score = JigSawGlobals.instance.getScore();
		Assert.True(score > 0);
		Assert.Equal(GameGlobals.GameStatus.SCORESCREEN, status);
		// Labels use the hlpManager.nummeric.delimiter formatting. With a stored high score of 0
		// any run is a new high, so both labels match and the stamp plays.
		Assert.Equal(hlpManager.nummeric.delimiter(score.ToString()), text("score_value"));
		Assert.Equal(text("score_value"), text("highScore_value"));
		Assert.True(Play.find("highScoreStamp").animation.isPlaying);
		Assert.Equal(score, saved("jsScore"));
		Assert.Equal(1, saved("roundsPlayed"));
		Assert.Equal(1, saved("lPlayed"));
		tap("mainMenuButton");
		Host.runSeconds(1f);
		Assert.Equal(hlpManager.nummeric.delimiter(score.ToString()), text("mainIntroSceneHighScoreValue"));
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(10000000, false)]
	public void theHighScoreIsKeptUnlessBeaten (int stored, bool beaten)
	{
		// In row 10000000, the stored score is expected to survive the crash run, so it stays
		// saved and shown, the stamp stays still and the participation button is hidden.
		start(stored);
		crash();
		int score = JigSawGlobals.instance.getScore();
		Assert.Equal(beaten ? score : stored, saved("jsScore"));
		Assert.Equal(hlpManager.nummeric.delimiter((beaten ? score : stored).ToString()), text("highScore_value"));
		Assert.Equal(beaten, Play.find("highScoreStamp").animation.isPlaying);
		Assert.Equal(beaten, shown("participationButton"));
	}

	// Restart from the score screen starts the next run at once; the main menu from the in-game options shows the intro.
	// Either way the run is counted once.
	[Theory]
	[InlineData(false, "restartButton", GameGlobals.GameStatus.RUNNING)]
	[InlineData(true, "mainMenuButton", GameGlobals.GameStatus.PREPARING)]
	public void restartAndMainMenuReloadTheSceneAndCountTheRoundOnce (bool fromOptions, string button, GameGlobals.GameStatus after)
	{
		start();
		if (fromOptions)
			tap("pauseButton");
		else
			crash();
		Commands.tap(button);
		bool throughEmpty = false;
		// The name is checked before each frame, for up to 75 frames, to catch the pass through
		// "emptyLevel". Afterwards the game level is expected loaded: running after a restart,
		// preparing after the main menu.
		for (int i = 0; i < 75; i++, Host.frame())
			throughEmpty |= Application.loadedLevelName == "emptyLevel";
		Assert.True(throughEmpty);
		Assert.Equal(Scene.gameLevel, Application.loadedLevelName);
		Assert.Equal(after, status);
		if (!fromOptions)
			Assert.Equal(0, PlayerPrefs.GetInt("startFast"));
		Assert.Equal(1, saved("roundsPlayed"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void theParticipationButtonOpensTheEncryptedLinkOfTheRun ()
	{
		// Set before the run and cleared in finally so no other test sees it. Because it is
		// cleared before the button is tapped, the test expects the link to use the key in force
		// during the run.
		Scene.scoreKey = "test-key-1234";
		try
		{
			start();
			crash();
		}
		finally { Scene.scoreKey = ""; }
		tap("participationButton");
		string url = EtceteraAndroid.lastWebViewUrl;
		Assert.StartsWith("http://www.competition.example/click-clean-system_mobile/form?code=", url);
		// Everything after "code=" is percent-unescaped and base64-decoded. The first 16 bytes are
		// the IV and the rest is AES-CBC ciphertext, decrypted with the SHA-256 hash of the key
		// string as a 256-bit key.
		byte[] data = Convert.FromBase64String(Uri.UnescapeDataString(url.Substring(url.IndexOf("code=") + 5)));
		string query;
		using (Aes aes = Aes.Create())
		{
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes("test-key-1234"));
			aes.IV = data.Take(16).ToArray();
			query = Encoding.UTF8.GetString(aes.DecryptCbc(data.Skip(16).ToArray(), aes.IV));
		}
		// The plaintext is a query string of 27 name=value pairs. ToDictionary throws on a
		// repeated name, and a pair without '=' throws at p[1].
		var v = query.Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);
		Assert.Equal(27, v.Count);
		// v5 holds the seed as coded digits. Every other field is decoded with gCodec.nD against
		// that seed, so the seed must be read first.
		int seed = int.Parse(plain(v["v5"]));
		Func<string, int> field = k => gCodec.nD(int.Parse(plain(v[k])), seed);
		Assert.InRange(seed, 1234, 99998);
		Assert.Equal(JigSawGlobals.instance.getScore(), field("v4"));
		Assert.Equal(201, field("v8"));
		Assert.Equal(0, field("v22"));
		Assert.Equal(0, field("v25"));
	}

	/// <summary>
	/// Each char's index in "xmqwertzuio" picks the char at the same index in "-0123456789", so
	/// "xqw" gives "-12". A char outside that string gives index -1, which throws
	/// IndexOutOfRangeException.
	/// </summary>
	static string plain (string coded) { return new string(coded.Select(c => "-0123456789"["xmqwertzuio".IndexOf(c)]).ToArray()); }

	[Fact]
	public void aFakedRunGivesNoLink ()
	{
		start();
		// One frame at half speed, then back to normal, is expected to set fake code "1". That
		// hides the participation button and opens no link.
		Time.timeScale = 0.5f;
		Host.frame();
		Time.timeScale = 1f;
		crash();
		Assert.Equal("1", GameGlobals.instance.getFakeCode());
		Assert.Equal(GameGlobals.GameStatus.SCORESCREEN, status);
		Assert.False(shown("participationButton"));
		Assert.Null(EtceteraAndroid.lastWebViewUrl);
	}

	// The expected speed grows by 1/65 a second but the speed stops at 5.2: an honest run past 300 s is not flagged.
	[Theory]
	[InlineData(130f, 3.0f, true)]
	[InlineData(130f, 3.4f, false)]
	[InlineData(300f, 5.2f, false)]
	[InlineData(800f, 5.2f, false)]
	public void theSpeedCheckFlagsOnlyASlowSaw (float seconds, float speed, bool flagged)
	{
		start();
		JigSawController saw = JigSawController.instance;
		// The private speedCheckTime field and checkSpeedForManipulation method are reached by
		// reflection. If either is renamed, GetField or GetMethod returns null and the test fails
		// with NullReferenceException; a flagged run is expected to carry fake code "2".
		typeof(JigSawController).GetField("speedCheckTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(saw, seconds);
		saw.speed.eValue = speed;
		typeof(JigSawController).GetMethod("checkSpeedForManipulation", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(saw, null);
		Assert.Equal(flagged, GameGlobals.instance.isGameFaked());
		Assert.Equal(flagged ? "2" : "0", GameGlobals.instance.getFakeCode());
	}
}
