/*
 * Advances the character shop tutorial a page on click and replays a sound whose clip and volume
 * are fetched on each enable.
 */
using UnityEngine;

public class CharacterStoreTutorBtn : MonoBehaviour 
{
	AudioClip audioClip;
	public string audioName = "generic";
	
	void OnEnable()
	{
		audioClip = AudioContainer.getAudioClip(audioName);
		audio.volume = PlayerData.settingsSoundVolume;
	}
	
	void OnClick()
	{
		CharacterShopController.GetInstance().clickedTutorNextPage();
		audio.clip = audioClip;
		if(audio.clip != null)
		{
			// Stopping first restarts the clip from its start when a previous click's sound is
			// still playing.
			audio.Stop();
			audio.Play();
		}
	}
}
