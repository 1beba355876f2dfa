/*
 * Counts deactivated enemies in a group and ends the level once all are gone. The root object,
 * which has no parent, counts its children and finds PlayerStats on tell_player, and each child
 * reports to it from OnDisable.
 */
using UnityEngine;

[System.Serializable]
public class ShootLevel : MonoBehaviour
{
	private int enemiesTotal;
	private bool isParent = false;
	private int enemiesDead = 0;
	private ShootLevel shootLevel;
	private PlayerStats playerStats;
	
	/*********************** Awake() *************************/
	public virtual void Awake (){
		/******************** Inits ********************/
		// prueft ob ich der parent bin
		if(!transform.parent) {
			isParent = true;
		}
		if(isParent){
			enemiesTotal = transform.childCount;
			playerStats = (PlayerStats)GameObject.Find("tell_player").GetComponent(typeof(PlayerStats));
		} else {
			shootLevel = (ShootLevel)transform.parent.GetComponent(typeof(ShootLevel));
		}
		
	}
	/*********************** OnDisable() *************************/
	public virtual void OnDisable (){
		// activeSelf is false only when this child's own GameObject is deactivated, so disabling
		// just the component or deactivating the parent is not counted.
		if(!isParent && !gameObject.activeSelf) {
			shootLevel.Kill();
		}
		
	}
	/*********************** Kill() *************************/
	public virtual void Kill (){
		enemiesDead ++;
		Debug.Log("getoeteteFeinde" + enemiesTotal);
		// Only the root has playerStats set; SaveExit fires when the count equals the child count
		// read in Awake.
		if(enemiesDead == enemiesTotal){
			playerStats.SaveExit();
		}
	}

}
