/*
 * On wake, sets each board child's screen texture from the stored language setting.
 */
using UnityEngine;

[System.Serializable]
public class Tafel : MonoBehaviour {

	private int lang;

	public void Awake () {
		lang = PlayerPrefs.GetInt("language");
			
		for(var a = 0; a < 5; a++) {
			// Child names count from 0 but texture names from 1, and children that are missing are
			// skipped.
			if(transform.Find("tafel_"+a))
				transform.Find("tafel_"+a).Find("screen").renderer.material.mainTexture = lang != 0 ? (Texture)Resources.Load("tafel/tafel_en_"+(a+1)) : (Texture)Resources.Load("tafel/tafel_"+(a+1));
		}
		
	}

}
