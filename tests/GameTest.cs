using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// starts the host in-process on a scene of its own with PlayerPrefs of its own
public abstract class GameTest : IDisposable
{
	protected StringWriter output = new StringWriter();
	protected Game game;
	private List<string> prefsFiles = new List<string>();

	protected void Start(string scene, params (string key, int value)[] prefs)
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "tell-test-" + Guid.NewGuid() + ".txt");
		prefsFiles.Add(PlayerPrefs.path);
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		game = new Game(output, scene);
	}

	public void Dispose()
	{
		foreach (string file in prefsFiles) File.Delete(file);
	}

	protected void Do(params string[] commands)
	{
		foreach (string command in commands) game.Execute(command);
	}

	protected string Shown()
	{
		int before = output.ToString().Length;
		game.Show();
		return output.ToString().Substring(before);
	}

	protected const string Left = "77 144", Right = "230 72", Shoot = "1050 72", Jump = "1203 144";

	protected static PlayerStats Stats { get { return Find<PlayerStats>("tell_player"); } }

	protected static void Teleport(float x, float y = 0) { Player.position = new Vector3(x, y, 0); }

	// runs frame by frame until the condition holds (at most ten seconds)
	protected void Until(Func<bool> condition)
	{
		for (int i = 0; i < 300 && !condition(); i++) game.Execute("wait 0.03");
	}

	// taps on when the story screen has faded in; its fade-out begins
	protected void TapTheStory()
	{
		FadedIn();
		Do("tap 640 360", "wait 0.1");
	}

	protected void FadedIn()
	{
		GUITexture screen = Find<GUITexture>("story/story_screen");
		Until(() => screen.color.a == 0.5f);
	}

	// walks past the story point at x 85 and taps through its two screens
	protected void PassTheStory()
	{
		Teleport(84);
		Do("touch " + Right);
		Until(() => Time.timeScale == 0);
		Do("release");
		TapTheStory();
		TapTheStory();
		Until(() => Time.timeScale == 1);
	}

	protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	protected static Transform Player { get { return GameObject.Find("tell_player").transform; } }

	// where a point of the level map lies on the screen
	protected static string TapAt(Vector3 world)
	{
		Camera cam = Camera.main;
		float h = cam.orthographicSize, w = h * Screen.width / Screen.height;
		Vector3 d = world - cam.transform.position;
		return "tap " + ((d.x / w + 1) / 2 * Screen.width) + " " + ((d.y / h + 1) / 2 * Screen.height);
	}

	protected void NoErrors() { Assert.DoesNotContain("Exception", output.ToString()); }
}
