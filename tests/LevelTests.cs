/*
 * Plays level scenes through the in-process host and checks the player's movement, input, items,
 * shooting, enemies, hazards, platforms, saving, story points and level decoration. Tests press
 * the screen spots named Left, Right, Shoot and Jump and wait with Until on conditions read from
 * the scene, so their timing rests on the frame steps that Until and the wait commands run. Places
 * along x in level_01, such as 42 near the enemy or 73 over the deathzone, are reached by
 * Teleport.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// playing a level (scenes "level_NN"): the player's scripts and the level's objects
public class LevelTests : GameTest
{
	[Fact]
	public void HudShowsTheStatsAndLightsThePressedButton()
	{
		// A stored record of 5 is passed once the player walks beyond x 21, so the record is
		// overwritten with the player's whole metres.
		Start("level_01", ("record", 5));
		Do("touch " + Right);
		Until(() => Player.position.x > 21);
		Assert.Contains("texture but_right(Clone): playerGUI/button_right_active", Shown());
		Stats.SubtractLife(2);
		Do("release", "wait 2");
		Assert.Equal("4", Find<GUIText>("txt_bolts(Clone)").text);
		Assert.Equal("0:02", Find<GUIText>("txt_time(Clone)").text);
		Assert.Equal("10", Find<GUIText>("txt_spawnLife(Clone)").text);
		Assert.Equal(Player.position.x.ToString("F0") + "m", Find<GUIText>("txt_points(Clone)").text);
		// Losing 2 of 10 life leaves the full life bar scaled to 0.8.
		Assert.Equal(0.8f, GameObject.Find("tex_lifeFull(Clone)").transform.localScale.x, 2);
		Assert.Equal((int)Player.position.x, PlayerPrefs.GetInt("record"));
		Assert.Contains("texture but_right(Clone): playerGUI/button_right\n", Shown());
	}

	// the top of the jump under way, once the player has landed
	private float JumpHeight()
	{
		// The highest y is folded in inside the condition, so each frame of Until both records it
		// and tests it; requiring more than 0.1 keeps the still-grounded start from ending the
		// wait.
		float top = 0;
		Until(() => (top = Math.Max(top, Player.position.y)) > 0.1f && Find<CharacterController>("tell_player").isGrounded);
		return top;
	}

	[Fact]
	public void ThePlayerWalksRunsTurnsAndJumpsHigherWhenJumpIsHeld()
	{
		Start("level_01");
		Animation animation = Find<Animation>("tell_player");
		Do("touch " + Right, "wait 0.3");
		Assert.True(Player.position.x > 0.5f);
		Assert.InRange(Player.eulerAngles.y, 30, 91);
		Assert.True(animation.IsPlaying("walk"));
		Assert.Equal(8, Find<PlayerController>("tell_player").GetSpeed(), 1);
		Do("wait 1.5");
		Assert.True(animation.IsPlaying("run"));
		Assert.InRange(GameObject.Find("camera").transform.position.x, Player.position.x - 6, Player.position.x);
		float x = Player.position.x;
		Do("touch " + Left, "wait 1");
		Assert.True(Player.eulerAngles.y > 180);
		Assert.True(Player.position.x < x);
		// A tapped Jump gives the short jump and a held one a jump over three times as high; the
		// waits let the player settle between them.
		Do("release", "wait 1", "tap " + Jump);
		float low = JumpHeight();
		Do("wait 0.2", "touch " + Jump);
		float high = JumpHeight();
		Assert.InRange(low, 0.2f, 1);
		Assert.True(high > 3 * low);
	}

	[Fact]
	public void ItemsChangeLifeSpeedPointsTimeAndBoltsAndTakenOnesAreGone()
	{
		Start("level_01");
		// The stats are checked as the player passes x 5, 8, 11, 14, 17 and 20, each just beyond
		// one item, and the speed of 18 is back to 8 a second after the release.
		Do("wait 1", "touch " + Right);
		Until(() => Player.position.x > 5);
		Assert.Equal(8, Stats.GetLife());
		Until(() => Player.position.x > 8);
		Assert.Equal(10, Stats.GetLife());
		Until(() => Player.position.x > 11);
		Assert.Equal(1, Stats.GetCurrentPoints());
		Assert.False(GameObject.Find("edelweiss").GetComponent<BoxCollider>().enabled);
		Until(() => Player.position.x > 14);
		Assert.Equal(0, Stats.GetCurrentTime());
		Until(() => Player.position.x > 17);
		Assert.Equal(18, Find<PlayerController>("tell_player").walkSpeed);
		Until(() => Player.position.x > 20);
		Assert.Equal(2, Stats.GetBolts());
		Do("release", "wait 1");
		Assert.Equal(8, Find<PlayerController>("tell_player").walkSpeed);
		Assert.Null(GameObject.Find("cheese"));
		Assert.Null(GameObject.Find("edelweiss"));
		Assert.NotNull(GameObject.Find("fish"));
		NoErrors();
	}

	[Fact]
	public void AHeldShotFiresABoltThatFindsTheAppleAndKnocksOutAnEnemy()
	{
		Start("level_01");
		// Dropping the Shoot finger while Right stays held fires a held shot; before the pickup
		// near x 20 there is nothing to fire, so only the empty sound plays and no bolt appears.
		Do("touch " + Shoot + " " + Right, "wait 1.2", "touch " + Right, "wait 0.1", "release");
		Assert.Equal("audio/shootEmpty", Find<AudioSource>("tell_player").lastPlayed.name);
		Assert.Null(GameObject.Find("bolt(Clone)"));
		Do("touch " + Right);
		Until(() => Player.position.x > 20);
		Do("release", "wait 1", "touch " + Shoot + " " + Right, "wait 1.2", "touch " + Right, "wait 0.05");
		Assert.NotNull(GameObject.Find("bolt(Clone)"));
		Assert.Equal(3, Stats.GetBolts());
		Do("release", "wait 1");
		Assert.True(Stats.GetApple());
		Assert.Null(GameObject.Find("apple"));
		// The next shot to the right knocks out the enemy ahead, while a shot to the left meets
		// nothing and its bolt is gone within about 1.6 seconds.
		Do("touch " + Shoot + " " + Right, "wait 1.2", "touch " + Right, "wait 0.05", "release", "wait 1.5");
		Assert.Null(GameObject.Find("enemy"));
		Assert.Null(GameObject.Find("bolt(Clone)"));
		Do("touch " + Shoot + " " + Left, "wait 1.2", "touch " + Left, "wait 0.05", "release", "wait 1");
		Assert.NotNull(GameObject.Find("bolt(Clone)"));
		Do("wait 0.6");
		Assert.Null(GameObject.Find("bolt(Clone)"));
		NoErrors();
	}

	[Fact]
	public void AnEnemyThatWalksOverTheBoltsNextPositionIsKnockedOut()
	{
		Start("level_01");
		Transform enemy = GameObject.Find("enemy").transform;
		Do("touch " + Right);
		Until(() => Player.position.x > 20);
		Do("release");
		Teleport(42);
		Until(() => enemy.position.x > 50.9f);
		Do("wait 0.2", "touch " + Shoot + " " + Right, "wait 1.2", "touch " + Right);
		Until(() => GameObject.Find("bolt(Clone)") != null);
		Do("release");
		// walking left, it is beyond the bolt's next step now and holds it one frame later
		enemy.position = new Vector3(GameObject.Find("bolt(Clone)").transform.position.x + 1.9f, 0, 0);
		Do("wait 0.5");
		Assert.Null(GameObject.Find("enemy"));
		Assert.Equal(1, Stats.GetBolts());
	}

	[Fact]
	public void EveryFingerCountsButNothingIsOutputWhileThePlayerIsPutBack()
	{
		Start("level_01");
		// A second finger on Jump while Right stays down still moves and lifts the player, so each
		// touch is read.
		Do("touch " + Right, "wait 0.1", "touch " + Right + " " + Jump, "wait 0.2");
		Assert.True(Player.position.x > 0.3f);
		Assert.True(Player.position.y > 0.5f);
		// Dropping below x 73 starts the put-back: while the CharacterController is off, the
		// outputs read 0 and false even with Right held, and two seconds later x output is 1
		// again.
		Teleport(73, -15);
		Until(() => !Find<CharacterController>("tell_player").enabled);
		Assert.Equal(0, Find<InputController>("tell_player").GetOutputX());
		Assert.False(Find<InputController>("tell_player").GetOutputJump());
		Do("wait 2");
		Assert.Equal(1, Find<InputController>("tell_player").GetOutputX());
	}

	[Fact]
	public void EnemiesAndRocksCostLifeAndTheEnemyStopsThenPatrolsAgainUntilThePlayerIsKilled()
	{
		Start("level_01");
		Transform enemy = GameObject.Find("enemy").transform;
		// Walking right from x 42 runs into the enemy, which costs 1 life; the enemy then stands
		// still for a while before it patrols again.
		Teleport(42);
		Do("touch " + Right);
		Until(() => Stats.GetLife() < 10);
		Do("touch " + Left, "wait 0.6", "release");
		Assert.Equal(9, Stats.GetLife());
		Vector3 stopped = enemy.position;
		Do("wait 0.3");
		Assert.Equal(stopped, enemy.position);
		Do("wait 1");
		Assert.NotEqual(stopped, enemy.position);
		// On layer 10 the enemy's hit costs 3, taking life from 9 to 6; beyond x 58 a hit costs 2
		// and the hits go on until life is 0.
		enemy.gameObject.layer = 10;
		Teleport(enemy.position.x - 3);
		Do("touch " + Right);
		Until(() => Stats.GetLife() < 9);
		Do("touch " + Left, "wait 0.6", "release");
		Assert.Equal(6, Stats.GetLife());
		Teleport(58);
		Do("touch " + Right);
		Until(() => Stats.GetLife() < 6);
		Assert.Equal(4, Stats.GetLife());
		Until(() => Stats.GetLife() == 0);
		Do("wait 0.1");
		Assert.NotNull(GameObject.Find("playerGameOver(Clone)"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(Find<Animation>("tell_player").IsPlaying("die"));
		NoErrors();
	}

	[Fact]
	public void TheDeathzoneCostsASpawnLifeUntilNoneIsLeftAndThenThePlayerFalls()
	{
		Start("level_01");
		// Each drop at x 73 costs one of ten spawn lives, adds at least 20 to the level time and
		// puts the player back at the start; once none is left the player falls and the camera
		// stops following.
		Teleport(73, 5);
		Do("wait 3");
		Assert.Equal(9, Stats.GetSpawnLife());
		Assert.True(Stats.GetCurrentTime() >= 20);
		Assert.Equal(0, Player.position.x, 0);
		Assert.Equal(0, Player.position.y, 1);
		for (int i = 0; i < 9; i++)
		{
			Teleport(73, 5);
			Do("wait 3");
		}
		Assert.Equal(0, Stats.GetSpawnLife());
		Teleport(73, 5);
		Until(() => !Find<CameraController>("camera").enabled);
		Vector3 view = GameObject.Find("camera").transform.position;
		Do("wait 2");
		Assert.Equal(view, GameObject.Find("camera").transform.position);
		Assert.True(Player.position.y < -20);
		Assert.NotNull(GameObject.Find("playerGameOver(Clone)"));
		NoErrors();
	}

	[Fact]
	public void AFallFasterThanABoxIsHighPerFrameStopsOnTheGroundOrIsPutBackByTheDeathzone()
	{
		Start("level_01");
		// Even from y 300 the fall ends on the ground without costing a spawn life, and a fall
		// from 150 over the deathzone is still caught and costs one.
		Teleport(36, 300);
		Until(() => Player.position.y < 1);
		Do("wait 0.5");
		Assert.Equal(0, Player.position.y, 1);
		Assert.Equal(10, Stats.GetSpawnLife());
		Teleport(73, 150);
		Do("wait 4");
		Assert.Equal(9, Stats.GetSpawnLife());
		Assert.Equal(0, Player.position.y, 1);
		NoErrors();
	}

	[Fact]
	public void GameOverRestartsTheLevelLeadsToTheMenuOrOpensTheShop()
	{
		Start("level_03");
		Stats.SubtractLife(10);
		Do("wait 0.1", "tap 640 300", "wait 2");
		// Restarting reloads level_03, so its scene line appears twice in the log.
		Assert.Equal(2, output.ToString().Split('\n').Count(l => l == "scene: level_03"));
		Assert.Equal(1, Time.timeScale);
		Stats.SubtractLife(10);
		Do("wait 0.1", "tap 640 480", "wait 2");
		Assert.Equal("menu", Application.loadedLevelName);
		Application.LoadLevel("level_03");
		Do("wait 0.1");
		Stats.SubtractLife(10);
		Do("wait 0.1", "tap 1100 150", "wait 3");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Contains("texture bg: main/support_bg", Shown());
		NoErrors();
	}

	[Fact]
	public void TheMovingPlatformCarriesThePlayerWhoStandsStillAfterLeavingIt()
	{
		Start("level_01");
		PassTheStory();
		Transform raft = GameObject.Find("raft").transform;
		// Stepping on when the raft reaches x 103 carries the player beyond 106 at ground height;
		// after walking off beyond 118, the player's x holds to one decimal over a second.
		Until(() => raft.position.x == 103);
		Teleport(103, 0.1f);
		Do("wait 1");
		Assert.True(Player.position.x > 106);
		Assert.Equal(0, Player.position.y, 2);
		Until(() => raft.position.x > 111);
		Do("touch " + Right);
		Until(() => Player.position.x > 118);
		Do("release", "wait 0.5");
		float x = Player.position.x;
		Do("wait 1");
		Assert.Equal(x, Player.position.x, 1);
	}

	[Fact]
	public void APlatformGoingDownToTheRightReachesItsTargetAndComesBack()
	{
		Start("level_01");
		// A platform built by hand with a child named target 4 to the right and 2 down makes
		// PlatformController move it from (0, 10) to (4, 8) and back.
		Transform lift = new GameObject("lift").transform;
		lift.position = new Vector3(0, 10, 0);
		new GameObject("target").transform.parent = lift;
		lift.Find("target").localPosition = new Vector3(4, -2, 0);
		lift.gameObject.AddComponent<PlatformController>();
		Until(() => lift.position == new Vector3(4, 8, 0));
		Assert.Equal(new Vector3(4, 8, 0), lift.position);
		Until(() => lift.position == new Vector3(0, 10, 0));
		Assert.Equal(new Vector3(0, 10, 0), lift.position);
	}

	[Fact]
	public void FinishSavesTheProgress()
	{
		// The stored time of 500 is worse than this run, so finishing level 2 within a few seconds
		// overwrites it and also sets furthestLevel 2 and masteredLevel 1.
		Start("level_02", ("currentTime1", 500));
		Teleport(9);
		Do("touch " + Right);
		Until(() => Stats.GetCurrentPoints() == 1);
		Do("release");
		Stats.AppleFound();
		PassTheStory();
		Do("wait 2");
		Teleport(165);
		Do("touch " + Right);
		Until(() => Find<PlayerOverview>("tell_player").enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("currentPoints1"));
		Assert.Equal(1, PlayerPrefs.GetInt("targetPoints1"));
		Assert.Equal(60, PlayerPrefs.GetInt("targetTime1"));
		Assert.Equal(1, PlayerPrefs.GetInt("apple1"));
		Assert.Equal(1, PlayerPrefs.GetInt("played1"));
		Assert.Equal(1, PlayerPrefs.GetInt("lastLevel"));
		Assert.Equal(2, PlayerPrefs.GetInt("furthestLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("masteredLevel"));
		Assert.InRange(PlayerPrefs.GetInt("currentTime1"), 1, 10);
	}

	[Fact]
	public void SaveExitKeepsTheBestTimeAndPoints()
	{
		Start("level_05", ("currentTime4", 40), ("currentPoints4", 3));
		// SaveExit keeps the lower time: against 40, a run of 50.5 leaves 40 in place, 30.5 is
		// stored as 30, and 0.5 does not replace 30.
		PlayerStats.currentTime = 50.5f;
		Stats.SaveExit();
		Assert.Equal(40, PlayerPrefs.GetInt("currentTime4"));
		Assert.Equal(3, PlayerPrefs.GetInt("currentPoints4"));
		PlayerStats.currentTime = 30.5f;
		Stats.SaveExit();
		Assert.Equal(30, PlayerPrefs.GetInt("currentTime4"));
		PlayerStats.currentTime = 0.5f;
		Stats.SaveExit();
		Assert.Equal(30, PlayerPrefs.GetInt("currentTime4"));
	}

	[Fact]
	public void OnTheLastLevelShootingGesslerThreeTimesFinishesIt()
	{
		Start("level_11");
		Do("touch " + Right);
		Until(() => Player.position.x > 22.5f);
		Do("release", "wait 1");
		Assert.Equal(4, Stats.GetBolts());
		// Three leftward shots from beyond x 22.5 finish level 11, which stores played10 and
		// furthestLevel 11.
		for (int i = 0; i < 3; i++) Do("touch " + Shoot + " " + Left, "wait 1.2", "touch " + Left, "wait 0.05", "release", "wait 1");
		Assert.Null(GameObject.Find("gessler/gessler_3"));
		Assert.Equal(1, PlayerPrefs.GetInt("played10"));
		Assert.Equal(11, PlayerPrefs.GetInt("furthestLevel"));
		NoErrors();
	}

	[Fact]
	public void TheStoryPointFreezesTheGameAndShowsItsScreensInTheLanguage()
	{
		Start("level_01", ("language", 1));
		Teleport(84);
		Do("touch " + Right);
		Until(() => Time.timeScale == 0);
		Do("release");
		FadedIn();
		Assert.Equal("story/story_1", Find<GUITexture>("story/story_screen").texture.name);
		Assert.StartsWith("At the beginning of the 13th century", Find<GUIText>("story_text").text);
		float x = Player.position.x;
		TapTheStory();
		FadedIn();
		Assert.Equal("story/story_2", Find<GUITexture>("story/story_screen").texture.name);
		Assert.StartsWith("In the almost impenetrable", Find<GUIText>("story_text").text);
		Assert.Equal(x, Player.position.x);
		// The last screen is tapped with a touch held over two wait steps before its release;
		// after that the game runs again and the story and its text are gone.
		Do("touch 640 360");
		for (int i = 0; i < 6; i++) { Do("wait 0.03"); if (i == 1) Do("release"); }
		Do("wait 1.5");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("story"));
		Assert.Equal(0, Find<GUIText>("story_text").material.color.a);
		NoErrors();
	}

	[Fact]
	public void SignboardsWaterSpinningItemsAndTheRecordLine()
	{
		Start("level_01", ("record", 35), ("language", 1));
		Assert.Equal("tafel/tafel_en_2", Find<MeshRenderer>("tafel/tafel_1/screen").material.mainTexture.name);
		Transform line = GameObject.Find("recordLine").transform;
		Assert.Equal(35, line.position.x);
		// With a record of 35 the line stands at x 35, board 1 is hidden and board 2 is shown;
		// walking beyond the line fades it to alpha 0.
		Assert.False(line.GetComponent<RecordLineScript>().tafeln.Find("board_1").gameObject.activeInHierarchy);
		Assert.NotNull(GameObject.Find("recordBoards/board_2"));
		float water = Find<MeshRenderer>("water").material.mainTextureOffset.y;
		Do("wait 0.5");
		// In half a second the water texture's y offset moves by 0.025, and the cheese and the
		// clock have turned away from their starting angles.
		Assert.Equal(water + 0.025f, Find<MeshRenderer>("water").material.mainTextureOffset.y, 3);
		Assert.InRange(GameObject.Find("cheese").transform.eulerAngles.y, 10, 350);
		Assert.InRange(GameObject.Find("clock").transform.eulerAngles.x, 10, 350);
		Teleport(33);
		Do("touch " + Right);
		Until(() => Player.position.x > 36);
		Do("release", "wait 2");
		Assert.Equal(0, line.GetComponent<MeshRenderer>().material.color.a, 2);
	}

	[Fact]
	public void KeyFPutsThePlayerBackAndTheProgressIsLogged()
	{
		Start("level_01", ("played9", 1), ("currentPoints10", 3));
		Assert.Contains("played: 1", output.ToString());
		Assert.Contains("points: 3 / 0", output.ToString());
		Teleport(30);
		Do("key f");
		Assert.Equal(0, Player.position.x, 1);
	}

	[Fact]
	public void LifeStaysBetweenKilledAndItsMaximum()
	{
		Start("level_01");
		Stats.AddLife(5);
		Assert.Equal(10, Stats.GetLife());
		Stats.SubtractLife(3);
		Assert.Equal(7, Stats.GetLife());
		Stats.SubtractLife(20);
		Assert.Equal(0, Stats.GetLife());
		// Life is capped at 10 and floored at 0, and reaching 0 logs "killed" exactly once even
		// when the subtraction overshoots.
		Assert.Single(output.ToString().Split('\n'), l => l == "killed");
	}
}
