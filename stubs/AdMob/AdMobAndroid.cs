// Stand-in for the AdMob plug-in, an ad service: nothing is shown, but what would be is kept
// where a test can read it and written to the log.
using UnityEngine;

public enum AdMobAndroidAd
{
	smartBanner
}

public enum AdMobAdPlacement
{
	BottomCenter
}

public static class AdMobAndroid
{
	public static string publisherId;
	public static bool interstitialReady;
	public static int interstitialsShown;
	/// <summary>The banner on screen, or null.</summary>
	public static string banner;

	public static void init(string publisherId)
	{
		AdMobAndroid.publisherId = publisherId;
	}

	public static void requestInterstital(string adUnitId)
	{
		interstitialReady = true;
	}

	public static bool isInterstitalReady()
	{
		return interstitialReady;
	}

	public static void displayInterstital()
	{
		interstitialReady = false;
		interstitialsShown++;
		Debug.Log("AdMob interstitial shown");
	}

	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		banner = type + " at " + placement;
		Debug.Log("AdMob banner " + banner);
	}

	public static void destroyBanner()
	{
		banner = null;
	}
}
