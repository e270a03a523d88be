/// <summary>
/// WindowManager.show_window appends the value's name to "Windows/" to find the prefab.
/// </summary>
public enum EGameWindow
{
	wnd_promo,
	wnd_bonus_by_timer,
	wnd_bonus_game_box
}
