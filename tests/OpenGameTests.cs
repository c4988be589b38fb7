/*
 * Checks how the game starts. When a high score of 12345 is saved, the menu shows it as "12.345",
 * plays the "mainLoop" music and keeps the settings and competition views off. When there is no
 * save, the first start writes 0 as the score and 10 as the multiplier, and logs a first-start
 * event.
 */
using UnityEngine;
using Xunit;

public class OpenGameTests
{
	[Fact]
	public void openingShowsTheSavedHighScoreAndPlaysTheMenuMusic ()
	{
		Play.open(() => {
			gCodec.createNewTable();
			gCodec.addValue("jsScore", 12345);
			gCodec.addValue("achMult", 10);
			gCodec.save("sval");
		});
		Assert.Equal("12.345", GameObject.FindGameObjectWithTag("mainIntroSceneHighScoreValue").GetComponent<UILabel>().text);
		Assert.Equal("mainLoop", ObjectManager.getGameObject("globalMusic").GetComponent<AudioSource>().clip.name);
		Assert.False(ObjectManager.getGameObject("settingsGUI").activeSelf);
		Assert.False(ObjectManager.getGameObject("competitionButton").activeSelf);
		Assert.DoesNotContain(FlurryAndroid.logged, l => l.Contains("TheVeryFirstStart"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void aFirstStartWritesTheDefaults ()
	{
		Play.open();
		Assert.Equal(0, (int)gCodec.load("sval")["jsScore"]);
		Assert.Equal(10, (int)gCodec.load("sval")["achMult"]);
		Assert.Contains(FlurryAndroid.logged, l => l.Contains("TheVeryFirstStart"));
	}
}
