/*
 * Shows the in-game tutorial hint for each road tutorial step raised by
 * RoadTutorialController.OnRoadTutorialTriggered. updateTutor fills the icon and the localized
 * description from that step's data entry and schedules disableTutor. updateTutorAnimation plays
 * the matching finger-swipe or button-arrow animation. Steps at or past the end of inGameTutorData
 * hide the hint at once. The listener is added in Awake and removed in OnDestroy, and the
 * localizer cached from uiLabel_Desc in Awake is used by every later step.
 */
using UnityEngine;

/// <summary>
/// In game tutor controller.
/// 游戏中指引控制器
/// </summary>
public class InGameTutorController : MonoBehaviour {

    [System.Serializable]
    public class InGameTutorData
    {
        public string[] iconSpriteName;
        public string descriptionKey;
    }

    /// <summary>
    /// Entries are indexed by tutorial step. The fifth entry, index 4, is the stamina hint, and
    /// disableTutor touches the stamina objects only when that entry exists.
    /// </summary>
    public InGameTutorData[] inGameTutorData;
    /// <summary>
    /// Used instead of inGameTutorData for non-swipe controls, but only when it has entries.
    /// </summary>
    public InGameTutorData[] inGameTutorData_Btn;

    public UISprite uis_Icon;
    public UISprite uis_fingerPrint;
    public UISlicedSprite uiss_Bg;
    public UILabel uiLabel_Desc;

    public TweenTransform tt_FingerPrint;
    public Transform trans_Left;
    public Transform trans_Right;
    public Transform trans_Top;
    public Transform trans_Bot;

    public TweenScale ts_arrow;

    //Energy
    public GameObject ui_stamina;
    public GameObject ui_add;
    public GameObject ui_stamina_arrow;

    #region cache
    private UILocalizeWithFont _UILocalizeWithFont_tutorialDescSwipe;
    #endregion

	#region unity events
    void Awake()
    {
        _UILocalizeWithFont_tutorialDescSwipe = uiLabel_Desc.GetComponent<UILocalizeWithFont>();
        Debug.Log("PlayerData.currentRoadTutorialProgress "+ PlayerData.currentRoadTutorialProgress);

        addListener();
    }

    void OnDestroy()
    {
        removeListener();
    }
    #endregion

    #region callback
    void onRoadTutorTriggered(int roadIndex, RoadCell.cellDirection direction)
    {
        updateTutor(roadIndex, direction);
        updateTutorAnimation(roadIndex, direction);
    }
    #endregion

    #region addListener
    void addListener()
    {
        RoadTutorialController.OnRoadTutorialTriggered += onRoadTutorTriggered;
    }

    void removeListener()
    {
        RoadTutorialController.OnRoadTutorialTriggered -= onRoadTutorTriggered;
    }
    #endregion

    #region update tutor
    void updateTutor(int index, RoadCell.cellDirection direction)
    {
        // This bound is checked against inGameTutorData even when the button set is the one in
        // use.
        if (index >= inGameTutorData.Length)
        {
            disableTutor();
            return;
        }

        InGameTutorData[] _inGameTutorData = inGameTutorData;
        if (inGameTutorData_Btn.Length > 0)
        {
            _inGameTutorData = (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameControlType.swipe)
                           ? inGameTutorData : inGameTutorData_Btn;
        }

        // Only the entry whose position equals index is used; an index past the end of the chosen
        // set sets nothing, yet the hint is still shown below.
        for (int i = 0; i < _inGameTutorData.Length; ++i)
        {
            if (i == index)
            {
                if (i < 3)
                {
                    //move forward; move left; move right
                    uis_Icon.spriteName = _inGameTutorData[i].iconSpriteName[0];
                }
                else if (i == 3)
                {
                    //first turn
                    if (direction == RoadCell.cellDirection.north_east)
                    {
                        // Step 3 is the first turn: north_east uses the second sprite name and
                        // north_west the first, and any other direction keeps the previous icon.
                        uis_Icon.spriteName = _inGameTutorData[i].iconSpriteName[1];
                    }
                    else if (direction == RoadCell.cellDirection.north_west)
                    {
                        uis_Icon.spriteName = _inGameTutorData[i].iconSpriteName[0];
                    }
                }
                else if (i == 4)
                {
                    // Step 4 uses a fixed sprite and turns on the stamina display, the add button
                    // and the arrow, which disableTutor turns off again.
                    uis_Icon.spriteName = "tut_ui_b";
                    ui_add.SetActive(true);
                    ui_stamina.SetActive(true);
                    ui_stamina_arrow.SetActive(true);
                }

                _UILocalizeWithFont_tutorialDescSwipe.key = _inGameTutorData[i].descriptionKey;
                _UILocalizeWithFont_tutorialDescSwipe.Localize();

                // Cancelling any pending hide first keeps a timer from an earlier step from
                // cutting this hint short; the stamina hint stays five seconds and the others two.
                CancelInvoke("disableTutor");
                if (i == 4)
                {
                    Invoke("disableTutor", 5);
                }
                else
                {
                    Invoke("disableTutor", 2);
                }
            }
        }

        //display the result
        uis_Icon.enabled = true;
        uis_Icon.MakePixelPerfect();

        uiLabel_Desc.enabled = true;
        uiss_Bg.enabled = true;
    }

    void updateTutorAnimation(int roadIndex, RoadCell.cellDirection direction)
    {
        // Only steps 1 to 3 animate; step 0 and the stamina step show icon and text alone.
        if (roadIndex == 0 || roadIndex > 3)
        {
            return;
        }

        if (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameControlType.swipe)
        {
            //fingerPrint tut
            tt_FingerPrint.Reset();
            uis_fingerPrint.enabled = true;

            // The swipe runs between the marker transforms: step 1 goes bottom to top, step 2 top
            // to bottom, and step 3 left to right for north_east or right to left for north_west.
            if (roadIndex == 3)
            {
                switch (direction)
                {
                    case RoadCell.cellDirection.north_east:
                        tt_FingerPrint.from = trans_Left;
                        tt_FingerPrint.to = trans_Right;
                        break;
                    case RoadCell.cellDirection.north_west:
                        tt_FingerPrint.from = trans_Right;
                        tt_FingerPrint.to = trans_Left;
                        break;
                }
            }
            else if (roadIndex == 1)
            {
                tt_FingerPrint.from = trans_Bot;
                tt_FingerPrint.to = trans_Top;
            }
            else if (roadIndex == 2)
            {
                tt_FingerPrint.from = trans_Top;
                tt_FingerPrint.to = trans_Bot;
            }

            tt_FingerPrint.Play(true);
        }
        else
        {
            //btn tut
            if (ts_arrow == null)
            {
                return;
            }

            // Button mode restarts the arrow scale tween on each step; a missing ts_arrow skips
            // it.
            ts_arrow.Reset();
            ts_arrow.Play(true);
        }
    }

    void disableTutor()
    {
        Debug.LogWarning("disable tutor");
        uis_Icon.enabled = false;
        uiLabel_Desc.enabled = false;
        uiss_Bg.enabled = false;
        // Clearing the text as well as disabling the label leaves no stale wording when the next
        // step turns it back on.
        uiLabel_Desc.text = string.Empty;

        //fingerPrint
        uis_fingerPrint.enabled = false;
        tt_FingerPrint.Reset();

        //btn
        if (ts_arrow != null)
        {
            ts_arrow.enabled = false;
            ts_arrow.Reset();
        }
        
        //stamina
        if (inGameTutorData.Length >= 5)
        {
            ui_add.SetActive(false);
            ui_stamina.SetActive(false);
            ui_stamina_arrow.SetActive(false);
        }
    }
    #endregion
}
