/*
 * Shows a promo button once PromoCacher reports cached images. On Start, the button is hidden and
 * Init makes sure the promo folder exists. Init then creates a persistent object carrying a
 * PromoCacher to refresh the cache. The static path, extension and keys here are shared with
 * PromoCacher, which writes the files and PlayerPrefs they name.
 */
using ChartboostSDK;

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[System.Reflection.ObfuscationAttribute(Exclude = true)]
public class PromoController : MonoBehaviour
{
	/// <summary>
	/// Ends with a separator, so file names are appended directly.
	/// </summary>
	public static string FullPath { get { return Application.persistentDataPath + Path.DirectorySeparatorChar + "promo" + Path.DirectorySeparatorChar; } }
	public static readonly string Extension = ".data";
	public static readonly string TIMER_KEY = "PromoTimer";
	public static readonly string REQUEST_SIZE_KEY = "PromoRequestSize";
	public static readonly string HAS_NEW_APPS = "ShowNewLabel";
	public const int PROMO_HOURS = 24;
	public static OnePF.JSON[] promos_array;
	// {promo:{url: "asd", img: "imgurl"},promo:{...}}
	
	public GameObject button_promo;
	
	private static string base_url = "http://otherapps.example/ads2.json";

	private bool show_new;

	private void OnEnable()
	{
		PromoCacher.OnPromoReady += SetButtonEnable;
	}

	private void OnDisable()
	{
		// The event is static, so unsubscribing here stops it from calling a disabled or destroyed
		// controller.
		PromoCacher.OnPromoReady -= SetButtonEnable;
	}

	void Start () 
	{
		button_promo.SetActive(false);
		Init();
	}

	string[] files;
	public void Init()
	{
		if (!System.IO.Directory.Exists(PromoController.FullPath))
		{
			System.IO.Directory.CreateDirectory(PromoController.FullPath);
		}
		files = Directory.GetFiles(PromoController.FullPath).Where(x=>x.EndsWith(PromoController.Extension)).ToArray();

		Debug.Log("Init");
		var go = new GameObject("Temp promo cacher");
		// The object survives scene loads so downloads can finish; PromoCacher destroys it when
		// done.
		GameObject.DontDestroyOnLoad(go);
		go.AddComponent<PromoCacher>().Cache(base_url);
	}

	bool TimerPassed() {

		string value = PlayerPrefs.GetString(TIMER_KEY,string.Empty);

		if(value.Length <= 0) {
			return true;
		}
		long lTimer = long.Parse(value);
		// True once the stored expiry time is now or past, and also true at once when no value is
		// stored.
		return (lTimer - DateTime.Now.ToBinary() <= 0);
	}

	void SetButtonEnable() 
	{

		button_promo.SetActive(true);
		var newLabel = GameObject.Find("LabelPromoNew");

		if(newLabel != null)
		{
			// The "new" label is hidden when no promo was flagged new.
			if(PlayerPrefs.GetInt(HAS_NEW_APPS) == 0) newLabel.active = false;
		}
	}

	
	
	
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	void OpenPromo()
	{
		WindowManager.show_window(EGameWindow.wnd_promo, null, null);
	}
}
