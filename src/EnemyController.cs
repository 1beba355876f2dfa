/*
 * Walks its object in x and y between its Start position and its child "target", at speed units a
 * second, until Patrouille(false) stops it.
 */
using UnityEngine;

[System.Serializable]
public class EnemyController : MonoBehaviour
{
	public float speed = 3;
	private Vector3 start;
	private Vector3 target;
	private Vector3 wanted;
	private bool patrol = true;

	public virtual void Start (){
		start = transform.position;
		target = transform.Find("target").position;
		wanted = target;
	}

	// laeuft wie PlatformController zwischen Start und Ziel hin und her
	public virtual void Update (){
		if(!patrol) return;
		// It turns only on exact equality, z included; MoveTowards lands exactly on each goal,
		// which holds when both ends share z.
		if(transform.position == target) wanted = start;
		else if(transform.position == start) wanted = target;
		Vector3 current = transform.position;
		current.x = Mathf.MoveTowards(current.x, wanted.x, speed * Time.deltaTime);
		current.y = Mathf.MoveTowards(current.y, wanted.y, speed * Time.deltaTime);
		transform.position = current;
	}

	public virtual void Patrouille (bool status){
		patrol = status;
	}
}
