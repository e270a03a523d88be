/*
 * Holds one animation's id, sprite, atlas name and prefix read from a JSON object, and fills its
 * UIAtlas in one of two ways: a download callback that keeps the atlas only if its name matches,
 * or SetAtlas, which picks one of three atlases held by UISlotController and also sets the
 * vertical offset dy.
 */
using UnityEngine;
using OnePF;

public class AnimationInfo
{
	public int id;
	public string sprite = string.Empty;
	public string atlas_name = string.Empty;
	public string prefix = string.Empty;

	public UIAtlas atlas;

	public float dy;

	public AnimationInfo(JSON json)
	{
		id = json.ToInt ("id");

		sprite = json.ToString ("sprite");

		atlas_name = json.ToString ("atlas");

		prefix = json.ToString ("prefix");
	}

	public void DownloadAtlas()
	{
		// An empty atlas name means there is nothing to fetch, so no download is requested.
		if (atlas_name != string.Empty) {
						ResourcesDownloader.Download (atlas_name, EResourceType.atlas, OnAtlasDownloaded);
				}
	}

	void OnAtlasDownloaded(object sender, System.EventArgs e)
	{
		// Drops senders that are not a UIAtlas, and atlases with another name, so only the
		// matching atlas is kept.
		if (!(sender is UIAtlas)) {
						return;
				}

		if (((UIAtlas)sender).name == atlas_name) {
			atlas = (UIAtlas)sender;
		}
	}

	public void SetAtlas()
	{
		switch (atlas_name)
		{
		case "AnimBonusAtlas":
			atlas = UISlotController.instance.bonusAtlas;
			// The offset is the configured shift plus 49, so a shift of "3" gives 52; float.Parse
			// throws if the setting is not a number.
			dy =float.Parse(GameConfData.Instance.m_ExtraLabelShift)+49;
			break;
		
		case "AnimScatterAtlas":
			atlas = UISlotController.instance.scatAtlas;
			dy =float.Parse(GameConfData.Instance.m_ExtraLabelShift)+49;
			break;
		
		case "AnimWildAtlas":
			atlas = UISlotController.instance.wildAtlas;
			dy = float.Parse(GameConfData.Instance.m_ExtraLabelShift)+49;
			break;
		
		// Any other atlas name leaves atlas and dy as they were.
		default:
			break;
		}
	}
}
