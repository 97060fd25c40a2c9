using UnityEngine;
using System;

// The game's clock: the date at start plus the time the game has run since, never behind the device's clock.
public class TimeManager
{
	private static DateTime _startDateTime = DateTime.Now;

	public static DateTime GetCurrentDateTime()
	{
		DateTime gameTime = _startDateTime.AddSeconds(Time.realtimeSinceStartup);
		return gameTime > DateTime.Now ? gameTime : DateTime.Now;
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
