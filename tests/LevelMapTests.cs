/*
 * Checks the level map scene: how it reads saved progress from PlayerPrefs, which waypoints and
 * locks it shows, and selection either by tapping a marker or by calling LevelController.Select.
 * It also checks the side panel's texts, camera panning and zooming, and the unlock rules of story
 * and bonus levels. Markers are found by their "Level N" names and tapped through TapAt, which
 * turns a map position into a screen point.
 */
using UnityEngine;
using Xunit;

// the level map (scene "level"): LevelMain, LevelLoader, LevelController, WayPoint, WayPointLock
public class LevelMapTests : GameTest
{
	/// <summary>
	/// Marker names count levels from 1 while the PlayerPrefs keys count from 0, so marker 1 shows
	/// the values stored under played0, currentPoints0 and the like.
	/// </summary>
	private static Vector3 Marker(int level) { return GameObject.Find("Level " + level).transform.position; }

	private static GUIText Panel(string name) { return Find<GUIText>("levelGUI(Clone)/" + name); }

	/// <summary>
	/// The panel sits at x 1 while hidden and at x 0 once a level is selected, which is how these
	/// tests tell whether it is open.
	/// </summary>
	private static float PanelX { get { return GameObject.Find("levelGUI(Clone)").transform.position.x; } }

	[Fact]
	public void MapReadsTheProgressFadesInAndShowsTheWayPoints()
	{
		// With furthestLevel 3 the markers up to level 3 are visible and level 4's is not; of
		// these, only the unplayed level 3 marker has been turned about y.
		Start("level", ("furthestLevel", 3), ("played0", 1), ("played1", 1));
		Do("wait 1.5");
		Assert.True(Find<GUITexture>("levelGUI(Clone)/black").color.a <= 0);
		Assert.Equal(1, PanelX);
		Assert.True(Find<MeshRenderer>("Level 2").enabled);
		Assert.True(Find<MeshRenderer>("Level 3").enabled);
		Assert.False(Find<MeshRenderer>("Level 4").enabled);
		Assert.True(GameObject.Find("Level 3").transform.eulerAngles.y > 0);
		Assert.Equal(0, GameObject.Find("Level 2").transform.eulerAngles.y);
	}

	[Fact]
	public void TappingAnUnlockedLevelZoomsToItAndShowsItsPanel()
	{
		Start("level", ("currentPoints0", 4), ("targetPoints0", 5), ("apple0", 1), ("currentTime0", 65), ("targetTime0", 90), ("played0", 1));
		Do(TapAt(Marker(1)), "wait 1");
		Assert.Equal(0, PanelX);
		Assert.Equal("1", Panel("level").text);
		Assert.Equal("SCHAECHTENTAL", Panel("levelName").text);
		Assert.Equal("4 / 5", Panel("points").text);
		Assert.Equal("Ja", Panel("apple").text);
		Assert.Equal("1:05", Panel("currentTime").text);
		Assert.Equal("1:30", Panel("targetTime").text);
		// The totals sum over all levels: one level with 4 of 5 points, one apple and 65 seconds
		// inside a 90-second target gives 1 / 21 apples and 1 / 21 levels in time.
		Assert.Equal("4 / 5", Panel("pointsTotal").text);
		Assert.Equal("1 / 21", Panel("appleTotal").text);
		Assert.Equal("1 / 21", Panel("timeTotal").text);
		Assert.True(Camera.main.orthographicSize < 12);
		Assert.True(Camera.main.transform.position.x < -20);
	}

	[Fact]
	public void TappingALockedLevelShowsItsUnlockText()
	{
		Start("level");
		Do(TapAt(Marker(3)), "wait 0.5");
		Assert.True(Panel("unlock").enabled);
		Assert.False(Panel("levelName").enabled);
		Assert.Equal("Schaffe zuerst Level 2", Panel("unlock").text);
		Assert.Contains("texture bg: level/level_bg_locked", Shown());
		// Start can run twice in one test; the second call loads a new scene with a new prefs
		// file, and Dispose deletes both files.
		Start("level", ("language", 1));
		Do(TapAt(Marker(12)), "wait 0.5");
		Assert.Equal("Still missing:\n5 edelweiss", Panel("unlock").text);
	}

	[Fact]
	public void PlayLoadsTheSelectedLevelAndBackClosesThePanel()
	{
		Start("level", ("masteredLevel", 1));
		Do(TapAt(Marker(1)), "wait 0.5", "tap 300 360", "wait 0.1");
		Assert.Equal(1, PanelX);
		Do(TapAt(Marker(1)), "wait 0.5", "tap 1000 100", "wait 1");
		Assert.StartsWith("level/laden_", Find<GUITexture>("levelGUI(Clone)/black").texture.name);
		Assert.Equal(0, PlayerPrefs.GetInt("masteredLevel"));
		Do("wait 2");
		Assert.Equal("level_01", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void HomeGoesBackToTheMainMenu()
	{
		Start("level");
		Do(TapAt(GameObject.Find("home").transform.position), "wait 3");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void DragPansPinchZoomsAndDoubleTapZoomsInAndOut()
	{
		Start("level");
		Do("touch 500 360 780 360", "wait 0.1", "move -100 0", "wait 0.1", "release", "wait 0.1");
		// The spread of two fingers is expected to give a size of 32 - 23 * 0.2 = 27.4, and the
		// one-finger drag after it a camera x of 0.4 * 0.2 * 29 = 2.32, each to two decimals.
		Assert.Equal(32 - 23 * 0.2f, Camera.main.orthographicSize, 2);
		Do("touch 640 360", "wait 0.1", "move -200 0", "wait 0.1", "release", "wait 0.1");
		Assert.Equal(0.4f * 0.2f * 29, Camera.main.transform.position.x, 2);
		// The world point under the double-tap spot is captured before zooming, because the
		// camera's y after zooming in is expected at that point's y times 20 / 21.
		Vector3 spot = Camera.main.ScreenPointToRay(new Vector3(520, 500, 0)).origin;
		Do("tap 520 500", "tap 520 500", "wait 2");
		Assert.True(Camera.main.orthographicSize < 10);
		Assert.Equal(spot.y / 21 * 20, Camera.main.transform.position.y, 1);
		Do("tap 520 500", "tap 520 500", "wait 2");
		Assert.True(Camera.main.orthographicSize > 31);
		Assert.Equal(1, PanelX);
	}

	[Fact]
	public void MasteredLevelOpensTheNextLockAndAnUnlockedBonusLevelOpensItsLockOnce()
	{
		// Mastering level 1 with level 2 the furthest puts the lock over marker 3; it turns into
		// particles and is removed within the waits.
		Start("level", ("masteredLevel", 1), ("furthestLevel", 2));
		Do("wait 0.5");
		Assert.Equal(Marker(3).x, GameObject.Find("lock(Clone)").transform.position.x);
		Do("wait 3");
		Assert.NotNull(GameObject.Find("parsys_lock(Clone)"));
		Do("wait 6");
		Assert.Null(GameObject.Find("lock(Clone)"));

		// Five points in level 1 unlock bonus level 12: its lock appears 6 above the marker,
		// bonusLock12 is stored, and the lock fades to alpha 0 and scales to 3, so a reload no
		// longer shows it.
		Start("level", ("currentPoints0", 5));
		Do("wait 0.5");
		GameObject lockModel = GameObject.Find("lock(Clone)");
		Assert.Equal(Marker(12) + new Vector3(0, 6, 0), lockModel.transform.position);
		Assert.Equal(1, PlayerPrefs.GetInt("bonusLock12"));
		Do("wait 2.5");
		Assert.Equal(0, lockModel.renderer.material.color.a, 2);
		Assert.Equal(3, lockModel.transform.localScale.x, 1);
		Assert.NotNull(GameObject.Find("parsys_lock(Clone)"));
		Application.LoadLevel("level");
		Do("wait 1");
		Assert.Null(GameObject.Find("lock(Clone)"));
		NoErrors();
	}

	[Fact]
	public void AStoryLevelOpensWhenTheLevelBeforeWasPlayed()
	{
		// With only level 2 played, level 1 is open, level 2 still asks for level 1, and level 3
		// opens because the level before it was played.
		Start("level", ("played1", 1));
		Find<LevelController>("Level 1").Select();
		Assert.True(Panel("levelName").enabled);
		Find<LevelController>("Level 2").Select();
		Assert.Equal("Schaffe zuerst Level 1", Panel("unlock").text);
		Assert.False(Panel("levelName").enabled);
		Find<LevelController>("Level 3").Select();
		Assert.True(Panel("levelName").enabled);
		Assert.False(Panel("unlock").enabled);
	}

	// level 14 asks for 15 edelweiss, 1 apple and 1 level in expert time
	[Theory]
	[InlineData(15, 1, 0, "Es fehlen noch:\n1 Level in Expertenzeit")]
	[InlineData(15, 0, 50, "Es fehlen noch:\n1 Äpfel")]
	[InlineData(14, 1, 50, "Es fehlen noch:\n1 Edelweiss")]
	[InlineData(15, 1, 50, null)]
	public void ABonusLevelAsksForEachTotal(int points, int apple, int time, string missing)
	{
		// Each row meets two of the three totals and falls short of the third by one, and the last
		// row meets all three; a time of 50 against a target of 60 counts as expert time, while 0
		// does not.
		Start("level", ("currentPoints0", points), ("apple0", apple), ("currentTime0", time), ("targetTime0", 60));
		Find<LevelController>("Level 14").Select();
		Assert.Equal(missing != null, Panel("unlock").enabled);
		if (missing != null) Assert.Equal(missing, Panel("unlock").text);
		else Assert.Equal("IN DEN GOLDMINEN\nBONUSLEVEL", Panel("levelName").text);
	}

	[Fact]
	public void TappingEmptyMapSpaceSelectsNothing()
	{
		Start("level");
		Do("tap 640 200", "wait 0.5", "tap 1000 100", "wait 3");
		Assert.Equal(1, PanelX);
		Assert.Equal("level", Application.loadedLevelName);
		NoErrors();
	}
}
