/*
 * Mirrors PlayerData.settingsSoundVolume into the slider on enable and stores each change; no
 * AudioSource is touched here.
 */
using UnityEngine;

public class GameSettings_SoundVolume : MonoBehaviour {

    public UISlider slider;
    
    private void OnEnable()
    {
        slider.sliderValue = PlayerData.settingsSoundVolume;
    }


    private void OnSliderChange(float val)
    {
        PlayerData.settingsSoundVolume = val;
    }
}
