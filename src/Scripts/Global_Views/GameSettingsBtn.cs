/*
 * Drives one button on the settings screen, and gameSettingBtnType chooses what it does. The
 * support and more-games types open the matching MunerisController screens. The Facebook type logs
 * in or out and keeps its label in step with the login state. Only the Facebook type caches its
 * label localizer and registers for Muneris callbacks, through which OnFacebookLogin and
 * OnFacebookLogout refresh the wording.
 */
using UnityEngine;
using Muneris.Unity;
using System;
using Muneris.Facebook;

public class GameSettingsBtn : MonoBehaviour, Muneris.IMunerisCallback,  IFacebookSessionCallback
{
	public enum GameSettingBtnType{
		Support,
		LoginFb,
		MoreGame,
	}

	public GameSettingBtnType gameSettingBtnType;

	public string chingAudioName = "generic";
    public string activateAudioName = "generic";

	public UILabel uiLabel_BtnWording;
	UILocalizeWithFont _UILocalizeWithFont_btnWording;

	private AudioClip audioChing;
    private AudioClip audioActivate;

	void Awake () {
        audioChing = AudioContainer.getAudioClip(chingAudioName);
        audioActivate = AudioContainer.getAudioClip(activateAudioName);

		// Other button types stop here, so their _UILocalizeWithFont_btnWording stays unset;
		// updateBtnWording returns early for them before it would read it.
		if(gameSettingBtnType != GameSettingBtnType.LoginFb){
			return;
		}

		_UILocalizeWithFont_btnWording = uiLabel_BtnWording.GetComponent<UILocalizeWithFont>();

        if (MunerisController.GetInstance().enabled)
        {
            Muneris.Muneris.AddCallback(this);
        }
    }

    void OnDestroy() {
        Muneris.Muneris.RemoveCallback(this);
    }

    private void OnEnable()
    {
        //set the value of the sound effects
        this.gameObject.audio.volume = PlayerData.settingsSoundVolume;
		updateBtnWording();
	}

	//clicked
	void OnClick(){
		//sound effect
        audio.clip = audioChing;
        // Playback is skipped when no clip was loaded for chingAudioName.
        if (audio.clip != null)
        {
            audio.Play();
        }

		clickedBtn();
	}

	void clickedBtn(){
		switch(gameSettingBtnType){
			case GameSettingBtnType.LoginFb:
				clickedFacebookBtn();
				break;

			case GameSettingBtnType.Support:
				FlurryController.LogEvent("@ To Support Page");
				MunerisController.GetInstance().ShowCustomerSupport();
				break;

			case GameSettingBtnType.MoreGame:
				FlurryController.LogEvent("@ To More Games");
				MunerisController.GetInstance().ShowMoreApps();
				break;
		}
	}

	void clickedFacebookBtn(){
		if(MunerisController.GetInstance().IsFacebookLoggedIn()){
			FlurryController.LogEvent("@ Logout Facebook");
			if(MunerisController.GetInstance().enabled){
				Muneris.Facebook.Facebook.Logout();
			}
			// The label is refreshed one second after logout is requested, so it also changes when
			// Muneris is disabled and no logout callback was registered.
			Invoke("updateBtnWording",1f);
		}
		else{
			FlurryController.LogEvent("@ Login Facebook From Options");
			// Login is started through FBLeaderboardController with no follow-up action; the label
			// changes only when OnFacebookLogin later reports success.
			FBLeaderboardController.GetInstance().init(FBLeaderboardController.AfterTokenFetchAction.NULL);
		}
	}

	void updateBtnWording(){
		if(gameSettingBtnType != GameSettingBtnType.LoginFb){
			return;
		}

		if(uiLabel_BtnWording == null){
			return;
		}

		Debug.Log("update btn wording " + MunerisController.GetInstance().IsFacebookLoggedIn());
		// The key follows the current login state: logged in shows "Logout Facebook" and logged
		// out shows "Login Facebook".
		_UILocalizeWithFont_btnWording.key = MunerisController.GetInstance().IsFacebookLoggedIn() ? "Logout Facebook" : "Login Facebook";
		_UILocalizeWithFont_btnWording.Localize();
	}

	public void OnFacebookLogin(FacebookSessionException exception){
		if(exception == null){
			Debug.Log("game setting btn login success");
			updateBtnWording();
		}
	}

	public void OnFacebookLogout(FacebookSessionException exception){
		if(exception == null){
			Debug.Log("game setting btn logout success");
			updateBtnWording();
		}
	}
	
	public void OnFacebookCancelLogin(){

	}

	public void OnFacebookSessionFail(Exception e){
	}
}
