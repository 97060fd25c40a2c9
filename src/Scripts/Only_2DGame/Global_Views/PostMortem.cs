/*
 * Fills the post-run screen each time it is enabled. It shows the localized multiplier line with
 * the run's multiplier, the next mission, and one button per mission accomplished this run. Those
 * buttons are placed in a vertical list under scrollPageTran and wired to the draggable camera.
 * Disabling destroys them, so the next enable rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PostMortem : MonoBehaviour
{

    public UILabel multiplier;
    UILocalizeWithFont _UILocalizeWithFont_multiplier;

    public Mission nextMission;
    
    public GameObject go_MissionBtn;
    public UIDraggableCamera uiDragCam;
    public Transform scrollPageTran;
    
    public UICamera scrollCam;
    public List<GameObject> missionButtons = new List<GameObject>();

    public float btnDistance = 110f;

    void Start()
    {
        _UILocalizeWithFont_multiplier = multiplier.GetComponent<UILocalizeWithFont>();
    }

    void OnDisable()
    {
        resetBtn();
    }

    void OnEnable()
    {
        updateData();
    }

    #region data
    public void updateData()
    {
        // Fetched again here because OnEnable, which calls this, runs before Start on the first
        // enable.
        _UILocalizeWithFont_multiplier = multiplier.GetComponent<UILocalizeWithFont>();
        _UILocalizeWithFont_multiplier.key = "Multiplier:";
        _UILocalizeWithFont_multiplier.Localize();
        
        // Keeps the localized text up to its last ':' and appends the multiplier. For example,
        // "Multiplier:" with 5 gives "Multiplier: 05x"; with no ':' only " 05x" remains.
        multiplier.text = multiplier.text.Substring(0, multiplier.text.LastIndexOf(':') + 1)
                        + " " + GameController.GetInstance().currentMultiplier.ToString("D2") + "x";
        
        nextMission.init(PlayerData.getNextMission());

        genFinishedMission();
    }
    #endregion

    #region
    void resetBtn()
    {
        if(missionButtons.Count <= 0)
        {
            return;
        }

        // Walks backward so RemoveAt never shifts an entry still to be visited.
        for(int i = missionButtons.Count - 1; i >= 0; --i)
        {
            Destroy(missionButtons[i]);
            missionButtons.RemoveAt(i);
        }
    }

    void genFinishedMission()
    {
        int numAccomplished = MissionsController.GetInstance().accomplishedThisRun.Count;
        Debug.Log("Finished Missions in this Run:" + numAccomplished);

        if (numAccomplished <= 0)
        {
            return;
        }

        for (int i = 0; i < numAccomplished; i++)
        {
            // Indexing by i assumes the list was empty at the start, which resetBtn on disable
            // provides.
            missionButtons.Add((GameObject.Instantiate(go_MissionBtn)) as GameObject);
            missionButtons[i].transform.parent = scrollPageTran.transform;
            // Each button sits btnDistance below the previous one in local space: 0, -110, -220
            // with the default.
            missionButtons[i].transform.localPosition = new Vector3(0, -(i * btnDistance), 0);
            missionButtons[i].transform.localScale = Vector3.one;

            UIDragCamera tmp_UIDragCam = missionButtons[i].GetComponent<UIDragCamera>();
            tmp_UIDragCam.draggableCamera = this.uiDragCam;

            Mission tmp_Mission =  missionButtons[i].GetComponent<Mission>();

            tmp_Mission.init(MissionsController.GetInstance().accomplishedThisRun[i]);

            Debug.Log("mission finish:"+ MissionsController.GetInstance().accomplishedThisRun[i]);
        }
    }
    #endregion
}
