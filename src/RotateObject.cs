/*
 * Starts an endless, constant-speed iTween spin: cheese-tagged objects turn about y, clock-tagged
 * ones about x, and other tags get no motion.
 */
using UnityEngine;

[System.Serializable]
public class RotateObject : MonoBehaviour
{
	
	public virtual void Start (){
		if(gameObject.tag == "cheese") {
			// iTween's RotateBy counts amounts in full turns, so 1 is one complete revolution per
			// loop.
			iTween.RotateBy(gameObject, iTween.Hash(new object[]{"y", 1f, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear}));
		}
		
		
		if(gameObject.tag == "clock") {
			iTween.RotateBy(gameObject, iTween.Hash(new object[]{"x", 1f, "looptype", iTween.LoopType.loop, "easetype",iTween.EaseType.linear}));
		}
		
	}
	
	public virtual void Update (){}

}
