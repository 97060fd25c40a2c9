/*
 * Shows the stored Nextpeer setting on its checkbox whenever enabled; the Everyplay type sets
 * nothing.
 */
using UnityEngine;

public class settingCheckBox : MonoBehaviour {

	public SettingType type;

	public enum SettingType : int
	{
		NextPeer,
		Everyplay,
	};

	void OnEnable()
	{
		if( type == SettingType.NextPeer )
		{
			GetComponent<UICheckbox>().isChecked = PlayerData.isNextpeerOn;
		}
	}

	void Update()
	{
	}
}
