/*
 * Shows the game-over screen on the player object and handles its three touch buttons. Start loads
 * idle and pressed textures, taking the _en variants when the stored language is non-zero. It then
 * spawns the game-over prefab, pauses the game and moves the shared playerGUI root to y = 1.
 * Update hit-tests each touch against three screen regions, lighting a button while it is held and
 * starting Menu when a touch ends inside it. Menu unpauses time, lets Update fade in the overlay
 * and loads the next scene after 1.5 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerGameOver : MonoBehaviour
{
	private PlayerStats playerStats;

	private PlayerController playerController;

	private Transform playerGUI;

	private Texture2D[] menuBtn;

	private Texture2D[] restartBtn;

	private Texture2D[] upgradeBtn;

	private GUIStyle style;

	private Font font;

	private AudioClip button;

	private float effect;

	private Vector2 touchPos;

	private int count;

	private int t;

	/// <summary>
	/// The touch being tested in Update's loop. SetTouch reads this field, so it must be assigned
	/// before each SetTouch call.
	/// </summary>
	private Touch touch;

	private bool stillTouch;

	private bool touchMenu;

	private bool touchRestart;

	private bool touchUpgrade;

	private float startTime;

	private float zero;

	/// <summary>
	/// Overlay alpha. Starting at 0.5 keeps the fade idle until Menu resets it to 0; after that,
	/// Update eases it back toward 0.5.
	/// </summary>
	private float bAlpha = 0.5f;

	private int lang;

	private Transform playerGameOver;

	private GUITexture background;

	private GUITexture black;

	private GUITexture menu;

	private GUITexture restart;

	private GUITexture upgrade;

	private float screenWidth;

	private float screenHeight;

	/// <summary>
	/// Set by Menu, so that later touches in this frame and later frames cannot start a second
	/// scene change.
	/// </summary>
	private bool isLeaving;

	public virtual void Awake()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	}

	public virtual void Start()
	{
		playerGUI = GameObject.Find("playerGUI(Clone)").transform;
		playerController = (PlayerController)transform.GetComponent(typeof(PlayerController));
		lang = PlayerPrefs.GetInt("language", 0);
		button = (AudioClip)Resources.Load("audio/button");
		effect = PlayerPrefs.GetFloat("effect");
		menuBtn = new Texture2D[2];
		restartBtn = new Texture2D[2];
		upgradeBtn = new Texture2D[2];
		menuBtn[0] = (Texture2D)Resources.Load("playerMenu/button_menu", typeof(Texture2D));
		restartBtn[0] = (lang != 0) ? (Texture2D)Resources.Load("playerMenu/button_restart_en", typeof(Texture2D)) : (Texture2D)Resources.Load("playerMenu/button_restart", typeof(Texture2D));
		upgradeBtn[0] = (lang != 0) ? (Texture2D)Resources.Load("playerMenu/button_upgrade_en", typeof(Texture2D)) : (Texture2D)Resources.Load("playerMenu/button_upgrade", typeof(Texture2D));
		menuBtn[1] = (Texture2D)Resources.Load("playerMenu/button_menu_active", typeof(Texture2D));
		restartBtn[1] = (lang != 0) ? (Texture2D)Resources.Load("playerMenu/button_restart_en_active", typeof(Texture2D)) : (Texture2D)Resources.Load("playerMenu/button_restart_active", typeof(Texture2D));
		upgradeBtn[1] = (lang != 0) ? (Texture2D)Resources.Load("playerMenu/button_upgrade_en_active", typeof(Texture2D)) : (Texture2D)Resources.Load("playerMenu/button_upgrade_active", typeof(Texture2D));
		Debug.Log(restartBtn[0]);
		Debug.Log(restartBtn[1]);
		UnityEngine.Object.Instantiate(Resources.Load("playerMenu/playerGameOver"), Vector3.zero, Quaternion.identity);
		playerGameOver = GameObject.Find("playerGameOver(Clone)").transform;
		background = (GUITexture)playerGameOver.Find("bg").GetComponent(typeof(GUITexture));
		menu = (GUITexture)playerGameOver.Find("menu").GetComponent(typeof(GUITexture));
		restart = (GUITexture)playerGameOver.Find("restart").GetComponent(typeof(GUITexture));
		upgrade = (GUITexture)playerGameOver.Find("upgrade").GetComponent(typeof(GUITexture));
		black = (GUITexture)playerGameOver.Find("black").GetComponent(typeof(GUITexture));
		restart.texture = restartBtn[0];
		upgrade.texture = upgradeBtn[0];
		// Freezes scaled time for the level behind the screen; Menu sets it back to 1 before
		// leaving.
		Time.timeScale = 0f;
		Vector3 position = playerGUI.position;
		position.y = 1;
		playerGUI.position = position;
	}

	public virtual void Update()
	{
		count = Input.touchCount;
		for (t = 0; t < count && !isLeaving; t++)
		{
			touch = Input.GetTouch(t);
			// A touch counts as released on Ended or Canceled. Only a release inside a region
			// triggers its action; any other phase just shows the pressed texture.
			stillTouch = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
			// Regions are in screen pixels with the origin at bottom left. Menu spans 30-70% of
			// width and 55-80% of height, restart 30-70% by 30-55%, and upgrade 70-100% by 1-40%.
			// On 1280x720 the menu area is x 384-896, y 396-576. The regions do not overlap, so
			// one touch triggers at most one action.
			touchMenu = SetTouch(screenWidth / 100f * 30f, screenWidth / 100f * 70f, screenHeight / 100f * 55f, screenHeight / 100f * 80f);
			touchRestart = SetTouch(screenWidth / 100f * 30f, screenWidth / 100f * 70f, screenHeight / 100f * 30f, screenHeight / 100f * 55f);
			touchUpgrade = SetTouch(screenWidth / 100f * 70f, screenWidth / 100f * 100f, screenHeight / 100f * 1f, screenHeight / 100f * 40f);
			if (touchMenu)
			{
				menu.texture = menuBtn[1];
				if (!stillTouch)
				{
					StartCoroutine(Menu("level"));
				}
			}
			else
			{
				menu.texture = menuBtn[0];
			}
			if (touchRestart)
			{
				restart.texture = restartBtn[1];
				if (!stillTouch)
				{
					StartCoroutine(Menu("restart"));
				}
			}
			else
			{
				restart.texture = restartBtn[0];
			}
			if (touchUpgrade)
			{
				upgrade.texture = upgradeBtn[1];
				if (!stillTouch)
				{
					StartCoroutine(Menu("upgrade"));
				}
			}
			else
			{
				upgrade.texture = upgradeBtn[0];
			}
		}
		// The fade uses the shared zero field as the SmoothDamp velocity and a smoothing time of
		// 0.5 s. It only advances after Menu unpauses time, because scaled delta time is 0 while
		// paused.
		if (bAlpha < 0.49f)
		{
			bAlpha = Mathf.SmoothDamp(bAlpha, 0.5f, ref zero, 0.5f);
			Color color = black.color;
			color.a = bAlpha;
			black.color = color;
		}
	}

	public virtual IEnumerator Menu(string type)
	{
		isLeaving = true;
		audio.PlayOneShot(button, effect);
		// Time must be unpaused before the wait: WaitForSeconds counts scaled time and would never
		// finish at timeScale 0.
		Time.timeScale = 1f;
		bAlpha = 0f;
		if (type == "level")
		{
			menu.texture = menuBtn[0];
			black.texture = (Texture)Resources.Load("level/black");
			yield return new WaitForSeconds(1.5f);
			HideBanner();
			Application.LoadLevel("menu");
		}
		else if (type == "restart")
		{
			restart.texture = restartBtn[0];
			// Restart shows a loading image as the overlay, using the _en variant for a non-zero
			// language, then reloads the current scene.
			black.texture = (Texture)((lang != 0) ? Resources.Load("level/laden_1_en") : Resources.Load("level/laden_1"));
			yield return new WaitForSeconds(1.5f);
			HideBanner();
			Application.LoadLevel(Application.loadedLevel);
		}
		else if (type == "upgrade")
		{
			upgrade.texture = upgradeBtn[0];
			black.texture = (Texture)Resources.Load("level/black");
			// The flag is written before the wait and the load, so it is already in PlayerPrefs
			// when the menu scene starts.
			PlayerPrefs.SetInt("isUpgrade", 1);
			yield return new WaitForSeconds(1.5f);
			HideBanner();
			Application.LoadLevel("menu");
		}
	}

	public virtual void HideBanner()
	{
		AdMobPluginAndroid.HideBannerView();
	}

	/// <summary>
	/// Returns true when the current touch lies strictly inside the given pixel rectangle; a touch
	/// exactly on an edge counts as outside.
	/// </summary>
	public virtual bool SetTouch(float xmin, float xmax, float ymin, float ymax)
	{
		touchPos = touch.position;
		return touchPos.x > xmin && touchPos.x < xmax && touchPos.y > ymin && touchPos.y < ymax;
	}
}
