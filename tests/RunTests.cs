// Jobs 2-7: a run from the play button - steering and jumping, the streamed track, the score, coins and damage -
// and the rules they rest on (score multiplier, life drain, part window and difficulty, anti-cheat flags).
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The helpers read live values through the game's singletons each time they are used. Most tests
/// call start(), which leaves a normal run already under way.
/// </summary>
public class RunTests
{
	// Opens the game with the tutorial done (and another saved "sval" value).
	static void open (string key = null, int value = 0)
	{
		// Saving tutDone makes the play button start a normal run instead of the tutorial. achMult
		// 10 is a multiplier of 1.0, since it counts in tenths.
		Play.open(() => {
			gCodec.createNewTable();
			gCodec.addValue("jsScore", 0);
			gCodec.addValue("tutDone", 1);
			gCodec.addValue("achMult", 10);
			if (key != null)
				gCodec.addValue(key, value);
			gCodec.save("sval");
		});
	}

	// Taps play and runs on to one second into the run.
	static void start ()
	{
		open();
		Commands.tap("playButton");
		// Three seconds after the tap is one second into the run, so the run itself begins about
		// two seconds after the tap.
		Host.runSeconds(3f);
	}

	static Transform saw { get { return JigSawController.instance.targetTransform; } }
	static float life { get { return JigSawGlobals.instance.getLifeStatus(); } }
	static int score { get { return JigSawGlobals.instance.getScore(); } }

	// A trigger the saw runs into, `ahead` units in front of it.
	static GameObject hazard (string name, string tag, float ahead)
	{
		GameObject g = new GameObject(name);
		g.tag = tag;
		BoxCollider b = g.AddComponent<BoxCollider>();
		// The box is 0.6 wide, 1 high and 0.2 deep. As a trigger it lets the saw pass through, and
		// the game reacts only to the tag.
		b.size = new Vector3(0.6f, 1f, 0.2f);
		b.isTrigger = true;
		g.transform.position = saw.position + Vector3.forward * ahead;
		return g;
	}

	[Fact]
	public void tappingPlayStartsARun ()
	{
		start();
		Assert.Equal(GameGlobals.GameStatus.RUNNING, GameGlobals.instance.getGameStatus());
		Assert.True(GameGlobals.mainCamera.enabled);
		Assert.False(GameGlobals.introCamera.enabled);
		Assert.True(Play.find("hud").activeInHierarchy);
		Assert.Null(Play.find("mainMenu"));
		Transform wood = ObjectManager.getGameObject("woodPart_Start").transform;
		// Of the start part's four wood pieces, only wood2 and wood3 are active.
		Assert.Equal(new[] { false, false, true, true }, Enumerable.Range(0, 4).Select(i => wood.FindChild("wood" + i).gameObject.activeSelf));
		Assert.True(Everyplay.SharedInstance.IsRecording());
		Assert.Contains(FlurryAndroid.logged, l => l.Contains("Game_StartNormal"));
		Assert.True(JigSawController.instance.speed.eValue > 1f);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android)]
	[InlineData(RuntimePlatform.OSXEditor)]
	public void tiltOrKeysSteerAndATouchOrSpaceJumps (RuntimePlatform platform)
	{
		start();
		Application.platform = platform;
		// The editor platform steers with the keys and jumps with Space. Android uses tilt and a
		// touch that begins.
		bool keys = platform == RuntimePlatform.OSXEditor;
		if (keys) Input.setKey(KeyCode.D, true); else Input.acceleration = new Vector3(0.3f, 0, 0);
		Host.runSeconds(0.5f);
		// Steering right for half a second turns the saw between 20 and 90 degrees and moves it
		// right by more than 0.1.
		Assert.InRange(saw.localEulerAngles.y, 20f, 90f);
		Assert.True(saw.localPosition.x > 0.1f);
		Input.setKey(KeyCode.D, false);
		Input.acceleration = Vector3.zero;
		if (keys) Input.setKey(KeyCode.Space, true); else Input.setTouches(new Touch { position = new Vector2(100, 100), phase = TouchPhase.Began });
		Host.frame();
		Input.setKey(KeyCode.Space, false);
		Input.setTouches();
		Host.runSeconds(0.3f);
		// A jump raises the speed above 2.5.
		Assert.True(JigSawController.instance.speed.eValue > 2.5f);
		// godMode keeps the run going while the saw is held left for four seconds, so x stops
		// exactly at the -2.5 edge.
		Preferences.instance.godMode = true;
		if (keys) Input.setKey(KeyCode.A, true); else Input.acceleration = new Vector3(-1f, 0, 0);
		Host.runSeconds(4f);
		Assert.Equal(-2.5f, saw.localPosition.x);
	}

	[Fact]
	public void partsStreamInAsTheSawGoes ()
	{
		start();
		ProcLevelManager m = ProcLevelManager.instance;
		GameObject first = m.getPart(0);
		Host.runSeconds(10f);
		// After ten seconds, the first part of the window has been replaced. Each later part
		// starts at the endPoint of the part before it.
		Assert.NotSame(first, m.getPart(0));
		for (int i = 1; i < 3; i++)
			Assert.Equal(m.getPart(i - 1).transform.FindChild("endPoint").position, m.getPart(i).transform.position);
		Assert.True(JigSawGlobals.instance.procPartTriggerCollision.eValue >= 1);
	}

	[Fact]
	public void theScoreRisesWhileCuttingNearTheLine ()
	{
		open();
		Commands.tap("playButton");
		Host.runSeconds(2.4f);
		Vector3[] trail = Play.find("segmentFolder").GetComponent<MeshFilter>().mesh.vertices;
		int n = trail.Length;
		// The trail's last two vertices are 0.2 apart, checked to two decimals, and the newest one
		// stays within 0.5 of the saw.
		Assert.Equal(0.2f, (trail[n - 1] - trail[n - 2]).magnitude, 2);
		Assert.True((trail[n - 1] - saw.position).magnitude < 0.5f);
		Host.runSeconds(1f);
		int before = score;
		Host.runSeconds(1f);
		int onLine = score - before;
		// At x = -2.4, close to the edge, the score gains only 1 to 20 in a second, against more
		// than 200 on the line.
		saw.localPosition = new Vector3(-2.4f, 0, saw.localPosition.z);
		before = score;
		Host.runSeconds(1f);
		Assert.True(onLine > 200);
		Assert.InRange(score - before, 1, 20);
		Assert.Equal(score.ToString(), Play.find("scoreLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void aCoinAddsTenCoinsSavedAtGameOver ()
	{
		start();
		int coins = ResourceManager.instance.getResourceValue("coin");
		// The coin is 0.3 ahead and is reached within half a second. Its collider is then turned
		// off, so it counts only once.
		GameObject coin = hazard("coin", "coin", 0.3f);
		Host.runSeconds(0.5f);
		Assert.Equal(coins + 10, ResourceManager.instance.getResourceValue("coin"));
		Assert.False(coin.GetComponent<Collider>().enabled);
		// A side wall ends the run, and the game over writes the coin total into the save.
		hazard("sideKiller", "killer", 0.3f);
		Host.runSeconds(2f);
		Assert.Equal(coins + 10, (int)gCodec.load("sval")["coin"]);
	}

	// Two of each within the hurt pause: an obstacle costs half a life once; a side wall or a hole ends the run.
	[Theory]
	[InlineData("obstacle", "killer", 0.5f)]
	[InlineData("sideKiller", "killer", 1f)]
	[InlineData("hole", "hole", 1f)]
	public void hazardsTakeLife (string name, string tag, float loss)
	{
		start();
		float before = life;
		// The second hazard, 0.3 further on, is reached within the hurt pause, so an obstacle
		// costs 0.5 only once. The life bar's fill follows the life value to three decimals.
		hazard(name, tag, 0.3f);
		hazard(name, tag, 0.6f);
		Host.runSeconds(0.6f);
		Assert.InRange(before - life, loss - 0.02f, loss + 0.02f);
		Assert.Equal(life, Play.find("lifeBar").GetComponent<UIFilledSprite>().fillAmount, 3);
		Host.runSeconds(2f);
		// Two seconds later, losing half a life leaves the run going, while losing a full life has
		// reached the score screen.
		Assert.Equal(loss < 1f ? GameGlobals.GameStatus.RUNNING : GameGlobals.GameStatus.SCORESCREEN, GameGlobals.instance.getGameStatus());
	}

	// The multiplier saved at run start, in tenths, clamped to 1.0..1.7: 60 saw points become 60, 78 or 102.
	[Theory]
	[InlineData(5, 60)]
	[InlineData(13, 78)]
	[InlineData(25, 102)]
	public void theScoreIsTheSawScoreTimesTheClampedMultiplier (int achMult, int expected)
	{
		open();
		// The save is rewritten after the game has opened, and setScoreValues reads it again. Ten
		// floating points make 60 saw points: 5 clamps up to 10 and gives 60, 13 stays and gives
		// 78, and 25 clamps down to 17 and gives 102.
		gCodec.createNewTable();
		gCodec.addValue("achMult", achMult);
		gCodec.save("sval");
		JigSawGlobals.instance.setScoreValues();
		JigSawGlobals.instance.addFloatingScore(10f);
		Assert.Equal(expected, score);
	}

	// Life drains 1% a second on the line, up to 4x (squared) 2.5 units off it.
	[Theory]
	[InlineData(0f, 0.0099f, 0.0126f)]
	[InlineData(-2.4f, 0.0380f, 0.0401f)]
	public void lifeDrainsFasterAwayFromTheLine (float x, float min, float max)
	{
		start();
		saw.localPosition = new Vector3(x, 0, saw.localPosition.z);
		float before = life;
		Host.runSeconds(1f);
		// The ranges leave slack for frame timing: about 0.01 on the line, roughly four times that
		// at x = -2.4.
		Assert.InRange(before - life, min, max);
	}

	[Fact]
	public void thePartWindowRandomisesRaisesDifficultyAndEndsWithTheEndPart ()
	{
		start();
		ProcLevelManager m = ProcLevelManager.instance;
		string last = m.getPart(2).name;
		bool twoOthersInARow = false;
		// Across twelve loads, no part repeats the one before it, and at least once two parts
		// without "A(" follow each other. The difficulty is 1 after the fourth load and 2 from the
		// fifth on.
		for (int i = 1; i <= 12; i++)
		{
			JigSawController.instance.loadNextPart();
			string name = m.getPart(2).name;
			Assert.Equal(m.getPart(1).transform.FindChild("endPoint").position, m.getPart(2).transform.position);
			Assert.NotEqual(last, name);
			twoOthersInARow |= !name.Contains("A(") && !last.Contains("A(");
			last = name;
			if (i == 4 || i == 5) Assert.Equal(i == 4 ? 1 : 2, m.getDiffLevel());
		}
		Assert.True(twoOthersInARow);
		Assert.Equal(2, m.getDiffLevel());
		// With useTestValues set, the next load brings the end part, and any further load keeps it
		// in the last slot.
		Preferences.instance.useTestValues = true;
		JigSawController.instance.loadNextPart();
		GameObject end = m.getPart(2);
		Assert.Equal("endPart(Clone)", end.name);
		JigSawController.instance.loadNextPart();
		Assert.Same(end, m.getPart(2));
	}

	// Sequence selection, as the tutorial uses it, goes through the bundle in order and then starts it over.
	[Fact]
	public void theSequenceModeRepeatsTheBundleInOrder ()
	{
		start();
		ProcLevelManager m = ProcLevelManager.instance;
		m.setSelectMode(CustomDataType.SelectMode.SEQUENCE);
		string order = "";
		for (int i = 0; i < 5; i++)
		{
			m.loadNextPart();
			// The fifth character of each part name is collected. Five loads over the three parts
			// give "ABCAB".
			order += m.getPart(2).name[4];
		}
		Assert.Equal("ABCAB", order);
	}

	[Theory]
	[InlineData(1f, false, 1, false, "0")]
	[InlineData(2f, false, 0, true, "1")]
	[InlineData(1f, true, 1, true, "0")]
	public void manipulationFlagsTheGame (float timeScale, bool lifeKept, int hits, bool faked, string code)
	{
		start();
		Preferences.instance.godMode = lifeKept;
		Time.timeScale = timeScale;
		for (int i = 0; i < hits; i++)
		{
			hazard("obstacle", "killer", 0.2f);
			Host.runSeconds(0.7f);
		}
		Host.runSeconds(0.1f);
		// The time scale is set back before the asserts, so later frames run at normal speed.
		Time.timeScale = 1f;
		Assert.Equal(faked, GameGlobals.instance.isGameFaked());
		Assert.Equal(code, GameGlobals.instance.getFakeCode());
	}

	// A saved tip index past the tips (e.g. the list shrank) wraps: the loading screen shows a tip and saves the next.
	[Fact]
	public void aSavedTipIndexPastTheTipsWrapsOnTheLoadingScreen ()
	{
		// A saved nTipp of 4 is past the three tips. It wraps to 4 % 3 = 1, so tipps[1] is shown
		// and 2 is saved as the next index.
		open("nTipp", 4);
		Commands.tap("playButton");
		Host.runSeconds(2f);
		Commands.tap("pauseButton");
		Host.runSeconds(0.5f);
		Commands.tap("mainMenuButton");
		// This waits up to 50 frames for the loading screen's label to appear.
		for (int i = 0; i < 50 && Play.find("tippLabel") == null; i++)
			Host.runFrames(1);
		Host.runFrames(1);
		Assert.Equal(langManager.instance.getText("tippText", Scene.tipps[1], ""), Play.find("tippLabel").GetComponent<UILabel>().text);
		Assert.Equal(2, (int)gCodec.load("sval")["nTipp"]);
		Host.runSeconds(1f);
		// After the load, the main menu is back and the status is PREPARING.
		Assert.Equal(GameGlobals.GameStatus.PREPARING, GameGlobals.instance.getGameStatus());
		Assert.Empty(Host.exceptions);
	}
}
