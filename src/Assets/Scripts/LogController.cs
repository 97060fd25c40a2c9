using UnityEngine;

// The game's log line.
public class LogController
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
