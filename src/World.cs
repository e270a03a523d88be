/*
 * Starts the game and holds shared services behind a static singleton. Awake stores the instance
 * and creates the player. A callback chain then runs in order: player init, resource loading,
 * price manager creation, opening the lobby, starting the timers, and setting up the ad, purchase
 * and analytics components. The static properties read through instance, so they work only after
 * Awake. Start and OnApplicationPause drive the Supersonic agent through its lifecycle.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class World : MonoBehaviour
{
	public const string appKey = "YOUR_SUPERSONIC_APP_KEY";

	public const string rewoardedzoneID = "YOUR_ADCOLONY_REWARDED_ZONE_ID";
	public const string nonRewoardedzoneID = "YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID";
	
	public static World instance;
	public static Player player;
	
	public bool debug;
	
	PriceManager m_priceManager;
	
	public string current_config_name = "default";

	public UIFont m_game_font;
	public UIAtlas m_game_atlas;

	public Transform spinner;

	public bool m_use_chartboost = true;
	
	/// <summary>
	/// Returns null until resources have loaded and OnResLodaded has run.
	/// </summary>
	public static PriceManager priceManager
	{
		get { return instance.m_priceManager; }
	}
	
	public static UIFont GameFont
	{
		get { return instance.m_game_font; }
	}
	
	public static UIAtlas GameAtlas
	{
		get { return instance.m_game_atlas; }
	}
	
	public static bool use_chartboost
	{
		get { return instance.m_use_chartboost; }
	}

	void Awake ()
	{
		PriceManager m = GameConfData.Instance.m_priceManager;

		Utils.debug = debug;
        // Instance and player are set before init, so code reached from the callback, such as
        // TimerManager, can use World.player.
        instance = this;
       	player = new PlayerMobile(); 
       	player.init(OnPlayerInited);
   	}

	
	void Start()
	{
		Supersonic.Agent.start();
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
	}

 	void OnPlayerInited (object sender, EventArgs e)
 	{ 	
        // The handler is subscribed before StartLoad so that a completion raised during the call
        // is not missed.
        ResourcesManager.OnResourcesLoaded += OnResLodaded;
        ResourcesManager.instance.StartLoad();
   	}

 	void OnResLodaded ()
 	{
        m_priceManager = new PriceManager();

        ScreenManager.load_screen(EScreen.lobby);
        
		// TimerManager is added to this same GameObject, and its InitTimers reads deadlines from
		// the player, which is already initialised at this point.
		TimerManager.StartTimers(gameObject);

		InitComponents();
 	}
	
	void OnApplicationPause(bool isPaused)
    {
		if (isPaused)
		{
			Supersonic.Agent.onPause();
		}
		else 
		{
			Supersonic.Agent.onResume();
		}
	}
	
	bool appLovinInited = false;

 	void InitComponents ()
 	{						  
 		// Keeps the device screen from dimming or sleeping while the game runs.
 		Screen.sleepTimeout = SleepTimeout.NeverSleep;
 					  
		if (use_chartboost)
		{
			GameObject chartboost_gameobject = new GameObject("Chartboost");
			chartboost_gameobject.AddComponent<Chartboost>();
			DontDestroyOnLoad(chartboost_gameobject);

			Chartboost.cacheInterstitial (CBLocation.Default);
			Chartboost.cacheInPlay(CBLocation.Default);
		}
		
		// Each name lookup creates a persistent object only if none exists, and DontDestroyOnLoad
		// keeps it across scene loads.
		if(GameObject.Find("OpenIAB") == null)
		{
			GameObject obj = new GameObject("OpenIAB");
			obj.AddComponent<OpenIABSlots>();
			DontDestroyOnLoad(obj);
		}
		if(GameObject.Find("OpenIABEventManager") == null)
		{
			GameObject obj = new GameObject("OpenIABEventManager");
			obj.AddComponent<OpenIABEventManager>();
			DontDestroyOnLoad(obj);
		}
		if(GameObject.Find("CustomAdDownloader") == null)
		{
			GameObject obj = new GameObject("CustomAdDownloader");
			obj.AddComponent<CustomAdDownloader>();
			DontDestroyOnLoad(obj);
		}
		
		
		if(GameObject.Find("GoogleAds") == null)
		{
			GameObject obj = new GameObject("GoogleAds");
			obj.AddComponent<GoogleAdsHandler>();
			DontDestroyOnLoad(obj);
		}
		
		Vungle.init(GameConfData.Instance.m_BundleAndroid, GameConfData.Instance.m_BundleIOS);
		Initialize();

		// Reads the Android advertising ID through JNI from the current Unity activity and passes
		// it to the Supersonic interstitial setup.
		string adId = getGoogleAdID();
		Supersonic.Agent.initInterstitial (appKey, adId);
		
		// This flag keeps AppLovin setup to one run for each World instance.
		if (!appLovinInited)
		{
			appLovinInited = true;

			AppLovin.SetSdkKey(GameConfData.Instance.m_AppLovingKey);
			AppLovin.InitializeSdk();
			AppLovin.PreloadInterstitial();
		}

		if(GameObject.Find("GoogleAnalitics") == null)
		{
			GameObject obj = new GameObject("GoogleAnalitics");
			obj.AddComponent<GoogleAnalytics>();
			DontDestroyOnLoad(obj);
		}
		
		// Keeps an existing Localization object alive across scene changes.
		if (GameObject.Find("Localization") != null)
		{
			DontDestroyOnLoad(GameObject.Find("Localization"));
		}
	}
	
	static string getGoogleAdID ()
	{
		Debug.Log ("############### getGoogleAdID");
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass advertisingIdClient = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
		AndroidJavaObject adInfo = advertisingIdClient.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", currentActivity);
		
		return adInfo.Call<string>("getId");
	}
	
    public void Initialize() 
    {
        // The first argument is built from the bundle version; for example, "1.2" gives
        // "version:1.2,store:google".
        AdColony.Configure("version:" + GameConfData.Instance.m_BundleVersion + ",store:google", "YOUR_ADCOLONY_APP_ID", rewoardedzoneID, nonRewoardedzoneID);
    }

 	public static EGameWindow GetRandomGame()
 	{
 		// Always returns the same window.
 		return EGameWindow.wnd_bonus_game_box;
 	}

 	public static void ShowSpinner()
 	{
 		// Needs both instance and its spinner reference to be set; the spinner is shown by
 		// activating its GameObject.
 		instance.spinner.gameObject.SetActive(true);
 	}
 	
 	public static void HideSpinner()
 	{
 		instance.spinner.gameObject.SetActive(false);
 	}
}
