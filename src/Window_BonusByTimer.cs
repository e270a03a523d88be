/// <summary>
/// Announces the coins of a rewarded video.
/// </summary>
public class Window_BonusByTimer : WindowBase
{
	public UILabel label_coins;

	public override EGameWindow GetWindowType()
	{
		return EGameWindow.wnd_bonus_by_timer;
	}

	public override void Init(object init_params)
	{
		label_coins.text = "+" + World.player.get_bonus_coins();
	}
}
