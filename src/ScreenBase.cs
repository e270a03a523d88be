using UnityEngine;

/// <summary>
/// A screen of the game. Start plays its background music; the back key (Escape on Android)
/// calls OnBack.
/// </summary>
public abstract class ScreenBase : MonoBehaviour
{
	public abstract EScreen GetScreenType ();

	public virtual void Start ()
	{
		SoundManager.PlayMusic(GetBackGroungClipName(), GetBackGroungVolume());
	}

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBack();
		}
	}

	public abstract void OnBack ();

	public abstract string GetBackGroungClipName ();

	public abstract float GetBackGroungVolume ();
}
