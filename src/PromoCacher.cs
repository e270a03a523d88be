/*
 * Fetches a promo list for this app's package, stores its ad preferences in PlayerPrefs and saves
 * each promo image into the promo folder. Cache starts WebRequest. On success, the folder is wiped
 * and CachePromo parses the JSON, starts one CacheImage coroutine per promo and may show one
 * interstitial at once. Each CacheImage decrements the shared downloadQueue, and the last one to
 * finish raises OnPromoReady and destroys the host object. If the request fails, OnPromoReady
 * fires only if images from an earlier run are still on disk.
 */
using ChartboostSDK;

using UnityEngine;
using System.IO;
using System;
using System.Collections;
using System.Linq;

public class PromoCacher : MonoBehaviour
{

	/// <summary>
	/// Count of CacheImage coroutines still running; CachePromo resets it to 0 before starting any.
	/// </summary>
	private int downloadQueue;

	/// <summary>
	/// Raised when cached promo images are available; PromoController subscribes to it to show its
	/// button.
	/// </summary>
	public static event Action OnPromoReady;
	
	string baseUrl;

	public void Cache(string baseUrl){
		this.baseUrl = baseUrl;
		// The coroutine is started by name, so the method must keep the name WebRequest.
		StartCoroutine("WebRequest");
	}

	IEnumerator WebRequest(){
		// The platform is fixed to Android whatever device runs this.
		string platform = "Android";
		string package = NotificationUtils.getPackageName();
		
		string url =  baseUrl + "?platform=" + platform + "&package=" + package + "&ad_type=apps_list";
		
		WWW w = new WWW(url);
		yield return w;

		if(w.error == null) 
		{
			// Old images and their PlayerPrefs entries are removed only once a new list has
			// arrived, so a failed request leaves the previous cache in place.
			ClearCache();
			CachePromo(w.text);
		}
		else 
		{
			Destroy(gameObject);
			// Counts only files with the promo extension, the same filter PromoController.Init
			// uses.
			var files = Directory.GetFiles(PromoController.FullPath).Where(x=>x.EndsWith(PromoController.Extension)).ToArray();
			if(files.Length > 0 && OnPromoReady != null)
			{
				OnPromoReady();
			}
		}

		w.Dispose();

		yield return 0;

		
	}


	void ClearCache(){
		var directory = new DirectoryInfo(PromoController.FullPath);

		foreach (var file in directory.GetFiles()) 
		{
			// Each image's file name is also the PlayerPrefs key CacheImage stored its store link
			// under, so both are removed together.
			PlayerPrefs.DeleteKey(Path.GetFileName(file.ToString()));
			file.Delete();	
		}
	}

	void CachePromo(string text) 
	{
		downloadQueue = 0;

		var jsRoot = new OnePF.JSON(text);

		PromoController.promos_array = jsRoot.ToArray<OnePF.JSON>("promos");
		var prefs = jsRoot.ToJSON("preferences");

		var ad_every_spin = prefs.ToInt("spin_ad");
		var lobby_interstitial = prefs.ToInt("lobby_interstitial");
		var interstitial_on_open = prefs.ToBoolean("interstitial_on_open");
		var lobby_interstitial_chance = prefs.ToInt("lobby_interstitial_chance");
		var static_ads = prefs.ToJSON("static_ads");
		var video_ads = prefs.ToJSON("video_ads");
		var rewarded_video_ads = prefs.ToJSON("rewarded_video_ads");

		PlayerPrefs.SetInt(Player.AD_EVERY_SPIN, ad_every_spin);
		PlayerPrefs.SetString(Player.STATIC_ADS, static_ads.serialized);
		PlayerPrefs.SetString(Player.VIDEO_ADS, video_ads.serialized);
		PlayerPrefs.SetString(Player.REWARDED_VIDEO_ADS, rewarded_video_ads.serialized);

		PlayerPrefs.SetInt(Player.LOBBY_INTERSTITIAL_CHANCE,lobby_interstitial_chance);
		PlayerPrefs.SetInt(Player.LOBBY_INTERSTITIAL,lobby_interstitial);

		// With no promos, the object is destroyed without raising OnPromoReady, and the timer and
		// interstitial below are skipped.
		if(PromoController.promos_array.Length <= 0) {
			Destroy(gameObject);
			return;
		}

		PlayerPrefs.SetInt(PromoController.HAS_NEW_APPS,0);

		if(PromoController.promos_array.Any(js=> js.ToJSON("promo").ToBoolean("new")))
			PlayerPrefs.SetInt(PromoController.HAS_NEW_APPS,1);

		PlayerPrefs.SetInt (PromoController.REQUEST_SIZE_KEY, PromoController.promos_array.Length);
		// Zero-pad width for the index prefix. For example, 25 promos give 25/10+1 = 3, so the
		// seventh file is named "007__name.data" and the names sort in list order as text.
		int maxLength = ((PromoController.promos_array.Length/10)+1);
		int index = 0;

		foreach (var js in PromoController.promos_array) 
		{		
			var img = js.ToJSON("promo").ToString("img");
			var promoName = js.ToJSON("promo").ToString("name");
			var storeLink = js.ToJSON("promo").ToString("url");
			var isNew = js.ToJSON("promo").ToBoolean("new");
			index++;
			string imgName = index.ToString().PadLeft(maxLength,'0') + "__" + promoName + PromoController.Extension;
			// Names with invalid characters, or names resolving outside the promo folder, are
			// skipped and never added to the queue.
			if(!IsInPromoFolder(imgName))
				continue;
			downloadQueue++;
			// The counter is raised before each coroutine starts, and each coroutine first yields
			// on its download, so none can empty the queue while this loop still runs.
			StartCoroutine(CacheImage(new WWW(img), imgName,storeLink,isNew));
		}

		SetTimer();
		// lobby_interstitial picks the rate set: 1 uses static_ads and 2 uses video_ads, while any
		// other value shows nothing. An advertiser with no case in the chosen switch also shows
		// nothing.
		if(interstitial_on_open){
			switch(lobby_interstitial){
			case 1:
				var ar = new AdsRate(static_ads.ToInt("admob_rate"),static_ads.ToInt("applovin_rate"),static_ads.ToInt("chartboost_rate"),static_ads.ToInt("unityads_rate"),static_ads.ToInt("adcolony_rate"),static_ads.ToInt("vungle_rate"),static_ads.ToInt("supersonic_rate"),static_ads.ToInt("other_games_rate"),static_ads.ToInt("direct_ads_rate"));
				AdsRate.Advertisers advertiser = ar.GetRandomAdvertiser();
				
				switch(advertiser){
				case AdsRate.Advertisers.Admob:
					GoogleAdsHandler.ShowInterstitial();
					break;
				case AdsRate.Advertisers.Chartboost:
					Chartboost.showInterstitial (CBLocation.Default);
					break;
				case AdsRate.Advertisers.Applovin:
					AppLovin.ShowInterstitial ();
					break;
				case AdsRate.Advertisers.SuperSonic:
					Supersonic.Agent.showInterstitial ();
					break;
				case AdsRate.Advertisers.DirectAds:
					CustomAdsHandlar.ShowInterstitial ();
					break;
				}
				break;
			case 2:
				ar = new AdsRate(video_ads.ToInt("admob_rate"),video_ads.ToInt("applovin_rate"),video_ads.ToInt("chartboost_rate"),video_ads.ToInt("unityads_rate"),video_ads.ToInt("adcolony_rate"),video_ads.ToInt("vungle_rate"),video_ads.ToInt("supersonic_rate"),video_ads.ToInt("other_games_rate"),video_ads.ToInt("direct_ads_rate"));
				advertiser = ar.GetRandomAdvertiser();
				
				switch(advertiser){
				case AdsRate.Advertisers.Chartboost:
					CBInPlay ip = Chartboost.getInPlay (CBLocation.Default);
					ip.show();
					break;
				case AdsRate.Advertisers.Applovin:
					AppLovin.ShowInterstitial ();
					break;
				case AdsRate.Advertisers.SuperSonic:
					Supersonic.Agent.showInterstitial ();
					break;
				case AdsRate.Advertisers.Vungle:
					Vungle.playAd(false,string.Empty,6);
					break;
				case AdsRate.Advertisers.AdColony:
					AdColony.ShowVideoAd("YOUR_ADCOLONY_ZONE_ID");
					break;
				}
				break;
			}
		}
	}

	IEnumerator CacheImage(WWW www, string imgName, string storeLink, bool isNew = false) 
	{
		yield return www;

		if(www.error == null) 
		{
			// The stored value is the store link, a space, then the new flag as "True" or "False".
			PlayerPrefs.SetString(imgName,storeLink + " " + isNew);
			Texture2D imgTexture = new Texture2D(1,1,TextureFormat.ARGB32,false);
			// LoadImageIntoTexture resizes the 1x1 texture to the downloaded image's size.
			www.LoadImageIntoTexture(imgTexture);
			if (!System.IO.Directory.Exists(PromoController.FullPath))
			{
				System.IO.Directory.CreateDirectory(PromoController.FullPath);
			}

			// FullPath ends with a separator, so concatenation forms the file path; the bytes are
			// PNG despite the promo extension.
			File.WriteAllBytes( PromoController.FullPath + imgName, imgTexture.EncodeToPNG() );
		}
		
		www.Dispose();
		
		// A failed download is counted off too, so the others still end the queue.
		downloadQueue--;

		if(downloadQueue <= 0) 
		{
			if(PromoCacher.OnPromoReady != null) 
			{
				PromoCacher.OnPromoReady();
			}
			Destroy(gameObject);
		}
	}

	private static bool IsInPromoFolder(string fileName) {
		if(fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
			return false;
		string basePath = Path.GetFullPath(PromoController.FullPath);
		string target = Path.GetFullPath(basePath + fileName);
		// The resolved path must lie strictly inside the folder and must not be the folder itself.
		return target.StartsWith(basePath, StringComparison.Ordinal) && target.Length > basePath.Length;
	}

	void SetTimer() {
		// Expiry time PROMO_HOURS from now, stored as the decimal text of ToBinary; TimerPassed
		// parses it back.
		PlayerPrefs.SetString(PromoController.TIMER_KEY,DateTime.Now.AddHours(PromoController.PROMO_HOURS).ToBinary().ToString());
	}
}
