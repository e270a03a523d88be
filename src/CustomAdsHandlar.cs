using UnityEngine;

/// <summary>
/// The game's own direct ads: a banner and an interstitial in the lobby, and their links.
/// </summary>
public static class CustomAdsHandlar
{
	public static GameObject adBanner;
	public static GameObject adInterstitial;

	public static bool active = false;

	public static string playForRealUrl = "http://otherapps.example/play_for_real";
	public static string bannerUrl = "http://otherapps.example/banner";
	public static string interstitialUrl = "http://otherapps.example/interstitial";

	public static void ShowInterstitial()
	{
		adInterstitial.SetActive(true);
	}
}
