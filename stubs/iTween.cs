// Stand-in for the iTween animation plug-in, which no registry serves: Hash, RotateBy, ScaleTo and ColorTo as
// real tweens that run as a behaviour on the target over the engine stand-in's frames.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop }

	public enum EaseType { linear }

	private string kind;
	private Hashtable args;
	private float delay;
	private float time;
	private float elapsed;
	private bool begun;
	private Vector3 from;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	// x, y and z in whole turns
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "rotate", args); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

	// the alpha of the target's material; onComplete is sent as a message to the target
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", args); }

	private static void Launch(GameObject target, string kind, Hashtable args)
	{
		iTween tween = (iTween)target.AddComponent(typeof(iTween));
		tween.kind = kind;
		tween.args = args;
		tween.time = Get(args, "time", 1);
		tween.delay = Get(args, "delay", 0);
	}

	private static float Get(Hashtable args, string key, float value)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : value;
	}

	public virtual void Update()
	{
		if (delay > 0)
		{
			delay -= Time.deltaTime;
			return;
		}
		if (!begun)
		{
			begun = true;
			from = kind == "scale" ? transform.localScale : new Vector3(kind == "color" ? renderer.material.color.a : 0, 0, 0);
		}
		float before = Mathf.Clamp(elapsed / time, 0, 1);
		elapsed += Time.deltaTime;
		float done = Mathf.Clamp(elapsed / time, 0, 1);
		if (kind == "rotate")
			transform.Rotate(new Vector3(Get(args, "x", 0), Get(args, "y", 0), Get(args, "z", 0)) * 360 * (done - before));
		else if (kind == "scale")
			transform.localScale = from + (new Vector3(Get(args, "x", from.x), Get(args, "y", from.y), Get(args, "z", from.z)) - from) * done;
		else
		{
			Color color = renderer.material.color;
			color.a = Mathf.Lerp(from.x, Get(args, "alpha", from.x), done);
			renderer.material.color = color;
		}
		if (done < 1) return;
		if (args["looptype"] is LoopType && (LoopType)args["looptype"] == LoopType.loop)
		{
			elapsed = 0;
			return;
		}
		if (args.ContainsKey("onComplete")) Engine.SendMessage(gameObject, (string)args["onComplete"]);
		Destroy(this);
	}
}
