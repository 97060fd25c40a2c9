/*
 * Mirrors PlayerData.settingsSensitivity into the slider on enable and writes each slider change
 * back.
 */
using UnityEngine;

public class GameSettings_Sensitivity : MonoBehaviour {

    public UISlider slider;
    
    private void OnEnable()
    {
        slider.sliderValue = PlayerData.settingsSensitivity;
    }


	void OnSliderChange(float val){
        PlayerData.settingsSensitivity = val;
	}
}
