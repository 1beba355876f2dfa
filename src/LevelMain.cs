/*
 * Handles touch input on the level-select map and moves the camera. factorX and factorY pan the
 * view and factorZ zooms it; dragging, pinching and eased targets change them each frame, and the
 * end of Update turns them into camera position and orthographic size. A tap raycasts to pick a
 * level or the home object, and a quick second tap toggles zoom. Once SetSelected(true) is called,
 * taps go to the play and back areas instead. Input is skipped while the static canTouch is false.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class LevelMain : MonoBehaviour {
    private LevelController levelController;
	private LevelLoader levelLoader;
    
    private AudioClip button;
	
	private Vector2 touchPos;
	
	private int count;
	private int t;
	private Touch touch;
	
	private bool stillTouch;
	private bool touchPlay;
	private bool touchBack;
	
	private int resFactor;
	
	[System.NonSerialized]
	public static bool canTouch;
	
	private bool isMoved;
	
	private Transform cam;
	private Transform camZoom;
	
	private Vector2 delta;
	private Vector2 lastPos;
	
	private bool canZoom;
	private Vector2 pinchA;
	private Vector2 pinchB;
	private float pinchDelta;
	private float pinchLastDelta;
	private float pinchZoom;
	
	private bool isTarget;
	
	private float targetX;
	private float targetY;
	private float targetZ;
	
	private float factorX;
	private float factorY;
	private float factorZ;
	
	private bool canClick = true;
	private float lastClick = -1;

   private bool disableClicks;
	private bool isZoomed;
	
	private RaycastHit hit;
	private Ray ray;
	
	private bool selected;
	
	private float sound;
	private float effect;
	
	private float screenWidth;
	private float screenHeight;
	
	public virtual void  Awake (){
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		levelLoader = (LevelLoader) GameObject.Find("Levels").GetComponent(typeof(LevelLoader));
	
		sound = PlayerPrefs.GetFloat("sound", 0.5f);
		effect = PlayerPrefs.GetFloat("effect", 1.0f);
		//ein geraeusch
		button = (AudioClip) Resources.Load("audio/button");
		transform.Find("sound").audio.volume = sound;
		
		canTouch = true;
	}

	public virtual void  Update (){
		count = Input.touchCount;
		 
		 if(canTouch){
			for(t = 0; t < count; t++){
				touch = Input.GetTouch(t);
				
				// A touch acts on release, when its phase is Ended or Canceled.
				stillTouch = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
				
				if(selected){
					// Screen y counts from the bottom, so play is the lower-right quarter and back
					// is the whole left half.
					touchPlay = SetTouch(screenWidth/100*50, screenWidth/100*100, screenHeight/100*0, screenHeight/100*50);
					touchBack = SetTouch(screenWidth/100*0, screenWidth/100*50, screenHeight/100*0, screenHeight/100*100);
					
					if(touchPlay && !stillTouch){
						StartCoroutine(levelLoader.Play());
						audio.PlayOneShot(button, effect);
					}
					
					if(touchBack && !stillTouch){
						selected = false;
						levelLoader.UnSelect();
					}
				}else{
					if(count == 2){
						if(t == 0)
							pinchA = touch.position;
						
						if(t == 1){
							pinchB = touch.position;
							
							pinchDelta = Vector2.Distance(pinchB, pinchA);
							
							// A pinchLastDelta of 0 marks the first frame of a pinch, so the zoom
							// does not jump. For example, fingers spreading by 100 pixels add 0.2
							// to factorZ, which is kept within 0 to 1.
							if(pinchLastDelta != 0){
								pinchZoom = pinchDelta - pinchLastDelta;
								factorZ += pinchZoom/500;
								factorZ = Mathf.Clamp(factorZ, 0, 1);
							}
							pinchLastDelta = stillTouch ? pinchDelta : 0;
						}
					}else{
						//die bewegung des fingers wird genommen
						delta = touch.deltaPosition;
   				
						isTarget = false;
						
   					if(!stillTouch){
							pinchLastDelta = 0;
							
   						// A second release within 0.5 seconds of the last plain tap, while
   						// canClick is set, counts as a double tap; a release after a horizontal
   						// drag of more than 10 pixels is not treated as a tap.
   						if(canClick && Time.time-lastClick < 0.5f){
		                  StartCoroutine(onDoubleClick());
   							canClick = false;
   						}else if(!isMoved){
								lastClick = Time.time;
   							onClick();
   						}
   					}
   	   	
	   				if(Mathf.Abs(delta.x) > 10)
	   					isMoved = true;
					}
				}
			}
		}
		
		// When the loop ran, t ends equal to the touch count, so this is the case with no finger
		// down; the leftover delta then eases out to give the pan some momentum.
		if(t == 0){
			//verhindert ein springen des bildes wenn man den finger runter nimmt
			delta.x = Mathf.Lerp(delta.x, 0, Time.deltaTime*10);
			delta.y = Mathf.Lerp(delta.y, 0, Time.deltaTime*10);
	   	   	
		
			isMoved = false;
			
			//nimmt den finger aber behaelt factorX größer 1 oder -1 im halten
			if(factorX > 1 || factorX < -1)
				factorX = Mathf.Lerp(factorX, Mathf.Clamp(factorX, -1, 1), Time.deltaTime*10);
				
			if(factorY > 1 || factorY < -1)
				factorY = Mathf.Lerp(factorY, Mathf.Clamp(factorY, -1, 1), Time.deltaTime*10);
		}
		
		if(delta != Vector2.zero){
			// Dragging 50 pixels right subtracts 0.1 from factorX, which moves the camera left so
			// the map follows the finger.
			factorX += (-delta.x)/500;
			factorY += (-delta.y)/500;
		}
		
		if(isTarget){
			factorX = Mathf.Lerp(factorX, targetX, Time.deltaTime*4);
			factorY = Mathf.Lerp(factorY, targetY, Time.deltaTime*4);
			factorZ = Mathf.Lerp(factorZ, targetZ, Time.deltaTime*4);
		}
		
		//begrenzt den horizontalen factor auf 1 begrenzt das bild also um so kleiner der zoom umsosehr zoomt er in das bild rein um so mehr kann man sich positionieren
		Vector3 pos = transform.position;
		// Pan scales with zoom: at factorZ 0 the camera stays at the origin, and at 1 it can reach
		// 1.15*29 horizontally and 1.15*20 vertically.
		pos.x = Mathf.Clamp(factorX, -1.15f, 1.15f)*factorZ*29;
		transform.position = pos;
		pos = transform.position;
		pos.y = Mathf.Clamp(factorY, -1.15f, 1.15f)*factorZ*20;
		transform.position = pos;
	
		// Size runs from 32 at factorZ 0 to 9 at 1 on screens at least 1.4 times as wide as tall,
		// and from 36 to 13 on narrower ones.
		if((screenWidth/screenHeight) >= 1.4f)
			transform.camera.orthographicSize = factorZ*-23+32;
		else
			transform.camera.orthographicSize = factorZ*-23+36;
	}
	
	public virtual bool SetTouch (float xmin ,   float xmax ,   float ymin ,   float ymax  ){
		touchPos = touch.position;
		return touchPos.x > xmin && touchPos.x < xmax && touchPos.y > ymin && touchPos.y < ymax;
	}
	
	public virtual void onClick (){
		ray = Camera.main.ScreenPointToRay(touch.position);
		
		// 2<<8 is bit 9, so only layer 9 objects are hit, and each of them must carry a
		// LevelController. The hit point divided by 32 and 21 gives the pan target clamped to
		// -1..1, and targetZ 1 zooms fully in. Failing that, a layer 8 hit tagged Finish returns
		// to the menu.
		if (Physics.Raycast (ray.origin, ray.direction * 20,  out hit,  Mathf.Infinity,  2<<8)) {
			levelController = (LevelController) hit.transform.GetComponent(typeof(LevelController));
			levelController.Select();
			
			targetX = Mathf.Clamp(hit.point.x/32, -1, 1);
			targetY = Mathf.Clamp(hit.point.y/21, -1, 1);
			targetZ = 1;
			
			audio.PlayOneShot(button, effect);
			
			isTarget = true;
			canClick = true;
		}else if (Physics.Raycast (ray.origin, ray.direction * 20,  out hit,  Mathf.Infinity,  2<<7) && hit.transform.tag == "Finish") {
			audio.PlayOneShot(button, effect);
			StartCoroutine(levelLoader.Home());
		}
	}
	
	public virtual IEnumerator onDoubleClick (){
		
		ray = Camera.main.ScreenPointToRay(touch.position);
	
		// Pans toward a layer 8 hit if there is one, then zooms fully in unless factorZ is above
		// 0.8, in which case it zooms out to 0. canClick is restored after 0.4 seconds.
		if (Physics.Raycast (ray.origin, ray.direction * 20,  out hit,  Mathf.Infinity, 2<<7)) {
			targetX = Mathf.Clamp(hit.point.x/32, -1, 1);
			targetY = Mathf.Clamp(hit.point.y/21, -1, 1);
		}
		
		isTarget = true;
		targetZ = factorZ <= 0.8f?1:0;
		
		yield return new WaitForSeconds (0.4f);
		canClick = true;
	}
	
	public virtual void SetSelected (bool type ){
		selected = type;
	}
}
