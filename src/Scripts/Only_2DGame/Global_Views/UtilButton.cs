/*
 * Button for a store utility: presses are forwarded to GameController, and clicks trigger the
 * boost matching utilType and then play audioClip on this object's AudioSource.
 */
using UnityEngine;


public class UtilButton : MonoBehaviour 
{

	public StoreUtil.UtilityType utilType;
	public AudioClip audioClip;
	
    /// <summary>
    /// The volume is read only on enable, so a later sound-volume change takes effect after the
    /// button is enabled again.
    /// </summary>
    void OnEnable()
    {
        //set the value of the sound effects
        this.gameObject.audio.volume = PlayerData.settingsSoundVolume;
    }


    //触摸之后
	public void OnPress(bool isPressed){
		GameController.GetInstance().utilButtonPressed(isPressed);
	}

    //点击之后
	public void OnClick()
	{
		switch (utilType)
		{
			case StoreUtil.UtilityType.Ahead1000:
                GameController.GetInstance().boost1000();
				break;
			case StoreUtil.UtilityType.Ahead2500:
                GameController.GetInstance().boost2500();
				break;

            case StoreUtil.UtilityType.Resurrect:
                break;
		}

        audio.clip = audioClip;
        if (audio.clip != null)
        {
            audio.Play();
        }      
	}
}
