/*
 * Tracks countdown deadlines for each ETimer, polls them every 0.2 seconds, and raises static
 * events when a timer is re-armed or its deadline passes. StartTimers adds the component to a
 * given object, which sets the shared static instance in Awake, loads deadlines from World.player,
 * and checks them once at once; Start then runs the polling coroutine. The static helpers read
 * that shared instance and return null or an empty string until StartTimers has run. An expired
 * timer is disabled, so its expiry fires once until TimerStart re-arms it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimerManager : MonoBehaviour
{
	Dictionary<ETimer, TimerInfo> timers = new Dictionary<ETimer, TimerInfo>();

	public delegate void EventTimer(ETimer value);

	public static event EventTimer OnTimerStart;

	public static event EventTimer OnTimerExpire;

	public static void TimerExpire(ETimer timer)
	{
		if (OnTimerExpire != null)
		{
			OnTimerExpire(timer);
		}
	}

	public static void TimerStart(ETimer timer)
	{
		TimerInfo info = GetTimerInfo(timer);

		// Info is null before StartTimers has run, or for first_purchase when it was never
		// registered, but OnTimerStart is still raised.
		if (info != null)
		{
			switch (timer)
			{
				case ETimer.bonus:
					// Each case reloads the deadline from the player and re-enables polling;
					// first_purchase has no case, so it is not re-armed here.
					info.time = World.player.get_next_bonus_time();
					info.enabled = true;
				break;
				case ETimer.wheel_of_fortune:
					info.time = World.player.get_next_wheel_time();
					info.enabled = true;
				break;
				case ETimer.rewarded:
					info.time = World.player.get_next_reworded_time();
					info.enabled = true;
				break;
			}
		}

		if (OnTimerStart != null)
		{
			OnTimerStart(timer);
		}
	}

	static TimerManager instance = null;

	static public void StartTimers (GameObject parent)
	{
		if (parent != null)
		{
			instance = parent.AddComponent<TimerManager>();
			instance.InitTimers();
			instance.CheckTimers();
		}
	}

	void InitTimers() 
	{
		timers.Add(ETimer.bonus, new TimerInfo(World.player.get_next_bonus_time()));
		timers.Add(ETimer.wheel_of_fortune, new TimerInfo(World.player.get_next_wheel_time()));
		timers.Add(ETimer.rewarded, new TimerInfo(World.player.get_next_reworded_time()));

		// The first-purchase timer is registered only while its deadline is still in the future.
		if(World.player.get_first_pay_timer() > DateTime.Now)
		{
			timers.Add(ETimer.first_purchase, new TimerInfo(World.player.get_first_pay_timer()));
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		StartCoroutine(UpdateTimers());
	}

	IEnumerator UpdateTimers() 
	{
		while (gameObject != null)
		{
			yield return new WaitForSeconds(0.2f);

			CheckTimers();
		}

		yield return 0;
	}

	void CheckTimers() 
	{
		foreach (KeyValuePair<ETimer, TimerInfo> kvp in timers)
		{
			if (kvp.Value.enabled && DateTime.Now >= kvp.Value.time)
			{
				// Disabling before raising the event lets a handler that calls TimerStart
				// re-enable the timer without this loop undoing it.
				kvp.Value.enabled = false;
				
				TimerExpire(kvp.Key);
			}
		}
	}

	static internal TimerInfo GetTimerInfo (ETimer timer)
	{
		if (instance == null)
		{
			return null;
		}

		foreach (KeyValuePair<ETimer, TimerInfo> kvp in instance.timers)
		{
			if (kvp.Key == timer)
			{
				return kvp.Value;
			}
		}
		
		return null;
	}

	static internal string GetTimerString (ETimer timer)
	{
		if (instance == null || !instance.timers.ContainsKey(timer))
		{
			return string.Empty;
		}

		TimerInfo info = instance.timers[timer];
		
		TimeSpan time = info.time.Subtract(DateTime.Now);
		
		// A deadline that is now or already past shows zeros rather than negative parts.
		if (time.TotalSeconds <= 0)
		{
			return "0:00:00";
		}
		
		// Minutes and seconds are zero-padded, e.g. 2 h 5 min 9 s gives "2:05:09"; the first part
		// is TimeSpan.Hours, which leaves out whole days.
		return time.Hours.ToString() + ":" + time.Minutes.ToString().PadLeft(2, '0') + ":" + time.Seconds.ToString().PadLeft(2, '0');
	}
}
