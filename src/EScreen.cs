/// <summary>
/// ScreenManager.load_screen loads "Screens/" plus the value's name, so names must match prefabs.
/// </summary>
public enum EScreen
{
	lobby,
	slots
}
