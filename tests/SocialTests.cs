using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 25-27: Facebook through the sign-in stand-in, recording and analytics, timers and locks.
public class SocialTests : System.IDisposable
{
	public void Dispose () { FacebookAndroid.reset(); }

	// A saved game without the tutorial, a closed Facebook session and, as after a program start, no named timers yet.
	static void open (params (string key, int value)[] saved)
	{
		Play.open(() =>
		{
			FacebookAndroid.reset();
			TimerManager.clearAllTimers();
			gCodec.createNewTable();
			gCodec.addValue("tutDone", 1);
			gCodec.addValue("achMult", 10);
			foreach (var s in saved) gCodec.addValue(s.key, s.value);
			gCodec.save("sval");
		});
	}

	static void tap (params string[] names)
	{
		foreach (string n in names) { Commands.tap(n); Host.runSeconds(0.5f); }
	}

	static int saved (string key) => (int)gCodec.load("sval")[key];
	static int coins () => ResourceManager.instance.getResourceValue("coin");
	static bool active (string name) => Play.find(name) != null;
	static bool shown (string text) => (Object.FindObjectsOfType(typeof(UILabel)) as UILabel[]).Any(l => l.gameObject.activeInHierarchy && l.text == text);

	static void playAndLose ()
	{
		tap("playButton");
		Host.runSeconds(3f);
		JigSawGlobals.instance.subLifeStatus(1f);
		Host.runSeconds(6f);
	}

	[Fact]
	public void theSettingsLoginGivesTheRewardOnceAndLogoutSwapsBack ()
	{
		open();
		tap("settingsButton", "fbLoginButton", "yes");
		Assert.Empty(Host.exceptions);
		Assert.True(FacebookAndroid.isSessionValid());
		Assert.True(active("fbLogoutButton"));
		Assert.False(active("fbLoginButton"));
		Assert.Equal(3000, coins());
		Assert.Equal(1, saved("soAw"));
		Assert.True(shown("Thanks for connecting: 3000 coins!"));
		tap("fbLogoutButton");
		Assert.False(FacebookAndroid.isSessionValid());
		Assert.True(active("fbLoginButton"));
		tap("fbLoginButton", "yes");
		Assert.True(active("fbLogoutButton"));
		Assert.Equal(3000, coins());
		Assert.Empty(Host.exceptions);
	}

	// No reward when the ask box is turned down (no login) or when it was paid before a restart.
	[Theory]
	[InlineData(0, "no", false)]
	[InlineData(1, "yes", true)]
	public void theRewardIsNotPaidWithoutALoginNorTwice (int paid, string answer, bool session)
	{
		open(("soAw", paid));
		tap("settingsButton", "fbLoginButton", answer);
		Assert.Equal(session, FacebookAndroid.isSessionValid());
		Assert.Equal(0, coins());
	}

	// A new high score is posted only once the "scoreShare" timer (8 minutes) has run, which then starts again
	// (and not in the first 25 s after the start: SocialNetworkingInterface's post pause); the score screen's
	// share box likewise after its 12 minutes.
	[Theory]
	[InlineData(480, true)]
	[InlineData(400, false)]
	public void aNewHighScoreIsPostedWhenTheShareTimerAllows (int timerSeconds, bool posted)
	{
		open(("scoreShareTimer", timerSeconds), ("shareBoxTimer", timerSeconds * 3 / 2), ("jsScore", 0));
		FacebookAndroid.sessionOpen = true;
		FacebookAndroid.permissions.AddRange(new object[] { "basic_info", "publish_actions" });
		Host.runSeconds(25f);
		playAndLose();
		string post = "post My new high score: " + JigSawGlobals.instance.getScore() + " points!";
		Assert.Equal(posted, Facebook.told.Any(t => t.StartsWith(post)));
		Assert.Equal(posted, TimerManager.getTimer("scoreShare").time < 60000);
		Assert.Equal(posted, active("shareBox"));
	}

	[Fact]
	public void eachRunStartsAndStopsARecordingWithItsScoreAndLogsToFlurry ()
	{
		open();
		playAndLose();
		Assert.Equal(new[] { "start recording", "stop recording", "metadata score=" + JigSawGlobals.instance.getScore() }, Everyplay.told.Take(3));
		Assert.Contains("event Game_StartNormal", FlurryAndroid.logged);
		Assert.Contains(FlurryAndroid.logged, l => l.StartsWith("event Game_GameOver {highscore="));
		tap("restartButton");
		Host.runSeconds(2f);
		Assert.Equal(2, Everyplay.told.Count(t => t == "start recording"));
	}

	// Using the SMS button locks it for its timer; tapped again it shows the hint, and saving the timers keeps the lock.
	[Fact]
	public void aUsedInviteButtonStaysLockedWithItsHintThroughASave ()
	{
		open();
		tap("settingsButton", "smsButton");
		Assert.NotNull(EtceteraAndroid.lastSmsText);
		EtceteraAndroid.lastSmsText = null;
		Host.runSeconds(2f);
		Host.applicationPause(true);
		Host.applicationPause(false);
		tap("backButton", "settingsButton", "smsButton");
		Assert.Null(EtceteraAndroid.lastSmsText);
		Assert.True(shown("Available again soon."));
		Assert.Equal(1, saved("smsObjectLock"));
		Assert.Equal(2, saved("smsObjectLockTimer"));
	}

	[Fact]
	public void aSavedLockEndsWithItsTimer ()
	{
		open(("smsObjectLock", 1), ("smsObjectLockTimer", 470));
		tap("settingsButton", "smsButton");
		Assert.Null(EtceteraAndroid.lastSmsText);
		Host.runSeconds(10f);
		tap("backButton", "settingsButton", "smsButton");
		Assert.NotNull(EtceteraAndroid.lastSmsText);
		Assert.Equal(1, saved("smsObjectLock"));
	}

	// Leaving on Android pauses the app first, so the lock's timer is saved with its flag and stays after a restart.
	[Theory]
	[InlineData("quit")]
	[InlineData("key Escape", "answer Yes")]
	public void aLockSetJustBeforeQuittingStaysAfterARestart (params string[] leave)
	{
		open(("smsObjectLockTimer", 500));
		tap("settingsButton", "smsButton", "backButton");
		foreach (string c in leave) Commands.run(c);
		string file = PlayerPrefs.filePath;
		Play.open(() => { PlayerPrefs.filePath = file; TimerManager.clearAllTimers(); });
		tap("settingsButton", "smsButton");
		Assert.Null(EtceteraAndroid.lastSmsText);
	}

	// The named timers run, are saved on pause and come back after a restart.
	[Fact]
	public void namedTimersRunAreSavedAndReloadedAfterARestart ()
	{
		open(("shareBoxTimer", 100));
		Assert.InRange(TimerManager.getTimer("shareBox").time, 100000, 100600);
		Host.runSeconds(2f);
		Host.applicationPause(true);
		Assert.InRange(saved("shareBoxTimer"), 102, 103);
		string file = PlayerPrefs.filePath;
		PlayerPrefs.Save();
		Play.open(() => { PlayerPrefs.filePath = file; TimerManager.clearAllTimers(); });
		Assert.InRange(TimerManager.getTimer("shareBox").time, 102000, 102600);
		Assert.False(TimerManager.hasTimerFinished("shareBox"));
	}

	// FacebookFriends (not placed in the scene) hears the friend list, then asks each app-using friend's data in turn; the
	// graph stand-in answers each request at once, empty, or with an error without a session. A reply goes to the handler
	// the request was given, as the plug-in does.
	static void fbReply (string handler, params Hashtable[] items) =>
		((System.Action<string, object>)typeof(FacebookFriends).GetField(handler, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))(null, new Hashtable { { "data", new ArrayList(items) } });

	static Hashtable friend (string uid, bool appUser) => new Hashtable { { "uid", uid }, { "name", "n" + uid }, { "pic_square", "" }, { "is_app_user", appUser } };

	// The data is ready once the last app user was asked, whatever friends follow it and whatever the answers.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void friendsDataIsReadyAfterTheLastAppUserWasAsked (bool session)
	{
		open();
		FacebookAndroid.sessionOpen = session;
		FacebookFriends friends = FacebookFriends.instance;
		fbReply("requestHandlerEvent", friend("1", true), friend("2", true), friend("3", false));
		Assert.Equal(2, Facebook.told.Count(t => t.Contains(":collect/gem")));
		Assert.True(friends.isDataReady());
	}

	// An entry of a friend's answer without a count is passed over; the friend's other entries count.
	[Fact]
	public void aFriendsEntryWithoutACountIsPassedOver ()
	{
		open();
		FacebookAndroid.sessionOpen = true;
		FacebookFriends friends = FacebookFriends.instance;
		fbReply("requestHandlerEvent", friend("1", true));
		fbReply("getFriendsUserObjectsEvent", new Hashtable { { "data", new Hashtable { { "level", "2" } } } },
			new Hashtable { { "data", new Hashtable { { "count", 5.0 }, { "level", "3" } } } });
		Assert.Equal("1", friends.getFriendsLevelProgress(3).Keys.Single());
	}
}
