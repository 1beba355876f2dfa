/*
 * Shows the end-of-level summary. On Start it fills a loaded overview prefab with points, time and
 * the apple state from PlayerStats and sets timeScale to 0. A touch that begins and ends
 * afterwards restores time and loads the level map. When storyEnd is set, it enables that instead
 * and does nothing more.
 */
using UnityEngine;

[System.Serializable]
public class PlayerOverview : MonoBehaviour
{
	// die Endgeschichte des letzten Levels, in der Szene gesetzt
	public StoryEnd storyEnd;

	private PlayerStats playerStats;

	private AudioClip button;

	private float effect;

	private int lang;

	private Touch touch;

	private bool touched;

	private Transform playerOverview;

	// von PlayerStats.SaveExit eingeschaltet, wenn das Level geschafft ist
	public virtual void Start()
	{
		if (storyEnd)
		{
			// die Endgeschichte uebernimmt und entfernt die Uebersicht
			storyEnd.enabled = true;
			return;
		}
		playerStats = (PlayerStats)transform.GetComponent(typeof(PlayerStats));
		lang = PlayerPrefs.GetInt("language", 0);
		button = (AudioClip)Resources.Load("audio/button");
		effect = PlayerPrefs.GetFloat("effect");
		UnityEngine.Object.Instantiate(Resources.Load("playerMenu/playerOverview"), Vector3.zero, Quaternion.identity);
		// Instantiate names its copy with "(Clone)" appended, so the copy is found by that name.
		playerOverview = GameObject.Find("playerOverview(Clone)").transform;
		((GUIText)playerOverview.Find("points").GetComponent(typeof(GUIText))).text = playerStats.GetCurrentPoints() + " / " + playerStats.GetTargetPoints();
		((GUIText)playerOverview.Find("time").GetComponent(typeof(GUIText))).text = playerStats.GetCurrentTimeParsed() + " / " + playerStats.GetTargetTimeParsed();
		((GUIText)playerOverview.Find("apple").GetComponent(typeof(GUIText))).text = (lang != 0) ? (playerStats.GetApple() ? "Yes" : "No") : (playerStats.GetApple() ? "Ja" : "Nein");
		Time.timeScale = 0f;
	}

	// ein neuer Tipp fuehrt zurueck zur Levelkarte
	public virtual void Update()
	{
		if (storyEnd) return;
		for (int t = 0; t < Input.touchCount; t++)
		{
			touch = Input.GetTouch(t);
			// Only a finger put down after the summary appeared can close it, so lifting a finger
			// that was already down does nothing.
			if (touch.phase == TouchPhase.Began) touched = true;
			if (touch.phase == TouchPhase.Ended && touched)
			{
				audio.PlayOneShot(button, effect);
				// Time is restored before loading, since timeScale is static and would otherwise
				// leave the map frozen.
				Time.timeScale = 1f;
				Application.LoadLevel("level");
			}
		}
	}
}
