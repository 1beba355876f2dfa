/*
 * Tracks the player's life, respawns, points, bolts and level time, and turns collisions into
 * pickups, damage, respawns or level completion. Awake caches the player's and the scene's
 * components, loads sounds, and writes then reads this level's goals in PlayerPrefs. Update
 * advances the static currentTime. OnTriggerEnter handles item and zone triggers.
 * OnControllerColliderHit records the last rafts touched and applies enemy and rock damage through
 * a shared cooldown. Life changes go through AddLife and SubtractLife, which can end in Killed,
 * while running out of respawns ends in Fall and reaching the finish ends in SaveExit.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerStats : MonoBehaviour
{
	/******* vars for Script holder *******/
		private PlayerOverview playerOverview;
		private CharacterController ccontroller;
		private CameraController cameraController;
		private PlayerController playerController;
		private PlayerAnimation playerAnimation;
		private PlayerGameOver playerGameOver;
		private InputController inputController;
		private PlayerGUI playerGUI;
		private EnemyController enemyController;
		private ItemController itemController;
		private GameObject item;
	/************* Player declaration *************/
		public int maxLife = 10; // max Life
		/// <summary>
		/// Number of deathzone falls that still respawn the player through ResetPos; once it is 0,
		/// the next fall calls Fall instead.
		/// </summary>
		private int spawnLife;
		private int life; // Current Life
		private int points; // Current Points
		private int bolts; // Current Bolts
		private bool killed = false;
		private bool isTimeOver = false;
		private int lastSecond;
		public bool apple = false;
		/// <summary>
		/// Time.time before which enemy and rock contacts deal no damage; every damaging contact
		/// sets it, so one source's cooldown also blocks the other.
		/// </summary>
		private float lastlife = 0;
		private float liferepeat = 1; // Time in seconds when the player get beaten by an enemy
		/// <summary>
		/// Time.time of the latest enemy contact, set on every contact call whether or not damage
		/// is dealt; WalkAway reads it.
		/// </summary>
		private float lasthit = 0;
		private float hitrepeat = 1; // Time in seconds when the player get hit by an enemy		
		private bool walkingAway = false; // Should the Enemy walk away
	/************* Vars for levels *************/
		private int currentLevel;
		/// <summary>
		/// Static, so other scripts can read it without a reference; it counts seconds since Awake
		/// reset it, minus clock pickups and plus respawn penalties.
		/// </summary>
		public static float currentTime;
		private float startTime;
		private int targetTime;
		private string seconds;
	/************* Vars for level restores *************/
		public static float startSeconds;
		public static float restSeconds;
	/************* Vars for goals *************/
		private int targetPoints;
	/************* Vars for for loops *************/	
		private int i;
	/************* Vars for OnTriggerEnter() *************/	
		private string col_tag;
	/************* Sounds *************/		
		private AudioClip edelweissSound;
		private AudioClip chocolateSound;
		private AudioClip cheeseSound;
		private AudioClip killedSound;
		private AudioClip boltsSound; 
		private AudioClip appleSound;
		private AudioClip gotHitSound;
		private AudioClip timeupSound;
		private AudioClip clockSound;
		private float effect;
		private float sound;
	/************* Item effects *************/
		private ParticleSystem parsys_cheese;
		private ParticleSystem parsys_cloud;
	/************* Anti Loophole after falling down *************/
		private GameObject lastPlatform;
		/// <summary>
		/// Together with lastPlatform, a short history of rafts touched; ResetPos respawns on the
		/// oldest one. All three start at startBridge.
		/// </summary>
		private GameObject secondLastPlatform;
		private GameObject thirdLastPlatform;
	/************* Awake() *************/
	public virtual void Awake()
	{		
		currentTime = 0;
		// The level number is whatever follows the first six characters of the scene name, e.g.
		// "12" after six characters gives 12; a non-numeric remainder makes int.Parse throw.
		currentLevel = int.Parse(Application.loadedLevelName.Substring(6));
		// 10 is default
		int a = Unibiller.GetPurchaseCount("com.minedex.eigernordwand2.1022029009"),
			b = Unibiller.GetPurchaseCount("com.minedex.eigernordwand2.1281831497"),
			c = Unibiller.GetPurchaseCount("com.minedex.eigernordwand2.1140821886");
		spawnLife = a + 8 * b + 20 * c;
		spawnLife = 10;
		//============ anti loophole after falling down  =========//
		lastPlatform = GameObject.Find("startBridge");
		secondLastPlatform = lastPlatform;
		thirdLastPlatform = lastPlatform;
		/******************** Init Script holder ********************/
		playerOverview = (PlayerOverview)transform.GetComponent(typeof(PlayerOverview));
		ccontroller = (CharacterController)transform.GetComponent(typeof(CharacterController));
		playerController = (PlayerController)transform.GetComponent(typeof(PlayerController));
		playerAnimation = (PlayerAnimation)transform.GetComponent(typeof(PlayerAnimation));
		inputController = (InputController)transform.GetComponent(typeof(InputController));
		playerGUI = (PlayerGUI)transform.GetComponent(typeof(PlayerGUI));
		// camera and items are found by object name, so if either object is absent GameObject.Find
		// returns null and this line throws.
		cameraController = (CameraController)GameObject.Find("camera").GetComponent(typeof(CameraController));
		playerGameOver = (PlayerGameOver)transform.GetComponent(typeof(PlayerGameOver));
		itemController = (ItemController)GameObject.Find("items").GetComponent(typeof(ItemController));
		parsys_cheese = (ParticleSystem)transform.FindChild("parsys_cheese").GetComponent(typeof(ParticleSystem));
		/******************** Sounds ********************/					
		edelweissSound = (AudioClip)Resources.Load("audio/edelweiss");
		chocolateSound = (AudioClip)Resources.Load("audio/chocolate");
		cheeseSound = (AudioClip)Resources.Load("audio/cheese");
		killedSound = (AudioClip)Resources.Load("audio/killed");
		gotHitSound = (AudioClip)Resources.Load("audio/gotHit");
		boltsSound = (AudioClip)Resources.Load("audio/bolts");
		timeupSound = (AudioClip)Resources.Load("audio/timeup");
		clockSound = (AudioClip)Resources.Load("audio/clock");
		/******************** Init Vars from PlayerPrefs, also called Goals ********************/		
		PlayerPrefs.SetInt("targetPoints" + (currentLevel - 1), itemController.GetEdelweiss());
		PlayerPrefs.SetInt("targetTime" + (currentLevel - 1), itemController.expertTime);
		targetTime = PlayerPrefs.GetInt("targetTime" + (currentLevel - 1), 0);
		targetPoints = PlayerPrefs.GetInt("targetPoints" + (currentLevel - 1), 0);
		/******************** Init normal Vars	********************/
		life = maxLife;
		startTime = Time.time;
		startSeconds = 100; // defines how many seconds new added items has
		effect = PlayerPrefs.GetFloat("effect", 1);
		sound = PlayerPrefs.GetFloat("sound", 0.50f);
		transform.Find("Tell").audio.volume = sound;
	}
	/************* Update() *************/
	public virtual void Update () 
	{
		currentTime += Time.deltaTime;
		
	}
	/************* OnTriggerEnter() *************/
	public virtual IEnumerator OnTriggerEnter(Collider col) 
	{
		// Unity runs this IEnumerator as a coroutine. The tag picks one item branch, and only the
		// cheese branch yields; its yield break ends the coroutine, which skips nothing because a
		// cheese tag cannot match the later checks.
		item = col.gameObject;
		col_tag = item.tag;
//	=========================== Item Usage and effects ===========================
	
		if(col_tag == "cheese")
		{
			AddLife(2);
			audio.PlayOneShot(cheeseSound, effect);
			StartCoroutine(itemController.Kill(item.transform));
			parsys_cheese.enableEmission = true;
			yield return new WaitForSeconds(0.2f); // wait some time so psarticles are visible
			parsys_cheese.enableEmission = false;
			yield break;
		}
		else if(col_tag == "chocolate") 
		{
			StartCoroutine(playerController.Boost());
			audio.PlayOneShot(chocolateSound, effect);
			StartCoroutine(itemController.Kill(item.transform));
		}
		else if(col_tag == "edelweiss")	
        {
        	points++;
        	audio.PlayOneShot(edelweissSound, effect);
			StartCoroutine(itemController.Kill(item.transform));
        }
        else if (col_tag == "clock") 
		{
			// Clock removes 10 s, clamped at zero: 7.5 becomes -2.5 and is set to 0.
			currentTime -= 10f;
			if (currentTime < 0) {
				currentTime = 0f;
			}
			audio.PlayOneShot(clockSound, effect);
			StartCoroutine(itemController.Kill(item.transform)); 
        }
		else if(col_tag == "bolt")	
        {
        	bolts += 2;
        	audio.PlayOneShot(boltsSound, effect);
			StartCoroutine(itemController.Kill(item.transform));
        }
		else if(col_tag == "fish")
		{	
			// Fish only costs life; unlike the pickups, its object is not passed to
			// itemController.Kill.
			SubtractLife(2);
		}
//	=========================== Other Gameobjects ===========================
	
		if(col_tag == "deathzone"){
			// ResetPos runs up to its first yield before the decrement; with spawnLife 1 the
			// player respawns once and the next deathzone calls Fall.
			if(spawnLife > 0) {
				StartCoroutine(ResetPos());
				spawnLife--;
			} else {
 				Fall();		
			}
			
		} 

		if (col_tag == "Finish")
		{
			SaveExit();
		
		}

	}	
	public virtual IEnumerator ResetPos() {
		((Collider)gameObject.GetComponent(typeof(CharacterController))).enabled = false;
		InputController.isInputAllowed = false;
		yield return new WaitForSeconds(0.10f);
		inputController.enabled = false;
		yield return new WaitForSeconds(0.10f);
		Component[] allChildren = gameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
		foreach (Renderer child in allChildren)
		{
			child.enabled = false;
		}
		
		Component[] allChildren2 = gameObject.GetComponentsInChildren(typeof(MeshRenderer));
		foreach (Renderer child in allChildren2)
		{
			child.enabled = false;
		}
		// Respawn 2 units above the oldest remembered raft, then wait 1 s before showing the
		// player again.
		gameObject.transform.position = new Vector3(thirdLastPlatform.transform.position.x, thirdLastPlatform.transform.position.y+2, thirdLastPlatform.transform.position.z);
		yield return new WaitForSeconds(1);
		Instantiate(Resources.Load("items/parsys_cloud"), new Vector3(this.transform.position.x, this.transform.position.y+1, this.transform.position.z), Quaternion.identity);
		foreach (Renderer child in allChildren)
		{
			child.enabled = true;
		}
		foreach (Renderer child in allChildren2)
		{
			child.enabled = true;
		}
		((Collider)gameObject.GetComponent(typeof(CharacterController))).enabled = true;
		inputController.enabled = true;
		yield return new WaitForSeconds(0.10f);
		InputController.isInputAllowed = true;
		// Each respawn adds 20 s to the level time, which raises the time SaveExit can store.
		currentTime += 20;
	}	
	/************* OnControllerColliderHit() *************/
	public virtual void OnControllerColliderHit(ControllerColliderHit col)
	{
		// Contacts with an object named tell_player do not update the raft history; the enemy and
		// rock checks below run regardless.
		if(col.gameObject.name != "tell_player")
		{
			if(col.gameObject.tag == "raft") 
			{
				// Each call shifts the history one step and only overwrites a slot that differs;
				// staying on raft A for three calls fills all three slots with A, while touching
				// A, then B, then C once each leaves thirdLastPlatform at A.
				if(thirdLastPlatform != secondLastPlatform){
					thirdLastPlatform =  secondLastPlatform;
				}
				if(secondLastPlatform != lastPlatform){
					secondLastPlatform =  lastPlatform;
				}
				if(lastPlatform != col.gameObject){
					lastPlatform =  col.gameObject;
				}
			}
		}
		if(col.gameObject.tag == "enemy"){
			enemyController = (EnemyController)col.transform.GetComponent(typeof(EnemyController));
			lasthit = Time.time;			
			StartCoroutine(WalkAway());
			// Damage needs the cooldown expired: an enemy on layer 10 costs 3 lives, others cost
			// 1, and 0.5 s must pass before the next hit counts.
			if(lastlife < Time.time) {
				playerController.Hit();
				playerAnimation.Hit();
				if(col.gameObject.layer == 10) {
					SubtractLife(3);					
				} else {
					SubtractLife(1);
				}
				lastlife = Time.time + 0.5f;
			}
		} else if(col.gameObject.tag == "rocks"){
			// Rocks cost 2 lives with a 1 s cooldown.
			if(lastlife < Time.time) {
				SubtractLife(2);
				lastlife = Time.time + 1;
			}
		} 
	}
	public virtual IEnumerator WalkAway(){
		// The enemy is captured now because enemyController is replaced by each later contact.
		EnemyController enemy = enemyController;
		enemy.Patrouille(false);
		yield return new WaitForSeconds(1);
		// After 1 s, Patrouille(true) is called only if another enemy was touched since, or this
		// one not within the last 0.5 s; e.g. last hit at 10.2 and check at 11.0 gives 10.7 <
		// 11.0, so it is called.
		if(enemy != enemyController || lasthit + 0.5f < Time.time) 
			enemy.Patrouille(true);
	}	
	/************* AddLife() *************/
	public virtual void AddLife(int n)
	{
		// Adds one life per step up to maxLife: life 9, maxLife 10, AddLife(2) gives 10.
		for(i = 0; i < n; i++)
		{
			if(life < maxLife) {
				life++;
			}
		}
	}
	/************* SubtractLife() *************/	
	public virtual void SubtractLife(int n)
	{
		// The cloud and hit sound play on every call, even when life is already 0.
		Instantiate(Resources.Load("items/parsys_cloud"), new Vector3(this.transform.position.x, this.transform.position.y+2, this.transform.position.z), Quaternion.identity);
		transform.audio.PlayOneShot(gotHitSound, effect);
		// Decrements stop at 1; the step that would go lower calls Killed once, guarded by killed.
		// Life 2 with n = 3: 2→1, then Killed sets 0, then the third step does nothing.
		for(i = 0; i < n; i++)
		{
			if(life > 1) {
				life--;
			} else if(!killed) {
				Killed();
			}
		}

	}
	/************* Killed() *************/
	public virtual void Killed() 
	{	
		Debug.Log("killed");
		killed = true;
		life = 0;
		// Unity's implicit bool is false for a missing or destroyed PlayerAnimation.
		if(playerAnimation)
		{
			StartCoroutine(playerAnimation.Killed());
			playerController.Killed(true);
		}
		playerController.enabled = false;
		inputController.enabled = false;
		audio.PlayOneShot(killedSound, effect);
		playerGameOver.enabled = true;
		playerGUI.enabled = false;
	}
	/************* Fall() *************/
	public virtual void Fall() 
	{	
		// Unlike Killed, Fall leaves killed false and does not disable input or the player
		// controller.
		life = 0;
		audio.PlayOneShot(killedSound, effect);
		cameraController.enabled = false;
		ccontroller.center = ccontroller.center + new Vector3(0, 100, 0);
		playerGameOver.enabled = true;
	}
	/************* SaveExit() *************/
	public virtual void  SaveExit() 
	{
		// Points are stored only when they beat the stored best.
		if(PlayerPrefs.GetInt("currentPoints" + (currentLevel - 1), 0) < points) {
			PlayerPrefs.SetInt("currentPoints" + (currentLevel - 1), points);
		}		
		if(apple) {
			PlayerPrefs.SetInt("apple" + (currentLevel - 1), 1);
		} 
		PlayerPrefs.SetInt("played" + (currentLevel - 1), 1);
		// A stored 0 means no time yet; otherwise only a lower whole-second time replaces it, e.g.
		// stored 95 and now 88 stores 88. A time of 0 is never saved.
		if(GetCurrentTime() > 0 && (PlayerPrefs.GetInt("currentTime" + (currentLevel - 1), 0) == 0 || PlayerPrefs.GetInt("currentTime" + (currentLevel - 1), 0) > GetCurrentTime()))
			PlayerPrefs.SetInt("currentTime" + (currentLevel - 1), (int)GetCurrentTime());
		PlayerPrefs.SetInt("lastLevel", currentLevel - 1);
		print("save and exit");
		// furthestLevel reads as 0 when absent; masteredLevel is set only when this level is
		// further than any reached before.
		if(PlayerPrefs.GetInt("furthestLevel") < currentLevel ) {			
			PlayerPrefs.SetInt("furthestLevel", currentLevel);
			PlayerPrefs.SetInt("masteredLevel", 1);
		}
		playerOverview.enabled = true;
	}
	/************* Pause() *************/
	public virtual void Pause(float delta)
	{
		startTime += Time.time - delta;
	}
	public virtual void  BoltUsed() 
	{
		bolts--;
	}
	public virtual void  AppleFound() 
	{
		// The clip is loaded on first use here rather than in Awake; the apple flag is written to
		// PlayerPrefs by SaveExit.
		appleSound = (AudioClip)Resources.Load("audio/apple");
		audio.PlayOneShot(appleSound, effect);		
		apple = true;
	}  
	public virtual int GetCurrentPoints() 
	{
		return points;
	}
	public virtual int GetTargetPoints() 
	{	
		return targetPoints;
	}
	public virtual float GetCurrentTime() 
	{
		return Mathf.Floor(currentTime);
	}
	public virtual float GetTargetTime() 
	{
		return Mathf.Floor(targetTime);
	}
	public virtual string GetCurrentTimeParsed() 
	{
		// Minutes and zero-padded seconds, both floored: 125.7 gives "2:05".
		seconds =  string.Format("{0:00}", Mathf.Floor(currentTime % 60));		
		return Mathf.Floor(currentTime/60) + ":" + seconds;
	}
	public virtual string GetTargetTimeParsed() 
	{
		// targetTime is an int, so 90 gives "1:30".
		seconds =  string.Format("{0:00}", Mathf.Floor(targetTime % 60));
		return Mathf.Floor(targetTime/60) + ":" + seconds;
	}
	public virtual int GetSpawnLife() 
	{
		return spawnLife;
	}
	public virtual int GetLife() 
	{
		return life;
	}
	public virtual int GetBolts() 
	{
		return bolts;
	}    
	public virtual int GetCurrentLevel() 
	{
		return currentLevel;
	}
	public virtual bool GetApple() 
	{
		return apple;
	}
}
