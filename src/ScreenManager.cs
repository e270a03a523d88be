using UnityEngine;

public static class ScreenManager
{
	static ScreenBase current;

	/// <summary>
	/// Destroys the current screen and instantiates the prefab Resources/Screens/name.
	/// </summary>
	public static void load_screen(EScreen screen)
	{
		if (current != null)
		{
			Object.Destroy(current.gameObject);
		}

		GameObject go = (GameObject)Object.Instantiate(Resources.Load("Screens/" + screen));
		current = go.GetComponent<ScreenBase>();
	}
}
