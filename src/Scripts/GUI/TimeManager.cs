using UnityEngine;
using System;

// The game's clock: the date at start plus the time the game has run since.
public class TimeManager
{
	private static DateTime _startDateTime = DateTime.Now;

	public static DateTime GetCurrentDateTime()
	{
		return _startDateTime.AddSeconds(Time.realtimeSinceStartup);
	}

	public static DateTime GetTargetDateTime(float seconds)
	{
		return GetCurrentDateTime().AddSeconds(seconds);
	}

	public static float GetRemainingTime(DateTime target)
	{
		return (float)(target - GetCurrentDateTime()).TotalSeconds;
	}
}
