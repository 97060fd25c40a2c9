/*
 * Keeps a single instance that lives across scenes and is registered for Facebook session
 * callbacks. init stores the action wanted and runs it at once when already logged in; otherwise
 * it starts a login. OnFacebookLogin runs the stored action after a successful login. A failed or
 * cancelled login, and a session failure, clear the action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Muneris.Facebook;

// The Facebook friends' ranking: logs in through Muneris Facebook, then does what was asked for after the login.
public class FBLeaderboardController : MonoBehaviour, IFacebookSessionCallback {
	public enum AfterTokenFetchAction {
		NULL,
		GetScore
	}

	public class ScoreInfo {
		public string fbID;
		public string name;
		public string score;
	}

	public static event Action<List<ScoreInfo>> OnScoresGet;
	public static event Action<string, Texture> OnThumbnailGet;

	private static FBLeaderboardController _instance;

	/// <summary>
	/// The step to run after login; NULL means nothing is pending.
	/// </summary>
	private AfterTokenFetchAction _afterTokenFetchAction = AfterTokenFetchAction.NULL;
	private string _currentPlayerID;

	public static FBLeaderboardController GetInstance() {
		return _instance;
	}

	void Awake() {
		_instance = this;
		DontDestroyOnLoad(gameObject);
		Muneris.Muneris.AddCallback(this);
	}

	void OnDestroy() {
		Muneris.Muneris.RemoveCallback(this);
	}

	public void init(AfterTokenFetchAction action) {
		_afterTokenFetchAction = action;
		if (MunerisController.GetInstance().IsFacebookLoggedIn()) {
			afterTokenFetch();
		} else {
			Facebook.Login();
		}
	}

	void afterTokenFetch() {
		// The action is cleared before it runs, so a later login callback does not run it again.
		AfterTokenFetchAction action = _afterTokenFetchAction;
		_afterTokenFetchAction = AfterTokenFetchAction.NULL;
		if (action == AfterTokenFetchAction.GetScore) {
			getScores();
		}
	}

	public void getScores() {
		if (!MunerisController.GetInstance().IsFacebookLoggedIn()) {
			LogController.Log("Facebook scores: not logged in");
			return;
		}
	}

	public bool isCurrentPlayer(string fbID) {
		// False while no player id is stored, even for a null fbID.
		return _currentPlayerID != null && fbID == _currentPlayerID;
	}

	public void OnFacebookLogin(FacebookSessionException exception) {
		if (exception == null) {
			afterTokenFetch();
		} else {
			// A failed login drops the pending action, so a later login does not run it.
			_afterTokenFetchAction = AfterTokenFetchAction.NULL;
			LogController.Log("Facebook login failed: " + exception.Message);
		}
	}

	public void OnFacebookLogout(FacebookSessionException exception) {
		_currentPlayerID = null;
	}

	public void OnFacebookCancelLogin() {
		_afterTokenFetchAction = AfterTokenFetchAction.NULL;
	}

	public void OnFacebookSessionFail(Exception e) {
		_afterTokenFetchAction = AfterTokenFetchAction.NULL;
	}
}
