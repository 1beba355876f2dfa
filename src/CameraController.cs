/*
 * Moves the camera each frame part of the way toward the player plus the offset it had at Start,
 * in x and y only; with timeScale 0 it stays put.
 */
using UnityEngine;

[System.Serializable]
public class CameraController : MonoBehaviour
{
	public float smooth = 5;
	private Transform player;
	private Vector3 offset;

	public virtual void Start (){
		player = GameObject.Find("tell_player").transform;
		offset = transform.position - player.position;
	}

	// folgt dem Spieler sanft; ausgeschaltet bleibt das Bild stehen
	public virtual void LateUpdate (){
		Vector3 pos = transform.position;
		// With smooth 5 at 1/30 s a frame, it closes a sixth of the remaining gap each frame.
		pos.x = Mathf.Lerp(pos.x, player.position.x + offset.x, smooth * Time.deltaTime);
		pos.y = Mathf.Lerp(pos.y, player.position.y + offset.y, smooth * Time.deltaTime);
		transform.position = pos;
	}
}
