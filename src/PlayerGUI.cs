/*
 * Builds and runs the in-level HUD for the player object. Start loads the button textures, spawns
 * the HUD prefabs at fixed viewport positions, finds the clones by name and sizes the four
 * on-screen control buttons. Each frame, Update reads the sibling InputController and PlayerStats
 * components and swaps each control button between its idle and pressed texture. It also writes
 * the bolts, time, spawn-life and distance text, keeps the best distance in PlayerPrefs and
 * rescales the life bar. Start must run before Update, because it fills every field that Update
 * reads.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerGUI : MonoBehaviour
{
	public GUIStyle styGuiBox;

	private InputController inputController;

	private PlayerStats playerStats;

	private Transform playerGUI;

	private GUIText bolts;

	private GUIText time;

	private GUIText points;

	private GUITexture guiTop;

	private GUITexture buttonLeft;

	private GUITexture buttonRight;

	private GUITexture buttonShoot;

	private GUITexture buttonJump;

	private GUITexture lifeBg;

	private GUITexture lifeFull;

	private GUIText spawnLife;

	private GUITexture black;

	/// <summary>
	/// Each controller texture array holds two entries: index 0 is the idle image and index 1 the
	/// pressed image, and Update picks one from the input state each frame.
	/// </summary>
	private Texture2D[] controllerButtonLeft;

	private Texture2D[] controllerButtonRight;

	private Texture2D[] controllerButtonJump;

	private Texture2D[] controllerButtonShoot;

	private float zero;

	private bool visible;

	private float alpha = 0.5f;

	private bool loading;

	private int lifeFactor;

	private int lang;

	private float screenWidth;

	private float screenHeight;

	/// <summary>
	/// Width of the life bar at full health, read from the lifeFull clone's x scale in Start; the
	/// bar is scaled against it every frame.
	/// </summary>
	private float startLife;

	public virtual void Start()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		inputController = (InputController)transform.GetComponent(typeof(InputController));
		playerStats = (PlayerStats)transform.GetComponent(typeof(PlayerStats));
		lang = PlayerPrefs.GetInt("language", 0);
		controllerButtonLeft = new Texture2D[2];
		controllerButtonRight = new Texture2D[2];
		controllerButtonJump = new Texture2D[2];
		controllerButtonShoot = new Texture2D[2];
		controllerButtonLeft[0] = (Texture2D)Resources.Load("playerGUI/button_left", typeof(Texture2D));
		controllerButtonRight[0] = (Texture2D)Resources.Load("playerGUI/button_right", typeof(Texture2D));
		controllerButtonJump[0] = (Texture2D)Resources.Load("playerGUI/button_jump", typeof(Texture2D));
		controllerButtonShoot[0] = (Texture2D)Resources.Load("playerGUI/button_shoot", typeof(Texture2D));
		controllerButtonLeft[1] = (Texture2D)Resources.Load("playerGUI/button_left_active", typeof(Texture2D));
		controllerButtonRight[1] = (Texture2D)Resources.Load("playerGUI/button_right_active", typeof(Texture2D));
		controllerButtonJump[1] = (Texture2D)Resources.Load("playerGUI/button_jump_active", typeof(Texture2D));
		controllerButtonShoot[1] = (Texture2D)Resources.Load("playerGUI/button_shoot_active", typeof(Texture2D));
		// The positions are viewport coordinates for GUITexture and GUIText objects, from 0 to 1
		// across the screen, and the Vector2 arguments convert with z = 0. The life background
		// sits at z = -2 and the fill at -1, so the fill draws over it.
		UnityEngine.Object.Instantiate(Resources.Load("playerGUI/playerGUI"), Vector3.zero, Quaternion.identity);
		UnityEngine.Object.Instantiate(Resources.Load("playerGUI/tex_guiTop"), new Vector3(0.5f, 0.91f, -0.5f), Quaternion.identity);
		UnityEngine.Object.Instantiate(Resources.Load("playerGUI/tex_lifeBg"), new Vector3(0.256f, 0.916f, -2f), Quaternion.identity);
		UnityEngine.Object.Instantiate(Resources.Load("playerGUI/tex_lifeFull"), new Vector3(0.256f, 0.916f, -1f), Quaternion.identity);
		UnityEngine.Object.Instantiate(Resources.Load("playerGUI/but_jump"), new Vector2(0.94f, 0.2f), Quaternion.identity);
		UnityEngine.Object.Instantiate(Resources.Load("playerGUI/but_shoot"), new Vector2(0.82f, 0.1f), Quaternion.identity);
		UnityEngine.Object.Instantiate(Resources.Load("playerGUI/but_left"), new Vector2(0.06f, 0.2f), Quaternion.identity);
		UnityEngine.Object.Instantiate(Resources.Load("playerGUI/but_right"), new Vector2(0.18f, 0.1f), Quaternion.identity);
		UnityEngine.Object.Instantiate(Resources.Load("playerGUI/txt_bolts"), new Vector2(0.49f, 0.91f), Quaternion.identity);
		UnityEngine.Object.Instantiate(Resources.Load("playerGUI/txt_time"), new Vector2(0.62f, 0.91f), Quaternion.identity);
		UnityEngine.Object.Instantiate(Resources.Load("playerGUI/txt_points"), new Vector2(0.78f, 0.91f), Quaternion.identity);
		UnityEngine.Object.Instantiate(Resources.Load("playerGUI/txt_spawnLife"), new Vector2(0.055f, 0.91f), Quaternion.identity);
		// These lookups rely on Unity adding "(Clone)" to the names of instantiated copies, so
		// they must come after the Instantiate calls above.
		playerGUI = GameObject.Find("playerGUI(Clone)").transform;
		guiTop = (GUITexture)GameObject.Find("tex_guiTop(Clone)").GetComponent(typeof(GUITexture));
		lifeBg = (GUITexture)GameObject.Find("tex_lifeBg(Clone)").GetComponent(typeof(GUITexture));
		lifeFull = (GUITexture)GameObject.Find("tex_lifeFull(Clone)").GetComponent(typeof(GUITexture));
		bolts = (GUIText)GameObject.Find("txt_bolts(Clone)").GetComponent(typeof(GUIText));
		time = (GUIText)GameObject.Find("txt_time(Clone)").GetComponent(typeof(GUIText));
		spawnLife = (GUIText)GameObject.Find("txt_spawnLife(Clone)").GetComponent(typeof(GUIText));
		points = (GUIText)GameObject.Find("txt_points(Clone)").GetComponent(typeof(GUIText));
		buttonLeft = (GUITexture)GameObject.Find("but_left(Clone)").GetComponent(typeof(GUITexture));
		buttonRight = (GUITexture)GameObject.Find("but_right(Clone)").GetComponent(typeof(GUITexture));
		buttonShoot = (GUITexture)GameObject.Find("but_shoot(Clone)").GetComponent(typeof(GUITexture));
		buttonJump = (GUITexture)GameObject.Find("but_jump(Clone)").GetComponent(typeof(GUITexture));
		startLife = lifeFull.transform.localScale.x;
		GUITexture[] buttons = new GUITexture[] { buttonLeft, buttonRight, buttonShoot, buttonJump };
		// This simplifies to 12% of screen width: on a 1280x720 screen, 720 / 100 * 12 * 1280 /
		// 720 = 153.6 pixels for both width and height.
		float buttonSize = screenHeight / 100f * 12f * screenWidth / screenHeight;
		foreach (GUITexture button in buttons)
		{
			Rect inset = button.pixelInset;
			inset.height = buttonSize;
			inset.width = buttonSize;
			button.pixelInset = inset;
		}
		// This loop runs after sizing so the offset uses the new size. An inset of -size/2 centres
		// each square on its viewport position, so 153.6 px gives x = y = -76.8.
		foreach (GUITexture button in buttons)
		{
			Rect inset = button.pixelInset;
			inset.x = -inset.width / 2f;
			inset.y = -inset.height / 2f;
			button.pixelInset = inset;
		}
	}

	public virtual void Update()
	{
		// A horizontal output of exactly -1 lights the left button and exactly 1 lights the right
		// one; any other value, including 0, leaves both idle.
		buttonLeft.texture = (inputController.GetOutputX() != -1) ? controllerButtonLeft[0] : controllerButtonLeft[1];
		buttonRight.texture = (inputController.GetOutputX() != 1) ? controllerButtonRight[0] : controllerButtonRight[1];
		buttonShoot.texture = (!inputController.GetOutputShoot()) ? controllerButtonShoot[0] : controllerButtonShoot[1];
		buttonJump.texture = (!inputController.GetOutputJump()) ? controllerButtonJump[0] : controllerButtonJump[1];
		bolts.text = playerStats.GetBolts().ToString();
		time.text = playerStats.GetCurrentTimeParsed();
		spawnLife.text = playerStats.GetSpawnLife().ToString();
		// The distance shown is the player's world x rounded to whole units, with an m suffix.
		points.text = transform.position.x.ToString("F0") + "m";
		// The stored record is an int, 0 when unset, and the new value is truncated. So at x =
		// 42.9 over a record of 42, the value 42 is written again each frame until x reaches 43.
		if (transform.position.x > PlayerPrefs.GetInt("record"))
		{
			PlayerPrefs.SetInt("record", (int)transform.position.x);
		}
		Vector3 localScale = lifeFull.transform.localScale;
		// The fill width is proportional to current life: life 30 of maxLife 100 with a start
		// scale of 0.3 gives 0.09.
		localScale.x = playerStats.GetLife() * startLife / playerStats.maxLife;
		lifeFull.transform.localScale = localScale;
		Vector3 position = lifeFull.transform.position;
		// The bar is placed by its centre, so setting x to 0.095 plus half the width keeps the
		// left edge fixed at 0.095 as the bar shrinks; a width of 0.09 puts the centre at 0.14.
		position.x = 0.095f + lifeFull.transform.localScale.x / 2f;
		lifeFull.transform.position = position;
		if (!loading)
		{
			return;
		}
		if (alpha > 0.01f)
		{
			alpha = Mathf.SmoothDamp(alpha, 0f, ref zero, 0.5f);
			Color color = black.color;
			color.a = alpha;
			black.color = color;
		}
		else
		{
			loading = false;
			UnityEngine.Object.Destroy(playerGUI.Find("black").gameObject);
		}
	}
}
