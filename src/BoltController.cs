using UnityEngine;

[System.Serializable]
public class BoltController : MonoBehaviour
{
	public float speed = 30;
	public float flightTime = 1.5f;
	private Vector3 direction;
	private float flown;
	private RaycastHit hit;

	// 1 rechts, -1 links, 0 in die Szene hinein (Gessler im letzten Level)
	public virtual void Direction (int dir){
		direction = dir == 0 ? new Vector3(0, 0, 1) : new Vector3(dir, 0, 0);
	}

	public virtual void Update (){
		Vector3 step = direction * speed * Time.deltaTime;
		// von einem Schritt zurueck ueber beide Schritte: ein Gegner, der in den Bolzen laeuft, wird auch getroffen
		if(Physics.Raycast(transform.position - step, direction, out hit, 2 * step.magnitude, -1)){
			if(hit.transform.tag == "enemy"){
				// ShootLevel zaehlt ihn ueber OnDisable
				hit.transform.gameObject.SetActive(false);
				Destroy(gameObject);
				return;
			}
			if(hit.transform.tag == "apple"){
				((PlayerStats)GameObject.Find("tell_player").GetComponent(typeof(PlayerStats))).AppleFound();
				Destroy(hit.transform.gameObject);
				Destroy(gameObject);
				return;
			}
		}
		transform.position = transform.position + step;
		flown += Time.deltaTime;
		if(flown > flightTime) Destroy(gameObject);
	}
}
