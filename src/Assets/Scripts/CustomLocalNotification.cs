/*
 * Serializable data holder pairing an integer time value with message text.
 */
using UnityEngine;

[System.Serializable]
public class CustomLocalNotification{
	public int timeFromStart;
	public string message;
	
}
