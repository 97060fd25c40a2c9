/*
 * Tracks mission progress and hands out mission rewards. Mission flags are loaded from PlayerData
 * in Start. While the game is playing, Update polls the GameController's score, coins, distance,
 * stumbles, resurrections and star level. Each newly met condition sets its flag first and then
 * calls missionAccomplished, so it fires once per component lifetime.
 * GlobalSettings.unlockMissionsAtFinish decides whether saving and rewards happen at once or wait
 * for the run-finished event. In the deferred case they are replayed from accomplishedThisRun,
 * which onPrepareRun clears at the start of every run.
 */
using UnityEngine;
using System.Collections; using System.IO;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
public class MissionsController : MonoBehaviour 
{
	/// <summary>
	/// MissionsViewController walks these values as integers from 0 up to NONE, so NONE must stay
	/// last and this order is the display order. Values with no case in getMissionInfo, such as
	/// Run500NoCoin or Ahead, are skipped by that view and have no check here.
	/// </summary>
	public enum MissionList
	{
		Run500, Coin100, Score25K, Run1000, Run500NoCoin, Coin250, Score50K, StarBonus, Run2500, Coin500, Resurrect, BasicPowers, 
		Score100K, Coin750, Ahead, Run2500NoTrip, Run1000NoCoin, Run5000, Run5000NoTrip, 
		Score250K, Resurrect2, Coin1000, Score500K, FullPowers, Char2, Score1M, Coin2500, Char3, Run10000, Coin5000, Score2M500K,
		Score5M, Run1MNoPowerUp, Score100M, NONE
	}

	/// <summary>
	/// Raised for every accomplished mission, on both platforms.
	/// </summary>
	public static event System.Action<MissionList> OnMissionCompleted;
	/// <summary>
	/// Raised only when the Google Play achievement branch in missionAccomplished is not taken.
	/// </summary>
	public static event System.Action<MissionList> OnMissionUnlocked;
	
	/// <summary>
	/// Assigned in Awake, so the most recently awakened component is the one GetInstance returns.
	/// </summary>
	static MissionsController _instance;

	public GameController gameController;
	/// <summary>
	/// Missions met during the current run, in the order they fired; read at run finish when
	/// unlocking is deferred.
	/// </summary>
	public List<MissionList> accomplishedThisRun = new List<MissionList>();
	public bool commitMissionsOnGameOver;

    #region Missions Booleans
    /// <summary>
    /// In-memory mirror of the saved mission states. A true flag means Update skips that condition
    /// for good, even when saving is deferred to run end.
    /// </summary>
    private bool Score100M,
    Run1MNoPowerUp,
    Score5M,
    Score2M500K,
    Coin5000,
    Run10000,
    Char3,
    Coin2500,
    Score1M,
    Char2,
    Score500K,
    Coin1000,
    Resurrect2,
    Score250K,
    Run5000NoTrip,
    Run5000,
    Run2500NoTrip,
    Run500,
    Coin100,
    Score25K,
    Run1000,
    Coin250,
    Score50K,
    StarBonus,
    Run2500,
    Coin500,
    Resurrect,
    Score100K,
    Coin750;
    #endregion

	/// <summary>
	/// Listeners are attached here rather than in Start so they exist before any run is prepared.
	/// </summary>
	void Awake()
	{
		_instance = this;
		addListeners();
	}

	void OnDestroy()
	{
		// The GameController events are static, so skipping this would leave them holding a
		// destroyed component.
		removeListeners();
		// The volume handler is subscribed in Start, not in addListeners, so it is removed
		// separately here.
		PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
	}

	// Use this for initialization
	void Start () 
	{
		// Clip played by missionAccomplished each time a mission fires.
		audio.clip = AudioContainer.getAudioClip("mission");
		audio.volume = PlayerData.settingsSoundVolume;
		
		PlayerData.OnSoundVolumeChanged += onSoundVolumeChanged;

        #region Missions Booleans Settings
        // Unity runs Start before the first Update, so the checks in Update always see the loaded
        // flags.
        Score100M = PlayerData.getMission(MissionList.Score100M);
        Run1MNoPowerUp = PlayerData.getMission(MissionList.Run1MNoPowerUp);
        Score5M = PlayerData.getMission(MissionList.Score5M);
        Score2M500K = PlayerData.getMission(MissionList.Score2M500K);
        Coin5000 = PlayerData.getMission(MissionList.Coin5000);
        Run10000 = PlayerData.getMission(MissionList.Run10000);
        Char3 = PlayerData.getMission(MissionList.Char3);
        Coin2500 = PlayerData.getMission(MissionList.Coin2500);
        Score1M = PlayerData.getMission(MissionList.Score1M);
        Char2 = PlayerData.getMission(MissionList.Char2);
        Score500K = PlayerData.getMission(MissionList.Score500K);
        Coin1000 = PlayerData.getMission(MissionList.Coin1000);
        Resurrect2 = PlayerData.getMission(MissionList.Resurrect2);
        Score250K = PlayerData.getMission(MissionList.Score250K);
        Run5000NoTrip = PlayerData.getMission(MissionList.Run5000NoTrip);
        Run5000 = PlayerData.getMission(MissionList.Run5000);
        Run2500NoTrip = PlayerData.getMission(MissionList.Run2500NoTrip);
        Run500 = PlayerData.getMission(MissionList.Run500);
        Coin100 = PlayerData.getMission(MissionList.Coin100);
        Score25K = PlayerData.getMission(MissionList.Score25K);
        Run1000 = PlayerData.getMission(MissionList.Run1000);
        Coin250 = PlayerData.getMission(MissionList.Coin250);
        Score50K = PlayerData.getMission(MissionList.Score50K);
        StarBonus = PlayerData.getMission(MissionList.StarBonus);
        Run2500 = PlayerData.getMission(MissionList.Run2500);
        Coin500 = PlayerData.getMission(MissionList.Coin500);
        Resurrect = PlayerData.getMission(MissionList.Resurrect);
        Score100K = PlayerData.getMission(MissionList.Score100K);
        Coin750 = PlayerData.getMission(MissionList.Coin750);
        #endregion
	}

	void addListeners()
	{
		GameController.OnPrepareRun += onPrepareRun;
		GameController.OnGameFinishedDistance += HandleGameControllerOnGameFinishedDistance;
	}

	void removeListeners()
	{
		GameController.OnPrepareRun -= onPrepareRun;
		GameController.OnGameFinishedDistance -= HandleGameControllerOnGameFinishedDistance;
	}

	void onPrepareRun()
	{
		// Clears the list before character checks, so missions from those checks count toward this
		// run.
		accomplishedThisRun.Clear();
		
		checkNonGameplayMissions();
	}

	public static MissionsController GetInstance()
	{
		// Only logs an error; callers still receive null if no instance has awakened.
		if(_instance == null)
		{
			Debug.LogError("MissionsController uninitialized");
		}
		return _instance;
	}

	public void checkNonGameplayMissions()
	{
		// Char3 is tested before Char2. With three characters unlocked and neither flag set, both
		// fire in one call, Char3 first.
		if(!Char3 && PlayerData.numCharactersUnlocked >= 3)
		{
			Char3 = true;
			missionAccomplished(MissionList.Char3);
		}
		
		if(!Char2 && PlayerData.numCharactersUnlocked >= 2)
		{
			Char2 = true;
			missionAccomplished(MissionList.Char2);
		}
	}

	void Update () 
	{		
		#region Home
		// Nothing is checked outside the playing state, so paused or finished runs cannot complete
		// missions.
		if(gameController.currentGameState == GameController.gameState.playing)
		{
			// Checks run in written order, not by threshold. For example, at a score of 120000
			// with no score flags set, Score25K, Score50K and Score100K all fire in the same frame
			// in that order.
			if(!Score100M && gameController.currentScore >= 100000000)
			{
				Score100M = true;
				missionAccomplished(MissionList.Score100M);
			}
			// The power-up count is read at the moment distance reaches 1000000, so any collected
			// power-up before then blocks this mission for the run.
			if(!Run1MNoPowerUp && gameController.playerHolder.GetComponent<PlayerMovement>().distanceTravelled >= 1000000 && gameController.numPowerupsCollected <= 0)
			{
				Run1MNoPowerUp = true;
				missionAccomplished(MissionList.Run1MNoPowerUp);
			}
			if(!Score5M && gameController.currentScore >= 5000000)
			{
				Score5M = true;
				missionAccomplished(MissionList.Score5M);
			}
			if(!Score2M500K && gameController.currentScore >= 2500000)
			{
				Score2M500K = true;
				missionAccomplished(MissionList.Score2M500K);
			}
			if(!Coin5000 && gameController.currentCoins >= 5000)
			{
				Coin5000 = true;
				missionAccomplished(MissionList.Coin5000);
			}
			if(!Run10000 && gameController.playerHolder.GetComponent<PlayerMovement>().distanceTravelled >= 10000)
			{
				Run10000 = true;
				missionAccomplished(MissionList.Run10000);
			}
			if(!Coin2500 && gameController.currentCoins >= 2500)
			{
				Coin2500 = true;
				missionAccomplished(MissionList.Coin2500);
			}
			if(!Score1M && gameController.currentScore >= 1000000)
			{
				Score1M = true;
				missionAccomplished(MissionList.Score1M);
			}
			if(!Score500K && gameController.currentScore >= 500000)
			{
				Score500K = true;
				missionAccomplished(MissionList.Score500K);
			}
			if(!Coin1000 && gameController.currentCoins >= 1000)
			{
				Coin1000 = true;
				missionAccomplished(MissionList.Coin1000);
			}
			if(!Resurrect)
			{
				// Uses equality on either counter, so it fires only on a frame where a count is
				// exactly 1.
				if(gameController.numResurrectUsed == 1 || gameController.getContinueTimes() == 1)
				{
					Resurrect = true;
					missionAccomplished(MissionList.Resurrect);
				}
			}
			if(!Resurrect2)
			{
				// Same exact-match rule as Resurrect, with a count of 2.
				if(gameController.numResurrectUsed == 2 || gameController.getContinueTimes() == 2)
				{
					Resurrect2 = true;
					missionAccomplished(MissionList.Resurrect2);
				}
			}
			if(!Score250K && gameController.currentScore >= 250000)
			{
				Score250K = true;
				missionAccomplished(MissionList.Score250K);
			}
			// Requires numStumbles to still be 0 on the frame distance reaches 5000.
			if(!Run5000NoTrip && gameController.playerHolder.GetComponent<PlayerMovement>().distanceTravelled >= 5000 && gameController.numStumbles == 0)
			{
				Run5000NoTrip = true;
				missionAccomplished(MissionList.Run5000NoTrip);
			}
			if(!Run5000 && gameController.playerHolder.GetComponent<PlayerMovement>().distanceTravelled >= 5000)
			{
				Run5000 = true;
				missionAccomplished(MissionList.Run5000);
			}
			if(!Run2500NoTrip && gameController.playerHolder.GetComponent<PlayerMovement>().distanceTravelled >= 2500 && gameController.numStumbles == 0)
			{
				Run2500NoTrip = true;
				missionAccomplished(MissionList.Run2500NoTrip);
			}
			if(!Run500 && gameController.playerHolder.GetComponent<PlayerMovement>().distanceTravelled >= 500)
			{
				Run500 = true;
				missionAccomplished(MissionList.Run500);
			}
			if(!Coin100 && gameController.currentCoins >= 100)
			{
				Coin100 = true;
				missionAccomplished(MissionList.Coin100);
			}
			if(!Score25K && gameController.currentScore >= 25000)
			{
				Score25K = true;
				missionAccomplished(MissionList.Score25K);
			}
			if(!Run1000 && gameController.playerHolder.GetComponent<PlayerMovement>().distanceTravelled >= 1000)
			{
				Run1000 = true;
				missionAccomplished(MissionList.Run1000);
			}
			if(!Coin250 && gameController.currentCoins >= 250)
			{
				Coin250 = true;
				missionAccomplished(MissionList.Coin250);
			}
			if(!Score50K && gameController.currentScore >= 50000)
			{
				Score50K = true;
				missionAccomplished(MissionList.Score50K);
			}
			if(!Score100K && gameController.currentScore >= 100000)
			{
				Score100K = true;
				missionAccomplished(MissionList.Score100K);
			}
			
			if(!Run2500 && gameController.playerHolder.GetComponent<PlayerMovement>().distanceTravelled >= 2500)
			{
				Run2500 = true;
				missionAccomplished(MissionList.Run2500);
			}
			if(!Coin500 && gameController.currentCoins >= 500)
			{
				Coin500 = true;
				missionAccomplished(MissionList.Coin500);
			}
			if(!Coin750 && gameController.currentCoins >= 750)
			{
				Coin750 = true;
				missionAccomplished(MissionList.Coin750);
			}
			// starSegmentLevel reaching 3 completes StarBonus.
			if(!StarBonus && gameController.starSegmentLevel >= 3)
			{
				StarBonus = true;
				missionAccomplished(MissionList.StarBonus);
			}
			#endregion
		}
	}
	
	/// <summary>
	/// Display title for a mission. Values without a case fall through to "?".
	/// </summary>
	static public string getMissionName(MissionList mission)
	{
		switch(mission)
		{
		case MissionList.Run500:
			return "Amateur Jogger";
		case MissionList.Coin100:
			return "Spare Change?";
		case MissionList.Score25K:
			return "Explorer";
		case MissionList.Run1000:
			return "Average Jogger";
		case MissionList.Coin250:
			return "Saving Up";
		case MissionList.Score50K:
			return "Collector";
		case MissionList.StarBonus:
			return "Bonus FTW!";
		case MissionList.Run2500:
			return "Survivor";
		case MissionList.Coin500:
			return "Save Some More!";
		case MissionList.Resurrect:
			return "Resurrected!";
		case MissionList.Score100K:
			return "Running Hero";
		case MissionList.Coin750:
			return "Coin Grabber";
			
		case MissionList.Run2500NoTrip:
			return "Stone Feet";
		case MissionList.Run5000:
			return "The Marathon";
		case MissionList.Run5000NoTrip:
			return "Looking Ahead";

		case MissionList.Score250K:
			return "The Legend";
		case MissionList.Resurrect2:
			return "Resurrected Again!";
		case MissionList.Coin1000:
			return "The Baller";

		case MissionList.Score500K:
			return "The Supreme Legend";

		case MissionList.Char2:
			return "A Companion";
		case MissionList.Score1M:
			return "The Extreme Legend";
		case MissionList.Coin2500:
			return "Money is Gold";

		case MissionList.Char3:
			return "The Three Muskateers";
		case MissionList.Run10000:
			return "Around The World!";
		case MissionList.Coin5000:
			return "Money is Life";
			
		case MissionList.Score2M500K:
			return "The Extraordinary";
			
		case MissionList.Score5M:
			return "Is That Even Possible?";
			
		case MissionList.Run1MNoPowerUp:
			return "The Iron Runner";
			
		case MissionList.Score100M:
			return "Off The Chart!";
		}
		return "?";
	}

	/// <summary>
	/// Description text for a mission. The "?" fallback is what MissionsViewController uses to
	/// leave a mission off the list.
	/// </summary>
	static public string getMissionInfo(MissionList mission)
	{
		switch(mission)
		{
		case MissionList.Run500:
			return "Run 500 meters";
		case MissionList.Coin100:
			return "Collect 100 coins";
		case MissionList.Score25K:
			return "Score 25000 points";
		case MissionList.Run1000:
			return "Run 1000 meters";
		case MissionList.Coin250:
			return "Collect 250 coins";
		case MissionList.Score50K:
			return "Score 50000 points";
		case MissionList.StarBonus:
			return "Fill Star Meter 3 times in a row";
		case MissionList.Run2500:
			return "Run 2500 meters";
		case MissionList.Coin500:
			return "Collect 500 coins";
		case MissionList.Resurrect:
			return "Use Resurrection 1 time";
		case MissionList.Score100K:
			return "Score 100000 points";
		case MissionList.Coin750:
			return "Collect 750 coins";
			
		case MissionList.Run2500NoTrip:
			return "Run 2500 meters without tripping";
		case MissionList.Run5000:
			return "Run 5000 meters";
		case MissionList.Run5000NoTrip:
			return "Run 5000 meters without tripping";

		case MissionList.Score250K:
			return "Score 250000 points";
		case MissionList.Resurrect2:
			return "Use Resurrection 2 times";
		case MissionList.Coin1000:
			return "Collect 1000 coins";

		case MissionList.Score500K:
			return "Score 500000 points";

		case MissionList.Char2:
			return "Own 2 characters";
		case MissionList.Score1M:
			return "Score 1000000 points";
		case MissionList.Coin2500:
			return "Collect 2500 coins";

		case MissionList.Char3:
			return "Own 3 characters";
		case MissionList.Run10000:
			return "Run 10000 meters";
		case MissionList.Coin5000:
			return "Collect 5000 coins";
			
		case MissionList.Score2M500K:
			return "Score 2500000 points";
			
		case MissionList.Score5M:
			return "Score 5000000 points";
			
		case MissionList.Run1MNoPowerUp:
			return "Run 1 mil meters without Power Ups";
			
		case MissionList.Score100M:
			return "Score 100000000 points";
		}
		return "?";
	}

	/// <summary>
	/// Sequence per mission: log an analytics event, then save at once unless saving is deferred.
	/// Then either unlock the Google Play achievement or raise OnMissionUnlocked. After that, play
	/// the sound, raise OnMissionCompleted, record it for the run, and pay the reward unless
	/// deferred.
	/// </summary>
	void missionAccomplished(MissionList mission)
	{
		FlurryController.LogEvent("Mission Accomplished", "Type", mission.ToString());
		
		if(!GlobalSettings.GetInstance().unlockMissionsAtFinish)
		{
			PlayerData.setMission(mission, true);
		}

		// On authenticated Android the achievement is reported to Play Games instead, and
		// OnMissionUnlocked is not raised.
		if(AppConfigController.GetCurrentAppConfig().platform == Platform.Android  && GoogleGameController.GetInstance().isAuthenticated())
		{
			PlayGameServices.unlockAchievement(GameCharSceneSetting.GetGameCharSceneSetting().getAchievementGoogleKey(mission), true);
		}
		else if(OnMissionUnlocked != null)
		{
			OnMissionUnlocked(mission);
		}
		audio.Play();
		
		if(OnMissionCompleted != null)
		{
			OnMissionCompleted(mission);
		}
		// Recorded in both modes. Only the deferred mode reads the list back in
		// HandleGameControllerOnGameFinishedDistance.
		accomplishedThisRun.Add(mission);
		if(!GlobalSettings.GetInstance().unlockMissionsAtFinish)
			getReward(mission);
	}
	
	void onSoundVolumeChanged(float v)
	{
		audio.volume = v;
	}
	
	/// <summary>
	/// The distance argument is ignored. In immediate mode this does nothing, because saving and
	/// rewards already happened in missionAccomplished.
	/// </summary>
	void HandleGameControllerOnGameFinishedDistance (int obj)
	{
		if(GlobalSettings.GetInstance().unlockMissionsAtFinish)
		{
			foreach(MissionList mission in accomplishedThisRun)
			{
				// Each entry is saved and rewarded in the order it fired. The flags in Update keep
				// a mission from entering the list twice per run.
				PlayerData.setMission(mission, true);
				getReward(mission);
			}
		}
	}

	/// <summary>
	/// Looks up the reward for the current character scene; a mission with no reward yields null
	/// and pays nothing.
	/// </summary>
	void getReward(MissionList mission)
	{
		MissionReward reward = GameCharSceneSetting.GetGameCharSceneSetting().getMissionReward(mission);
		if(reward == null) return;
		
		// Gems and coins are independent. A reward with hasGems and 5 gems but hasCoins false adds
		// only 5 gems.
		if(reward.hasGems)
		{
			// When set, the amount goes into the GameController's current-run totals; otherwise it
			// is added straight to PlayerData's saved balance.
			if(GlobalSettings.GetInstance().saveMissionRewardsNonProgressively)
				GameController.GetInstance().AddCurrentGems(reward.gemQuantity);
			else
				PlayerData.gems += reward.gemQuantity;
		}
		if(reward.hasCoins)
		{
			if(GlobalSettings.GetInstance().saveMissionRewardsNonProgressively)
				GameController.GetInstance().AddCurrentCoins(reward.coinQuantity);
			else
				PlayerData.currency += reward.coinQuantity;
		}
	}
}
