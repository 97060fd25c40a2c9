/*
 * On start, builds one mission button per MissionsController.MissionList value under the scroll
 * panel, stacked downward 110 units apart. Each button is initialised with the mission whose value
 * equals its index.
 */
using UnityEngine;

public class MissionDisplay : MonoBehaviour {
    public UnityEngine.GameObject missionButtonPrefab;
    public UIPanel scrollPanel;

    void Start()
    {
        System.Array missionValues = System.Enum.GetValues(typeof(MissionsController.MissionList));

        Vector3 mPos = new Vector3(1080f, 100f, 0f);

        for (int i = 0; i < missionValues.Length; i++)
        {
            GameObject newMission = (GameObject)Instantiate(missionButtonPrefab);
            newMission.transform.position = mPos;
            // Assigning parent keeps the world position set above, so the buttons land at y 100,
            // -10, -120 and so on.
            newMission.transform.parent = scrollPanel.transform;
            
            Mission newInitMission = (Mission)newMission.transform.GetComponent(typeof(Mission));
            if (newInitMission != null)
            {
                newInitMission.init((MissionsController.MissionList)i);
            }

            mPos.y -= 110f;
        }
    }
	
	void Update () {
	
	}
}
