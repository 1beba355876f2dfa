// Stand-in for the Unity engine (UnityEngine), which these machines lack: a plain physics of axis-aligned
// boxes (no physics engine), the character controller that moves through them, raycasts and the camera.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual void Box(out Vector3 min, out Vector3 max) { min = max = transform.position; }

		internal bool Overlaps(Collider other)
		{
			Vector3 a0, a1, b0, b1;
			Box(out a0, out a1);
			other.Box(out b0, out b1);
			return Overlap(a0, a1, b0, b1);
		}

		internal static bool Overlap(Vector3 a0, Vector3 a1, Vector3 b0, Vector3 b1)
		{
			for (int i = 0; i < 3; i++) if (a1[i] <= b0[i] || b1[i] <= a0[i]) return false;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void Box(out Vector3 min, out Vector3 max)
		{
			min = transform.position + center - size / 2;
			max = transform.position + center + size / 2;
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float height = 2;
		public float radius = 0.5f;
		public bool isGrounded;
		private List<Collider> inside = new List<Collider>();

		internal override void Box(out Vector3 min, out Vector3 max)
		{
			Vector3 half = new Vector3(radius, height / 2, radius);
			min = transform.position + center - half;
			max = transform.position + center + half;
		}

		// moves axis by axis and stops on the first solid box in its way, as a sweep of its box; boxes it already
		// stands in touch it without stopping it; trigger boxes it passes through on the way are entered
		public void Move(Vector3 motion)
		{
			if (!enabled) return;
			List<Collider> hits = new List<Collider>();
			List<Collider> solids = Physics.Colliders().FindAll(c => !c.isTrigger && c != this);
			foreach (Collider c in solids.ToArray()) if (Overlaps(c)) { hits.Add(c); solids.Remove(c); }
			List<Vector3[]> swept = new List<Vector3[]>();
			Vector3 min, max;
			Box(out min, out max);
			swept.Add(new Vector3[] { min, max });
			isGrounded = false;
			for (int axis = 0; axis < 3; axis++)
			{
				if (motion[axis] == 0) continue;
				float move = motion[axis];
				List<Collider> met = new List<Collider>();
				foreach (Collider c in solids)
				{
					float? d = Sweep(c, axis, motion[axis]);
					if (d == null || Mathf.Abs(d.Value) > Mathf.Abs(move)) continue;
					if (Mathf.Abs(d.Value) < Mathf.Abs(move)) met.Clear();
					move = d.Value;
					met.Add(c);
				}
				Box(out min, out max);
				Vector3 p = transform.position;
				p[axis] += move;
				transform.position = p;
				Vector3 min2, max2;
				Box(out min2, out max2);
				min[axis] = System.Math.Min(min[axis], min2[axis]);
				max[axis] = System.Math.Max(max[axis], max2[axis]);
				swept.Add(new Vector3[] { min, max });
				foreach (Collider c in met)
				{
					if (!hits.Contains(c)) hits.Add(c);
					if (axis == 1 && motion.y < 0) isGrounded = true;
				}
			}
			foreach (Collider c in hits) Engine.SendMessage(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = c });
			foreach (Collider c in Physics.Colliders())
			{
				if (!c.isTrigger) continue;
				Vector3 cmin, cmax;
				c.Box(out cmin, out cmax);
				bool now = Overlaps(c);
				if (inside.Contains(c)) { if (now) Trigger(c, "OnTriggerStay"); }
				else if (swept.Exists(b => Overlap(b[0], b[1], cmin, cmax))) { inside.Add(c); Trigger(c, "OnTriggerEnter"); }
				if (!now && inside.Remove(c)) Trigger(c, "OnTriggerExit");
			}
		}

		// to both objects, as in Unity
		private void Trigger(Collider c, string message)
		{
			Engine.SendMessage(gameObject, message, c);
			Engine.SendMessage(c.gameObject, message, this);
		}

		// how far the box moves along the axis until it meets c, or null when c is not in its way
		private float? Sweep(Collider c, int axis, float move)
		{
			Vector3 min, max, cmin, cmax;
			Box(out min, out max);
			c.Box(out cmin, out cmax);
			for (int i = 0; i < 3; i++) if (i != axis && (max[i] <= cmin[i] || cmax[i] <= min[i])) return null;
			if (move > 0 && cmin[axis] >= max[axis] && cmin[axis] - max[axis] <= move) return cmin[axis] - max[axis];
			if (move < 0 && cmax[axis] <= min[axis] && cmax[axis] - min[axis] >= move) return cmax[axis] - min[axis];
			return null;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		internal static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (go && go.activeInHierarchy)
					foreach (Component c in go.components) if (c is Collider && c && ((Collider)c).enabled) list.Add((Collider)c);
			return list;
		}

		// the nearest box that the ray enters within maxDistance, on the layers of the mask
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in Colliders())
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				Vector3 min, max;
				c.Box(out min, out max);
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					if (Mathf.Abs(dir[i]) < 1e-9f)
					{
						if (origin[i] < min[i] || origin[i] > max[i]) far = -1;
						continue;
					}
					float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
					near = System.Math.Max(near, System.Math.Min(t1, t2));
					far = System.Math.Min(far, System.Math.Max(t1, t2));
				}
				if (near < 0 || near > far || near > best) continue;
				best = near;
				hitInfo = new RaycastHit { point = origin + dir * near, distance = near, collider = c };
			}
			return hitInfo.collider != null;
		}
	}

	// an orthographic camera looking along +z
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects.ToArray())
					if (go && go.activeInHierarchy && go.tag == "MainCamera" && go.camera) return go.camera;
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			// Unity derives the ray from the camera's rotation and projection mode, but this stub
			// uses neither.
			Vector3 p = transform.position + new Vector3((position.x / Screen.width * 2 - 1) * w, (position.y / Screen.height * 2 - 1) * h, 0);
			return new Ray(p, new Vector3(0, 0, 1));
		}
	}
}
