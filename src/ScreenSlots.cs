/// <summary>
/// The slot machine screen; the back key returns to the lobby.
/// </summary>
public class ScreenSlots : ScreenBase
{
	public override EScreen GetScreenType ()
	{
		return EScreen.slots;
	}

	public override void OnBack ()
	{
		ScreenManager.load_screen(EScreen.lobby);
	}

	public override string GetBackGroungClipName ()
	{
		return "slots";
	}

	public override float GetBackGroungVolume ()
	{
		return 1.0f;
	}
}
