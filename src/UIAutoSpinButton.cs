using System;
using UnityEngine;

public class UIAutoSpinButton : MonoBehaviour
{
	public static event Action<bool> OnAutoSpinModeEvent;

	static bool autoMode;

	/// <summary>
	/// Whether auto-spin is on; setting it tells OnAutoSpinModeEvent.
	/// </summary>
	public static bool AutoMode
	{
		get { return autoMode; }
		set
		{
			autoMode = value;
			if (OnAutoSpinModeEvent != null)
			{
				OnAutoSpinModeEvent(value);
			}
		}
	}
}
