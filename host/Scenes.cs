// The example host's scenes, laid out in code in build order (these are not Unity scene files): only the
// objects that the game's scripts look up by name or need to run.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// There are 24 names, so index 3 is "level_01" and "level_21" is index 23.
	/// Application.LoadLevel(int) and loadedLevel index into this array.
	/// </summary>
	public static string[] names = new string[] { "intro", "menu", "level" }.Concat(Enumerable.Range(1, 21).Select(i => "level_" + i.ToString("00"))).ToArray();

	/// <summary>
	/// LoadScene calls Build while it is building and awakens the root objects only after Build
	/// returns.
	/// </summary>
	public static void Build(string name)
	{
		// "menu" gets a "sound" child under "menu". Any other name is read as a number from its
		// seventh character on, so "level_07" builds level 7.
		if (name == "intro") Make("intro", Vector3.zero, null, typeof(Intro));
		else if (name == "menu") Make("sound", Vector3.zero, Make("menu", Vector3.zero, null, typeof(Menu), typeof(AudioSource)), typeof(AudioSource));
		else if (name == "level") LevelMap();
		else Level(int.Parse(name.Substring(6)));
	}

	/// <summary>
	/// Components are added in the order given, and the transform is returned so that one Make can
	/// be the parent of another.
	/// </summary>
	private static Transform Make(string name, Vector3 position, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		foreach (Type type in components) go.AddComponent(type);
		return go.transform;
	}

	/// <summary>
	/// A null tag keeps the object's current tag. The layer is always overwritten and defaults to
	/// 0.
	/// </summary>
	private static BoxCollider Box(Transform t, Vector3 center, Vector3 size, bool trigger, string tag, int layer = 0)
	{
		BoxCollider box = t.gameObject.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		t.gameObject.tag = tag ?? t.gameObject.tag;
		t.gameObject.layer = layer;
		return box;
	}

	// the level map: markers "Level 1" to "Level 21" on layer 9, the home object and behind it the map on layer 8
	private static void LevelMap()
	{
		// CameraController is not added here; the map camera carries LevelMain.
		Transform cam = Make("cam", new Vector3(0, 0, -10), null, typeof(Camera), typeof(LevelMain), typeof(AudioSource));
		cam.gameObject.tag = "MainCamera";
		Make("sound", Vector3.zero, cam, typeof(AudioSource));
		Make("Levels", Vector3.zero, null, typeof(LevelLoader), typeof(WayPointLock), typeof(AudioSource));
		for (int level = 1; level <= 21; level++)
		{
			// The markers form three rows of seven, each 14 apart in x and 20 apart in y. Level 9
			// is column 1, row 1, at (-28, 0), and level 21 is at (42, -20).
			Transform marker = Make("Level " + level, new Vector3(-42 + (level - 1) % 7 * 14, 20 - (level - 1) / 7 * 20, 0), null, typeof(LevelController), typeof(WayPoint), typeof(MeshRenderer));
			// The markers keep their default tag and sit on layer 9.
			Box(marker, Vector3.zero, new Vector3(4, 4, 4), false, null, 9);
			LevelController controller = marker.GetComponent<LevelController>();
			controller.level = level;
			marker.GetComponent<WayPoint>().level = level;
			marker.GetComponent<WayPoint>().delaySec = 1;
			// Levels 1 to 11 keep the goals at zero.
			if (level <= 11) continue;
			// a bonus level asks for edelweiss, apples and levels in expert time
			controller.pointsNeeded = 5 * (level - 11);
			controller.applesNeeded = (level - 11) / 2;
			controller.timesNeeded = (level - 11) / 3;
		}
		// The home object is tagged "Finish" on layer 8, and the map box lies behind the markers
		// at z 5.
		Box(Make("home", new Vector3(50, -28, 0), null), Vector3.zero, new Vector3(6, 6, 4), false, "Finish", 8);
		Box(Make("map", new Vector3(0, 0, 5), null), Vector3.zero, new Vector3(140, 100, 2), false, null, 8);
	}

	// one layout for all levels; level 11, the last story level, adds the shot at Gessler and the end story
	private static void Level(int level)
	{
		// Every level scene has this one player, named "tell_player", which the scripts find by
		// name.
		Transform player = Make("tell_player", Vector3.zero, null, typeof(CharacterController), typeof(PlayerController), typeof(Animation), typeof(PlayerAnimation), typeof(PlayerStats), typeof(PlayerGUI), typeof(InputController), typeof(AudioSource), typeof(PlayerGameOver), typeof(PlayerPause), typeof(PlayerOverview));
		player.gameObject.tag = "Player";
		player.GetComponent<CharacterController>().center = new Vector3(0, 1, 0);
		// Awake still runs for these three at load, but OnEnable and Start wait until something
		// enables them.
		player.GetComponent<PlayerGameOver>().enabled = false;
		player.GetComponent<PlayerPause>().enabled = false;
		player.GetComponent<PlayerOverview>().enabled = false;
		Make("parsys_boost", Vector3.zero, player, typeof(ParticleSystem)).GetComponent<ParticleSystem>().enableEmission = false;
		Make("parsys_cheese", Vector3.zero, player, typeof(ParticleSystem)).GetComponent<ParticleSystem>().enableEmission = false;
		Make("Tell", Vector3.zero, player, typeof(AudioSource), typeof(SkinnedMeshRenderer));
		// The player is at the origin, so CameraController's Start records an offset of (0, 3,
		// -20).
		Make("camera", new Vector3(0, 3, -20), null, typeof(Camera), typeof(CameraController));

		// ground (tag raft), a gap at 70..76 over the deathzone, a moving platform from 100 to 116
		Box(Make("startBridge", Vector3.zero, null), new Vector3(0, -1, 0), new Vector3(20, 2, 4), false, "raft");
		// The top faces are at y 0. The stretches cover x -10..10, 10..70, 76..100 and 116..176,
		// which leaves the gaps 70..76 and 100..116.
		Box(Make("ground1", new Vector3(40, 0, 0), null), new Vector3(0, -1, 0), new Vector3(60, 2, 4), false, "raft");
		Box(Make("ground2", new Vector3(88, 0, 0), null), new Vector3(0, -1, 0), new Vector3(24, 2, 4), false, "raft");
		Box(Make("ground3", new Vector3(146, 0, 0), null), new Vector3(0, -1, 0), new Vector3(60, 2, 4), false, "raft");
		// The raft covers x 100..106. Its child "target" sits 10 to the right, at world x 113, so
		// the raft's span reaches 116.
		Transform raft = Make("raft", new Vector3(103, 0, 0), null, typeof(PlatformController));
		Box(raft, new Vector3(0, -0.5f, 0), new Vector3(6, 1, 4), false, "raft");
		// Calling Box a second time adds a second collider on the same object: a trigger above the
		// solid deck.
		Box(raft, new Vector3(0, 1, 0), new Vector3(6, 2, 4), true, "raft");
		Make("target", new Vector3(10, 0, 0), raft);
		// The deathzone spans x -120..280 at y -20, below all the ground.
		Box(Make("deathzone", new Vector3(80, -20, 0), null), Vector3.zero, new Vector3(400, 2, 10), true, "deathzone");
		Box(Make("Finish", new Vector3(170, 0, 0), null), new Vector3(0, 5, 0), new Vector3(2, 10, 4), true, "Finish");

		// pick-ups under "items"
		Transform items = Make("items", Vector3.zero, null, typeof(ItemController));
		// Each item's tag equals its kind, so ItemController.GetEdelweiss counts 1 here. The items
		// sit at x 4, 7, 10, 13, 16, 19 and 22.
		string[] kinds = { "fish", "cheese", "edelweiss", "clock", "chocolate", "bolt", "bolt" };
		for (int i = 0; i < kinds.Length; i++)
		{
			Transform item = Make(kinds[i], new Vector3(4 + 3 * i, 0, 0), items, typeof(MeshRenderer));
			Box(item, new Vector3(0, 1, 0), new Vector3(1, 2, 1), true, kinds[i]);
			if (kinds[i] == "cheese" || kinds[i] == "clock") item.gameObject.AddComponent<RotateObject>();
		}
		// The apple floats at y 2.5 outside "items", where a bolt's raycast can hit it.
		Box(Make("apple", new Vector3(30, 2.5f, 0), null, typeof(MeshRenderer)), Vector3.zero, Vector3.one, true, "apple");
		Transform enemy = Make("enemy", new Vector3(45, 0, 0), null, typeof(EnemyController), typeof(MeshRenderer));
		Box(enemy, new Vector3(0, 1.5f, 0), new Vector3(1.5f, 3, 1), false, "enemy");
		// EnemyController reads this child's world position at Start, so the enemy walks between x
		// 45 and 51.
		Make("target", new Vector3(6, 0, 0), enemy);
		Box(Make("rocks", new Vector3(60, 0, 0), null), new Vector3(0, 0.5f, 0), Vector3.one, false, "rocks");

		// story point, signboard, water, record line
		Transform story = Make("story", new Vector3(85, 0, 0), null, typeof(StoryLocal));
		// The story point starts at screen 1 of 2. Its two story screens and the shared
		// "story_text" begin disabled.
		story.GetComponent<StoryLocal>().startScreen = 1;
		story.GetComponent<StoryLocal>().totalScreen = 2;
		StoryScreens(story);
		Make("story_text", Vector3.zero, null, typeof(GUIText)).GetComponent<GUIText>().enabled = false;
		Transform tafel = Make("tafel", new Vector3(5, 0, 5), null, typeof(Tafel));
		// Each board part carries a child named "screen" with a renderer; tafel_1 ends up at world
		// (45, 0, 5).
		Make("screen", Vector3.zero, Make("tafel_0", Vector3.zero, tafel), typeof(MeshRenderer));
		Make("screen", Vector3.zero, Make("tafel_1", new Vector3(40, 0, 0), tafel), typeof(MeshRenderer));
		Make("water", new Vector3(73, -3, 0), null, typeof(Water), typeof(MeshRenderer));
		Transform boards = Make("recordBoards", Vector3.zero, null);
		Make("board_1", new Vector3(5, 0, 5), boards);
		Make("board_2", new Vector3(100, 0, 5), boards);
		Transform line = Make("recordLine", new Vector3(10, 0, 0), null, typeof(RecordLineScript), typeof(MeshRenderer));
		Box(line, new Vector3(0, 5, 0), new Vector3(0.5f, 10, 4), true, null);
		// The record line gets the parent of both boards, at x 5 and 100.
		line.GetComponent<RecordLineScript>().tafeln = boards;
		Make("resetPlayerPos", Vector3.zero, null, typeof(ResetPlayerPos));
		Make("progressLog", Vector3.zero, null, typeof(ProgressLog));
		// Only level 11 goes on to add the shot at Gessler and the end story.
		if (level != 11) return;

		// the last story level: shoot Gessler three times (into the scene), then the end story
		player.GetComponent<PlayerController>().lastLevel = true;
		// The three boxes are at z 10, 11 and 12 and span x 19..29. A bolt sent into the scene
		// moves along +z and sets each enemy box it hits inactive.
		Transform gessler = Make("gessler", new Vector3(24, 0, 10), null, typeof(ShootLevel));
		for (int i = 0; i < 3; i++)
			Box(Make("gessler_" + (i + 1), new Vector3(0, 0, i), gessler, typeof(ShootLevel)), new Vector3(0, 1.5f, 0), new Vector3(10, 3, 1), false, "enemy");
		Transform storyEnd = Make("storyEnd", Vector3.zero, null, typeof(StoryEnd));
		storyEnd.GetComponent<StoryEnd>().startScreen = 21;
		storyEnd.GetComponent<StoryEnd>().totalScreen = 5;
		// StoryEnd starts at screen 21 and shows 5. It stays disabled until PlayerOverview's Start
		// enables it through the reference set below.
		storyEnd.GetComponent<StoryEnd>().enabled = false;
		StoryScreens(storyEnd);
		player.GetComponent<PlayerOverview>().storyEnd = storyEnd.GetComponent<StoryEnd>();
	}

	/// <summary>
	/// Both screens are created disabled.
	/// </summary>
	private static void StoryScreens(Transform story)
	{
		Make("story_screen", Vector3.zero, story, typeof(GUITexture)).GetComponent<GUITexture>().enabled = false;
		Make("black_screen", Vector3.zero, story, typeof(GUITexture)).GetComponent<GUITexture>().enabled = false;
	}
}
