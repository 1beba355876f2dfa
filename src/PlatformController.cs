/*
 * Shuttles a platform between its start and its child "target", timing both axes to arrive
 * together, and reports the speed and horizontal travel sign that PlayerController uses to carry
 * the player.
 */
using UnityEngine;

public class PlatformController : MonoBehaviour {
	public float speed = 5;
	private float speedFactor = 1;
	
	private Vector3 start;
	private Vector3 target;
	private Vector3 current;
	private Vector3 wanted;

	private float direction;
	private bool moveSpeedtype;
	
	// Use this for initialization
	public virtual void Start () {
		start = transform.position;
		target = transform.Find("target").position;
		// With start (0,0) and target (4,2) the factor is 0.5, so y moves half as fast as x and
		// both finish together; if either axis has no offset, the factor stays 1.
		if((start-target).x != 0 && (start-target).y != 0) speedFactor = Mathf.Abs((start-target).y/(start-target).x);
	}

	// Update is called once per frame
	public virtual void Update () {
		if(transform.position == target) {
			wanted = start;
			if(start.x != target.x) {
				direction = start.x >= target.x ? 1 : -1;
			}
		}
		else if(transform.position == start) {
			wanted = target;
			if(start.x != target.x) {
				direction = start.x >= target.x ? -1 : 1;
			}
		}

		current.x = Mathf.MoveTowards(transform.position.x, wanted.x, speed * Time.deltaTime);
		current.y = Mathf.MoveTowards(transform.position.y, wanted.y, speed * speedFactor * Time.deltaTime);
		transform.position = current;
	}

	public virtual float GetSpeed () {
		return speed;
	}

	public virtual float GetOutput () {
		return direction;
	}
}
