// Stand-in of the Prime31 EtceteraAndroid plugin: an alert or review prompt is logged and no button is ever pressed.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showAlert2(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.Log("Alert: " + title + " | " + message + " [" + positiveButton + "] [" + negativeButton + "]");
	}

	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		Debug.Log("Review prompt: " + title + " | " + message);
	}
}

public static class EtceteraAndroidManager
{
	public static event Action askForReviewDontAskAgainEvent;
	public static event Action askForReviewRemindMeLaterEvent;
	public static event Action askForReviewWillOpenMarketEvent;
}
