using System;
using System.Collections.Generic;
using UnityEngine;
using OnePF;

/// <summary>
/// Loads the symbol animations at boot: the list in Resources/animations and the atlas of each.
/// </summary>
public class ResourcesManager
{
	public static ResourcesManager instance = new ResourcesManager();

	public static event Action OnResourcesLoaded;

	public List<AnimationInfo> animations = new List<AnimationInfo>();

	public void StartLoad()
	{
		animations = new List<AnimationInfo>();

		TextAsset list = Resources.Load<TextAsset>("animations");

		foreach (JSON entry in new JSON(list.text).ToArray<JSON>("animations"))
		{
			AnimationInfo info = new AnimationInfo(entry);
			info.DownloadAtlas();
			animations.Add(info);
		}

		// ResourcesDownloader hands each atlas over before Download returns, so all are in here.
		if (OnResourcesLoaded != null)
		{
			OnResourcesLoaded();
		}
	}
}
