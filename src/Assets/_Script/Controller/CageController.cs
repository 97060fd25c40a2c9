/*
 * Plays the cage's idle, alternate-idle and active animations and their sounds, and follows
 * game-state changes, player animation starts and sound-volume changes. Awake and Start subscribe
 * to those events and OnDestroy removes all three handlers. Entering missionReport restores volume
 * and plays idle, and entering opening plays the active clip. The cage animation runs only for the
 * series and characters that checkCanPlayAnimation accepts; otherwise its object is hidden. The
 * component's own AudioSource carries the cage sound and audio_player carries sound matched to the
 * player's standby animations.
 */
using UnityEngine;
using System.Collections;

public 
class CageController : MonoBehaviour {

	private static CageController _instance;
	/// <summary>
	/// Set back to -1 by playIdle; playIdleAlternate shifts any random index at or below it down by
	/// one.
	/// </summary>
	private int _lastAlternateIndex = -1;
	
	public AudioSource audio_player;
	public Animation ani;

	public string ac_opening_standBy = "opening_idle";
	public string ac_opening_standBy_player;
	private AudioClip ac_opening_active;
	public string[] ac_opening_standBy_alternate;	// the alternative audio clip name
	
	public string ani_opening_standby = "standby_0";
    public string[] ani_opening_standBy_alternate;
	
	public static CageController GetInstance()
	{
		return _instance;	
	}
	
	void Awake ()
	{
		_instance = this;
		GameController.OnGameStateChanged += HandleGameControllerOnGameStateChanged;
		PlayerController.OnStartAnimation += onPlayerStartedAnimation;
		
	}
	
	void OnDestroy()
	{
		GameController.OnGameStateChanged -= HandleGameControllerOnGameStateChanged;
		PlayerController.OnStartAnimation -= onPlayerStartedAnimation;
		PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
	}
	
	private float _globalAudioVolume;
	void HandleGameControllerOnGameStateChanged (GameController.gameState arg1, GameController.gameState arg2)
	{
		// Leaving missionReport for any state other than opening mutes both sources; the volume
		// comes back only on the next entry into missionReport.
		if(arg1 == GameController.gameState.missionReport && arg2 != GameController.gameState.opening ){
			audio.volume = 0;
			audio_player.volume = 0;
		}
		
		if(arg2 == GameController.gameState.missionReport){
			audio.volume = _globalAudioVolume;
			audio_player.volume = _globalAudioVolume;
			playIdle();	
		}else if(arg2 == GameController.gameState.opening){
			playActive();	
		}
	}
	
	void Start ()
	{
		if(audio_player == null){
			// Created here only when none is assigned; it loops and is stopped so nothing plays
			// until a player animation is matched.
			audio_player = gameObject.AddComponent<AudioSource>();	
			audio_player.loop = true;
			audio_player.playOnAwake = false;
			audio_player.Stop();
		}
		ac_opening_active =  AudioContainer.getAudioClip("opening_active");
		
		// The chained assignment gives both sources and the stored global volume the saved
		// settings value.
		audio.volume = audio_player.volume = _globalAudioVolume = PlayerData.settingsSoundVolume;	
		PlayerData.OnSoundVolumeChanged += new System.Action<float>(onSoundVolumeChanged);
		StartCoroutine("startIdle");
	}
	
	IEnumerator startIdle()
	{
		// Defers playIdle to the next frame, after this frame's Start calls have run.
		yield return null;
		playIdle();	
	}
	
	void onSoundVolumeChanged (float v)
	{
		audio.volume = audio_player.volume = _globalAudioVolume  = v;
		
	}

	void onPlayerStartedAnimation (string ani)
	{
		// Stopped first, so an animation name that matches no entry leaves the player sound
		// silent.
		audio_player.Stop();
		
		// Index -1 pairs ani_opening_standby with ac_opening_standBy_player; each index i pairs
		// ani_opening_standBy_alternate[i] with ac_opening_standBy_alternate[i], so the clip array
		// needs at least as many entries as the animation array.
		for(int i = -1 ; i < ani_opening_standBy_alternate.Length ; i ++){
			string s = string.Empty;
			if(i == -1){
				s = ani_opening_standby;
			}else{
				s = ani_opening_standBy_alternate[i];
			}
			
			if(s == ani){
				if(i ==-1){
					if(!string.IsNullOrEmpty(ac_opening_standBy_player)){
						audio_player.loop = true;
						audio_player.Stop();
						audio_player.clip = AudioContainer.getAudioClip(ac_opening_standBy_player);
						audio_player.Play();
					}
				}else{
					if(!string.IsNullOrEmpty(ac_opening_standBy_alternate[i])){
						audio_player.loop = true;
						audio_player.Stop();
						audio_player.clip = AudioContainer.getAudioClip(ac_opening_standBy_alternate[i]);
						audio_player.Play();
					}
				}
			
			}
		}
	}
	
	
	public void playIdle()
	{
		_lastAlternateIndex = -1;
		if(checkCanPlayAnimation()){
			if(ani.gameObject.activeSelf == false)
				ani.gameObject.SetActive(true);
			ani.Stop();
			ani.CrossFade("standby_0");
		}else{
			ani.Stop();	
			ani.gameObject.SetActive(false);
		}
			
		if(!string.IsNullOrEmpty(ac_opening_standBy)){
			audio.loop = true;
			audio.Stop();
			audio.clip =  AudioContainer.getAudioClip(ac_opening_standBy);
			audio.Play();
		}
		
		foreach( PlayerController pc in GameController.GetInstance().playerControllers){
			pc.animation.Stop();
			pc.playAnimation(pc.clipStandby.name,1f);
		}

	}
	
	public void playIdleAlternate()
	{
		if(ac_opening_standBy_alternate.Length == 0)
			return ;
		// The clip array's length sets the range, so ani_opening_standBy_alternate needs at least
		// as many entries. Example: with _lastAlternateIndex 2, a draw of 1 becomes 0 and a draw
		// of 0 becomes -1, which falls back to playIdle.
		int i = UnityEngine.Random.Range(0,ac_opening_standBy_alternate.Length);
		i = _lastAlternateIndex >= i ? i - 1 :  i;
		if( i == -1){
			playIdle();	
			return ;	
		}
		if(checkCanPlayAnimation()){
			if(ani.gameObject.activeSelf == false)
				ani.gameObject.SetActive(true);
			ani.Stop();
			ani.CrossFade(ani_opening_standBy_alternate[i]);
		}else{
			ani.Stop();	
			ani.gameObject.SetActive(false);
		}
	
		foreach( PlayerController pc in GameController.GetInstance().playerControllers){
			pc.playAnimation(pc.clipStandby.name,1f);
		}
	}
	
	public void playActive()
	{
		if(checkCanPlayAnimation()){
			if(ani.gameObject.activeSelf == false)
				ani.gameObject.SetActive(true);
			Debug.Log("play active");
			ani.CrossFade("active_0");
		}else{
			ani.Stop();	
			ani.gameObject.SetActive(false);
		}
	
		// The active clip plays once (loop off), unlike the looping idle clip.
		audio.loop = false;
		audio.Stop();
		audio.clip = ac_opening_active;
		audio.Play();
	}
	
	public void stop()
	{
		ani.Stop();
		audio.Stop();
	}
	
	public void turnOnAudio(bool  b)
	{
		// Stopping the running fade first keeps two fades from fighting over the volume.
		StopCoroutine("turnOnAudioRoutine");
		StartCoroutine("turnOnAudioRoutine",b);	
	}
	
	IEnumerator turnOnAudioRoutine(bool b)
	{
		if(b == false){
			while(audio.volume > 0){
				// At 0.02 per frame, a fade from volume 1 to 0 takes 50 frames; the final
				// assignment clamps any overshoot.
				audio.volume -= 0.02f;
				yield return null;
			}
			
			audio.volume = 0;
		}else{
			while(audio.volume < _globalAudioVolume){
				audio.volume += 0.02f;
				yield return null;
			}
			
			audio.volume = _globalAudioVolume;
		}
	}
	
	bool checkCanPlayAnimation()
	{
		bool result = false;
		// Returns true only for AstroBoy_Run with one of the three listed characters, or for any
		// character in Doraemon.
		if(GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.AstroBoy_Run){
			if(PlayerData.currentCharacter == "AstroBoy" || PlayerData.currentCharacter =="Atom2" || PlayerData.currentCharacter == "Atom3"){
				result = true;	
				Debug.Log("can play animation atom");
			}
		}else if(GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.Doraemon){
			result = true;
			Debug.Log("can play animation dc");	
		}
		return result;
	}
}
