using UnityEngine;

// A mission row: the mission's name and description, and whether it is done.
public class Mission : MonoBehaviour {
	public UILabel uiLabel_name;
	public UILabel uiLabel_desc;
	public GameObject go_done;
	MissionsController.MissionList _mission;

	public void init(MissionsController.MissionList mission)
	{
		Localization localization = Localization.instance;
		uiLabel_name.text = localization.Get(MissionsController.getMissionName(mission));
		uiLabel_desc.text = localization.Get(MissionsController.getMissionInfo(mission));
		_mission = mission;
		OnEnable();
	}

	void OnEnable()
	{
		go_done.SetActive(PlayerData.getMission(_mission));
	}
}
