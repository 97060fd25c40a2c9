/*
 * A tutorial is announced only when its index is above both the latest one triggered this session
 * and the saved progress, so each is announced at most once. SaveTutorialsDone folds the session's
 * latest into PlayerData and writes it to PlayerPrefs.
 */
using UnityEngine;

// The road tutorials: each is announced once (InGameTutorController shows it); the progress is kept in PlayerData.
public static class RoadTutorialController
{
	public static int LatestTutorialTriggered = -1;

	public static event System.Action<int, RoadCell.cellDirection> OnRoadTutorialTriggered;

	public static void TriggerTutorialIfNotShownYet(int index, RoadCell.cellDirection direction)
	{
		if (index <= LatestTutorialTriggered || index <= PlayerData.currentRoadTutorialProgress)
		{
			return;
		}
		LatestTutorialTriggered = index;
		if (OnRoadTutorialTriggered != null)
		{
			OnRoadTutorialTriggered(index, direction);
		}
	}

	public static void SaveTutorialsDone()
	{
		if (LatestTutorialTriggered > PlayerData.currentRoadTutorialProgress)
		{
			PlayerData.currentRoadTutorialProgress = LatestTutorialTriggered;
		}
		// Progress -1 means no tutorial reached, so nothing is written.
		if (PlayerData.currentRoadTutorialProgress >= 0)
		{
			PlayerPrefs.SetInt("LastTutorial", PlayerData.currentRoadTutorialProgress);
			PlayerPrefs.Save();
		}
	}
}
