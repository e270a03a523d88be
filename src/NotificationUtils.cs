using System;
using UnityEngine;

public static class NotificationUtils
{
	public static string getPackageName()
	{
		return GameConfData.Instance.m_BundleAndroid;
	}

	/// <summary>
	/// Schedules a local notification on the device for the next bonus time.
	/// </summary>
	public static void StartNotification()
	{
		long seconds = (long)(World.player.get_next_bonus_time() - DateTime.Now).TotalSeconds;
		new AndroidJavaClass(getPackageName() + ".LocalNotification").CallStatic("SetNotification", seconds);
	}
}
