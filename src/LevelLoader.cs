/*
 * Drives the level-select info panel. Awake reads the language and per-level progress from
 * PlayerPrefs, spawns the levelGUI prefab, caches its text and texture children, and sums the
 * totals once. LevelMain calls Select when a level is tapped and UnSelect to slide the panel away,
 * and it starts Play or Home as coroutines. Both of those darken the black overlay with Fade and
 * load a scene 2.5 seconds later. Select stores the chosen level so that Play knows what to load.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class LevelLoader : MonoBehaviour {
	private Transform gui;
	private GUITexture bgGUI;
	
	private GUIText currentTimeGUI;
	private GUIText targetTimeGUI;
	private GUIText timeTotalGUI;
	
	private GUIText pointsGUI;
	private GUIText pointsTotalGUI;
	
	private GUIText appleGUI;
	private GUIText appleTotalGUI;
	
	private GUIText levelGUI;
	private GUIText levelNameGUI;
	private GUIText unlockGUI;
	
	private GUITexture blackGUI;
	
	private GUITexture storeGUI;
	[System.NonSerialized]
	public static bool unlockGame = true;
	
	private Texture2D loadingScreen;	
	private Texture2D[] bgScreen;	
	
	private int currentLevel;

	private LevelMain levelMain;
   
	[System.NonSerialized]
	public static int loadingRandom;
	
	private int lang;
	/// <summary>
	/// Every per-level array is sized from this, and each levelName list below holds the same 21
	/// entries.
	/// </summary>
	private int totalLevel = 21;
	
	private string[] levelName;
	
	private int[] currentPoints;
	private int[] targetPoints;
	private int[] currentTime;
	private int[] targetTime;
	private bool[] played;
	private bool[] apple;
	
	private int currentPointsTotal;
	private int targetPointsTotal;
	private int timeTotal;
	private int appleTotal;
	
	private bool[] achievement;
	
	private int lastLevel;
	private bool currentUnlocked;

   private float alpha = 0.5f;
   
   public virtual void  Awake (){
		// Language 0 selects the "_de" background and the first name list; any other value selects
		// the "_en" assets.
		lang = PlayerPrefs.GetInt("language", 0);
		lastLevel = PlayerPrefs.GetInt("lastLevel", 0);
      
      levelMain = (LevelMain) GameObject.Find("cam").GetComponent(typeof(LevelMain));
		
		loadingRandom = Random.Range(1, 7); 
		loadingScreen = (lang != 0)?(Texture2D) Resources.Load("level/laden_" + loadingRandom + "_en", typeof(Texture2D)): (Texture2D) Resources.Load("level/laden_" + loadingRandom, typeof(Texture2D));
		
		bgScreen = new Texture2D[2];
		bgScreen[0] =  (lang != 0)?(Texture2D) Resources.Load("level/level_en_bg",typeof(Texture2D)): (Texture2D) Resources.Load("level/level_de_bg",typeof(Texture2D));
		bgScreen[1] = (Texture2D) Resources.Load("level/level_bg_locked",typeof(Texture2D));
		
		Instantiate(Resources.Load("level/levelGUI"), Vector3.zero, Quaternion.identity);
		// Each child name looked up below must exist in the prefab, or the chained GetComponent
		// call throws.
		gui = GameObject.Find("levelGUI(Clone)").transform;
		
		bgGUI = (GUITexture) gui.Find("bg").GetComponent(typeof(GUITexture));
		storeGUI = (GUITexture) gui.Find("store").GetComponent(typeof(GUITexture));
		
		currentTimeGUI = (GUIText) gui.Find("currentTime").GetComponent(typeof(GUIText));
		targetTimeGUI = (GUIText) gui.Find("targetTime").GetComponent(typeof(GUIText));
		timeTotalGUI = (GUIText) gui.Find("timeTotal").GetComponent(typeof(GUIText));
		
		pointsGUI = (GUIText) gui.Find("points").GetComponent(typeof(GUIText));
		pointsTotalGUI = (GUIText) gui.Find("pointsTotal").GetComponent(typeof(GUIText));
		
		appleGUI = (GUIText) gui.Find("apple").GetComponent(typeof(GUIText));
		appleTotalGUI = (GUIText) gui.Find("appleTotal").GetComponent(typeof(GUIText));
		
		levelGUI = (GUIText) gui.Find("level").GetComponent(typeof(GUIText));
		levelNameGUI = (GUIText) gui.Find("levelName").GetComponent(typeof(GUIText));
		unlockGUI = (GUIText) gui.Find("unlock").GetComponent(typeof(GUIText));
		
		blackGUI = (GUITexture) gui.Find("black").GetComponent(typeof(GUITexture));
      
      storeGUI.enabled = false;
			
		currentPoints = new int[totalLevel];
		targetPoints = new int[totalLevel];
		
		currentTime = new int[totalLevel];
		targetTime = new int[totalLevel];
		
		played = new bool[totalLevel];
		apple = new bool[totalLevel];
		
		achievement = new bool[3];
		
		if(lang == 0)
			levelName = new string[] {"SCHAECHTENTAL",
			"AUF DEM WEG NACH ALTDORF",
			"GESSLER UND DER APFELSCHUSS",
			"AUF RAUER SEE",
			"TELLSPLATTE",
			"FLUCHT IN DEN WALD",
			"STOCK UND STEIN",
			"SCHLUCHTENSPRINGER",
			"DIE GLETSCHERWAND",
			"DER ABSTIEG",
			"DIE HOHLE GASSE",
			"IM INNERN DES BERGES\nBONUSLEVEL",
			"BAUMKRONEN SPRINGEN\nBONUSLEVEL",
			"IN DEN GOLDMINEN\nBONUSLEVEL",
			"KAMPF IM MORGENGRAUEN\nBONUSLEVEL",
			"DIE WILDE FLUSSFAHRT\nBONUSLEVEL",
			"WALDLAUF DES SCHICKSALS\nBONUSLEVEL",
			"IM SCHATTEN DES BÖSEN\nBONUSLEVEL",
			"ENTSCHEIDUNG AM GIPFEL\nBONUSLEVEL",
			"DIE NORDWAND\nBONUSLEVEL",
			"FISCHJAGD\nBONUSLEVEL"};
		else
			levelName = new string[] {"SCHÄCHTEN VALLEY",
			"ON THE WAY TO ALTDORF",
			"GESSLER AND THE APPLE SHOT",
			"ON THE STORMY LAKE",
			"THE LEAP TO SAFETY (TELLSPLATTE)",
			"FLIGHT INTO THE FOREST",
			"ACROSS COUNTRY",
			"RAVINE JUMPER",
			"THE GLACIER WALL",
			"THE DESCENT",
			"THE HOHLE GASSE",
			"INSIDE THE MOUNTAIN\nBONUSLEVEL",
			"JUMPING TREETOPS\nBONUSLEVEL",
			"IN THE GOLD MINES\nBONUSLEVEL",
			"FIGHT AT DAWN\nBONUSLEVEL",
			"THE WILD RIVER RIDE\nBONUSLEVEL",
			"DASH OF DESTINY\nBONUSLEVEL",
			"IN THE SHADOW OF EVIL\nBONUSLEVEL",
			"DECISION ON THE SUMMIT\nBONUSLEVEL",
			"THE NORDWAND\nBONUSLEVEL",
			"FISHHUNT\nBONUSLEVEL"};
		
		// Missing keys read as 0, so an unplayed level has 0 points, time 0 and no apple. The
		// totals are summed only here.
		for(int i = 0; i < totalLevel; i++){
			currentPoints[i] = PlayerPrefs.GetInt("currentPoints"+i, 0);
			targetPoints[i] = PlayerPrefs.GetInt("targetPoints"+i, 0);
			
			currentTime[i] = PlayerPrefs.GetInt("currentTime"+i, 0);
			targetTime[i] = PlayerPrefs.GetInt("targetTime"+i, 0);
			
			played[i] = PlayerPrefs.GetInt("played"+i, 0) == 1;
			apple[i] = PlayerPrefs.GetInt("apple"+i, 0) == 1;
			
			currentPointsTotal += currentPoints[i];
			targetPointsTotal += targetPoints[i];
			
			if(apple[i])
				appleTotal++;
			
			// A stored time of 0 means the level was never finished, so it is excluded: current 95
			// against target 120 counts, 0 against 120 does not.
			if(currentTime[i] <= targetTime[i] && currentTime[i] != 0)
				timeTotal++;
		}
	}
	
	public virtual void  update (){
	}
	public virtual void  Start (){
		// bewegt es einmalig nach rechts da das menu von links reinkommt
		Vector3 guiPos = gui.position;
		guiPos.x = 1;
		gui.position = guiPos;
	
		//ein smoothes einblenden
       StartCoroutine(Fade(false));
	}
	
	/// <summary>
	/// Fills the panel for the zero-based index level. An unlocked level shows its name, points,
	/// apple flag and times on bgScreen[0]; a locked one shows only unlockText on the locked
	/// background. The totals line and the slide-in run in both cases, and LevelMain is told a
	/// level is selected so its taps go to play and back.
	/// </summary>
	public virtual void  Select ( int level ,   bool unlocked ,   string unlockText  ){
       if(unlocked){
			bgGUI.texture = bgScreen[0];
			levelNameGUI.text = levelName[level];
			pointsGUI.text = currentPoints[level] + " / " + targetPoints[level];
			
			if(lang == 0)
				appleGUI.text = (!apple[level])?"Nein":"Ja";
			else
				appleGUI.text = (!apple[level])?"No":"Yes";
				
			currentTimeGUI.text = GetTimeParsed(true, level);
			targetTimeGUI.text = GetTimeParsed(false, level);
			
			storeGUI.enabled = false;
			
			unlockGUI.enabled = false;
			levelNameGUI.enabled = true;
			pointsGUI.enabled = true;
			appleGUI.enabled = true;
			currentTimeGUI.enabled = true;
			targetTimeGUI.enabled = true;
			
			currentUnlocked = true;
		}else{
			unlockGUI.text = unlockText;
			unlockGUI.enabled = true;
			currentUnlocked = false;
			
			bgGUI.texture = bgScreen[1];
			
			storeGUI.enabled = false;
			
			levelNameGUI.enabled = false;
			pointsGUI.enabled = false;
			appleGUI.enabled = false;
			currentTimeGUI.enabled = false;
			targetTimeGUI.enabled = false;
			
			// Index 7 is level 8 on screen; when unlockGame is false, the totals are hidden and
			// the store image replaces the locked background.
			if(level == 7 && !LevelLoader.unlockGame){
				pointsTotalGUI.enabled = false;
				appleTotalGUI.enabled = false;
				timeTotalGUI.enabled = false;
				
				bgGUI.texture = (Texture2D) Resources.Load("level/level_bg_locked_game", typeof(Texture2D));
				
				storeGUI.enabled = true;
			}
		}
	
		// Stored one-based to match the shown number and the scene names: index 7 becomes 8 and is
		// loaded as level_08.
		currentLevel = level+1;
		
		levelGUI.text = (level+1)+"";
		
		pointsTotalGUI.text = currentPointsTotal +" / "+ targetPointsTotal;
		appleTotalGUI.text = appleTotal +" / "+ totalLevel;
		timeTotalGUI.text = timeTotal +" / "+ totalLevel;
		
		// bewegt es einmalig zur mitte da das menu von rechts reinkommt
	   Vector3 guiPos = gui.position;
	   guiPos.x = 0;
	   gui.position = guiPos;
		
	   Vector3 blackPos = blackGUI.transform.localPosition;
	   blackPos.x = 0.5f;
	   blackGUI.transform.localPosition = blackPos;
		
		levelMain.SetSelected(true);
	}
	public virtual void  UnSelect (){
	// bewegt es einmalig nach rechts da das menu von links reinkommt
		Vector3 guiPos = gui.position;
		guiPos.x = 1;
		gui.position = guiPos;
	}
	
	
	/// <summary>
	/// Loads only an unlocked selection; both locked branches end without loading. Otherwise it
	/// puts the loading image on the overlay, fades it in, blocks LevelMain input and clears
	/// masteredLevel. After 2.5 seconds it removes LevelMain and loads the level scene.
	/// </summary>
	public virtual IEnumerator Play (){
	   if(!currentUnlocked){
			if(currentLevel == 8 && !LevelLoader.unlockGame){
				Debug.Log("kauf die app");
				yield break;
			}
			
			yield break;
		}
	   
		blackGUI.texture = loadingScreen;
	   StartCoroutine(Fade(true));
	   
	   LevelMain.canTouch = false;
	   
	   PlayerPrefs.SetInt("masteredLevel", 0);
		yield return new WaitForSeconds (2.5f);
		// Removing the LevelMain component stops its Update from moving the camera before the
		// scene changes.
		Destroy(levelMain);
		Application.LoadLevel("level_"+string.Format("{0:00}", currentLevel));
	}
	/// <summary>
	/// Uses the same fade as Play but loads the menu scene and leaves LevelMain and canTouch as
	/// they are.
	/// </summary>
	public virtual IEnumerator Home (){
	  blackGUI.texture = loadingScreen;
	  StartCoroutine(Fade(true));

      yield return new WaitForSeconds (2.5f);
      Application.LoadLevel("menu");
	}
	
	/// <summary>
	/// A type of true fades the overlay from 0 up to 0.5, and false fades it from 0.5 down to 0.
	/// Alpha moves by half of deltaTime per frame, which is 0.5 per second, so either direction
	/// takes about one second, well inside the 2.5-second wait in Play and Home.
	/// </summary>
	public virtual IEnumerator Fade ( bool type  ){
      alpha = (!type)?0.5f:0;
		
	   if(type){
			while(alpha < 0.5f){
				alpha += Time.deltaTime/2;
				Color colorIn = blackGUI.color;
				colorIn.a = alpha;
				blackGUI.color = colorIn;
				yield return null;
			}
		}else{
			while(alpha > 0){
				alpha -= Time.deltaTime/2;
				Color colorOut = blackGUI.color;
				colorOut.a = alpha;
				blackGUI.color = colorOut;
				yield return null;
			}
		}
	}
	
	public virtual string GetTimeParsed (bool time ,  int level  ){
		// A time of true formats currentTime and false formats targetTime, turning seconds into
		// minutes:seconds; integer division runs before Floor, so 125 gives "2:05".
		return (!time)?Mathf.Floor(targetTime[level]/60)+":"+string.Format("{0:00}",Mathf.Floor(targetTime[level]%60)):Mathf.Floor(currentTime[level]/60)+":"+string.Format("{0:00}",Mathf.Floor(currentTime[level]%60));
	}
	
	public virtual bool GetPlayed ( int level  ){
		return played[level];
	}
	
	/// <summary>
	/// Returns the same shared three-element array on every call and overwrites it each time, so a
	/// caller must read it before asking about another level. The entries are points reached (also
	/// true when both are 0), the apple, and a nonzero time within target.
	/// </summary>
	public virtual bool[] GetAchievement ( int level  ){
	   achievement[0] = (currentPoints[level] >= targetPoints[level]);
		achievement[1] = apple[level];
		achievement[2] = (currentTime[level] <= targetTime[level] && currentTime[level] != 0);
		return achievement;
	}
	
	public virtual int GetCurrentPointsTotal (){
		return currentPointsTotal;
	}
	
	public virtual int GetTimeTotal (){
		return timeTotal;
	}
	
	public virtual int GetAppleTotal (){
		return appleTotal;
	}
	
	public virtual int GetLastLevel (){
		return lastLevel;
	}
}
