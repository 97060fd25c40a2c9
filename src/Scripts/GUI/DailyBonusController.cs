/*
 * Runs a three-stamp daily collection. When the saved next-collect time has passed and the
 * "LastTutorial" pref exists, it raises the DailyBonus GUI event. When finishedUIMoveIn runs while
 * the DailyBonus view is current, it adds a stamp and pushes the next collect time one day ahead.
 * A third stamp starts a chain of steps. The stamps hide one after another from index 2 down to 0
 * through the public coin*FinishTweening callbacks, then come the treasure tween, smoke, a random
 * reward, and a "+1" label. Finally resetAll clears the stamps and OnFinishGetBonusGift fires. Two
 * flags, gettingBonus and _isPlayingGetBonusAnimation, gate the public callbacks so they only
 * advance the chain during a bonus sequence.
 */
using UnityEngine;
using System;
using System.Collections;

/*do not deal "PlayerData.nextCollectStampTime = null" please*/
public class DailyBonusController : MonoBehaviour {
    #region delegate
    /// <summary>
    /// Raised by finishGetBonusProcess after resetAll; the null check lets the sequence finish with
    /// no subscribers.
    /// </summary>
    public static Action OnFinishGetBonusGift;
    #endregion

    #region public feild
    /// <summary>
    /// Stamp slots in collection order; the bonus animation indexes 0, 1 and 2 directly, so at
    /// least three are required.
    /// </summary>
    public DialogInfo[] dialogInfo_Stamp;
    public UISprite uis_bonusIcon;
    public UIButtonTween uibt_Treasure;
    public UISlicedSprite uiss_Treasure;

    /// <summary>
    /// True from the moment the third stamp lands until resetAll; treasureFinishAnimation does
    /// nothing while it is false.
    /// </summary>
    public bool gettingBonus;
    #endregion
    /// <summary>
    /// Set one second into getBonusAnimation and cleared by resetAll; while false, each
    /// coin*FinishTweening method returns at once.
    /// </summary>
    private bool _isPlayingGetBonusAnimation;
    #region object reference
    public ParticleSystem ps_smoke;
    /// <summary>
    /// Indexed by reward in genBonus: 0 Resurrect, 1 Ahead1000, 2 Ahead2500, 3 Gem.
    /// </summary>
    public string[] bonusGiftIconName;
    public UILabel uiLabel_IncreaseItem;
    public UIButtonTween uibt_IncreaseItem;
    public UIButtonTween uibt_GiftIcon;
    public GameObject go_GiftIcon;
    #endregion

    void Awake() {
        addListeners();
    }

    void OnDestroy() {
        removeListeners();
    }

    /// <summary>
    /// The stamp check runs at startup only when HasVideoAds reports true.
    /// </summary>
    private void Start() {
        if (MunerisController.GetInstance().HasVideoAds()) {
            checkGetStamp();
        }
        
    }

    /// <summary>
    /// b is true while pausing, so the check reruns only on resume, and only on the start menu.
    /// </summary>
    void OnApplicationPause(bool b) {
        if (!b && GameController.GetCurrentGameState() == GameController.gameState.startMenu && MunerisController.GetInstance().HasVideoAds()) {
            checkGetStamp();
        }
    }

    void addListeners() {
        MenuController.OnViewChanged += tryInitDailyBonusPage;
    }

    void removeListeners() {
        MenuController.OnViewChanged -= tryInitDailyBonusPage;
    }

    /// <summary>
    /// Refreshes the stamp slots each time the menu switches to the DailyBonus view.
    /// </summary>
    void tryInitDailyBonusPage(UIViewType lastType, UIViewType thisType) {
        if (thisType != UIViewType.DailyBonus) {
            return;
        } else {
            initDailyBonusPage();
        }
    }

    /// <summary>
    /// Shows the first numCollectedStamp slots: for example, 2 stamps leaves slots 0 and 1 active
    /// and slot 2 hidden. It also hides the reward label and gift icon and sets the treasure sprite
    /// back to opaque white.
    /// </summary>
    public void initDailyBonusPage() {
        int numcoin = PlayerData.numCollectedStamp;
        for (int i = 0; i < dialogInfo_Stamp.Length; i++) {
            dialogInfo_Stamp[i].gameObject.SetActiveRecursively(i < numcoin);
        }
        uiLabel_IncreaseItem.enabled = false;
        go_GiftIcon.SetActiveRecursively(false);     
        uiss_Treasure.color = new Color(1,1,1,1);
    }

    void checkGetStamp() {
        // Seeding an empty value with the current time gives DateTime.Parse below a valid string
        // to read.
        if (PlayerData.nextCollectStampTime == string.Empty) {
            PlayerData.nextCollectStampTime = TimeManager.GetCurrentDateTime().ToString();
        }
        // Seconds until the next stamp: a saved time one hour ahead gives 3600, and nothing
        // happens. A negative value means a stamp is due, but the event is only raised once the
        // "LastTutorial" key exists.
        float timeDiff = (float)(DateTime.Parse(PlayerData.nextCollectStampTime) - TimeManager.GetCurrentDateTime()).TotalSeconds;
        if (timeDiff < 0 && PlayerPrefs.HasKey("LastTutorial")) {
            StartCoroutine(getDailyBonus());
        }
    }

    /// <summary>
    /// Uses the same due test as checkGetStamp but without the tutorial condition, and grants the
    /// stamp instead of raising the GUI event.
    /// </summary>
    void finishedUIMoveIn() {
        if (MenuController.GetInstance().currentView != UIViewType.DailyBonus) {
            return;
        }
        if (PlayerData.nextCollectStampTime == string.Empty) {
            PlayerData.nextCollectStampTime = TimeManager.GetCurrentDateTime().ToString();
        }
        float timeDiff = (float)(DateTime.Parse(PlayerData.nextCollectStampTime) - TimeManager.GetCurrentDateTime()).TotalSeconds;
        if (timeDiff < 0) {
            addStamp();
        }
    }

    IEnumerator getDailyBonus() {
        // Half-second pause before the GUI event that opens the daily bonus flow.
        yield return new WaitForSeconds(0.5f);
        GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.DailyBonus);
    }

    void addStamp() {
        // Moving the next time 86400 seconds ahead before counting makes later calls the same day
        // fail the timeDiff < 0 test.
        PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(86400).ToString();
        // Clamped at 3: 2 becomes 3, and 3 stays 3.
        PlayerData.numCollectedStamp = Math.Min(PlayerData.numCollectedStamp + 1, 3);
        initDailyBonusPage();
        checkBonus();
    }

    void checkBonus() {
        // Only a full set of three starts the bonus sequence.
        if (PlayerData.numCollectedStamp == 3) {
            FlurryController.LogEvent("Stamp Collection - Completed a Collection");
            gettingBonus = true;
            StartCoroutine("getBonusAnimation");
        }
    }

    IEnumerator getBonusAnimation() {
        yield return new WaitForSeconds (1);
        _isPlayingGetBonusAnimation = true;
        // The chain starts at the last stamp; its scale tween is switched to ease-in for the hide.
        dialogInfo_Stamp[2].GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
        dialogInfo_Stamp[2].uib_Hide.Play (true);
    }

    /// <summary>
    /// Puts stamp 2's tween back to BounceIn, deactivates it and starts stamp 1's hide.
    /// coinTwoFinishTweening repeats this one slot lower, and coinOneFinishTweening ends by playing
    /// the treasure tween.
    /// </summary>
    public void coinThreeFinishTweening() {
        if (!_isPlayingGetBonusAnimation) {
            return;
        }
        dialogInfo_Stamp[2].GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
        dialogInfo_Stamp[1].GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
        dialogInfo_Stamp[2].gameObject.SetActiveRecursively(false);
        dialogInfo_Stamp[1].uib_Hide.Play (true);
    }

    public void coinTwoFinishTweening() {
        if (!_isPlayingGetBonusAnimation) {
            return;
        }
        dialogInfo_Stamp[1].GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
        dialogInfo_Stamp[0].GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
        dialogInfo_Stamp[1].gameObject.SetActiveRecursively(false);
        dialogInfo_Stamp[0].uib_Hide.Play (true);
    }

    public void coinOneFinishTweening() {
        if (!_isPlayingGetBonusAnimation) {
            return;
        }
        dialogInfo_Stamp[0].GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
        dialogInfo_Stamp[0].gameObject.SetActiveRecursively(false);
        treasureAnimation();
    }

    void treasureAnimation() {
        uibt_Treasure.Play (true);
    }

    /// <summary>
    /// Ignored unless a bonus sequence is in progress.
    /// </summary>
    public void treasureFinishAnimation() {
        if (!gettingBonus) {            
            return;
        }
        StartCoroutine("treasureParticle");
    }

    IEnumerator treasureParticle() {
        // Smoke emits at 40 per second for a quarter second while genBonus grants and shows the
        // reward. The treasure scale is then reset, and one second later the "+1" label plays.
        ps_smoke.emissionRate = 40;
        genBonus();
        yield return new WaitForSeconds (0.25f);
        ps_smoke.emissionRate = 0;
        uibt_Treasure.gameObject.transform.localScale = Vector3.one;
        yield return new WaitForSeconds (1f);
        getBonusGift();
    }

    void getBonusGift() {
        uiLabel_IncreaseItem.enabled = true;
        uiLabel_IncreaseItem.text = "+1";
        uibt_IncreaseItem.Play (true);
    }

    public void getBonusGiftTweeningFinish() {
        StartCoroutine("finishGetBonusProcess");
    }

    /// <summary>
    /// After a one-second pause the collection resets to zero, and only then is
    /// OnFinishGetBonusGift raised.
    /// </summary>
    IEnumerator finishGetBonusProcess() {
        yield return new WaitForSeconds (1f);
        resetAll();
        if (OnFinishGetBonusGift != null) {
            OnFinishGetBonusGift();
        }
    }
    
    void genBonus() {
        DailyRewardMapping[] mappings = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().dailyRewardMappings;
        // The integer overload of Range excludes the maximum, so 4 mappings give indices 0 to 3.
        // An item string matching none of the four names leaves iconname empty and grants nothing.
        int rand = UnityEngine.Random.Range(0, mappings.Length);
        string iconname = string.Empty;
        if (mappings[rand].item == "Resurrect") {
            FlurryController.LogEvent("Stamp Collection - Reward Got", "type", "Resurrect");
            iconname = bonusGiftIconName[0];
            PlayerData.utilsResurrect++;
        } else if (mappings[rand].item == "Ahead1000") {
            FlurryController.LogEvent("Stamp Collection - Reward Got", "type", "Ahead 1000");
            iconname = bonusGiftIconName[1];
            PlayerData.utilsAhead1000++;
        } else if (mappings[rand].item == "Ahead2500") {
            FlurryController.LogEvent("Stamp Collection - Reward Got", "type", "Ahead 2500");
            iconname = bonusGiftIconName[2];
            PlayerData.utilsAhead2500++;
        } else if (mappings[rand].item == "Gem") {
            FlurryController.LogEvent("Stamp Collection - Reward Got", "type", "Gem");
            iconname = bonusGiftIconName[3];
            PlayerData.gems++;
        }
        // The gift icon starts at a tenth of its scale before its tween plays.
        go_GiftIcon.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        go_GiftIcon.SetActiveRecursively(true);
        uibt_GiftIcon.Play(true);
        uis_bonusIcon.spriteName = iconname;
        // Sizes the sprite to its atlas inner rect: a 64×48 rect gives scale (64, 48, 0).
        Rect rr = uis_bonusIcon.atlas.GetSprite(iconname).inner;
        uis_bonusIcon.transform.localScale = new Vector3(rr.width, rr.height);

    }

    void resetAll() {
        // Clears the count, both in-progress flags and the label, then redraws the page empty.
        PlayerData.numCollectedStamp = 0;
        _isPlayingGetBonusAnimation = false;
        uiLabel_IncreaseItem.enabled = false;
        uiLabel_IncreaseItem.text = string.Empty;
        gettingBonus = false;
        initDailyBonusPage();

    }
    
    public void d_checkGetStamp() {
        checkGetStamp();
    }

    /// <summary>
    /// Editor helper that leaves the state one stamp short of a full set, with an empty
    /// next-collect time.
    /// </summary>
    [ContextMenu("Test Get")]
    void d_testStamp() {
        PlayerData.nextCollectStampTime = string.Empty;
        PlayerData.numCollectedStamp = 2;
    }
}
