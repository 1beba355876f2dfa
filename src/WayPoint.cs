/*
 * Shows this marker only when its level is at or below the stored furthest level, and spins it
 * while it marks that furthest level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WayPoint : MonoBehaviour {

	public int level;
	public float delaySec;

	public IEnumerator Start () {

		gameObject.renderer.enabled = false;
		if(level == PlayerPrefs.GetInt("furthestLevel")) {
			if(PlayerPrefs.GetInt("masteredLevel") == 1) {
				// Because Start is a coroutine, the marker stays hidden for delaySec seconds when
				// masteredLevel is 1.
				yield return new WaitForSeconds(delaySec);
				gameObject.renderer.enabled = true;
			} else {
				gameObject.renderer.enabled = true;
			}
		} else if(level < PlayerPrefs.GetInt("furthestLevel")) {
			gameObject.renderer.enabled = true;
		} else {
			gameObject.renderer.enabled = false;
		}
	}

	public void Update() {
		// Checked every frame, spinning at 150 degrees per second about the up axis.
		if(level == PlayerPrefs.GetInt("furthestLevel"))
		gameObject.transform.Rotate (Vector3.up * Time.deltaTime * 150);
	}
}
