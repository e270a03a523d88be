/*
 * Keeps a shared list of ad networks that have a rewarded video loaded, plays one of them when the
 * reward button is pressed, and pays coins when a view completes. Start rolls over the daily
 * reward count, subscribes to each SDK's callbacks and asks networks not yet listed to load. Load
 * or availability callbacks add a network to the static list and refresh the button, and failure
 * callbacks remove it. on_rewarded_button picks a network by the stored rates or at random, and
 * every completion callback ends in update_bonus. The list, flag and rate JSON are static, so they
 * outlive a single instance; OnDestroy removes every += handler that Awake and Start add.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using OnePF;
using ChartboostSDK;

public class RewordedVideoManeger : MonoBehaviour {
    /// <summary>
    /// Mirrors which button object is shown; on_rewarded_button does nothing while it is false, and
    /// Start reapplies it so a new instance shows the last state before any network reports.
    /// </summary>
    private static bool isEnable = false;
    /// <summary>
    /// update_bonus compares the count with this before incrementing it, so it locks the button on
    /// the view that finds the count already at 10; Start uses a strict greater-than on the same
    /// count.
    /// </summary>
    private const int REWARD_LIMIT_PER_DAY = 10;

    /// <summary>
    /// Networks currently believed to have a video ready. Every add is guarded by Contains, so each
    /// value appears at most once; only Unityads, Applovin, AdColony, Chartboost, Vungle and
    /// SuperSonic are ever added.
    /// </summary>
    private static List<AdsRate.Advertisers> remainingAdvertisers = new List<AdsRate.Advertisers>();

    /// <summary>
    /// Read once, at the first Awake. It stays "{}" when nothing is stored, which selects the
    /// uniform random pick in on_rewarded_button.
    /// </summary>
    private static JSON rewardedVideoAds;

    /// <summary>
    /// SetBtnEnable keeps exactly one of these two objects active.
    /// </summary>
    public GameObject rewardedActive, rewardedNotActive;

	#region Mono
	void OnDestroy(){
		SupersonicEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
		SupersonicEvents.onVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;

		ChartboostSDK.Chartboost.didDismissRewardedVideo -= onDismissRewardedVideo;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo -= onCompleteRewardedVideo;
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo -= onFailToLoadRewardedVideo;
		ChartboostSDK.Chartboost.didCacheRewardedVideo -= onCacheRewardedVideo;

		Vungle.onCachedAdAvailableEvent -= CachedAdAvailableEvent;
		Vungle.onAdViewedEvent -= onCompleteVungle;

        TimerManager.OnTimerExpire -= OnTimerExpire;
	}
	
	void Awake(){
        if (rewardedVideoAds == null) rewardedVideoAds = new JSON(PlayerPrefs.GetString(Player.REWARDED_VIDEO_ADS, "{}"));
        // Subscribed here rather than in Start; OnDestroy removes it.
        TimerManager.OnTimerExpire += OnTimerExpire;
	}
	
	// Use this for initialization
	void Start () {
        SetBtnEnable(isEnable);
        // Runs only once the cooldown time plus the stored day offset has passed; the reward count
        // is reset in both branches below.
        if (World.player.get_next_reworded_time().AddDays(World.player.get_days_not_use_all_rewarded()) <= DateTime.Now)
        {
            if (World.player.get_rewoarded_count() > REWARD_LIMIT_PER_DAY)
            {
                // Counts whole days elapsed past the offset. Example: offset 0, next time 3.5 days
                // ago: days goes 1, 2, 3 (each still in the past) and stops at 4, whose date is in
                // the future, so 4 is passed.
                int days = 1;
                while (World.player.get_next_reworded_time().AddDays(World.player.get_days_not_use_all_rewarded() + days) <= DateTime.Now)
                {
                    days++;
                }
                World.player.update_days_not_use_all_rewarded(days);
            }
            else
            {
                // The count did not exceed the limit, so the stored day offset is cleared.
                World.player.reset_days_not_use_all_rewarded();
            }
            World.player.reset_rewoarded_count();
        }

        // Applovin
		AppLovin.SetUnityAdListener(gameObject.name);

		// Chartboost
        ChartboostSDK.Chartboost.didDismissRewardedVideo += onDismissRewardedVideo;
        ChartboostSDK.Chartboost.didCompleteRewardedVideo += onCompleteRewardedVideo;
        ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += onFailToLoadRewardedVideo;
   		ChartboostSDK.Chartboost.didCacheRewardedVideo += onCacheRewardedVideo;
		// The list is static, so a network listed by an earlier instance is not asked to load
		// again; the same check guards AppLovin and Supersonic below.
		if (!remainingAdvertisers.Contains(AdsRate.Advertisers.Chartboost)){
			ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);	
		}
		
		if (!remainingAdvertisers.Contains(AdsRate.Advertisers.Applovin)){
			AppLovin.LoadRewardedInterstitial();
		}
		
		// Supersonic
		if (!remainingAdvertisers.Contains(AdsRate.Advertisers.SuperSonic)){
			// Supersonic is initialised with the device's advertising ID read through the Android
			// bridge.
			string id = getGoogleAdID(); 
			Supersonic.Agent.initRewardedVideo("YOUR_SUPERSONIC_APP_KEY", id);
		}
		
		// Vungle
        Vungle.onAdViewedEvent += onCompleteVungle;
        Vungle.onCachedAdAvailableEvent += CachedAdAvailableEvent;
		
        SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
		
		//AdColony
		AdColony.OnVideoFinished = OnVideoFinished;
		// These are plain assignments, so they replace any handler set by an earlier instance
		// instead of adding to it.
		AdColony.OnV4VCResult = OnV4VCResult;
		AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
		
		// Unity Ads
		StartCoroutine(UnityAdsIsReady());
	}

    /// <summary>
    /// Unity Ads has no availability event here, so this polls once per frame until the zone is
    /// ready, then lists it and enables the button only if the cooldown time has passed.
    /// </summary>
    IEnumerator UnityAdsIsReady()
    {
        while (!Advertisement.IsReady("rewardedZone"))
        {
            yield return null;
        }
        if (!remainingAdvertisers.Contains(AdsRate.Advertisers.Unityads))
        {
            remainingAdvertisers.Add(AdsRate.Advertisers.Unityads);
            SetBtnEnable(World.player.get_next_reworded_time() <= DateTime.Now);
        }
    }

    /// <summary>
    /// Only the rewarded timer matters; its expiry marks the cooldown as over, so the button
    /// depends only on whether any network is listed.
    /// </summary>
    void OnTimerExpire(ETimer timer)
    {
        Debug.Log("OnTimerExpire");
        if (timer == ETimer.rewarded)
        {
            World.player.reset_rewoarded_count();
            World.player.reset_days_not_use_all_rewarded();

           SetBtnEnable(remainingAdvertisers.Count != 0);
        }
    }

    void SetBtnEnable(bool _enable)
    {
        Debug.Log("SetBtnEnable " + _enable);
        isEnable = _enable;
        if (isEnable)
        {
            rewardedActive.SetActive(true);
            rewardedNotActive.SetActive(false);
        }
        else
        {
            rewardedActive.SetActive(false);
            rewardedNotActive.SetActive(true);
        }
    }

	/// <summary>
	/// Uses the Android JNI bridge: takes the current activity from UnityPlayer, passes it to
	/// AdvertisingIdClient.getAdvertisingIdInfo and returns that result's getId.
	/// </summary>
	private static string getGoogleAdID() {
		Debug.Log("############### getGoogleAdID");
		
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
		
		AndroidJavaClass advertisingIdClient = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
		AndroidJavaObject adInfo = advertisingIdClient.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", currentActivity);
		
		 return adInfo.Call<string>("getId");
	}

	#region AppLovin
	/// <summary>
	/// The reward event is matched with Contains because it can carry extra text; the others must
	/// match exactly. Reloading on HIDDENREWARDED lets LOADEDREWARDED list AppLovin again for the
	/// next press.
	/// </summary>
	private void onAppLovinEventReceived(string ev) {
        if( ev.Contains( "REWARDAPPROVEDINFO" ) ){
			update_bonus();
        }

		if(string.Equals(ev, "LOADREWARDEDFAILED") && remainingAdvertisers.Contains(AdsRate.Advertisers.Applovin)){
			remainingAdvertisers.Remove(AdsRate.Advertisers.Applovin);
		}
		
		if(string.Equals(ev, "LOADEDREWARDED") && !remainingAdvertisers.Contains(AdsRate.Advertisers.Applovin)){
			remainingAdvertisers.Add(AdsRate.Advertisers.Applovin);
            SetBtnEnable(World.player.get_next_reworded_time() <= DateTime.Now);
		}

        if (string.Equals(ev, "HIDDENREWARDED"))
        {
            AppLovin.LoadRewardedInterstitial();
        }
    }
    #endregion
	
	#region AdColony
	/// <summary>
	/// on_rewarded_button always passes false for both flags, so it goes straight to ShowV4VC
	/// without the offer popup.
	/// </summary>
	public void PlayV4VCAd(string zoneID, bool prePopup, bool postPopup) {
        //Check if the ad is ready before calling `AdColony.ShowV4VC()` or `AdColony.OfferV4VC()`.
        if (AdColony.IsV4VCAvailable (zoneID)) {
            Debug.Log ("Play AdColony V4VC Ad");
            if (prePopup) {
                AdColony.OfferV4VC(postPopup, zoneID);
            } else {
                AdColony.ShowV4VC (postPopup, zoneID);
            }
        } else {
            Debug.Log ("V4VC Ad Not Available");
        }
    }

    //Is called once the ad playback is finished, i.e. full screen ad is closed.
	void OnVideoFinished (bool ad_was_shown) {
		Debug.Log ("On Video Finished");
	}
    //Is called once a V4VC ad workflow is completed, either through failure or success 
	void OnV4VCResult (bool success, string name, int amount) {
		if (success) {
			update_bonus();
		}else{
			Debug.LogWarning ("V4VC FAILED!");
		}
	}

	/// <summary>
	/// The availability event both lists and delists AdColony, so no other removal is needed for
	/// it.
	/// </summary>
	void OnAdAvailabilityChange (bool available, string zone_id) {
		if(available && !remainingAdvertisers.Contains(AdsRate.Advertisers.AdColony)){
			remainingAdvertisers.Add(AdsRate.Advertisers.AdColony);
            SetBtnEnable(World.player.get_next_reworded_time() <= DateTime.Now);
		}
		
		if(!available && remainingAdvertisers.Contains(AdsRate.Advertisers.AdColony)){
			remainingAdvertisers.Remove(AdsRate.Advertisers.AdColony);
		}
	}
	#endregion
	
	#region ChartBoost
	private void ShowChartBoost(){
        ChartboostSDK.Chartboost.showRewardedVideo(CBLocation.Default);	
	}
	
    void onCacheRewardedVideo(CBLocation loc)
    {
		Debug.LogWarning("############### ChartBoost onCacheRewardedVideo");
		if(!remainingAdvertisers.Contains(AdsRate.Advertisers.Chartboost)){
			remainingAdvertisers.Add(AdsRate.Advertisers.Chartboost);
            SetBtnEnable(World.player.get_next_reworded_time() <= DateTime.Now);
		}
    }

    /// <summary>
    /// The reward value from Chartboost is ignored in favour of update_bonus.
    /// </summary>
    void onCompleteRewardedVideo(CBLocation loc, int rew)
    {
		update_bonus();
	}
	
	/// <summary>
	/// Re-caching the same location after each dismissal lets onCacheRewardedVideo list Chartboost
	/// again.
	/// </summary>
	void onDismissRewardedVideo(CBLocation loc){
		ChartboostSDK.Chartboost.cacheRewardedVideo(loc);
	}
	
	/// <summary>
	/// Delisting on a failed load keeps the pick from choosing Chartboost until a later cache
	/// succeeds.
	/// </summary>
	void onFailToLoadRewardedVideo(CBLocation loc, CBImpressionError err){
		Debug.LogError("ChartBoost Error:" + err.ToString());
		if(remainingAdvertisers.Contains(AdsRate.Advertisers.Chartboost)){
			remainingAdvertisers.Remove(AdsRate.Advertisers.Chartboost);
		}
	}
	#endregion
	
	#region Vungle
    /// <summary>
    /// Pays only when the watched time exactly equals the full duration, so a skipped or partial
    /// view gives nothing.
    /// </summary>
    void onCompleteVungle(double timeWatched, double totalDuration)
	{
		if (timeWatched == totalDuration) 
		{
			update_bonus();
		}
	}

    /// <summary>
    /// Vungle is listed here but never delisted by a callback; on_rewarded_button drops it when
    /// isAdvertAvailable is false.
    /// </summary>
    void CachedAdAvailableEvent()
    {
		if(!remainingAdvertisers.Contains(AdsRate.Advertisers.Vungle)){
			remainingAdvertisers.Add(AdsRate.Advertisers.Vungle);
            SetBtnEnable(World.player.get_next_reworded_time() <= DateTime.Now);
		}
    }
    #endregion
	
	#region SuperSonic
	private void VideoAvailabilityChangedEvent(bool available) {
		if(available && !remainingAdvertisers.Contains(AdsRate.Advertisers.SuperSonic)){
			remainingAdvertisers.Add(AdsRate.Advertisers.SuperSonic);
            SetBtnEnable(World.player.get_next_reworded_time() <= DateTime.Now);
		}
		
		if(!available && remainingAdvertisers.Contains(AdsRate.Advertisers.SuperSonic)){
			remainingAdvertisers.Remove(AdsRate.Advertisers.SuperSonic);
		}
    }

	/// <summary>
	/// Every Supersonic reward event pays through update_bonus; the placement's details are not
	/// read.
	/// </summary>
	private void RewardedVideoAdRewardedEvent(SupersonicPlacement ssp)
    {
		
		update_bonus();
    }
	#endregion
	
	#region Unity Ads
    /// <summary>
    /// Skipped or failed Unity Ads views give no reward.
    /// </summary>
    void onCompleteUnityAds(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
		    update_bonus();
		}
	}
	#endregion

	#endregion




    /// <summary>
    /// Unity Ads and Vungle are rechecked first because no callback here removes them; if that
    /// leaves the list empty, the button is disabled and nothing plays.
    /// </summary>
    private void on_rewarded_button()
    {
        if (!isEnable)
        {
            return;
        }
		if(!Advertisement.IsReady("rewardedZone") && remainingAdvertisers.Contains(AdsRate.Advertisers.Unityads)){
			remainingAdvertisers.Remove(AdsRate.Advertisers.Unityads);
		}
		
		if(!Vungle.isAdvertAvailable() && remainingAdvertisers.Contains(AdsRate.Advertisers.Vungle)){
			remainingAdvertisers.Remove(AdsRate.Advertisers.Vungle);
		}
		
		if(remainingAdvertisers.Count == 0){
            SetBtnEnable(false);
			return;
		}
        // Builds a comma-separated list of the listed networks for the log only.
        string adv = string.Empty;
        foreach (AdsRate.Advertisers a in remainingAdvertisers)
        {
            adv += a.ToString() + ",";
        }
        Debug.Log("######## advertisers" + adv);
		// With stored rates, AdsRate picks a network from nine rate keys. Example: the pick is
		// Vungle, but neither Vungle nor AdColony is listed and Unityads is, so the chain falls
		// through to Unity Ads.
		if(!rewardedVideoAds.Equals(new JSON("{}"))){			
	        AdsRate.Advertisers result = new AdsRate(rewardedVideoAds.ToInt("admob_rate"), rewardedVideoAds.ToInt("applovin_rate"),
	                                         rewardedVideoAds.ToInt("chartboost_rate"), rewardedVideoAds.ToInt("unityads_rate"),
	                                         rewardedVideoAds.ToInt("adcolony_rate"), rewardedVideoAds.ToInt("vungle_rate"),
	                                         rewardedVideoAds.ToInt("supersonic_rate"), rewardedVideoAds.ToInt("other_games_rate"),
	                                         rewardedVideoAds.ToInt("direct_ads_rate")).GetRandomAdvertiser();
			
			
	        // If the chosen network is not listed, the goto chain tries the next one and loops
	        // back to Chartboost; a pick with no case here starts it at Chartboost. It ends because
	        // the list was checked as non-empty above and only these six values are ever added.
	        switch (result)
	        {
	            default:
	                goto case AdsRate.Advertisers.Chartboost;

	            case AdsRate.Advertisers.Chartboost:
	                if (remainingAdvertisers.Contains(AdsRate.Advertisers.Chartboost))
	                {
	                    ShowChartBoost();
	                    break;
	                }
	                else goto case AdsRate.Advertisers.Applovin;
	
	            case AdsRate.Advertisers.Applovin:
	                if (remainingAdvertisers.Contains(AdsRate.Advertisers.Applovin))
	                {
	                    AppLovin.ShowRewardedInterstitial();
	                    break;
	                }
	                else goto case AdsRate.Advertisers.SuperSonic;
	
	            case AdsRate.Advertisers.SuperSonic:
	                if (remainingAdvertisers.Contains(AdsRate.Advertisers.SuperSonic))
	                {
	                    Supersonic.Agent.showRewardedVideo();
	                    break;
	                }
	                else goto case AdsRate.Advertisers.Vungle;
	
	            case AdsRate.Advertisers.Vungle:
	                if (remainingAdvertisers.Contains(AdsRate.Advertisers.Vungle))
	                {
	                    // Ad sound is on if either music or sound effects are enabled in the game.
	                    Vungle.setSoundEnabled(SoundManager.enable_music || SoundManager.enable_sound);
	                    Vungle.playAd (true, string.Empty, 6);
	                    break;
	                }
	                else goto case AdsRate.Advertisers.AdColony;
					
				case AdsRate.Advertisers.AdColony:
					if (remainingAdvertisers.Contains(AdsRate.Advertisers.AdColony))
	                {
	                    PlayV4VCAd("YOUR_ADCOLONY_ZONE_ID", false, false);
	                    break;
	                }
	                else goto case AdsRate.Advertisers.Unityads;
	
	            case AdsRate.Advertisers.Unityads:
	                if (remainingAdvertisers.Contains(AdsRate.Advertisers.Unityads))
	                {
	                    ShowOptions options = new ShowOptions();
	                    options.resultCallback = onCompleteUnityAds;
	                    Advertisement.Show("rewardedZone", options);
	                    break;
	                }
	                else goto case AdsRate.Advertisers.Chartboost;
	        }
		}else{
			// Range with integers excludes the upper bound, so the index is between 0 and Count -
			// 1, and Count is non-zero here.
			int adsIndex = UnityEngine.Random.Range(0, remainingAdvertisers.Count);
			switch (remainingAdvertisers[adsIndex]){
				case AdsRate.Advertisers.Applovin:
                    AppLovin.ShowRewardedInterstitial();
		            break;
		        case AdsRate.Advertisers.Vungle:
                    Vungle.setSoundEnabled(SoundManager.enable_music || SoundManager.enable_sound);
                    Vungle.playAd (true, string.Empty, 6);
		            break;
		        case AdsRate.Advertisers.SuperSonic:
		            Supersonic.Agent.showRewardedVideo();
		            break;
		        case AdsRate.Advertisers.Chartboost:
		            ShowChartBoost();
		            break;
				case AdsRate.Advertisers.AdColony:
                    PlayV4VCAd("YOUR_ADCOLONY_ZONE_ID", false, false);
		            break;
		        case AdsRate.Advertisers.Unityads:
                    ShowOptions options = new ShowOptions();
                    options.resultCallback = onCompleteUnityAds;
                    Advertisement.Show("rewardedZone", options);
		            break;
			}
		}
    }

    /// <summary>
    /// Pays on every call. Example: count 9 pays, becomes 10 and leaves the button on; the next
    /// completed view sees 10, locks the button and resets the cooldown, still pays, and raises the
    /// count to 11, which Start's greater-than test then sees.
    /// </summary>
    private void update_bonus()
    {
        if(World.player.get_rewoarded_count() >= REWARD_LIMIT_PER_DAY){
            World.player.reset_days_not_use_all_rewarded();
            World.player.reset_next_reworded_time();
            SetBtnEnable(false);
        }

        World.player.update_monets(World.player.get_bonus_coins());
        WindowManager.show_window(EGameWindow.wnd_bonus_by_timer, null, null);
        SoundManager.PlayFX("sfx_alchemy_game_over");
        World.player.update_rewoarded_count();
    }
}
