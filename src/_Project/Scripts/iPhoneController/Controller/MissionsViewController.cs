/*
 * Builds a scrolling page of mission buttons. On first enable it collects every mission that has
 * description text and instantiates one button per mission, stacked downward. Each button gets its
 * Mission component initialised and its drag component wired to the shared camera. initMissionPage
 * destroys existing buttons first, so it can rebuild the page.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class MissionsViewController : MonoBehaviour 
{
	public List<GameObject> missionBtnList;
	public GameObject go_MissionBtn;
	public Transform scrollPageTrans;
	public UIDraggableCamera uiDragCam;
	public float btnDistance = 110f;
	
	private 
	List<MissionsController.MissionList> _missionsList = new List<MissionsController.MissionList>();
	
	void OnEnable()
	{
		// Skips rebuilding on later enables once buttons exist.
		if(missionBtnList.Count <= 0)
		{
			initMissionPage();
		}
	}

	public void initMissionPage()
	{
		reset();
		getMissionList();
		genMissionBtn();
	}
	
	void getMissionList()
	{
		_missionsList.Clear();
		// Casting integers 0 to NONE-1 relies on the enum having default sequential values.
		for(int i = 0; i < (int)MissionsController.MissionList.NONE; i++)
		{
			if(MissionsController.getMissionInfo( (MissionsController.MissionList)i) == "?") 
			{
				continue;
			}
			_missionsList.Add( (MissionsController.MissionList)i);
		}
	}
	
	void genMissionBtn()
	{
		for(int i = 0; i < _missionsList.Count; i++)
		{
			missionBtnList.Add((GameObject) Instantiate(go_MissionBtn) );
			missionBtnList[i].transform.parent = scrollPageTrans;
			missionBtnList[i].transform.localScale = Vector3.one;
			// The button at index 3 with the default 110 spacing sits at y = -330.
			missionBtnList[i].transform.localPosition = new Vector3(0, -(i*btnDistance), 0);
			Mission mission = missionBtnList[i].GetComponent<Mission>();
			mission.init(_missionsList[i]);
			UIDragCamera ui_drag = missionBtnList[i].GetComponent<UIDragCamera>();
			ui_drag.draggableCamera = uiDragCam;
		}
	}
	
	void reset()
	{
		if(missionBtnList.Count <= 0) return;
		// Iterates backwards so RemoveAt does not shift entries not yet visited.
		for(int i = missionBtnList.Count-1; i >= 0 ; i--)
		{
			Destroy(missionBtnList[i]);
			missionBtnList.RemoveAt(i);
		}
	}
	
}
