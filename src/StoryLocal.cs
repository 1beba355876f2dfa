/*
 * Shows an in-level story interlude once the player's x position passes this object's starting x.
 * Enable loads the images and captions for the saved language, swaps the player's audio clip for
 * the story music, pauses game time and starts the first transition. Each transition in Story
 * fades the current screen out, loads the next one and fades it in, timing itself with real time
 * because timeScale is 0; taps in Update start a new transition only after the previous one has
 * finished. After the last screen the old clip is restored, time resumes and the object destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StoryLocal : MonoBehaviour {

	public int startScreen;
	public int totalScreen;
	private Transform tellPlayer;
	private PlayerController playerController;
	private PlayerStats playerStats;
	private AudioSource audioSource;
	private GUITexture storyGUI;
	private GUITexture blackGUI;
	private GUIText storyTextGUI;
	private Texture2D[] storyScreen;
	private string[] storyText;
	private AudioClip soundOld;
	private AudioClip soundNew;
	/// <summary>
	/// Set by Enable; before that Update only watches the player's position, afterwards only taps.
	/// </summary>
	private bool isEnabled = false;
	/// <summary>
	/// Trigger line: this object's x at Awake, read before Enable moves the object to x = 0.
	/// </summary>
	private float storyX;
	private float startTime;
	private float zero = 0.0f;
	private bool visible = false;
	/// <summary>
	/// Image opacity, 0 to 0.5; the caption uses twice this value.
	/// </summary>
	public float alpha = 0.0f;
	public int currentScreen = 0;
	private int count;
	private Touch touch;
	private int t;
	private int touchID = 5;
	/// <summary>
	/// Fade progress in real seconds; a pass ends once it exceeds 1, so a fade lasts about one
	/// second of real time.
	/// </summary>
	private float f = 0.0f; 
	private int lang;
	private bool inputMouse;
	private int i;
	/// <summary>
	/// Real time of the previous fade step, used to measure elapsed time while timeScale is 0.
	/// </summary>
	private float lastTime;
	/// <summary>
	/// True only between transitions; Story clears it at its start and sets it after the fade-in,
	/// so taps during a fade are ignored.
	/// </summary>
	private bool canStory = false; 

	public void Awake () {
		tellPlayer = GameObject.Find("tell_player").transform;
		storyX = transform.position.x;
		lang = PlayerPrefs.GetInt("language", 0);
	}

	public void Update () {
		if(!isEnabled) {
			// The player's current x is checked every frame, so the interlude starts on the first
			// frame the player is to the right of the trigger.
			if(tellPlayer.position.x > storyX) Enable();
		} else {
			count = Input.touchCount;
			for(t = 0; t < count; t++) {
				touch = Input.GetTouch(t);
				if(touch.phase == TouchPhase.Began) touchID = t;
				if(touch.phase == TouchPhase.Ended && touchID == t) {
					// Requires the image to be at exactly 0.5 alpha, which the clamped Lerp gives
					// at the end of a fade-in, as well as canStory.
					if(storyGUI.color.a == 0.5f && canStory) {
						// Resets the time base so the first fade step counts only from the tap,
						// not from the end of the previous transition.
						lastTime = Time.realtimeSinceStartup;
						StartCoroutine(Story());
					}
				}
			}
		}
	}

	public void Enable () {

		playerController = (PlayerController)tellPlayer.GetComponent(typeof(PlayerController));
		playerStats = (PlayerStats)tellPlayer.GetComponent(typeof(PlayerStats));
		audioSource = tellPlayer.Find("Tell").audio;
		storyTextGUI = (GUIText)GameObject.Find("story_text").GetComponent(typeof(GUIText));

		storyGUI = (GUITexture)transform.Find("story_screen").GetComponent(typeof(GUITexture));
		blackGUI = (GUITexture)transform.Find("black_screen").GetComponent(typeof(GUITexture));
		storyTextGUI.enabled = true;
		storyGUI.enabled = true;
		blackGUI.enabled = true;

		storyScreen = new Texture2D[totalScreen];
		for(var i = 0;i < totalScreen; i++) storyScreen[i] = (Texture2D)Resources.Load("story/story_"+(startScreen+i));

		// A non-zero language swaps in the English versions of images 22 and 24.
		if(lang!=0) {
			for(var j = 0;j < totalScreen; j++) {
				if(startScreen+j==22||startScreen+j==24) storyScreen[j] = (Texture2D)Resources.Load("story/story_en_"+(startScreen+j));
			}
		}

		// Remembers the clip the player's audio source had, so Story can put it back after the
		// last screen.
		soundOld = audioSource.clip;
		soundNew = (AudioClip)Resources.Load("audio/story");
		
		if(lang==0) storyText = new string[]{
			"Zu Beginn des 13. Jahrhunderts schicken die Grafen von Habsburg Vögte \nins Land, um die Urner, Schwyzer und Unterwaldner zu unterjochen.",
			"Im unwegsamen Schächental, umgeben von hohen Bergen mit weiss \nleuchtenden Schneespitzen, lebt der unbescholtene Bergbauer Wilhelm Tell.",
			"Tell ist öfters auf der Jagd. Ihm eilt der Ruf voraus, der beste Armbrustschütze \nweit und breit zu sein.",
			"Einmal im Monat steigt Tell mit seinem Sohn Walter für Einkäufe im nahen \nAltdorf hinab ins Tal –\u0093 und so nimmt die Legende von Willhelm Tell ihren Lauf...",
			"Dieser Hut steht stellvertretend für mich, den Landvogt Hermann Gessler. \nWarum grüsst du ihn nicht?",
			"Das ist doch unsinnig! Einen Hut werde ich nie im Leben grüssen!",
			"Du missachtest meine Gesetze! Dafür sollst du die gerechte Strafe erhalten. \nIch habe gehört, du seist ein exzellenter Schütze. Dies kannst du mir jetzt \nbeweisen: Schiesse diesen Apfel vom Kopf deines Sohnes! Triffst du, bist du frei.",
			"Gratulation! \nEin toller Schuss, Tell! Wie versprochen bist du jetzt ein freier Mann. \nDoch lass mich erfahren, was du mit dem zweiten Pfeil im Sinne hattest?",
			"Wenn mein erster Schuss meinen Sohn Walter getroffen hätte, so hätte mein \nzweiter Pfeil dein Herz durchbohrt, so wahr ich Tell heisse!",
			"Ergreift ihn! \nIm Kerker meiner Burg in Küssnacht sollst du bis ans Ende \ndeiner Tage über diese kühne Antwort nachdenken.",
			"Trotz Sturmwarnung lässt Gessler sein Schiff Richtung Küssnacht klar machen.",
			"Zusammen mit dem Gefangenen und seinen Soldaten rudert Gessler auf den \nVierwaldstättersee hinaus. Der Sturm wird immer stärker. Die Panik er-\ngreift Gessler: Tell, du bist so kräftig, nur du kannst uns retten, geh' an die Ruder!",
			"Tell packt das Ruder und schreit: Lasst uns das Ufer der Felsplatte \nam Axen ansteuern, dies ist unsere einzige Rettung.",
			"Die Felsplatte im Auge überlegt Tell nicht lange und nutzt die Gunst der Stunde.",
			"Er macht einen riesigen Satz ans Ufer und entkommt so Gessler \nund seinen Soldaten.",
			"Der einfache Bergbauer weiss, dass er und seine Familie nicht mehr \nsicher sind, solange Gessler noch am Leben ist.",
			"Er beschliesst, Rache zu nehmen und Gessler in der hohlen Gasse bei \nKüssnacht abzupassen. Denn eines ist er sich sicher: \nDurch diese hohle Gasse muss er kommen!",
			"Tell kennt die Gegend wie seine eigene Hosentasche. Sofort macht er sich \nauf den Weg, um Gessler an besagter Stätte aufzulauern.",
			"Endlich in der hohlen Gasse angekommen legt sich Tell auf die Lauer.",
			"Triff Gessler drei Mal um ihn zu besiegen. Aber Vorsicht vor den wilden Tieren!\nUm Gessler zu treffen, drücke den Richtungsknopf während dem Schiessen \nnach links.",
			"AARGHH!",
			"Du hast Gessler besiegt!",
			"Deine Taten werden bekannt im ganzen Land. \nDank dir entledigt sich das Volk immer mehr der ungeliebten Vögte und \nkämpft für ein freies Land.",
			"Und so endet unsere Geschichte von Wilhelm Tell – doch der Kampf \nfür Freiheit geht weiter...",
			"Hol' dir die fehlenden Bonuslevel, sammle alle Edelweisse, \n8 finde die versteckten Ä\u0084pfel und schaffe alle Level in der Expertenzeit."
		};
		else storyText = new string[]{
			"At the beginning of the 13th century, the Counts of Habsburg send reeves\nacross the land to subjugate the inhabitants of Uri, Schwyz and Nidwalden.",
			"In the almost impenetrable Schächental valley,\nsurrounded by high mountains with gleaming white snow-capped peaks,\nlives the respectable mountain farmer William Tell.",
			"Tell often goes hunting.\nHis reputation precedes him as the best crossbowman for miles around.",
			"Once a month, Tell takes his son Walter down into the valley\nto pick up provisions in nearby Altdorf – and so the scene is set\nfor the legend of William Tell...",
			"This hat represents me, the reeve Hermann Gessler.\nWhy do you not bow before it?",
			"That is ridiculous!\nNever in my life will I bow before a hat!",
			"You dare to disobey my laws! You will receive your rightful punishment.\nI have heard that you are an excellent shot. Now is your chance to prove it:\nshoot this apple from your son's head! If you succeed you are free to go.",
			"Congratulations!\nAn excellent shot, Tell! As promised, you are a free man.\nBut tell me, what were you planning to do with the second bolt?",
			"If I had hit my son Walter with the first bolt, I would have pierced\nyour heart with the second, or my name is not Tell!",
			"Seize him! You can spend the rest of your life thinking about your bold answer\nin the dungeon of my castle in Küssnacht.",
			"Despite warnings of a storm,\nGessler has his ship readied for the journey to Küssnacht.",
			"Together with his prisoner William Tell and his soldiers, Gessler rows across\na choppy Lake Lucerne. The storm grows fiercer every minute.\nGessler panics: Tell, you are very strong, only you can save us. Take the oars.",
			"Tell grasps the oar and shouts:\n\u009COur only chance is to head for the shore below the Axen cliffs!",
			"Tell seizes his chance.",
			"He leaps to shore and escapes from Gessler and his soldiers.",
			"The simple mountain farmer knows that he and his family\nwill never be safe as long as Gessler is alive.",
			"He decides to take revenge and wait for Gessler\non the Hohle Gasse road in Küssnacht.\nOne thing is for sure: Gessler must come along the Hohle Gasse!",
			"Tell knows the region like the back of his hand.\nHe immediately sets off to ambush Gessler as planned.",
			"Once he reaches the Hohle Gasse, Tell finds a place to lie in wait.",
			"Shoot Gessler three times to defeat him. But beware of the wild animals!\nTo hit him, press the left direction button while shooting.",
			"AARGHH!",
			"You have defeated Gessler!",
			"Your deeds will become famous throughout the entire country.\nThanks to you, the people increasingly throw off the shackles of the detested\nreeves and fight for a free country.",
			"And so ends the story of William Tell – but the fight for freedom goes on...",
			"Access the missing bonus levels by collecting all edelweiss flowers,\nshooting the hidden apples and completing every level in expert time."
		};
		// Moves this object to x = 0; storyX keeps the original trigger position and isEnabled
		// stops Enable from running again.
		var storyPosition = transform.position;
		storyPosition.x = 0;
		transform.position = storyPosition;
		// Pauses time-scaled gameplay; from here the fades run on Time.realtimeSinceStartup
		// because Time.deltaTime is 0.
		Time.timeScale = 0;
		isEnabled = true;
		audioSource.clip = soundNew;
		audioSource.Play();

		// On this first call lastTime is still 0, so the first step adds the whole time since
		// startup, which usually ends the fade-out pass at once and goes straight to the first
		// screen.
		StartCoroutine(Story());
	}

	/// <summary>
	/// One transition: a fade-out pass, then either teardown after the last screen or loading the
	/// next screen followed by a fade-in pass.
	/// </summary>
	public IEnumerator Story () {
		
		// After the last screen, restores the previous clip and clears the black backdrop before
		// the final fade-out; otherwise keeps the backdrop at half black.
		if(currentScreen == totalScreen) {
			audioSource.clip = soundOld;
			audioSource.Play();
			var cBlack2 = blackGUI.color;
			cBlack2.a = 0;
			blackGUI.color = cBlack2;

		} else {
			var cBlack = blackGUI.color;
			cBlack.a = 0.5f;
			blackGUI.color = cBlack;
		}

		canStory = false;
		visible = false;


		// Two passes: the first runs with visible false and fades out; the block below sets
		// visible true, so the second fades in. The teardown branch leaves the loop early instead.
		for(i = 0;i < 2 ;i++) {
			while (f <= 1) {
				// Adds the real time since the previous step; at 30 frames per second, for
				// example, f passes 1 after about 30 frames.
				f += Time.realtimeSinceStartup - lastTime;
				// Mathf.Lerp clamps its factor to 0..1, so the final step with f above 1 lands
				// exactly on 0 or 0.5; at f = 0.5 a fade-out gives alpha 0.25 and caption alpha
				// 0.5.
				alpha = visible ? Mathf.Lerp(0.0f, 0.5f, f): Mathf.Lerp(0.5f, 0.0f, f);

				var cTextColor = storyTextGUI.material.color;
				cTextColor.a = alpha*2;
				storyTextGUI.material.color = cTextColor;

				var cColor = storyGUI.color;
				cColor.a = alpha;
				storyGUI.color = cColor;

				lastTime = Time.realtimeSinceStartup;
				yield return null;
			}
			// Resets progress so the second pass starts its fade from the beginning.
			f = 0;

			if(!visible) {
				
				if(currentScreen == totalScreen) {
					
					print("story over");
					// Drops references to the loaded clips and images so UnloadUnusedAssets can
					// free them, then resumes time and destroys this object, which ends the
					// coroutine.
					soundOld = null;
					soundNew = null;
					storyScreen = null;
					Resources.UnloadUnusedAssets();
					Time.timeScale = 1;
					Destroy(gameObject);
					yield break;

				} else {
					print("story visible");
					storyGUI.texture = storyScreen[currentScreen];
					// Captions are zero-based and image numbers start at startScreen, so image
					// startScreen + currentScreen uses caption index startScreen + currentScreen -
					// 1.
					storyTextGUI.text = storyText[startScreen+currentScreen-1];
					currentScreen++;
					visible = true;
				}
			}
		}
		// Only now can a tap start the next transition.
		canStory = true;
	}
}
