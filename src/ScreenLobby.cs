/*
 * Lobby screen that may show an interstitial on each entry after the first in a run. A roll from 0
 * to 99 is compared with a stored chance, and a stored type chooses either static rates (1) or
 * video rates (2). AdsRate then draws one ad network from those rates. Start also hands this
 * scene's ad objects to CustomAdsHandlar, and OnBack steps through a banner, then one
 * interstitial, and then quitting.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using ChartboostSDK;
using Supersonic;
using OnePF;

public class ScreenLobby : ScreenBase
{
	/// <summary>
	/// It is static, so it keeps its value across lobby reloads, and the first Start of a run never
	/// shows an ad.
	/// </summary>
	private static bool firstEnter = true;
	public GameObject adBanner, adInterstitial, buttonPlayReal;
	private static JSON videoAds;
	private static JSON staticAds;
	
	private static int lobbyInterstitialChance;
	private static int lobbyInterstitial;


	bool AdsShow = false;

	public override EScreen GetScreenType ()
	{
		return EScreen.lobby;
	}
	
	public override void Start ()
	{
		base.Start();
		// Both rate tables are JSON strings kept in PlayerPrefs, with "{}" used when nothing is
		// stored.
		videoAds = new JSON(PlayerPrefs.GetString(Player.VIDEO_ADS, "{}"));
		staticAds = new JSON(PlayerPrefs.GetString(Player.STATIC_ADS, "{}"));
		
		lobbyInterstitialChance = PlayerPrefs.GetInt(Player.LOBBY_INTERSTITIAL_CHANCE, 100);
		lobbyInterstitial = PlayerPrefs.GetInt(Player.LOBBY_INTERSTITIAL, 1);
		
		// Random.Range with int bounds returns 0 to 99. A chance of 100 (the default) therefore
		// always passes, 0 never does, and 30 passes on rolls 0 to 29.
		int random = UnityEngine.Random.Range(0, 100);
		
		if (!firstEnter && !videoAds.Equals(new JSON("{}")) && random < lobbyInterstitialChance)
		{
			switch(lobbyInterstitial)
			{
				// stationary
				case 1:
					{
						// Each stored rate is passed to AdsRate, which draws one network. Networks
						// with no case below fall to default, and no ad is shown.
						AdsRate.Advertisers advertiser = new AdsRate (staticAds.ToInt ("admob_rate"),
						                                              staticAds.ToInt ("applovin_rate"),
						                                              staticAds.ToInt ("chartboost_rate"),
						                                              staticAds.ToInt ("unityads_rate"),
						                                              staticAds.ToInt ("adcolony_rate"),
						                                              staticAds.ToInt ("vungle_rate"),
						                                              staticAds.ToInt ("supersonic_rate"),
						                                              staticAds.ToInt ("other_games_rate"),
						                                              staticAds.ToInt ("direct_ads_rate")).GetRandomAdvertiser ();
						switch (advertiser)
						{
						case AdsRate.Advertisers.Admob:
							GoogleAdsHandler.ShowInterstitial ();
							break;

						case AdsRate.Advertisers.Chartboost:
							Chartboost.showInterstitial (CBLocation.Default);
							break;

						case AdsRate.Advertisers.Applovin:
							AppLovin.ShowInterstitial ();
							break;
							
						case AdsRate.Advertisers.SuperSonic:
							Agent.showInterstitial ();
							break;

						case AdsRate.Advertisers.DirectAds:
							CustomAdsHandlar.ShowInterstitial ();
							break;

						default:
							break;
						}
					}
					break;

				// video
				case 2:
					// The video branch uses the video rate table, and for Chartboost it shows an
					// in-play ad instead of an interstitial.
					AdsRate.Advertisers videoAdvertiser = new AdsRate (videoAds.ToInt ("admob_rate"),
					                          videoAds.ToInt ("applovin_rate"),
					                          videoAds.ToInt ("chartboost_rate"),
					                          videoAds.ToInt ("unityads_rate"),
					                          videoAds.ToInt ("adcolony_rate"),
					                          videoAds.ToInt ("vungle_rate"),
					                          videoAds.ToInt ("supersonic_rate"),
					                          videoAds.ToInt ("other_games_rate"),
					                          videoAds.ToInt ("direct_ads_rate")).GetRandomAdvertiser ();
					switch (videoAdvertiser)
					{
					case AdsRate.Advertisers.Chartboost:
						CBInPlay inPlay = Chartboost.getInPlay (CBLocation.Default);
						inPlay.show ();
						break;
						
					case AdsRate.Advertisers.Applovin:
						AppLovin.ShowInterstitial ();
						break;
							
					case AdsRate.Advertisers.SuperSonic:
						Agent.showInterstitial ();
						break;
						
					case AdsRate.Advertisers.Vungle:
						Vungle.playAd (false, string.Empty, 6);
						break;

					case AdsRate.Advertisers.AdColony:
						AdColony.ShowVideoAd("YOUR_ADCOLONY_ZONE_ID");
						break;

					case AdsRate.Advertisers.Unityads:
						break;

					default:
						break;
					}
					break;
			}
		}
		else if (!firstEnter && videoAds.serialized == string.Empty && random < lobbyInterstitialChance)
		{
			AppLovin.ShowInterstitial ();
		}
		
		// The flag is cleared only after the ad decision, so the skip applies to exactly one Start
		// per run.
		firstEnter = false;

		// Passes this scene's banner and interstitial objects to the static handler that opens
		// them and reads their URLs.
		CustomAdsHandlar.adBanner = adBanner;
		CustomAdsHandlar.adInterstitial = adInterstitial;
	}

	void on_button_play()
	{	
		ScreenManager.load_screen(EScreen.slots);
	}

	void on_button_new()
	{
		// Each button handler opens a URL held by CustomAdsHandlar.
		Application.OpenURL(CustomAdsHandlar.playForRealUrl);
	}
	
	void on_castom_banner()
	{
		print ("on_castom_banner");

		Application.OpenURL(CustomAdsHandlar.bannerUrl);
	}
	
	void on_castom_inerstitial()
	{
		print ("on_castom_inerstitial");

		Application.OpenURL(CustomAdsHandlar.interstitialUrl);
	}


	/// <summary>
	/// Back is staged. If a banner is allowed, it is shown and nothing else happens. Otherwise the
	/// first press shows an AppLovin interstitial. AdsShow is a per-instance field, so it resets
	/// each time a new lobby is created. A later press starts a notification and then quits.
	/// </summary>
	public override void OnBack ()
	{
		if (BannerController.CanShowBanner()) {
			BannerController._instance.ShowBanner();
			return;
		}

		if (!AdsShow)
		{
			AppLovin.ShowInterstitial();
			AdsShow = true;
			return;
		}
		
		NotificationUtils.StartNotification();
		
		Application.Quit();
	}


	/// <summary>
	/// The lobby plays the "intro" clip at full volume.
	/// </summary>
	public override string GetBackGroungClipName ()
	{
		return "intro";
	}

	public override float GetBackGroungVolume ()
	{
		return 1.0f;
	}
	
}
