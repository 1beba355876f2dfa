// Stand-in for the Unity engine (UnityEngine), which these machines lack: the player loop (scenes, lifecycle
// messages, coroutines, frames) that a host program drives, and Time, Screen, Input, PlayerPrefs, Resources,
// Application, Debug and Handheld as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// the hooks by which a host plays Unity's part
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static string[] scenes = new string[0];
		public static Action<string> buildScene;
		public static TextWriter output = Console.Out;
		internal static bool building, loadingAsset;
		internal static List<Object> destroyQueue = new List<Object>();
		internal static string pendingScene;
		internal static string loadedName;
		private static List<Routine> routines = new List<Routine>();
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wake;
			public int frame;
		}

		public static void Print(string line) { output.WriteLine(line); }

		// the scene's objects all exist before any Awake
		public static void LoadScene(string name)
		{
			pendingScene = null;
			objects.Clear();
			routines.Clear();
			destroyQueue.Clear();
			loadedName = name;
			Print("scene: " + name);
			building = true;
			buildScene(name);
			building = false;
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Awaken(go);
		}

		// runs one frame of the given length in seconds
		public static void Frame(float step)
		{
			Time.frameCount++;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			// Real time advances by the host's step rather than the clock, unlike Unity; like
			// Unity, it ignores timeScale.
			Time.realtimeSinceStartup += step;
			foreach (Behaviour b in Behaviours())
				if (!b.started) { b.started = true; Send(b, "Start"); }
			Each("Update");
			RunCoroutines();
			Each("LateUpdate");
			GUI.buttons.Clear();
			Each("OnGUI");
			foreach (Object o in destroyQueue.ToArray()) Remove(o);
			destroyQueue.Clear();
			Input.EndFrame();
			// Prefs are written to the file after every frame that changed them, whereas Unity
			// writes them on Save or when the application quits.
			PlayerPrefs.Save();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		// to the started behaviours that are still on when their turn comes
		private static void Each(string message)
		{
			foreach (Behaviour b in Behaviours())
				if (b.started && b && b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
		}

		private static List<Behaviour> Behaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is Behaviour && c && ((Behaviour)c).enabled) list.Add((Behaviour)c);
			return list;
		}

		internal static void Awaken(GameObject go)
		{
			if (go.activeInHierarchy) Activate(go, true);
		}

		internal static void Awaken(Component c)
		{
			c.awoken = true;
			Send(c, "Awake");
			if (c is Behaviour && ((Behaviour)c).enabled) Send(c, "OnEnable");
		}

		// Awake the first time, then OnEnable or OnDisable, down the hierarchy
		internal static void Activate(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (active && !c.awoken) Awaken(c);
				else if (c is Behaviour && ((Behaviour)c).enabled && c.awoken) Send(c, active ? "OnEnable" : "OnDisable");
			}
			foreach (Transform child in go.transform) if (child.gameObject.activeSelf) Activate(child.gameObject, active);
		}

		private static void Remove(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			Drop(go);
		}

		private static void Drop(GameObject go)
		{
			foreach (Transform child in go.transform) Drop(child.gameObject);
			objects.Remove(go);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}

		// sends a message to every behaviour on the object, found by name
		public static void SendMessage(GameObject go, string method, params object[] args)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour && c) Send(c, method, args);
		}

		// calls a method found by name; one that returns IEnumerator runs as a coroutine
		internal static object Send(Component c, string method, params object[] args)
		{
			string key = c.GetType().FullName + "." + method + "/" + args.Length;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			if (m == null) return null;
			object r = null;
			try { r = m.Invoke(c, args); }
			catch (TargetInvocationException e) { Print("Exception: " + e.InnerException); }
			if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			return r;
		}

		// runs to its first yield at once, then after each frame's Update
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps };
			if (Step(r)) routines.Add(r);
			return new Coroutine();
		}

		private static bool Step(Routine r)
		{
			try
			{
				if (!r.steps.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Print("Exception: " + e);
				return false;
			}
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.wake = Time.time + (wait == null ? 0 : wait.seconds);
			r.frame = Time.frameCount;
			return true;
		}

		// they end with their behaviour; WaitForSeconds counts scaled time
		private static void RunCoroutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (r.frame < Time.frameCount && Time.time >= r.wake - 0.0001f && !Step(r)) routines.Remove(r);
			}
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
		public static float realtimeSinceStartup;
		public static int frameCount;
	}

	public static class Screen
	{
		/// <summary>
		/// This size is fixed unless the host sets it, while Unity reports the actual display's
		/// size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	// fed by the host between frames
	public static class Input
	{
		private static List<Touch> touches = new List<Touch>();
		private static HashSet<string> keys = new HashSet<string>();

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetKey(string name) { return keys.Contains(name); }

		// lifts the fingers down and puts these down
		public static void SetTouches(params Vector2[] points)
		{
			Release();
			foreach (Vector2 p in points) touches.Add(new Touch { fingerId = touches.Count, position = p, phase = TouchPhase.Began });
		}

		public static void MoveFirst(Vector2 delta)
		{
			int i = touches.FindIndex(t => t.phase != TouchPhase.Ended);
			if (i < 0) return;
			Touch touch = touches[i];
			touch.position += delta;
			touch.deltaPosition = delta;
			touch.phase = TouchPhase.Moved;
			touches[i] = touch;
		}

		public static void Release()
		{
			for (int i = 0; i < touches.Count; i++)
			{
				Touch touch = touches[i];
				touch.phase = TouchPhase.Ended;
				touch.deltaPosition = Vector2.zero;
				touches[i] = touch;
			}
		}

		public static void HoldKey(string name) { keys.Add(name); }

		// no finger down, no key held
		public static void Clear()
		{
			touches.Clear();
			keys.Clear();
		}

		internal static void EndFrame()
		{
			touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touches.Count; i++)
			{
				Touch touch = touches[i];
				touch.phase = TouchPhase.Stationary;
				touch.deltaPosition = Vector2.zero;
				touches[i] = touch;
			}
			// Keys are let go after every frame, so a HoldKey makes GetKey true for a single
			// frame; in Unity GetKey stays true as long as the key is down.
			keys.Clear();
		}
	}

	// kept in a plain text file, one "key type value" a line
	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live in a text file named by TELL_PREFS, or else in the working folder, unlike
		/// Unity's store for each platform.
		/// </summary>
		public static string path = Environment.GetEnvironmentVariable("TELL_PREFS") ?? "playerprefs.txt";
		private static Dictionary<string, object> values;
		private static string loadedPath;
		private static bool dirty;

		private static Dictionary<string, object> Values()
		{
			if (values != null && loadedPath == path) return values;
			values = new Dictionary<string, object>();
			loadedPath = path;
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					string[] p = line.Split(' ');
					if (p.Length == 3) values[p[0]] = p[1] == "int" ? (object)int.Parse(p[2]) : float.Parse(p[2], CultureInfo.InvariantCulture);
				}
			return values;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values().TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			object v;
			return Values().TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values()[key] = value; dirty = true; }

		public static void SetFloat(string key, float value) { Values()[key] = value; dirty = true; }

		public static void Save()
		{
			if (!dirty) return;
			dirty = false;
			File.WriteAllLines(path, Values().Select(kv => kv.Key + (kv.Value is int ? " int " : " float ") + string.Format(CultureInfo.InvariantCulture, "{0}", kv.Value)));
		}
	}

	// assets from the Resources folder beside the program: a .prefab lists child paths, component type names
	// and the child's first state, and loads as a GameObject; any other file is a blank placeholder whose
	// extension gives its kind
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		private static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			Object asset;
			if (!assets.TryGetValue(path, out asset))
			{
				string dir = Path.Combine(root, Path.GetDirectoryName(path));
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				if (file == null) asset = null;
				else if (file.EndsWith(".prefab")) asset = LoadPrefab(file, Path.GetFileName(path));
				else if (file.EndsWith(".wav")) asset = new AudioClip { name = path };
				else asset = new Texture2D { name = path };
				assets[path] = asset;
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		private static GameObject LoadPrefab(string file, string name)
		{
			Engine.loadingAsset = true;
			GameObject root = new GameObject(name);
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0) continue;
				GameObject go = root;
				if (parts[0] != ".")
					foreach (string part in parts[0].Split('/'))
					{
						Transform child = go.transform.Find(part);
						if (child == null) { child = new GameObject(part).transform; child.parent = go.transform; child.localPosition = Vector3.zero; }
						go = child.gameObject;
					}
				foreach (string typeName in parts.Skip(1).Where(p => !p.Contains('=')))
					go.AddComponent(AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t)));
				foreach (string[] state in parts.Skip(1).Where(p => p.Contains('=')).Select(p => p.Split('=')))
					SetState(go, state[0], state[1]);
			}
			Engine.loadingAsset = false;
			return root;
		}

		// a child's first state after its component names: position=X,Y,Z texture=PATH alpha=A
		private static void SetState(GameObject go, string key, string value)
		{
			GUITexture texture = go.GetComponent<GUITexture>();
			GUIText text = go.GetComponent<GUIText>();
			float[] n = value.Split(',').Select(v => { float f; float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f); return f; }).ToArray();
			if (key == "position") go.transform.localPosition = new Vector3(n[0], n[1], n[2]);
			else if (key == "texture") texture.texture = (Texture)Load(value, typeof(Texture));
			else if (key == "alpha" && texture) texture.color = new Color(texture.color.r, texture.color.g, texture.color.b, n[0]);
			else if (key == "alpha" && text) text.color = new Color(text.color.r, text.color.g, text.color.b, n[0]);
		}

		/// <summary>
		/// This frees nothing and returns nothing, whereas Unity unloads unreferenced assets and
		/// returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Application
	{
		// the host loads it at the end of the frame
		public static void LoadLevel(string name) { Engine.pendingScene = name; }

		public static void LoadLevel(int index) { LoadLevel(Engine.scenes[index]); }

		public static int loadedLevel { get { return Array.IndexOf(Engine.scenes, Engine.loadedName); } }

		public static string loadedLevelName { get { return Engine.loadedName; } }

		/// <summary>
		/// The address is printed rather than opened, as Unity would open it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("url: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
	}

	public enum FullScreenMovieControlMode { CancelOnInput }

	public static class Handheld
	{
		/// <summary>
		/// Only the path is printed and the call returns at once, whereas Unity plays the movie
		/// full screen before the game goes on.
		/// </summary>
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { Engine.Print("movie: " + path); }
	}
}
