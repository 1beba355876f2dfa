using UnityEngine;

[System.Serializable]
public class InputController : MonoBehaviour
{
	// false, solange der Spieler zurueckgesetzt wird (PlayerStats.ResetPos): dann wird nichts ausgegeben
	[System.NonSerialized]
	public static bool isInputAllowed = true;

	private bool home;
	private float screenWidth;
	private float screenHeight;
	private float buttonSize;

	public virtual void Awake (){
		isInputAllowed = true;
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		// wie in PlayerGUI: 12% der Bildschirmbreite
		buttonSize = screenWidth / 100f * 12f;
	}

	public virtual float GetOutputX (){
		float x = 0;
		if(Pressed(0.18f, 0.1f)) x++;
		if(Pressed(0.06f, 0.2f)) x--;
		return x;
	}

	public virtual bool GetOutputJump (){
		return Pressed(0.94f, 0.2f);
	}

	public virtual bool GetOutputShoot (){
		return Pressed(0.82f, 0.1f);
	}

	// die Zurueck-Taste des Geraets, bis SetHome()
	public virtual bool GetOutputHome (){
		if(Input.GetKey("escape")) home = true;
		return home && isInputAllowed;
	}

	public virtual void SetHome (){
		home = false;
	}

	// jeder Finger zaehlt, der auf dem Knopf mit dieser Mitte (Viewport) liegt
	private bool Pressed (float x, float y){
		if(!isInputAllowed) return false;
		for(int t = 0; t < Input.touchCount; t++){
			Touch touch = Input.GetTouch(t);
			if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) continue;
			if(Mathf.Abs(touch.position.x - x * screenWidth) < buttonSize / 2 && Mathf.Abs(touch.position.y - y * screenHeight) < buttonSize / 2) return true;
		}
		return false;
	}
}
