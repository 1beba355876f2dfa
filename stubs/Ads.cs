// Stand-ins for the AdMob and AdBuddiz ad plug-ins: no ads are shown; each call prints what was asked.
using UnityEngine;

public static class AdMobPluginAndroid
{
	public static void HideBannerView() { Engine.Print("ads: hide banner"); }
}

public static class AdBuddizBinding
{
	public static void SetAndroidPublisherKey(string key) { Engine.Print("ads: publisher key " + key); }

	public static void CacheAds() { Engine.Print("ads: cache ads"); }
}
