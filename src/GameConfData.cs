/// <summary>
/// The game's settings. The ids and keys are placeholders to fill in for a real build.
/// </summary>
public class GameConfData
{
	static GameConfData instance;

	public static GameConfData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameConfData();
			}
			return instance;
		}
	}

	public PriceManager m_priceManager = new PriceManager();

	/// <summary>
	/// A number as text: the extra shift of the symbol animation labels.
	/// </summary>
	public string m_ExtraLabelShift = "6";

	public string m_BundleAndroid = "YOUR_ANDROID_BUNDLE_ID";
	public string m_BundleIOS = "YOUR_IOS_BUNDLE_ID";
	public string m_BundleVersion = "1.0";

	public string m_MATadvertiserId = "YOUR_MAT_ADVERTISER_ID";
	public string m_MATconversionKey = "YOUR_MAT_CONVERSION_KEY";
	public string m_MatIdAndroid = "YOUR_MAT_SITE_ID";

	public string m_AppLovingKey = "YOUR_APPLOVIN_SDK_KEY";
}
