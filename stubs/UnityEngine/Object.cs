// Stand-in for the Unity engine (UnityEngine), which these machines lack: objects, game objects,
// components, behaviours and transforms, as far as the game's scripts, the host and the tests use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object && this == (Object)o; }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// deep-clones a GameObject with its children and its components' field values, as "name(Clone)"
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here, because any other Object fails the cast with
			// InvalidCastException, while Unity also instantiates components and other objects.
			GameObject copy = ((GameObject)original).Clone(null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Awaken(copy);
			return copy;
		}

		// takes effect at the end of the frame
		public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; } = true;
		internal bool asset;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			asset = Engine.loadingAsset;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (!asset) Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy && !asset) Engine.Activate(this, value);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!asset && !Engine.building && activeInHierarchy) Engine.Awaken(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c) && c); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			if (activeInHierarchy) found.AddRange(components.FindAll(c => type.IsInstanceOfType(c) && c));
			foreach (Transform child in transform) found.AddRange(child.gameObject.GetComponentsInChildren(type));
			return found.ToArray();
		}

		// by name, or by path from a root object, among active objects
		public static GameObject Find(string name)
		{
			string[] path = name.Split(new char[] { '/' }, 2);
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go || !go.activeInHierarchy || go.name != path[0]) continue;
				if (path.Length == 1) return go;
				if (go.transform.parentTransform != null) continue;
				Transform t = go.transform.Find(path[1]);
				if (t && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }

		internal GameObject Clone(Transform parent)
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			go.layer = layer;
			go.activeSelf = activeSelf;
			go.transform.parent = parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.eulerAngles = transform.eulerAngles;
			go.transform.localScale = transform.localScale;
			foreach (Component c in components)
				if (c != transform) go.components.Add(c.CopyFor(go));
			foreach (Transform child in transform) child.gameObject.Clone(go.transform);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }
		public Animation animation { get { return gameObject.animation; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal virtual Component CopyFor(GameObject go)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			c.awoken = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;
		internal bool started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled) return;
				isEnabled = value;
				if (awoken && !Engine.building && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}

		internal override Component CopyFor(GameObject go)
		{
			Behaviour b = (Behaviour)base.CopyFor(go);
			b.started = false;
			return b;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }


		// by method name, with one argument or none
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			if (value == null) Engine.Send(this, methodName);
			else Engine.Send(this, methodName, value);
			return new Coroutine();
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		private Vector3 euler;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		// position = parent's position + localPosition
		public Vector3 position
		{
			// Unity also applies the parents' rotation and scale, but here only the parents'
			// positions add up.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// keeps the world position
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
			}
		}

		public Vector3 eulerAngles
		{
			// Unity's eulerAngles and rotation are world values that include the parents'
			// rotations, but here they are this transform's own angles and ignore any parent.
			get { return euler; }
			set { euler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(euler); }
			set { eulerAngles = value.eulerAngles; }
		}

		public void Rotate(Vector3 eulers) { eulerAngles = euler + eulers; }

		public int childCount { get { return children.Count; } }

		// by name or path, inactive children included
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c && c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
