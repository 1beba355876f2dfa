/*
 * Drives whole levels through the in-process host and checks the three ways play stops: the back
 * key pausing it, reaching the finish, and the last level's end story. Each test starts its scene
 * with fresh PlayerPrefs and steers it with tap, touch and key commands at screen coordinates. It
 * then reads the result from scene objects, the static PlayerStats fields, the loaded level name
 * and the rendered output returned by Shown().
 */
using UnityEngine;
using Xunit;

// pausing and ending a level: PlayerPause, PlayerOverview, StoryEnd
public class LevelEndTests : GameTest
{
	[Fact]
	public void TheBackKeyPausesContinueGoesOnAndMenuLeaves()
	{
		Start("level_01");
		Do("touch " + Right, "wait 0.5", "key escape");
		// The position and the level time are captured right after the pause, so the one-second
		// wait can show that neither moves while Time.timeScale is 0.
		float x = Player.position.x, time = PlayerStats.currentTime;
		Do("wait 1");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(x, Player.position.x);
		Assert.Equal(time, PlayerStats.currentTime);
		Assert.Contains("texture continue: playerMenu/button_continue", Shown());
		// Releasing the held Right first keeps that finger from acting during the continue tap,
		// and the half second after it lets the level time run again.
		Do("release", "tap 640 480", "wait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.True(PlayerStats.currentTime > time);
		Assert.DoesNotContain("texture continue", Shown());
		Do("key escape", "wait 0.1");
		Assert.Equal(0, Time.timeScale);
		Do("tap 640 300", "wait 0.1");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		NoErrors();
	}

	[Fact]
	public void FinishShowsTheOverviewAndATapReturnsToTheMap()
	{
		Start("level_01", ("language", 1));
		Stats.AppleFound();
		PassTheStory();
		Do("wait 2");
		// Walking right from x 165 reaches the finish, which freezes the game for the overview;
		// the two seconds waited after the story are what the overview's 0:02 reflects.
		Teleport(165);
		Do("touch " + Right);
		Until(() => Time.timeScale == 0);
		Do("release", "wait 0.5");
		Assert.Equal("level_01", Application.loadedLevelName);
		Assert.Contains("text points: 0 / 1", Shown());
		Assert.Contains("text time: 0:02 / 1:00", Shown());
		Assert.Contains("text apple: Yes", Shown());
		Do("tap 640 360", "wait 0.1");
		Assert.Equal("level", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("furthestLevel"));
		Do("wait 4");
		Assert.NotNull(GameObject.Find("lock(Clone)"));
		NoErrors();
	}

	[Fact]
	public void TheLastLevelEndsWithTheEndStoryAndThenTheMap()
	{
		Start("level_11");
		// With the three Gessler parts switched off the level counts as won, so one second later
		// the end story is running and the overview is not.
		for (int i = 1; i <= 3; i++) GameObject.Find("gessler/gessler_" + i).SetActive(false);
		Do("wait 1");
		Assert.Null(Player.GetComponent<PlayerOverview>());
		Assert.Equal("AARGHH!", Find<GUIText>("story_text").text);
		Assert.Equal("story/story_21", Find<GUITexture>("storyEnd/story_screen").texture.name);
		Do("tap 640 360", "wait 1");
		Assert.Equal("Du hast Gessler besiegt!", Find<GUIText>("story_text").text);
		Do("tap 640 360", "wait 1", "tap 640 360", "wait 1", "tap 640 360", "wait 1");
		Assert.StartsWith("Hol' dir die fehlenden Bonuslevel", Find<GUIText>("story_text").text);
		Assert.Equal("level_11", Application.loadedLevelName);
		Do("tap 640 360", "wait 1");
		Assert.Equal("level", Application.loadedLevelName);
		NoErrors();
	}
}
