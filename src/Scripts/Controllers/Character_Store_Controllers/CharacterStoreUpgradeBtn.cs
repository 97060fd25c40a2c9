using UnityEngine;

/// <summary>
/// Controls the activation of the upgrades pages for a character in the store, but doesn't activate the upgrades on the character
/// </summary>

public class CharacterStoreUpgradeBtn : MonoBehaviour 
{
	public UIButtonTween uiBtnTween_DisplayUpgrade;
	public UIButtonTween uiBtnTween_HideUpgrade;
	public UIButtonTween uiBtnTween_DisplayNextPage;
	public UIButtonTween uiBtnTween_HideNextPage;
	public bool canClick;
	
	public AudioClip audioActivate;
	public AudioClip audioError;
	
	public string activateAudioName = "generic";
	public string errorAudioName = "error";
	
	public Camera hudCamera;
	public Camera scrollCamera;
	public Camera frameCamera;
	
	void Start()
	{
		audioError = AudioContainer.getAudioClip(errorAudioName);
		audioActivate = AudioContainer.getAudioClip(activateAudioName);
		audio.volume = PlayerData.settingsSoundVolume;
	}
	
	void OnClick()
	{
		audio.clip = canClick ? audioActivate : audioError;
		audio.Play();
		
		if(canClick)
		{
			scrollCamera.depth = 1.89f;
			FlurryController.LogEvent("@ Char Store Toggle Upgrade Panel");
			CharacterShopController.GetInstance().toggleUpgradePanel();
		}
	}
}
