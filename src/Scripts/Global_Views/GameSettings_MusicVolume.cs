/*
 * Keeps the stored music volume, its slider and the music AudioSource in step, both on enable and
 * on every slider change.
 */
using UnityEngine;

public class GameSettings_MusicVolume : MonoBehaviour {

    public UISlider slider;
    public AudioSource musicPlayer;

    private void OnEnable()
    {
        slider.sliderValue = PlayerData.settingsMusicVolume;
        musicPlayer.volume = slider.sliderValue;
    }


    private void OnSliderChange(float val)
    {
        PlayerData.settingsMusicVolume = val;
        musicPlayer.volume = val;
    }
}
