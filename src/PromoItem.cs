using System.IO;
using UnityEngine;

/// <summary>
/// One app of the promo window: its cached image, its "new" mark, and its store link on a tap.
/// </summary>
public class PromoItem : MonoBehaviour
{
	public UITexture icon;
	public GameObject newMark;

	string link;

	/// <summary>
	/// PromoCacher stored "link True|False" under the image's file name.
	/// </summary>
	public void Init(string fileName)
	{
		string[] value = PlayerPrefs.GetString(fileName).Split(' ');
		link = value[0];
		newMark.SetActive(bool.Parse(value[1]));

		Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		texture.LoadImage(File.ReadAllBytes(PromoController.FullPath + fileName));
		icon.mainTexture = texture;
	}

	void OnClick()
	{
		Application.OpenURL(link);
	}
}
