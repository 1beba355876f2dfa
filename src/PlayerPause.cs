/*
 * The pause menu. Each time it is enabled it shows a pause prefab that is built only once, resets
 * both buttons, records when the pause began and sets timeScale to 0. Update tests each touch
 * against two screen rectangles. Lifting a finger on Continue restores time, gives the pause start
 * to PlayerStats.Pause, hides the menu and disables this script. Lifting on Menu loads the main
 * menu.
 */
using UnityEngine;

[System.Serializable]
public class PlayerPause : MonoBehaviour
{
	private PlayerStats playerStats;

	private Texture2D[] continueBtn;

	private Texture2D[] menuBtn;

	private AudioClip button;

	private float effect;

	private Touch touch;

	private Vector2 touchPos;

	private bool stillTouch;

	private bool touchContinue;

	private bool touchMenu;

	private float pauseTime;

	private Transform playerPause;

	private GUITexture continueGUI;

	private GUITexture menuGUI;

	private float screenWidth;

	private float screenHeight;

	// von PlayerController eingeschaltet, wenn die Zurueck-Taste gedrueckt wird
	public virtual void OnEnable()
	{
		// playerPause serves as the built-once flag, so the textures and the prefab are loaded
		// only on the first pause.
		if (!playerPause)
		{
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			playerStats = (PlayerStats)transform.GetComponent(typeof(PlayerStats));
			button = (AudioClip)Resources.Load("audio/button");
			effect = PlayerPrefs.GetFloat("effect");
			continueBtn = new Texture2D[2];
			menuBtn = new Texture2D[2];
			continueBtn[0] = (Texture2D)Resources.Load("playerMenu/button_continue", typeof(Texture2D));
			continueBtn[1] = (Texture2D)Resources.Load("playerMenu/button_continue_active", typeof(Texture2D));
			menuBtn[0] = (Texture2D)Resources.Load("playerMenu/button_menu", typeof(Texture2D));
			menuBtn[1] = (Texture2D)Resources.Load("playerMenu/button_menu_active", typeof(Texture2D));
			UnityEngine.Object.Instantiate(Resources.Load("playerMenu/playerPause"), Vector3.zero, Quaternion.identity);
			playerPause = GameObject.Find("playerPause(Clone)").transform;
			continueGUI = (GUITexture)playerPause.Find("continue").GetComponent(typeof(GUITexture));
			menuGUI = (GUITexture)playerPause.Find("menu").GetComponent(typeof(GUITexture));
		}
		playerPause.gameObject.SetActive(true);
		continueGUI.texture = continueBtn[0];
		menuGUI.texture = menuBtn[0];
		// Time.time stops advancing while timeScale is 0, so this is the game time at which play
		// stopped.
		pauseTime = Time.time;
		Time.timeScale = 0f;
	}

	public virtual void Update()
	{
		for (int t = 0; t < Input.touchCount; t++)
		{
			touch = Input.GetTouch(t);
			stillTouch = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
			// Both buttons cover 30%..70% of the width. Continue covers 55%..80% of the height and
			// Menu 30%..55%, counted from the bottom. At 1280x720 Continue is x 384..896, y
			// 396..576. The bounds are strict, so y = 396 exactly falls on neither button.
			touchContinue = SetTouch(screenWidth / 100f * 30f, screenWidth / 100f * 70f, screenHeight / 100f * 55f, screenHeight / 100f * 80f);
			touchMenu = SetTouch(screenWidth / 100f * 30f, screenWidth / 100f * 70f, screenHeight / 100f * 30f, screenHeight / 100f * 55f);
			// With several fingers, the last touch checked decides which textures show.
			continueGUI.texture = touchContinue ? continueBtn[1] : continueBtn[0];
			menuGUI.texture = touchMenu ? menuBtn[1] : menuBtn[0];
			// A press counts only in the frame where the finger is lifted, that is, Ended or
			// Canceled, over the button.
			if (touchContinue && !stillTouch)
			{
				audio.PlayOneShot(button, effect);
				Time.timeScale = 1f;
				playerStats.Pause(pauseTime);
				playerPause.gameObject.SetActive(false);
				// Returning stops the loop so no later touch is handled after the menu has closed.
				enabled = false;
				return;
			}
			if (touchMenu && !stillTouch)
			{
				audio.PlayOneShot(button, effect);
				Time.timeScale = 1f;
				Application.LoadLevel("menu");
			}
		}
	}

	public virtual bool SetTouch(float xmin, float xmax, float ymin, float ymax)
	{
		// This reads the touch field that Update set last, so Update must store the touch before
		// calling it.
		touchPos = touch.position;
		return touchPos.x > xmin && touchPos.x < xmax && touchPos.y > ymin && touchPos.y < ymax;
	}
}
