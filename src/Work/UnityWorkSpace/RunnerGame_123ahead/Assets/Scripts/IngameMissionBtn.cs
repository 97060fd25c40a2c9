using UnityEngine;

// The in-run mission banner: shows the name of a mission accomplished during the run for a few seconds.
public class IngameMissionBtn : MonoBehaviour {
	public UILabel uiLabel_mission;
	public float showTime = 3f;

	private float _timeLeft;

	void Awake()
	{
		MissionsController.OnMissionCompleted += onMissionCompleted;
	}

	void OnDestroy()
	{
		MissionsController.OnMissionCompleted -= onMissionCompleted;
	}

	void onMissionCompleted(MissionsController.MissionList mission)
	{
		uiLabel_mission.text = Localization.instance.Get(MissionsController.getMissionName(mission));
		_timeLeft = showTime;
		gameObject.SetActive(true);
	}

	void Update()
	{
		_timeLeft -= Time.deltaTime;
		if(_timeLeft <= 0)
			reset();
	}

	public void reset()
	{
		_timeLeft = 0;
		gameObject.SetActive(false);
	}
}
