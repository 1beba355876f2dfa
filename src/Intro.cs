public class Intro : UnityEngine.MonoBehaviour
{
	private void Start()
	{
		AdBuddizBinding.SetAndroidPublisherKey ("YOUR_ADBUDDIZ_PUBLISHER_KEY");
		AdBuddizBinding.CacheAds ();
		Unibiller.onBillerReady += new System.Action<UnibillState> (onInitialised);
		Unibiller.Initialise ();
		UnityEngine.Handheld.PlayFullScreenMovie ("intro.mp4", UnityEngine.Color.white, UnityEngine.FullScreenMovieControlMode.CancelOnInput);
		UnityEngine.PlayerPrefs.SetInt ("isUpgrade", 0);
		UnityEngine.Application.LoadLevel("menu");
	}

	private void onInitialised (UnibillState result)
	{
		UnityEngine.Debug.Log (result);
	}
}
