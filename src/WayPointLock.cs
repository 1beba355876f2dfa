/*
 * When the player has mastered a level and the furthest level is below 11, a lock appears six
 * units above the next level's marker, then after three seconds plays a sound, swells and fades,
 * bursts into particles and is removed. Start drives this timeline, and Update animates the lock
 * only once Start sets the flag. bonusLevelLock plays a similar lock effect at a given position
 * using iTween.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WayPointLock : MonoBehaviour {

	private Vector3 lockPos ;
	private GameObject lockModel ;
	public GameObject lockModelBonus ;
	private float waitSec ;
	private int animationStart ;
	private AudioClip chocolateSound ;
	private float effect ;
	
	public IEnumerator  Start (){
		effect = PlayerPrefs.GetFloat("effect");
		chocolateSound = Resources.Load("audio/chocolate") as AudioClip;
		if( PlayerPrefs.GetInt("masteredLevel") == 1 && PlayerPrefs.GetInt("furthestLevel") < 11 )
		{
			print("go" + PlayerPrefs.GetInt("furthestLevel"));
			lockPos = GameObject.Find("Level " +  ( PlayerPrefs.GetInt("furthestLevel") + 1 )).transform.position;
			print(lockPos);
			lockPos.y = lockPos.y + 6;
			lockModel = (GameObject)Instantiate( Resources.Load("items/lock"),lockPos , new Quaternion ( 0, 180, 0, 0));
			waitSec = 3;
			yield return new WaitForSeconds( waitSec );
			audio.PlayOneShot(chocolateSound , effect);
			// From here each frame adds 0.1 to every scale axis and subtracts 0.05 alpha, so an
			// opaque lock (alpha 1) is fully faded after about 20 frames.
			animationStart = 1;
			yield return new WaitForSeconds( .1f );
			Instantiate( Resources.Load("items/parsys_lock"), lockPos, Quaternion.identity);
			// The lock is destroyed 3 + 0.1 + 6 = 9.1 seconds after Start begins.
			yield return new WaitForSeconds( waitSec + 3);
			Destroy (lockModel);
		}
	}

	public void Update(){
	
		if(animationStart == 1 && lockModel != null){
			
			lockModel.transform.localScale = lockModel.transform.localScale + new Vector3(0.1f,0.1f,0.1f);
			
			lockModel.renderer.material.color = new Color( lockModel.renderer.material.color.r,
															lockModel.renderer.material.color.g,
															lockModel.renderer.material.color.b,
															lockModel.renderer.material.color.a - 0.05f );
			
		} 
	}
	
	/// <summary>
	/// This relies on Start having already loaded chocolateSound and effect.
	/// </summary>
	public IEnumerator  bonusLevelLock ( Vector3 levelPos  ){
		levelPos.y = levelPos.y + 6;
		lockModelBonus = (GameObject)Instantiate( Resources.Load("items/lock"),levelPos , new Quaternion ( 0, 180, 0, 0));
		audio.PlayOneShot(chocolateSound , effect);
		iTween.ScaleTo ( lockModelBonus, new Hashtable { {"x", 3} , {"y", 3} , {"z", 3} , {"time", 1.0f}, {"delay", 1} } );
		iTween.ColorTo  ( lockModelBonus , new Hashtable { {"alpha", 0} , {"time", 0.5f} , {"delay", 1} , {"onComplete", "destroyLock"} } ) ;
		yield return new WaitForSeconds( 1 );
		Instantiate( Resources.Load("items/parsys_lock"), levelPos, Quaternion.identity);

	}

	public void destroyLock() { Destroy( lockModelBonus ); }


}
