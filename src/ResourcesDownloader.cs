using System;
using UnityEngine;

public static class ResourcesDownloader
{
	/// <summary>
	/// Gets the named resource and hands it to the callback as sender. Atlases are the only type.
	/// </summary>
	public static void Download(string name, EResourceType type, EventHandler callback)
	{
		callback(Resources.Load<UIAtlas>(name), EventArgs.Empty);
	}
}
