using System;

/// <summary>
/// One timer of TimerManager: when it is due, and whether it still waits for that time.
/// </summary>
public class TimerInfo
{
	public DateTime time;
	public bool enabled = true;

	public TimerInfo(DateTime time)
	{
		this.time = time;
	}
}
