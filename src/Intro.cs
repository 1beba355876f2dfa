/*
 * On scene start, prepares ads and billing, plays the intro movie, resets the upgrade flag, then
 * loads the menu.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{
	private void Start()
	{
		AdBuddizBinding.SetAndroidPublisherKey ("YOUR_ADBUDDIZ_PUBLISHER_KEY");
		AdBuddizBinding.CacheAds ();
		// Subscribed before Initialise so that a ready event raised during that call still reaches
		// onInitialised.
		Unibiller.onBillerReady += onInitialised;
		Unibiller.Initialise ();
		Handheld.PlayFullScreenMovie ("intro.mp4", Color.white, FullScreenMovieControlMode.CancelOnInput);
		PlayerPrefs.SetInt ("isUpgrade", 0);
		Application.LoadLevel("menu");
	}

	private void onInitialised (UnibillState result)
	{
		Debug.Log (result);
	}
}
