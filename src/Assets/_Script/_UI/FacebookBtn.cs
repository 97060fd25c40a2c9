/*
 * Loads the generic clip at the sound-volume setting when enabled. A click plays it, logs an event
 * and starts Facebook login with GetScore as the follow-up action.
 */
using UnityEngine;
[RequireComponent (typeof(AudioSource))]
public 
class FacebookBtn : MonoBehaviour
{
    AudioClip audioActivate;

    void OnEnable(){
        audioActivate = AudioContainer.getAudioClip("generic");
        gameObject.audio.volume = PlayerData.settingsSoundVolume;
        audio.clip = audioActivate;
    }

    void OnClick(){

        if(this.audio.clip != null)
            audio.Play();
        
        FlurryController.LogEvent("@ Login Facebook From Facebook Ranking List");
        FBLeaderboardController.GetInstance().init(FBLeaderboardController.AfterTokenFetchAction.GetScore);
    }
}
