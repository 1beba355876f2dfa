/*
 * Saves the tell_player object's starting position and puts the player back there while F is held.
 */
using UnityEngine;

[System.Serializable]
public class ResetPlayerPos : MonoBehaviour
{
	public GameObject player;
	public Vector3 startPos;
	
	public virtual void Start (){
		player = GameObject.Find("tell_player");
		startPos = player.transform.position;
		
	}
	
	public virtual void Update (){
		// GetKey is true on every frame the key stays down, so holding F keeps the player pinned
		// at startPos.
		if(Input.GetKey("f")){
			player.transform.position = startPos;
		}
	}

}
