/*
 * Keeps a single instance that lives across scenes. A button click opens Play Game Services'
 * achievements or the leaderboard named by leaderboardID, and only when the player is signed in.
 */
using UnityEngine;

// Opens Google Play Game Services' achievements or leaderboard when the player is signed in.
public class GoogleGameController : MonoBehaviour {
	private static GoogleGameController _instance;

	public string leaderboardID;

	public static GoogleGameController GetInstance() {
		return _instance;
	}

	void Awake() {
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public bool isAuthenticated() {
		return PlayGameServices.isSignedIn();
	}

	public void clickedBtn(GoogleGameBtnType type) {
		// When the player is not signed in, clicks do nothing.
		if (!isAuthenticated()) {
			return;
		}
		switch (type) {
		case GoogleGameBtnType.Achievement:
			PlayGameServices.showAchievements();
			break;
		case GoogleGameBtnType.LeaderBoard:
			PlayGameServices.showLeaderboard(leaderboardID);
			break;
		}
	}
}
