using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemController : MonoBehaviour
{
	// die Expertenzeit des Levels in Sekunden
	public int expertTime = 60;

	// das Punkteziel: die Edelweisse unter "items"
	public virtual int GetEdelweiss (){
		int edelweiss = 0;
		foreach(Transform item in transform){
			if(item.gameObject.tag == "edelweiss") edelweiss++;
		}
		return edelweiss;
	}

	public virtual IEnumerator Kill (Transform item){
		// kann nicht zweimal genommen werden
		((Collider)item.GetComponent(typeof(Collider))).enabled = false;
		while(item.localScale.x > 0.05f){
			item.localScale = item.localScale * (1 - Time.deltaTime * 8);
			yield return null;
		}
		Destroy(item.gameObject);
	}
}
