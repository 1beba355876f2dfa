/*
 * At Start, logs the stored played value for index 9 and the points and time pairs for index 10,
 * with each missing value logged as 0.
 */
using UnityEngine;

public class ProgressLog : MonoBehaviour {

	// Use this for initialization
	public virtual void Start () {
	
		Debug.Log("played: " + PlayerPrefs.GetInt("played9"));
		Debug.Log("points: " + PlayerPrefs.GetInt("currentPoints10") + " / " + PlayerPrefs.GetInt("targetPoints10"));
		Debug.Log("time: " + PlayerPrefs.GetInt("currentTime10") + " / " + PlayerPrefs.GetInt("targetTime10"));

	}
}
