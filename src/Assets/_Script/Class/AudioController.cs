/*
 * Plays background music on the required AudioSource: the title track at start, then the first
 * road theme's track on run preparation, then fades to the title, character-shop or theme tracks
 * on game-state and theme-change events. A change of track goes through two flags. fadeOutMusic
 * lowers the volume, loads _nextMusic and sets the fade-in flag, and fadeInMusic raises the volume
 * back to the music-volume setting. Update also moves pitch toward goalPitch, which is derived
 * from the first player's speed; goalPitch is set every frame, once per clip loop or per theme
 * change. Handlers are subscribed in Awake and removed in OnDestroy, and GetInstance returns the
 * most recently awakened instance.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public 
class AudioController : MonoBehaviour {
	
	/// <summary>
	/// Update checks the continuous mode first, so it overrides the progressive mode when both are
	/// set.
	/// </summary>
	public bool setPitchContinuously;
	public bool setPitchProgressively;
	public bool setPitchPerStage;
	public bool SetPitchContinuously{get{return setPitchContinuously;}set{setPitchContinuously = value;}}
	public bool SetPitchProgressively{get{return setPitchProgressively;}set{setPitchProgressively = value;}}
	public bool SetPitchPerStage{get{return setPitchPerStage;}set{setPitchPerStage = value;}}
	public AudioSource uiAudio;
	public string charShopMusic;
	private float progress;
	
	public float MaxPitch{get{return maxPitch;}set{maxPitch = value;}}
	public float PitchLerp{get{return pitchLerp;}set{pitchLerp = value;}}
	/// <summary>
	/// Caps how far one clip loop can raise goalPitch above the current pitch in progressive mode.
	/// </summary>
	public float maxPitchChangePerProgress = 0.2f;
	public float maxPitch = 1.5f;
	public float pitchLerp = 25f;
	private float goalPitch = 1f;

	public string titleMusic = string.Empty;
	public float menuMusicLerp = 3f;
	public float gameMusicLerp = 1f;
	float _musicLerp = 1f;
	bool _isFadingOutMusic = false;
	bool _isFadingInMusic = false;
	int _nextThemeMusicIndex = 0;
	string _nextMusic;
	
	static AudioController _instance = null;

	void Awake(){
		_instance = this ;
		GameController.OnPrepareRun += new System.Action(onPrepareRun);	
		RoadController.OnThemeChangeCompleted += new System.Action<RoadTheme>(onThemeChangeCompleted);
		GameController.OnGameFinishedDistance += new System.Action<int>(onGameFinishedDistance);
		GameController.OnGameStateChanged += new System.Action<GameController.gameState, GameController.gameState>(onGameStateChanged);
		// A second AudioSource, used for one-shot UI sounds at the sound-volume setting rather
		// than the music one.
		uiAudio = gameObject.AddComponent<AudioSource>();
	}
	
	void OnDestroy(){
		GameController.OnPrepareRun -= new System.Action(onPrepareRun);	
		RoadController.OnThemeChangeCompleted -= new System.Action<RoadTheme>(onThemeChangeCompleted);	
		GameController.OnGameFinishedDistance -= new System.Action<int>(onGameFinishedDistance);
			GameController.OnGameStateChanged -= new System.Action<GameController.gameState, GameController.gameState>(onGameStateChanged);
	}

	void Start ()
	{
		audio.volume = PlayerData.settingsMusicVolume;
		audio.clip = AudioContainer.getMusic(titleMusic);
		audio.Play();
	}
	
	void Update ()
	{
		fadeOutMusic();
		fadeInMusic();
	 	if (setPitchContinuously && GameController.GetInstance().currentGameState == GameController.gameState.playing){
			// This maps the speed range to the pitch range. For example, start 10, max 20, speed
			// 15 and maxPitch 1.5 give 1+0.5*(1-5/10) = 1.25.
			goalPitch = 1+(maxPitch-1)*(1-(GlobalSettings.GetInstance().playerSpeedMax-GameController.GetInstance().playerControllers[0].playerSpeed)/ (GlobalSettings.GetInstance().playerSpeedMax-GlobalSettings.GetInstance().playerSpeedStart));
		}else if (setPitchProgressively && audio.isPlaying){		
			// Real playback time of one loop is clip length divided by pitch, so progress passes 1
			// once per loop.
			progress += Time.deltaTime / (audio.clip.length / audio.pitch);
			if (progress > 1){
				progress-=1;
				if (GameController.GetInstance().currentGameState == GameController.gameState.playing){
					goalPitch = 1+(maxPitch-1)*(1-(GlobalSettings.GetInstance().playerSpeedMax-GameController.GetInstance().playerControllers[0].playerSpeed)/ (GlobalSettings.GetInstance().playerSpeedMax-GlobalSettings.GetInstance().playerSpeedStart));
					// With pitch 1.0 and a computed goal of 1.5, the goal is clamped to 1.2.
					goalPitch = Mathf.Clamp(goalPitch,1f,audio.pitch+maxPitchChangePerProgress);
				}
			}
		}
		if (audio.pitch != goalPitch && audio.isPlaying){
			 // The factor is tiny: 60 fps with pitchLerp 25 gives about 0.0004 per frame, so pitch
			 // drifts slowly.
			 audio.pitch = Mathf.Lerp(audio.pitch,goalPitch,Time.deltaTime*0.001f * pitchLerp);
		}
	
	}

	void fadeOutMusic()
	{
		if(!_isFadingOutMusic)
			return ;
		
		// Lerping toward 0 never reaches it, so the fade ends below 0.1 and snaps to 0.
		if(audio.volume > 0.1f){
			audio.volume = Mathf.Lerp(audio.volume,0,Time.deltaTime * _musicLerp);
		}else{
			// With no next track, the current clip is left playing at volume 0.
			if(!string.IsNullOrEmpty(_nextMusic)){
				audio.clip = AudioContainer.getMusic(_nextMusic);
                audio.Play();
				_isFadingInMusic = true;
			}
			_isFadingOutMusic = false;	
			audio.volume = 0;
		}
		
	}
	
	void fadeInMusic()
	{
		if(!_isFadingInMusic)
			return ;
		
		float v = PlayerData.settingsMusicVolume;
		
		// The fade stops within 0.01 of the target and snaps to it.
		if(audio.volume <= v - (0.01f)){
			audio.volume = Mathf.Lerp(audio.volume,v,Time.deltaTime * _musicLerp);
		}else{
			audio.volume = v;
			_isFadingInMusic = false;	
		}	
	}
	
	
	
	/// <summary>
	/// Resets all fade and pitch state and starts the first theme's track at full volume with no
	/// fade.
	/// </summary>
	void onPrepareRun()
	{
		_isFadingInMusic = false;
		_isFadingOutMusic  = false;
		audio.pitch = 1f;
		goalPitch = 1f;
		progress = 0f;
		_musicLerp = gameMusicLerp;
        audio.volume = PlayerData.settingsMusicVolume;
        audio.clip = AudioContainer.getMusic(RoadController.GetInstance().roadThemes[0].BGM);
		audio.Play();
	}
	
	/// <summary>
	/// Leaving the mission report or entering the opening fades to the title track unless it is
	/// already playing. Entering the character store does the same with the shop track.
	/// </summary>
	void onGameStateChanged(GameController.gameState lastGameState, GameController.gameState currentGameState)
	{
		if(lastGameState == GameController.gameState.missionReport){
			_musicLerp = menuMusicLerp;
			if( audio.clip!=null && audio.clip.name != titleMusic ) {
				_isFadingInMusic=false;
				_isFadingOutMusic=true;
				if(!string.IsNullOrEmpty(titleMusic)) {
					_nextMusic = titleMusic;
				}
			}
		}
		
		if(currentGameState == GameController.gameState.opening){
			_musicLerp = menuMusicLerp;
			if( audio.clip!=null && audio.clip.name != titleMusic ) {
				_isFadingInMusic=false;
				_isFadingOutMusic=true;
				if(!string.IsNullOrEmpty(titleMusic)) {
					_nextMusic = titleMusic;
				}
			}
		}
		
		if(currentGameState == GameController.gameState.characterStore &&
			!string.IsNullOrEmpty(charShopMusic) &&
			audio.clip!=null && audio.clip.name != charShopMusic) {
				_musicLerp = menuMusicLerp;
				_isFadingInMusic=false;
				_isFadingOutMusic=true;
				_nextMusic = charShopMusic;
		}
	}
	
	/// <summary>
	/// Tracks are matched by clip name against the theme's BGM name.
	/// </summary>
	void onThemeChangeCompleted(RoadTheme rt)
	{	
		// play the bgm of current theme
		if(audio.clip == null || rt.BGM != audio.clip.name){
			_nextMusic =  RoadController.GetInstance().roadThemes[rt.themeIndex].BGM;
			_isFadingOutMusic = true;
			_isFadingInMusic = false;
		}
		
		if(setPitchPerStage){
			// Unlike progressive mode, this goal is not clamped.
			goalPitch = 1+(maxPitch-1)*(1-(GlobalSettings.GetInstance().playerSpeedMax-GameController.GetInstance().playerControllers[0].playerSpeed)/ (GlobalSettings.GetInstance().playerSpeedMax-GlobalSettings.GetInstance().playerSpeedStart));
		}
        
	}

	void onGameFinishedDistance (int obj)
	{
	}
	
	public static AudioController GetInstance()
	{
		return _instance;	
	}
	
	void play_ui_on_off_items()
	{
		uiAudio.volume = PlayerData.settingsSoundVolume;
		uiAudio.PlayOneShot(AudioContainer.getAudioClip("ui_on_off_items"));
	}
}
