// Stand-in of the Google Play Game Services plugin: never signed in; init, achievements and leaderboards are only logged.
using UnityEngine;

public static class PlayGameServices
{
	public static void enableDebugLog(bool shouldEnable)
	{
	}

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
	{
		Debug.Log("PlayGameServices: init " + clientId + " (not signed in)");
	}

	public static bool isSignedIn()
	{
		return false;
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		Debug.Log("PlayGameServices: unlockAchievement " + achievementId + " (not signed in)");
	}

	public static void showAchievements()
	{
		Debug.Log("PlayGameServices: showAchievements (not signed in)");
	}

	public static void showLeaderboard(string leaderboardId)
	{
		Debug.Log("PlayGameServices: showLeaderboard " + leaderboardId + " (not signed in)");
	}
}
