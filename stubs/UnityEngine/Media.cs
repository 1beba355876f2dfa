// Stand-in for the Unity engine (UnityEngine), which these machines lack: renderers, materials, textures,
// sound, animation, particles and the GUI as the game's scripts use them. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class AudioClip : Object { }

	public class Font : Object { }

	public class Material
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material mat;

		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public AudioClip lastPlayed;

		/// <summary>
		/// lastPlayed is not a Unity member: Play and PlayOneShot only store the clip there, and
		/// PlayOneShot ignores volumeScale.
		/// </summary>
		public void Play() { lastPlayed = clip; }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { lastPlayed = clip; }
	}

	public enum WrapMode { Once, Loop, ClampForever }

	public class AnimationState
	{
		public int layer;
		public float normalizedSpeed = 1;
		public float speed = 1;
		public float time;
		public WrapMode wrapMode;
	}

	// states are made on first use; each layer keeps the clip that plays on it
	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		private Dictionary<int, string> playing = new Dictionary<int, string>();

		public AnimationState this[string name]
		{
			get
			{
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}

		public bool Play(string name) { playing[this[name].layer] = name; return true; }

		/// <summary>
		/// fadeLength is ignored here and the clip takes over its layer at once, unlike Unity,
		/// which fades the weights over that time.
		/// </summary>
		public void CrossFade(string name, float fadeLength = 0.3f) { Play(name); }

		public void Blend(string name, float targetWeight = 1, float fadeLength = 0.3f)
		{
			if (targetWeight > 0) Play(name);
			else if (IsPlaying(name)) playing.Remove(this[name].layer);
		}

		public void Stop() { playing.Clear(); }

		public void SyncLayer(int layer) { }

		public bool IsPlaying(string name) { return playing.ContainsValue(name); }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		private Material mat;

		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
	}

	public class GUIStyle
	{
		public float fixedWidth, fixedHeight;
		public RectOffset padding = new RectOffset();
		public GUIStyleState normal = new GUIStyleState();
	}

	// immediate-mode GUI in GUI coordinates (origin top left) over the host's touches
	public static class GUI
	{
		public static Color color = Color.white;
		public static List<string> buttons = new List<string>();

		private static bool Inside(Rect rect, Touch t) { return rect.Contains(new Vector2(t.position.x, Screen.height - t.position.y)); }

		// true when a touch ends inside the rect
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			// buttons is not a Unity member; each call adds its label to it.
			buttons.Add(text);
			for (int i = 0; i < Input.touchCount; i++)
				if (Input.GetTouch(i).phase == TouchPhase.Ended && Inside(position, Input.GetTouch(i))) return true;
			return false;
		}

		// follows a touch held inside the rect
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
				if (t.phase != TouchPhase.Ended && Inside(position, t))
					value = Mathf.Lerp(leftValue, rightValue, (t.position.x - position.x) / position.width);
			}
			return value;
		}

		public static void DrawTexture(Rect position, Texture image) { }
	}
}
