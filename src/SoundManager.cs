/*
 * Plays named Resources clips once at the world origin; enable_sound gates effects and
 * enable_music gates music, both read at each call.
 */
using UnityEngine;

public static class SoundManager
{
	public static bool enable_music = true;
	public static bool enable_sound = true;

	public static void PlayFX(string name)
	{
		if (enable_sound)
		{
			AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(name), Vector3.zero);
		}
	}

	public static void PlayMusic(string name, float volume)
	{
		if (enable_music)
		{
			AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(name), Vector3.zero, volume);
		}
	}
}
