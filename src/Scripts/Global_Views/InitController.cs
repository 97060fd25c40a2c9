/*
 * Runs the startup sequence as a persistent singleton. Start logs a session event, initialises
 * saves and starts BeginLoadScene. BeginLoadScene may initialise Google Play Game Services, then
 * starts the asynchronous load of the configured game scene and registers for dialog clicks and
 * Muneris callbacks. While the load runs, Update writes its percentage into progressLabel. A
 * new-version callback keeps the version object, so a later dialog click matching the localized
 * "Update Now" text can open the store.
 */
using UnityEngine;
using System;
using System.Collections;
using Muneris.Unity;

public class InitController : MonoBehaviour, Muneris.AppVersionCheck.IAppVersionCheckCallback, Muneris.IMunerisCallback
{
    //---- init start

    private static InitController _instance;
    bool showNewVersionDialog = false;
    /// <summary>
    /// Typed as object but holds a Muneris NewAppVersion; OnGoToAppStore casts it back and does
    /// nothing while it is null.
    /// </summary>
    public object newAppVersion;
    /// <summary>
    /// Set once StartLoadScene begins loading; Update shows progress only when this is non-null.
    /// </summary>
    AsyncOperation async;
    public UILabel progressLabel;

    void Awake()
    {
        // DontDestroyOnLoad keeps this object alive across the scene load it starts, so the static
        // instance and its dialog and Muneris registrations outlive the loading scene.
        _instance = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    { 
        FlurryController.LogEvent("Game - Session Start");

        if (AppConfigController.GetCurrentAppConfig().platform == Platform.AN_AMAZON)
        {
        }

        PlayerData.InitSaves();
        StartCoroutine("BeginLoadScene");
    }

    public void OnNewVersionAvailable(Muneris.AppVersionCheck.NewAppVersion newAppVersion)
    {
		this.newAppVersion = newAppVersion;
		Localization localization = Localization.instance;
        // Only critical updates open the Update view; other versions are just stored for a later
        // store visit.
        if (newAppVersion.IsCriticalUpdate == true)
        {
            MenuController.GetInstance().AddView(UIViewType.Update);
        }
    }

    public void OnGoToAppStore()
    {
        if (newAppVersion != null)
        {
            ((Muneris.AppVersionCheck.NewAppVersion)newAppVersion).GoToAppStore();
        }
    }

    public void onDialogClicked(string msg)
    {
		Localization localization = Localization.instance;
        // The message is compared to the current localization of "Update Now", so it matches only
        // that text in the active language; any other message is ignored.
        if (msg == localization.Get("Update Now"))
        {
            OnGoToAppStore();
        }
    }

    void amazonServiceReadyHandler()
    {
        LogController.Log("Amazon Game Circle Service Ready");
    }

    void amazonServiceNotReadyHandler(string error)
    {
        LogController.Log("Amazon Game Circle Service Not Ready: " + error);
    }

    void amazonSubmitScoreSucceeded(string leaderboardId)
    {
        LogController.Log("Amazon Game Circle Submit Score Succeed: " + leaderboardId);
    }

    void amazonSubmitScoreFailed(string leaderboardId, string error)
    {
        LogController.Log("Amazon Game Circle Submit Score Failed: " + leaderboardId + ", error : " + error);
    }

    void amazonUpdateAchievementSucceeded(string achievementId)
    {
        LogController.Log("Amazon Game Circle Achievement Succeed: " + achievementId);
    }

    void amazonUpdateAchievementFailed(string achievementId, string error)
    {
        LogController.Log("Amazon Game Circle Achievement Failed: " + achievementId + ", error: " + error);
    }
    //---- init end

   
    IEnumerator BeginLoadScene()
    {
        // Waits one fixed-update step before the optional Play Games init and another before
        // loading starts.
        yield return new WaitForFixedUpdate();

		// Play Games init happens only when the current character scene info allows it, using the
		// service ID from the app config.
		if(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().canGooglePlayServices) {
			PlayGameServices.enableDebugLog(true);
			PlayGameServices.init(AppConfigController.GetCurrentAppConfig().googleGameServicesID,false, true, true);
		}
        
        yield return new WaitForFixedUpdate();


        
        // StartLoadScene runs as its own coroutine, so the registrations below happen right away
        // rather than after loading finishes.
        StartCoroutine("StartLoadScene");
        
        DialogController.OnDialogClicked += new Action<string>(onDialogClicked);
		// Removing before adding keeps this object registered only once with Muneris, even if this
		// runs again.
		Muneris.Muneris.RemoveCallback(this);
        Muneris.Muneris.AddCallback(this);
    }
    
    IEnumerator StartLoadScene()
    {
		// Start loading the game scene
		string toGameScene = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameScene;
		// The handle is kept in async so that Update can show progress.
		async = Application.LoadLevelAsync(toGameScene);
		yield return async;
    }
    
    void Update()
    {
        if (async != null)
        {
            // For example, a progress of 0.456 shows as "45.60%".
            progressLabel.text = (async.progress * 100).ToString("0.00") + "%";
        }
    }

	/// <summary>
	/// Editor context-menu action that wipes all PlayerPrefs and then reinitialises the saves.
	/// </summary>
	[ContextMenu("Delete All Saves")]
	void ResetAll(){
		PlayerPrefs.DeleteAll();
		PlayerData.InitSaves();
	}

    /// <summary>
    /// Returns the instance set in Awake, or null before any InitController has awoken.
    /// </summary>
    public static InitController GetInstance()
    {
        return _instance;
    }
}
