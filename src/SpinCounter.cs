/*
 * Counts spins in a static counter, and on every spinAmount-th call shows one interstitial. If the
 * custom handler is active, it is used and auto-spin is stopped. If no static ad config is stored,
 * AdMob is used. Otherwise AdsRate draws a network from the stored rates. CheckPromo separately
 * reports whether any promo file exists.
 */
using System.Linq;
using System.IO;
using ChartboostSDK;
using OnePF;
using UnityEngine;

public class SpinCounter
{
	/// <summary>
	/// It is static, so the count carries over between slot sessions for the whole run.
	/// </summary>
	static int spinNumber = 0;
	public static bool saveAutoMode = false;
	
	/// <summary>
	/// Static readonly fields are read once, when the class is first used, so later PlayerPrefs
	/// changes are not seen until the next run.
	/// </summary>
	private static readonly int spinAmount = PlayerPrefs.GetInt(Player.AD_EVERY_SPIN, 20);
	private static readonly JSON staticAds = new JSON(PlayerPrefs.GetString(Player.STATIC_ADS, string.Empty));
	
	public static void AddSpin()
	{
		// Because of the pre-increment, with spinAmount 20 calls 1 to 19 return early and the 20th
		// resets and shows an ad. An amount of 1 or less shows an ad on every call.
		if (++spinNumber < spinAmount)
			return;
		
		spinNumber = 0;
		
		if (CustomAdsHandlar.active) {
			CustomAdsHandlar.ShowInterstitial ();
			
			// Records whether auto-spin was on before it is turned off.
			saveAutoMode = UIAutoSpinButton.AutoMode;
			
			if (UIAutoSpinButton.AutoMode)
			{
				UISlotController.instance.Stop();
				UIAutoSpinButton.AutoMode = false;
			}
			
			return;
		}
		
		
		
		// An empty string is the stored default, so no saved config leads to AdMob.
		if (staticAds.serialized == string.Empty) {
			GoogleAdsHandler.ShowInterstitial ();
			
			return;
		}
		
		AdsRate.Advertisers advertiser = new AdsRate(staticAds.ToInt("admob_rate"),
		                                             staticAds.ToInt("applovin_rate"),
		                                             staticAds.ToInt("chartboost_rate"),
		                                             staticAds.ToInt("unityads_rate"),
		                                             staticAds.ToInt("adcolony_rate"),
		                                             staticAds.ToInt("vungle_rate"),
		                                             staticAds.ToInt("supersonic_rate"),
		                                             staticAds.ToInt("other_games_rate"),
		                                             staticAds.ToInt("direct_ads_rate")).GetRandomAdvertiser();
		switch (advertiser)
		{
            case AdsRate.Advertisers.Admob:
                GoogleAdsHandler.ShowInterstitial();
                break;
		
        	case AdsRate.Advertisers.Chartboost:
				Chartboost.showInterstitial(CBLocation.Default);
				break;
			
			case AdsRate.Advertisers.Applovin:
				AppLovin.ShowInterstitial();
				break;
			
			case AdsRate.Advertisers.SuperSonic:
				Supersonic.Agent.showInterstitial();
				break;
			
			case AdsRate.Advertisers.DirectAds:
				CustomAdsHandlar.ShowInterstitial();
				break;
		
			default:
				break;
		}
	}
	
	public static bool CheckPromo()
	{
		// Returns true if at least one file in the promo folder ends with the promo extension.
		// Directory.GetFiles throws if the folder does not exist.
		return Directory.GetFiles(PromoController.FullPath).Where(x => x.EndsWith(PromoController.Extension)).ToArray().Length > 0;
	}
}
