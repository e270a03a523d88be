/// <summary>
/// ResourcesDownloader.Download takes this, yet loads a UIAtlas for any value.
/// </summary>
public enum EResourceType
{
	atlas
}
