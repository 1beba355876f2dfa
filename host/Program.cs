// The example host: it plays Unity's part for the game, and no more. It knows the scenes in build order,
// lays each one out in code (Scenes), runs frames at a fixed step on a fixed screen and reads typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class Game
{
	public const float Step = 1f / 30;

	public Game(TextWriter output, string scene)
	{
		// Fixing the culture makes every number that scripts format or parse use a dot as the
		// decimal separator on any machine, so printed output does not depend on the locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.output = output;
		Engine.scenes = Scenes.names;
		Engine.buildScene = Scenes.Build;
		Screen.width = 1280;
		Screen.height = 720;
		Time.timeScale = 1;
		// Input is static, so clearing it keeps touches or keys left by an earlier Game from
		// reaching this one.
		Input.Clear();
		Engine.LoadScene(scene);
		// This one frame runs every Start of the new scene before the first command is read.
		Engine.Frame(Step);
	}

	public static void Main(string[] args)
	{
		new Game(Console.Out, args.Length > 0 ? args[0] : "intro").Run(Console.In);
	}

	// reads commands until the input ends
	public void Run(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null) Execute(line);
	}

	public void Execute(string line)
	{
		// Text after '#' is dropped. Every word after the command becomes a float in n, and a word
		// that does not parse becomes 0: "tap 640 x" gives n = {640, 0}.
		string[] a = line.Split('#')[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float[] n = a.Skip(1).Select(s => { float f; float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f); return f; }).ToArray();
		// A blank line or a line that is only a '#' remark does nothing.
		if (a.Length == 0) return;
		// Two or three numbers put down one finger, and four or more put down two; any earlier
		// fingers are lifted first.
		if (a[0] == "touch" && n.Length >= 2)
			Input.SetTouches(n.Length >= 4 ? new Vector2[] { new Vector2(n[0], n[1]), new Vector2(n[2], n[3]) } : new Vector2[] { new Vector2(n[0], n[1]) });
		else if (a[0] == "move" && n.Length >= 2) Input.MoveFirst(new Vector2(n[0], n[1]));
		else if (a[0] == "release") Input.Release();
		else if (a[0] == "tap" && n.Length >= 2)
		{
			// The finger is seen as Began in the first frame. EndFrame then makes it Stationary,
			// Release marks it Ended for the second frame, and EndFrame drops it.
			Input.SetTouches(new Vector2(n[0], n[1]));
			Engine.Frame(Step);
			Input.Release();
			Engine.Frame(Step);
		}
		else if (a[0] == "key" && a.Length >= 2)
		{
			// EndFrame clears keys after every frame, so the key counts as held for this one frame
			// only.
			Input.HoldKey(a[1]);
			Engine.Frame(Step);
		}
		else if (a[0] == "wait" && n.Length >= 1) Wait(n[0]);
		else if (a[0] == "show") Show();
		else Engine.Print("commands: touch X Y [X2 Y2], move DX DY, release, tap X Y, key NAME, wait SECONDS, show");
	}

	public void Wait(float seconds)
	{
		// The time is rounded to whole frames, and at least one frame always runs. At 1/30 s a
		// frame, "wait 0.5" runs 15 frames, while "wait 0" and "wait 0.01" (0.3 rounds to 0) run
		// one.
		for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Step)); i++) Engine.Frame(Step);
	}

	// what the screen shows now: the GUI on screen, then the scene's objects that are drawn, then the GUI buttons
	public void Show()
	{
		// GUI elements are active objects whose position lies inside the unit square, that is, in
		// viewport space.
		foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy))
		{
			Vector3 p = go.transform.position;
			if (p.x < 0 || p.x >= 1 || p.y < 0 || p.y >= 1) continue;
			GUIText text = (GUIText)go.GetComponent(typeof(GUIText));
			GUITexture texture = (GUITexture)go.GetComponent(typeof(GUITexture));
			// Text is printed only when both its own colour and its material colour have alpha
			// above zero, with line breaks turned into spaces.
			if (text && text.enabled && text.color.a > 0 && text.material.color.a > 0) Engine.Print("text " + go.name + ": " + text.text.Replace("\n", " "));
			// A width is added only when the x scale differs from 1.
			if (texture && texture.enabled && texture.color.a > 0)
				Engine.Print("texture " + go.name + ": " + (texture.texture ? texture.texture.name : "blank") + (go.transform.localScale.x != 1 ? " width " + Number(go.transform.localScale.x) : ""));
		}
		// Drawn objects are listed wherever they are, with no screen bounds check.
		foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy && o.renderer && o.renderer.enabled))
		{
			Material material = go.renderer.material;
			// Alpha appears only when it is below 1 and is clamped at 0, so -0.2 prints as "alpha
			// 0".
			Engine.Print("object " + go.name + " at " + Number(go.transform.position.x) + " " + Number(go.transform.position.y) + (material.mainTexture ? " texture " + material.mainTexture.name : "") + (material.color.a < 1 ? " alpha " + Number(Math.Max(0, material.color.a)) : ""));
		}
		// Engine.Frame clears the button list before OnGUI, so this shows the buttons drawn in the
		// last frame.
		foreach (string label in GUI.buttons) Engine.Print("button: " + label);
	}

	/// <summary>
	/// Up to two decimals with no trailing zeros: 7 gives "7", 2.5 gives "2.5" and 1.257 gives
	/// "1.26".
	/// </summary>
	private static string Number(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
}
