using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// starts the host in-process on a scene of its own with PlayerPrefs of its own
public abstract class GameTest
{
	protected StringWriter output = new StringWriter();
	protected Game game;

	protected void Start(string scene, params (string key, int value)[] prefs)
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "tell-test-" + System.Guid.NewGuid() + ".txt");
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		game = new Game(output, scene);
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
