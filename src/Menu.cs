/*
 * Runs a touch-driven main menu. Start loads textures, creates the menu prefab and caches its GUI
 * elements. Each frame, Update tests every touch against rectangles sized as percentages of the
 * screen, shows the pressed texture and, when the touch is released, starts the ChangeMenu
 * coroutine. ChangeMenu fades a black overlay in through the shared alpha and f fields, switches
 * sub-screens and the info/options/credits/story flags, then fades back out. OnGUI reads those
 * flags to draw purchase buttons or volume sliders and draws the overlay last, and Save stores
 * slider changes in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]

public class Menu : MonoBehaviour {
	
	/// <summary>
	/// Opacity of the full-screen black texture drawn last in OnGUI: 1 hides the menu, 0 shows it
	/// fully.
	/// </summary>
	public float alpha;
	private bool canTouch;
	private int resFactor;
	/// <summary>
	/// Fade progress from 0 to 1, shared by StartGame and ChangeMenu; if both run at once, both add
	/// to it.
	/// </summary>
	private float f;
	private Texture2D black;
	/// <summary>
	/// Language index read from PlayerPrefs: 0 picks the plain asset names, any other value picks
	/// the "_en" variants where they exist.
	/// </summary>
	private int lang;
	private int count;
	private int t;
	/// <summary>
	/// The touch currently handled by the Update loop; SetTouch reads its position, so SetTouch is
	/// only meaningful inside that loop.
	/// </summary>
	private Touch touch;
	private Vector2 touchPos;
	/// <summary>
	/// False on the frame a touch ends or is canceled; buttons act on that frame, so an action
	/// fires on release, not on press.
	/// </summary>
	private bool stillTouch;
	private bool touchStart;
	private bool touchOptions;
	private bool touchInfo;
	private bool touchCredits;
	private bool touchLink;
	private bool touchBack;
	private bool touchRate;
	private bool touchSuisse;
	private bool touchBritain;
	private bool supportRate;
	private bool touchRestore;
	private bool touchStory;
	private Texture2D[] menuBG;
	private Texture2D[] startBtn;
	private Texture2D[] infoBtn;
	private Texture2D[] restoreBtn;
	private Texture2D[] optionsBtn;
	private Texture2D[] creditsBtn;
	private Texture2D[] linkBtn;
	private Texture2D[] backBtn;
	private Texture2D[] rateBtn;
	private Texture2D[] buyBtn;
	private AudioClip button;
	private string url;
	private string urlRate;
	private Texture2D[] storyBtn;
	private bool menu;
	private bool options;
	/// <summary>
	/// With info, options, credits and story all false, Update and OnGUI treat the screen as the
	/// main menu; ChangeMenu sets at most one of them true.
	/// </summary>
	private bool info;
	private bool credits;
	private bool story;
	private GUIStyle styleSlider;
	private GUIStyle styleThumbEffect;
	private GUIStyle styleThumbSound;
	private Texture2D sliderFull;
	private Texture2D sliderBG;
	private Texture2D thumbEffect;
	private Texture2D thumbSound;
	private Texture2D[] suisseBtn;
	private Texture2D[] britainBtn;
	/// <summary>
	/// Effect and music volumes in the range 0 to 1, driven by the OnGUI sliders and persisted by
	/// Save.
	/// </summary>
	private float effect;
	private float sound;
	/// <summary>
	/// Snapshots of effect and sound, taken while changedSlider is false, so Update can tell when a
	/// slider value has moved.
	/// </summary>
	private float effectOld;
	private float soundOld;
	private bool changedSlider;
	public float inputX;
	public float currentX;
	public float targetX;
	private float imageX;
	private Texture2D[] screen;
	public int currentScreen;
	private Transform menuGUI;
	private Transform infoScreen;
	private Transform menuScreen;
	private Transform optionsScreen;
	private GUITexture bgGUI;
	private GUITexture startGUI;
	private GUITexture infoGUI;
	private GUITexture restoreGUI;
	private GUITexture optionsGUI;
	private GUITexture creditsGUI;
	private GUITexture linkGUI;
	private GUITexture backGUI;
	private GUITexture rateGUI;
	private GUITexture buyGUI;
	private GUITexture suisseGUI;
	private GUITexture britainGUI;
	private GUIText txtRestore;
	private GUITexture storyGUI;
	private float screenWidth;
	private float screenHeight;
	public GUIStyle buttonStyle;

	public void Start () {

		screenWidth = Screen.width;
		screenHeight = Screen.height;

		button = (AudioClip)Resources.Load("audio/button");

		effect = PlayerPrefs.GetFloat("effect", 1);
		sound = PlayerPrefs.GetFloat("sound", 0.5f);
		// Applies the stored music volume to the child named "sound" before any menu is shown.
		transform.Find("sound").audio.volume = sound;
		
		url = "http://studio.example/nordwand/winners_devilsbridge.php";
		
		// A stored isUpgrade of 1 opens the info screen directly and clears the flag, so this
		// happens only once. StartGame is skipped further down because ChangeMenu runs its own
		// fades.
		bool upgrade = PlayerPrefs.GetInt("isUpgrade") == 1;
		if (upgrade) {
			StartCoroutine("ChangeMenu","info");
			PlayerPrefs.SetInt("isUpgrade",0);
		}
		
		// 1 when the screen is at least 900 pixels wide, otherwise 2.
		resFactor = screenWidth>=900 ? 1:2;
		
		useGUILayout = false;
		black = (Texture2D)Resources.Load("level/black");


		lang = PlayerPrefs.GetInt("language", 0);

		// The indices match ChangeMenu: 0 is the main menu, 1 info, 2 options, 3 credits, 4 story.
		menuBG = new Texture2D[5];

		menuBG[0] = (Texture2D)Resources.Load("main/menu_bg", typeof(Texture2D));
		menuBG[1] = (Texture2D)Resources.Load("main/support_bg", typeof(Texture2D));
		menuBG[2] = lang == 0 ? (Texture2D)Resources.Load("main/options_bg", typeof(Texture2D)) : (Texture2D)Resources.Load("main/options_en_bg", typeof(Texture2D));
		menuBG[3] = (Texture2D)Resources.Load("main/credits_bg", typeof(Texture2D));
		menuBG[4] = lang == 0 ? (Texture2D)Resources.Load("main/story", typeof(Texture2D)) : (Texture2D)Resources.Load("main/story_en", typeof(Texture2D));
				
		// Each button array holds the normal texture at index 0 and the pressed texture at index
		// 1.
		startBtn = new Texture2D[2];
		infoBtn = new Texture2D[2];
		restoreBtn = new Texture2D[2];
		optionsBtn = new Texture2D[2];
		creditsBtn = new Texture2D[2];
		linkBtn = new Texture2D[2];
		backBtn = new Texture2D[2];
		rateBtn = new Texture2D[2];
		buyBtn = new Texture2D[2];
		suisseBtn = new Texture2D[2];
		britainBtn = new Texture2D[2];
		storyBtn = new Texture2D[2];

		startBtn[0] = (Texture2D)Resources.Load("main/start", typeof(Texture2D));
		startBtn[1] = (Texture2D)Resources.Load("main/start_active", typeof(Texture2D));
		infoBtn[0] = lang == 0 ? (Texture2D)Resources.Load("main/support", typeof(Texture2D)) : (Texture2D)Resources.Load("main/support", typeof(Texture2D));
		infoBtn[1] = lang == 0 ? (Texture2D)Resources.Load("main/support_active", typeof(Texture2D)) : (Texture2D)Resources.Load("main/support_active", typeof(Texture2D));
		restoreBtn[0] = lang == 0 ? (Texture2D)Resources.Load("main/restore", typeof(Texture2D)) : (Texture2D)Resources.Load("main/restore", typeof(Texture2D));
		restoreBtn[1] = lang == 0 ? (Texture2D)Resources.Load("main/restore_active", typeof(Texture2D)) : (Texture2D)Resources.Load("main/restore_active", typeof(Texture2D));
		optionsBtn[0] = lang == 0 ? (Texture2D)Resources.Load("main/options", typeof(Texture2D)) : (Texture2D)Resources.Load("main/options_en", typeof(Texture2D));
		optionsBtn[1] = lang == 0 ? (Texture2D)Resources.Load("main/options_active", typeof(Texture2D)) : (Texture2D)Resources.Load("main/options_en_active", typeof(Texture2D));
		creditsBtn[0] = (Texture2D)Resources.Load("main/credits", typeof(Texture2D));
		creditsBtn[1] = (Texture2D)Resources.Load("main/credits_active", typeof(Texture2D));
		linkBtn[0] = (Texture2D)Resources.Load("main/link", typeof(Texture2D));
		linkBtn[1] = (Texture2D)Resources.Load("main/link_active", typeof(Texture2D));
		backBtn[0] = lang == 0 ? (Texture2D)Resources.Load("main/back", typeof(Texture2D)) : (Texture2D)Resources.Load("main/back_en", typeof(Texture2D));
		backBtn[1] = lang == 0 ? (Texture2D)Resources.Load("main/back_active", typeof(Texture2D)) : (Texture2D)Resources.Load("main/back_en_active", typeof(Texture2D));
		rateBtn[0] = (Texture2D)Resources.Load("main/rate", typeof(Texture2D));
		rateBtn[1] = (Texture2D)Resources.Load("main/rate_active", typeof(Texture2D));
		buyBtn[0] = (Texture2D)Resources.Load("main/buy", typeof(Texture2D));
		buyBtn[1] = (Texture2D)Resources.Load("main/buy_active", typeof(Texture2D));
		suisseBtn[0] = (Texture2D)Resources.Load("main/suisse", typeof(Texture2D));
		suisseBtn[1] = (Texture2D)Resources.Load("main/suisse_active", typeof(Texture2D));
		britainBtn[0] = (Texture2D)Resources.Load("main/britain", typeof(Texture2D));
		britainBtn[1] = (Texture2D)Resources.Load("main/britain_active", typeof(Texture2D));
		storyBtn[0] = lang == 0 ? (Texture2D)Resources.Load("main/button_story", typeof(Texture2D)) : (Texture2D)Resources.Load("main/button_story_en", typeof(Texture2D));
		storyBtn[1] = lang == 0 ? (Texture2D)Resources.Load("main/button_story_active", typeof(Texture2D)) : (Texture2D)Resources.Load("main/button_story_en_active", typeof(Texture2D));
		
		styleSlider = new GUIStyle();
		styleThumbEffect = new GUIStyle();
		styleThumbSound = new GUIStyle();

		sliderFull = (Texture2D)Resources.Load("main/slider_full");
		sliderBG = (Texture2D)Resources.Load("main/slider");
		thumbEffect = (Texture2D)Resources.Load("main/thumb_effect");
		thumbSound = (Texture2D)Resources.Load("main/thumb_sound");
		
		// Slider geometry scales with the screen. At 1000x600 the track is 700x90, the left and
		// right padding is -50 and the top padding is -30.
		styleSlider.fixedWidth = screenWidth/100*70;
		styleSlider.fixedHeight = screenHeight/100*15;
		styleSlider.padding.left = (int)(-screenWidth/100*5);
		styleSlider.padding.right = (int)(-screenWidth/100*5);
		styleSlider.padding.top = (int)(-screenHeight/100*5);
		
		// Both thumbs are square and use the screen width on both sides, for example 125x125 on a
		// 1000-pixel-wide screen.
		styleThumbEffect.fixedWidth = screenWidth/8;
		styleThumbEffect.fixedHeight = screenWidth/8;
		
		styleThumbSound.fixedWidth = screenWidth/8;
		styleThumbSound.fixedHeight = screenWidth/8;
		
		styleSlider.normal.background = sliderBG;
		styleThumbEffect.normal.background = thumbEffect;
		styleThumbSound.normal.background = thumbSound;
		
		screen = new Texture2D[6];
						
		// GameObject.Find below depends on Unity naming the instance "menu(Clone)". Every later
		// Find into menuGUI requires these child names to exist in the prefab.
		Instantiate(Resources.Load("main/menu"),Vector3.zero,Quaternion.identity);
		
		menuGUI = GameObject.Find("menu(Clone)").transform;

		infoScreen = menuGUI.Find("infoScreen");
		menuScreen = menuGUI.Find("menuScreen");
		optionsScreen = menuGUI.Find("optionsScreen");
		
		backGUI = (GUITexture)menuGUI.Find("back").GetComponent(typeof(GUITexture));
		rateGUI = (GUITexture)menuGUI.Find("rate").GetComponent(typeof(GUITexture));
		buyGUI = (GUITexture)menuGUI.Find("buy").GetComponent(typeof(GUITexture));
		bgGUI = (GUITexture)menuGUI.Find("bg").GetComponent(typeof(GUITexture));
		
		infoGUI = (GUITexture)menuScreen.Find("info").GetComponent(typeof(GUITexture));
		restoreGUI = (GUITexture)menuGUI.Find("restore").GetComponent(typeof(GUITexture));
		optionsGUI = (GUITexture)menuScreen.Find("options").GetComponent(typeof(GUITexture));
		creditsGUI = (GUITexture)menuScreen.Find("credits").GetComponent(typeof(GUITexture));
		linkGUI = (GUITexture)menuScreen.Find("link").GetComponent(typeof(GUITexture));
		startGUI = (GUITexture)menuScreen.Find("start").GetComponent(typeof(GUITexture));
		linkGUI = (GUITexture)menuScreen.Find("link").GetComponent(typeof(GUITexture));
		
		suisseGUI = (GUITexture)optionsScreen.Find("suisse").GetComponent(typeof(GUITexture));
		britainGUI = (GUITexture)optionsScreen.Find("britain").GetComponent(typeof(GUITexture));
		
		storyGUI = (GUITexture)menuScreen.Find("story").GetComponent(typeof(GUITexture));
		
		txtRestore = (GUIText)menuGUI.Find("txtRestore").GetComponent(typeof(GUIText));

		
		// Sets the idle textures before the first frame so buttons don't show the prefab's own
		// textures.
		infoGUI.texture = infoBtn[0];
		restoreGUI.texture = restoreBtn[0];
		optionsGUI.texture = optionsBtn[0];
		backGUI.texture = backBtn[0];
		
		((GUITexture)infoScreen.Find("info").GetComponent(typeof(GUITexture))).texture = lang == 0 ? (Texture2D)Resources.Load("main/support_bg") : (Texture2D)Resources.Load("main/support_bg_en");
		
		// The normal launch fades the overlay from black to clear.
		if (!upgrade) StartCoroutine("StartGame");

	}
	
	public void OnLevelWasLoaded () {
		canTouch = true;
	}
	
	/// <summary>
	/// Touch.position has its origin at the bottom-left, so every rectangle here counts y from the
	/// bottom edge. For example, the back button (x 70–100%, y 0–30%) sits in the bottom-right
	/// corner. Touches are handled one after another, so a later touch that misses a button resets
	/// the texture an earlier touch set.
	/// </summary>
	public void Update () {
		count = Input.touchCount;
		for(t=0;t<count;t++) {
			touch = Input.GetTouch(t);
			stillTouch = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
			// Any sub-screen offers the back button in addition to its own controls.
			if (info || options || credits || story) {
				// Zurück Button
				touchBack = SetTouch(screenWidth/100*70,screenWidth/100*100,screenHeight/100*0,screenHeight/100*30);
				if (touchBack) {
					backGUI.texture = backBtn[1];
					if (!stillTouch) {
						backGUI.texture = backBtn[0];
						StartCoroutine("ChangeMenu","menu");
					}
				} else backGUI.texture = backBtn[0];
				// Options Screen
				if (options) {
					touchSuisse = SetTouch(screenWidth/100*30,screenWidth/100*50,screenHeight/100*0,screenHeight/100*20);
					touchBritain = SetTouch(screenWidth/100*50,screenWidth/100*70,screenHeight/100*0,screenHeight/100*20);
					// On the first options frame the current values are snapshotted. A changed
					// effect value is saved and previewed with the button sound only when a touch
					// is released. A changed music value is saved at once. Clearing changedSlider
					// makes the next pass take a fresh snapshot.
					if (!changedSlider) {
						effectOld = effect;
						soundOld = sound;
						changedSlider = true;
					}
					if (!stillTouch && effect!=effectOld) {
						audio.PlayOneShot(button,effect);
						Save();
						changedSlider = false;
					}
					if (sound!=soundOld) {
						Save();
						changedSlider = false;
					}
					if (touchSuisse) {
						suisseGUI.texture = suisseBtn[1];
						if (!stillTouch) {
							suisseGUI.texture = suisseBtn[0];
							StartCoroutine("ChangeMenu","suisse");
						}
					} else suisseGUI.texture = suisseBtn[0];
					if (touchBritain) {
						britainGUI.texture = britainBtn[1];
						if (!stillTouch) {
							britainGUI.texture = britainBtn[0];
							StartCoroutine("ChangeMenu","britain");
						}
					} else britainGUI.texture = britainBtn[0];
				}
				// Info Screen
				else if (info) {
					// The restore region is the bottom-left 30% by 29% of the screen.
					touchRestore = SetTouch(screenWidth/100*0,screenWidth/100*30,screenHeight/100*0,screenHeight/100*29);
					
					if (touchRestore) {
						restoreGUI.texture = restoreBtn[1];
						if (!stillTouch) {
							restoreGUI.texture = restoreBtn[0];
							audio.PlayOneShot(button,effect);
							Unibiller.restoreTransactions();
						}
					} else restoreGUI.texture = restoreBtn[0];
				}
				// Credits Screen
				else if (credits) {
					touchRate = SetTouch(screenWidth/100*70,screenWidth/100*100,screenHeight/100*30,screenHeight/100*90);
					if (touchRate) {
						rateGUI.texture = rateBtn[1];
						if (!stillTouch) {
							rateGUI.texture = rateBtn[0];
							audio.PlayOneShot(button,effect);
							Application.OpenURL(urlRate);
						}
					} else rateGUI.texture = rateBtn[0];
				}
			} else {
				// Main-menu hit areas at 1000x600: start covers x 700–1000 and y 126–240; options
				// covers x 510–700 and y 0–120. The strict comparisons in SetTouch exclude the
				// edges themselves.
				touchStart = SetTouch(screenWidth/100*70,screenWidth/100*100,screenHeight/100*21,screenHeight/100*40);
				touchOptions = SetTouch(screenWidth/100*51,screenWidth/100*70,screenHeight/100*0,screenHeight/100*20);
				touchInfo = SetTouch(screenWidth/100*71,screenWidth/100*100,screenHeight/100*0,screenHeight/100*20);
				touchCredits = SetTouch(screenWidth/100*25,screenWidth/100*50,screenHeight/100*0,screenHeight/100*20);
				touchLink = SetTouch(screenWidth/100*0,screenWidth/100*25,screenHeight/100*0,screenHeight/100*20);
				touchStory = SetTouch(screenWidth/100*0,screenWidth/100*50,screenHeight/100*21,screenHeight/100*40);
				//Buttons Main Menu
				if (touchStart) {
					startGUI.texture = startBtn[1];
					// The start texture isn't reset on release because ChangeMenu then loads
					// another level.
					if (!stillTouch) StartCoroutine("ChangeMenu","start");
				} else startGUI.texture = startBtn[0];
				if (touchInfo) {
					infoGUI.texture = infoBtn[1];
					if (!stillTouch) {
						infoGUI.texture = infoBtn[0];
						StartCoroutine("ChangeMenu","info");
					}
				} else infoGUI.texture = infoBtn[0];
				if (touchOptions) {
					optionsGUI.texture = optionsBtn[1];
					if (!stillTouch) {
						optionsGUI.texture = optionsBtn[0];
						StartCoroutine("ChangeMenu","options");
					}
				} else optionsGUI.texture = optionsBtn[0];
				if (touchStory) {
					storyGUI.texture = storyBtn[1];
					if (!stillTouch) {
						storyGUI.texture = storyBtn[0];
						StartCoroutine("ChangeMenu","story");
					}
				} else storyGUI.texture = storyBtn[0];				
				if (touchCredits) {
					creditsGUI.texture = creditsBtn[1];
					if (!stillTouch) {
						creditsGUI.texture = creditsBtn[0];
						Application.OpenURL("http://publisher.example/");
					}
				}  else creditsGUI.texture = creditsBtn[0];
				if (touchLink) {
					linkGUI.texture = linkBtn[1];
					if (!stillTouch) {
						linkGUI.texture = linkBtn[0];
						audio.PlayOneShot(button,effect);
						Application.OpenURL(url);
					}
				} else linkGUI.texture = linkBtn[0];
			}
		}
	}
	
	/// <summary>
	/// Fades the overlay from opaque to clear at a rate of 2 per second, so about half a second; at
	/// 60 fps f grows by roughly 0.033 per frame and the loop ends after about 30 frames.
	/// </summary>
	public IEnumerator StartGame() {
		while (f <= 1) {
			f += Time.deltaTime * 2;
			alpha = Mathf.Lerp(1,0,f);
			yield return null;
		}
	}
	
	/// <summary>
	/// Runs in three phases: fade to black, rearrange the screens while they are hidden, then fade
	/// back. Because this coroutine is started by name on every release, repeated releases can
	/// start several instances that share f and alpha.
	/// </summary>
	public IEnumerator ChangeMenu(string type) {
		
		audio.PlayOneShot(button,effect);
		
		// Resets the shared progress so the fade-in starts from fully clear, whatever an earlier
		// fade left in f.
		f = 0;

		while (f <= 1) {
			f += Time.deltaTime * 2;
			alpha = Mathf.Lerp(0,1,f);
			yield return null;
		}
		
		// First hides every optional element and moves all three screens to y 1; the branch below
		// then brings back only what the chosen target needs. The back button is made visible here
		// and is hidden again only for "menu".
		Color txtRestoreColor = txtRestore.color;
		txtRestoreColor.a = 0;
		txtRestore.color = txtRestoreColor;
		Color rateColor = rateGUI.color;
		rateColor.a = 0;
		rateGUI.color = rateColor;
		Color buyColor = buyGUI.color;
		buyColor.a = 0;
		buyGUI.color = buyColor;
		Color restoreColor = restoreGUI.color;
		restoreColor.a = 0;
		restoreGUI.color = restoreColor;
		Vector3 optionsPos = optionsScreen.position;
		optionsPos.y = 1;
		optionsScreen.position = optionsPos;
		Vector3 infoPos = infoScreen.position;
		infoPos.y = 1;
		infoScreen.position = infoPos;
		Vector3 menuPos = menuScreen.position;
		menuPos.y = 1;
		menuScreen.position = menuPos;
		Color backColor = backGUI.color;
		backColor.a = 1;
		backGUI.color = backColor;
		
		if (type=="menu") {
			info = false;
			options = false;
			credits = false;
			story = false;
			menuPos = menuScreen.position;
			menuPos.y = 0;
			menuScreen.position = menuPos;
			backColor = backGUI.color;
			backColor.a = 0;
			backGUI.color = backColor;
			bgGUI.texture = menuBG[0];
		}
		else if (type=="start") Application.LoadLevel("level");		
		else if (type=="britain") {
			// The language choice is stored, then the menu scene is reloaded so Start loads its
			// textures again with the new lang.
			PlayerPrefs.SetInt("language",1);
			audio.PlayOneShot(button,effect);
			Application.LoadLevel("menu");
		}
		else if (type=="suisse") {
			PlayerPrefs.SetInt("language",0);
			audio.PlayOneShot(button,effect);
			Application.LoadLevel("menu");
		}
		else if (type=="info") {
			info = true;
			infoPos = infoScreen.position;
			infoPos.y = 0;
			infoScreen.position = infoPos;
			bgGUI.texture = menuBG[1];
			buyColor = buyGUI.color;
			buyColor.a = 0;
			buyGUI.color = buyColor;
			txtRestoreColor = txtRestore.color;
			txtRestoreColor.a = 1;
			txtRestore.color = txtRestoreColor;
			// The restore hint text follows lang in the same way the textures do.
			txtRestore.text = lang == 0 ? "*Restoren sie das Produkt wenn sie es bereits erworben haben" : "restore the product if you already buyed it";
			restoreColor = restoreGUI.color;
			restoreColor.a = 1;
			restoreGUI.color = restoreColor;
		}
		else if (type=="options") {
			options = true;
			bgGUI.texture = menuBG[2];
			optionsPos = optionsScreen.position;
			optionsPos.y = 0;
			optionsScreen.position = optionsPos;
			
		}
		else if (type=="credits") {
			credits = true;
	 		bgGUI.texture = menuBG[3];
			rateColor = rateGUI.color;
			rateColor.a = 1;
			rateGUI.color = rateColor;
		}
		else if (type=="story") {
			story = true;
			bgGUI.texture = menuBG[4];
		}
		
		// Second fade: the overlay goes from black back to clear over the rearranged screen.
		f = 0;
		while (f <= 1) {
			f += Time.deltaTime * 2;
			alpha = Mathf.Lerp(1,0,f);
			yield return null;
		}
		
	}
		
	/// <summary>
	/// Writes both volumes to PlayerPrefs and applies the music volume to the "sound" child at
	/// once; the effect volume is used when each one-shot sound plays.
	/// </summary>
	public void Save () {
		PlayerPrefs.SetFloat("effect",effect);
		PlayerPrefs.SetFloat("sound",sound);
		transform.Find("sound").audio.volume = sound;
	}
	
	/// <summary>
	/// Returns true only when the current touch lies strictly inside the given pixel bounds,
	/// measured from the bottom-left.
	/// </summary>
	public bool SetTouch ( float xmin, float xmax, float ymin, float ymax ){
		touchPos = touch.position;
		return (touchPos.x > xmin && touchPos.x < xmax && touchPos.y > ymin && touchPos.y < ymax);
	}
	
	/// <summary>
	/// OnGUI can run several times per frame. GUI.color's alpha is forced to 1 for the controls,
	/// then set to the overlay alpha just before the black texture is drawn.
	/// </summary>
	public void OnGUI () {
		// UI-BUTTONS
		Color guiColor = GUI.color;
		guiColor.a = 1;
		GUI.color = guiColor;

		// Shop Buttons
		if (info) {
			// Three purchase buttons placed at 8%, 38% and 68% of the width. Their height is also
			// taken from the width, so at 1000 pixels wide each one is 220x320.
			if (GUI.Button(new Rect(screenWidth/100*8, screenHeight/100*25, screenWidth/100*22, screenWidth/100*32), "3 LEBEN", buttonStyle)) {
				Debug.Log("buy3");
				audio.PlayOneShot(button,effect);
				Unibiller.initiatePurchase("YOUR_PRODUCT_ID_3_LIVES");
			}
			if (GUI.Button(new Rect(screenWidth/100*38, screenHeight/100*25, screenWidth/100*22, screenWidth/100*32), "8 LEBEN", buttonStyle)) {
				Debug.Log("buy8");
				audio.PlayOneShot(button,effect);
				Unibiller.initiatePurchase("YOUR_PRODUCT_ID_8_LIVES");
			}		
			if (GUI.Button(new Rect(screenWidth/100*68, screenHeight/100*25, screenWidth/100*22, screenWidth/100*32), "20 LEBEN", buttonStyle)) {
				Debug.Log("buy20");
				audio.PlayOneShot(button,effect);
				Unibiller.initiatePurchase("YOUR_PRODUCT_ID_20_LIVES");
			}		
		}		

		// Option Sliders
		if (options) {
			// The filled part of the bar is 67% of the screen width times the value; at 1000 wide
			// with effect 0.5 it is 335 pixels. It is drawn before the slider so the thumb appears
			// on top.
			GUI.DrawTexture (new Rect(screenWidth/100*16.5f,screenHeight/100*33.5f,screenWidth/100*67*effect,screenHeight/100*6), sliderFull);
			// GUI.HorizontalSlider returns the dragged value, clamped to the 0–1 range, which
			// Update then compares with effectOld.
			effect = GUI.HorizontalSlider (new Rect(screenWidth/100*15, screenHeight/100*29, screenWidth/100*70, screenHeight/100*20), effect, 0, 1, styleSlider, styleThumbEffect);
			GUI.DrawTexture (new Rect(screenWidth/100*16.5f,screenHeight/100*54.5f,screenWidth/100*67*sound,screenHeight/100*6), sliderFull);
			sound = GUI.HorizontalSlider (new Rect(screenWidth/100*15, screenHeight/100*50, screenWidth/100*70, screenHeight/100*20), sound, 0, 1, styleSlider, styleThumbSound);											
		}		
		
		guiColor = GUI.color;
		guiColor.a = alpha;
		GUI.color = guiColor;
		// Drawn last so it covers everything at the current alpha; at 1 it also hides the menu
		// while ChangeMenu swaps screens.
		GUI.DrawTexture(new Rect(0,0,screenWidth,screenHeight), black);
	}
}
