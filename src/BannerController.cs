using UnityEngine;

/// <summary>
/// The lobby's banner.
/// </summary>
public class BannerController : MonoBehaviour
{
	public static BannerController _instance;

	public GameObject banner;

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// True while the banner is hidden.
	/// </summary>
	public static bool CanShowBanner()
	{
		return !_instance.banner.activeSelf;
	}

	public void ShowBanner()
	{
		banner.SetActive(true);
	}
}
