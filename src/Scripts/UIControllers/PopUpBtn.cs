/*
 * Plays the generic click sound, logs a close event, then closes the open pop-up.
 */
using UnityEngine;

public class PopUpBtn : MonoBehaviour {

	private AudioClip audioActivate;
	
	void OnEnable()
	{
		audioActivate = AudioContainer.getAudioClip("generic");
		// Re-read on every enable so changes to the sound volume setting take effect.
		gameObject.audio.volume = PlayerData.settingsSoundVolume;
		gameObject.audio.clip = audioActivate;
	}
	
	void OnClick () {
		if (audio.clip != null) {
			audio.Play();
		}
		
		FlurryController.LogEvent("@ Close Pop Up");
		
		MenuController.ClosePopUp();
	}
}
