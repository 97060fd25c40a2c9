#define DEBUG_POWERUPS

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Muneris;

public class GameController : MonoBehaviour {
	public enum gameState { startMenu, resumeCountDown, pauseMenu, playing, options, missions, store, 
		missionReport, gameOver, stats, IAP, characterStore, leaderboard, facebookList, opening, dailyBonus, 
		notEnoughCoins, askForContinue, askQAQuestion, notEnoughGems}
	public static event System.Action OnInPurchaseDialogFromCharStore;
	public static event System.Action<gameState> OnInPurchaseDialog;
	public static event System.Action<int> OnGameFinishedDistance;
	public static event System.Action<gameState,gameState> OnGameStateChanged;
	public static event System.Action OnPrepareRun;
	public static event System.Action OnGameStarted;
	public static event System.Action<int> OnNewHighscore;
	public static event System.Action<float> OnComboBonusRequirementChanged;
	
	public static event System.Action<int> OnCoinsToNextStarSegmentChanged;
	public static event System.Action<int> OnCoinsChanged;
	public static event System.Action<int> OnPlayerDie;
    public static event System.Action<int> OnGemsChanged;
	public static event System.Action<int> OnScoreChanged;
	public static event System.Action<int> OnAchievedMissionsChanged;
	public static event System.Action<int> OnDistanceChanged;
	public static event System.Action<int> OnStarSegmentLevelChanged;
	public static event System.Action<int> OnNormalCoinsCollectedChanged;
	public static event System.Action<int> OnNumCoinsUsedInThisRoundChanged;
	public static event System.Action<float> OnHealthHelmChanged;
	public static event System.Action<float> OnHealthShieldChanged;
	public static event System.Action<float> OnHealthBootsChanged;
	public static event System.Action<bool> OnAhead1000Visible;
	public static event System.Action<bool> OnAhead2500Visible;
	public static event System.Action<bool> OnResurrectVisible;
	public static event System.Action<float> OnStaminaChanged;

	public static event System.Action OnGameInit;

	public int _dieCount;
	private static GameController _Instance;

	[HideInInspector]
	public List<PlayerController> playerControllers = new List<PlayerController>();
	private List<gameState> _previousIAPRoutineState = new List<gameState>();

	
	[HideInInspector]
	public GameObject playerHolder;
	public GameObject FootballPrefab;
	public GameObject[] characters;
	[HideInInspector]
	public int lifeLeft = 3;
	public Camera ui_GAME_Camera;
	public GameObject floor;
	public gameState currentGameState;
	public UILabel gameoverDeathReason;
	
	public UISprite gameOverDeathPic;
	private UILocalizeWithFont _UILocalizeWithFont_gameoverReason;

	private int _CurrentCoins { get {return _currentCoins;} set {
			_currentCoins = value;
			if(OnCoinsChanged != null)
				OnCoinsChanged(_currentCoins);
		}
	}
	
	private int _CurrentGems { get {return _currentGems;} set {
			_currentGems = value;
			if(OnGemsChanged != null)
				OnGemsChanged(_currentGems);
		}
	}
	
	private int _CurrentScore { get {return _currentScore;} set {
			if(OnScoreChanged != null && _currentScore != value)
				OnScoreChanged(value);
			_currentScore = value;
		}
	}
	private int _CurrentDistanceRun { get {return _currentDistanceRun;} set {
			_currentDistanceRun = value;
			if(OnDistanceChanged != null)
				OnDistanceChanged(_currentDistanceRun);
		}
	}
	private int _CoinsToNextStarSegment { get {return _coinsToNextStarSegment;} set{
			_coinsToNextStarSegment = value;
			if(OnCoinsToNextStarSegmentChanged != null)
				OnCoinsToNextStarSegmentChanged(_coinsToNextStarSegment);
		}
	}
	private int _StarSegmentLevel { get {return _starSegmentLevel;} set {
			_starSegmentLevel = value;
			if(OnStarSegmentLevelChanged != null)
				OnStarSegmentLevelChanged(_starSegmentLevel);
		}
	}
	private int _NormalCoinsCollected { get {return _normalCoinsCollected;} set {
			_normalCoinsCollected = value;
			if(OnNormalCoinsCollectedChanged != null)
				OnNormalCoinsCollectedChanged(_normalCoinsCollected);
		}
	}
	private int _NumCoinsUsedInThisRound { get { return _numCoinsUsedInThisRound; } set {
			_numCoinsUsedInThisRound = value;
			if(OnNumCoinsUsedInThisRoundChanged != null)
				OnNumCoinsUsedInThisRoundChanged(_numCoinsUsedInThisRound);
		}
	}
	private int _AchievedMissionCount { get { return _achievedMissionCount; } set {
			_achievedMissionCount = value;
			if(OnAchievedMissionsChanged != null)
				OnAchievedMissionsChanged(_achievedMissionCount);
		}
	}
	public float _CurrentStamina { get { return _currentStamina; } set {
			_currentStamina = value;
			if(OnStaminaChanged != null)
				OnStaminaChanged(value);
		}
	}

	private bool _playerInitialised = false;

	private bool _isPreparingRun = false;

	private int _numGamesPlayed = 0;
	private bool _isShowingAD = false;
	
	// static powerup variables
	public static int PowerupMagnet = 0;
	public static int PowerupMagaCoin = 0;
	public static int PowerupInvisibility = 0;
	public static int PowerupBoost = 0;
	public static int PowerupCoinsValue = 0;

	private int _currentDistanceRun = 0;
	private int _currentScore = 0;
	private int _currentCoins = 0;
	private int _currentGems = 0;
	private float _currentStamina = 0;
	private int _coinsToNextStarSegment = 0;

	/// <summary> the combo to receive bonus score, level 1 means one star, level 2 means two stars </summary>
	private int _starSegmentLevel = 0;
	private int _lastStarSegmentLevel = -1;
	
	/// <summary> current get one star count in this run </summary>
	private int _starLevel1Count = 0;
	/// <summary> current get two star count in this run </summary>
	private int _starLevel2Count = 0;
	/// <summary> current get three star count in this run </summary>
	private int _starLevel3Count = 0;

	private int _normalCoinsCollected = 0;
	private int _numCoinsUsedInThisRound = 0;
	public int numCoinsUsedLastRound = 0;

	private float _ahead1000Visible = 0;
	private float _ahead2500Visible = 0;

	private string _cellMessage;
	private float _cellMessageFade;
	
	private AudioSource _music;

	private Vector3 _puMagnetScale;
	private Vector3 _puInvisScale;
	private Vector3 _puBoostScale;

	private int _flyOffCoinIndex;

	private string _deathMessageKey = "gameover_generic_1";
	
	public bool isUtilButtonPressed { get; set; }

	public UISprite puMagnet;
	public UISprite puInvis;
	public UISprite puBoost;

	private Mission _mission;
	private float _missionDisplayTimeOut = 0;
	
	public TweenColor tc_Magnet;
	public TweenColor tc_Invis;
	public TweenColor tc_Boost;

	public List<UISprite> flyOffCoins;
	public List<TweenColor> flyOffCoinsTweenColor;
	public List<UIButtonTween> flyOffCoinsButtonTween;
	public Transform flyOffPos;

	public GameObject missionButton;
	private int _achievedMissionCount = 0;

	public GameObject p_openingEffect;
	
	public ParticleSystem ps_SliderBarStar;
	public ParticleSystem ps_SliderBarStarLayout;
	private float coinSliderBarEffTimeRemain = 0;

	public Transform tran_StarUpgrade;
	public GameObject[] go_StarUpgradeEff;
	public int[] comboGetBonusScore;
	public int[] comboBonusRequirement;
	public UIButtonTween uibt_ComboScoreAdd;
	public TweenColor tc_ComboScoreAdd;
	public TweenTransform tt_ComboScoreAdd;
	public TweenScale ts_ComboScoreAdd;
	public UILabel uiLabel_ComboSoreAdd;

	public bool isRestartingGame = false;
	private bool _isFadingOutMusic;
	private bool _isFadingInMusic;

	private int _numOfThemePerGame;
	private int _numOfRunPerSession;
	private int _continuousTimes = 0;
	public CurrencyType continueCurrencyType = CurrencyType.Coin;
	public int numOfGameToShowTakeOver = 1;
	public int continuePrice = 100;
	public bool alwaysContinue = false;
	public bool hasResumeCountdown = false;
	public UITweener d_resumeTween;

	public bool checkEnergy;
	public bool checkStamina;
	
	public GameObject uiLostLive;
	public GameObject uiQuestion;
	public GameObject uiCorrectAns;
	public GameObject uiWrongAns;
	public DieNotification dieNotification;
	public int answeredQuestion = 0;
	public bool allAnswerCorrect = false;

	private float healthHelm = 0;
	private float healthShield = 0;
	private float healthBoots = 0;

	public Transform prefab_bus;
	
	public List<CustomLocalNotification> customLocalNotificationList;
	
	public UILabel shieldAmountLabel;
	public UILabel bootAmountLabel;
	public GameObject tournamentResultButton;
	public GameObject playAgainButton;

	public bool blockBackBtn = false;

	public static GameController instance
	{
		get
		{
			return _Instance;
		}
	}

	public bool playerInitialised
	{
		get
		{
			return _playerInitialised;
		}
	}
	
	void OnApplicationPause(bool b)
	{
		if(b)
		{
			if(currentGameState == gameState.playing)
				changeGameState(gameState.pauseMenu);
			
			SetGUIStates();
		}
		else
		{
			_numOfRunPerSession = 0;
		}
	}

	void Awake()
	{
		_Instance = this;
		addListener();
	}

	void OnDestroy()
	{
		removeListener();
	}

	[ContextMenu("Delete All Saves")]
	void ResetAll()
	{
		PlayerPrefs.DeleteAll();
		PlayerData.InitSaves();
	}

	[ContextMenu("Add Coins")]
	void addCoins()
	{
		PlayerData.currency += 50000;
	}
	[ContextMenu("Add 10 Gems")]
	void addGems10()
	{
		PlayerData.gems += 10;
	}
	[ContextMenu("Add 100 Gems")]
	void addGems100()
	{
		PlayerData.gems += 100;
	}
	
	// Use this for initialization
	void Start()
	{
		Localization localization = Localization.instance;
		Debug.Log(localization.Get("You've received"));
		
		SetUpNotification();
		SetGUIStates();
		_numOfThemePerGame = 0;

		if(GetComponentInChildren<AudioController>() == null){
			gameObject.AddComponent<AudioController>();
		}

		string charname = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().ownedChar;

		PlayerData.setCharacterUnlocked( charname, true);
		Debug.Log("set char unlocked: " + charname);

		createCharacter();
		
		_puBoostScale = puBoost.transform.localScale;
		_puInvisScale = puInvis.transform.localScale;
		_puMagnetScale = puMagnet.transform.localScale;

		if( GetComponentInChildren<PPAController>() == null){
			GameObject ppaContainer = new GameObject("PPAController");
			ppaContainer.AddComponent<PPAController>();
			ppaContainer.transform.parent = this.transform;
		}
		if(OnGameInit != null)
			OnGameInit();
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.N))
		{
			guiEvent(GuiEvents.GuiEventType.MainMenu);
			guiEvent(GuiEvents.GuiEventType.TapToStart);
		}
		else if(Input.GetKeyDown(KeyCode.B))
		{
			allAnswerCorrect = true;
			answeredQuestion = 0;
			guiEvent(GuiEvents.GuiEventType.AskQuestion);
		}

		initialise();
		
		if(_cellMessageFade > 0){
			_cellMessageFade -= Time.deltaTime * 0.25f;
		}
		
		UpdateGUI();
		UpdateScore();
		updateUtils();
		checkBackBtnClicked();
		updateThemeChange();
		

		if (checkStamina)
		{
			if (currentGameState == gameState.playing &&_currentStamina >= 0 && 
				playerHolder.GetComponent<PlayerMovement>().currentCell.type != RoadCell.cellType.I_Tile_TunnelInterior &&
				playerHolder.GetComponent<PlayerMovement>().currentCell.type != RoadCell.cellType.I_Tile_Tunnel)
			{
				_CurrentStamina -= Time.deltaTime * GlobalSettings.GetInstance().staminaDrainPerSecond;
				if (_CurrentStamina < 0)
				{
					playerHolder.GetComponent<PlayerMovement>().GetActivePlayerController().killPlayer(PlayerController.playerCollisionResult.noStamina);
				}
			}
		}
	}

	public int GetGamesPlayed ()
	{
		return _numGamesPlayed;
	}
	
	public void AddCurrentGems ( int i ) {
		_CurrentGems += i;
	}
	
	public void AddCurrentCoins ( int i ) {
		_CurrentCoins += i;
	}
	
	public static void UpdateSnapshotPowerups ()
	{
		PowerupMagnet = PlayerData.powerupMagnet;
		PowerupMagaCoin = PlayerData.powerupMegaCoin;
		PowerupBoost = PlayerData.powerupBoost;
		PowerupCoinsValue = PlayerData.powerupCoinValues;
		PowerupInvisibility = PlayerData.powerupInvisibility;
	}

	public void unlockMission(MissionsController.MissionList mission) {
		PlayerData.lastTimeHaveSentAchievement = false;
		_AchievedMissionCount++;
	}

	public int currentCoins
	{
		get
		{
			return _CurrentCoins;
		}
	}
	
	public int currentScore
	{
		get
		{
			return _CurrentScore;
		}
	}
	
	public int starSegmentLevel
	{
		get
		{
			return _StarSegmentLevel;
		}
	}

	public int currentMultiplier
	{
		get
		{
			return 1 + PlayerData.getAchievedMissionCount();
		}
	}
	
	public bool ahead1000Active
	{
		get;set;
	}
	
	public bool ahead2500Active
	{
		get;set;
	}

	public float HealthHelm
	{
		get
		{
			return healthHelm;
		}
		set
		{
			healthHelm = value;
			if(OnHealthHelmChanged != null)
				OnHealthHelmChanged(healthHelm);
		}
	}

	public float HealthShield
	{
		get
		{
			return healthShield;
		}
		set
		{
			healthShield = value;
			if(shieldAmountLabel != null && healthShield >= 0)
			{
				shieldAmountLabel.text = healthShield.ToString();
			}
			if(OnHealthShieldChanged != null)
				OnHealthShieldChanged(healthShield);
		}
	}
	public float HealthBoots
	{
		get
		{
			return healthBoots;
		}
		set
		{
			healthBoots = value;
			if(bootAmountLabel != null && healthBoots >= 0)
			{
				bootAmountLabel.text = healthBoots.ToString();
			}
			if(OnHealthBootsChanged != null)
				OnHealthBootsChanged(healthBoots);
		}
	}
	
	public bool isAheadUsed { get; set; }

	public int numResurrectUsed { get; set; }
	
	public int numStumbles { get; set; }

	public int numPowerupsCollected { get; set; }

	public int AchievedMissionsCount{
		get{ 
			return _achievedMissionCount;
		}
	}

	public Vector3 puMagnetScale
	{
		get
		{
			return _puMagnetScale;
		}
	}
	public Vector3 puInvisScale
	{
		get
		{
			return _puInvisScale;
		}
	}
	public Vector3 puBoostScale
	{
		get
		{
			return _puBoostScale;
		}
	}

	public void boost1000()
	{
		FlurryController.LogEvent("Utility Usage","Type",StoreUtil.UtilityType.Ahead1000.ToString());
		ahead1000Active = true;
		isAheadUsed = true;
		
		if(OnAhead1000Visible != null)
			OnAhead1000Visible(false);
		if(OnAhead2500Visible != null)
			OnAhead2500Visible(false);
		
		puBoost.gameObject.SetActive(true);
		PlayerData.utilsAhead1000--;
		foreach(PlayerController pc in playerControllers)
		{
			pc.startBoost();
			pc.pickPowerup(PowerupsController.PowerupType.Boost);
		}
		playerHolder.audio.PlayOneShot(AudioContainer.getAudioClip("ui_consumable"));
	}

	public void boost2500()
	{
		FlurryController.LogEvent("Utility Usage","Type",StoreUtil.UtilityType.Ahead2500.ToString());
		ahead2500Active = true;
		isAheadUsed = true;
		
		if(OnAhead2500Visible != null)
			OnAhead2500Visible(false);
		if(OnAhead1000Visible != null)
			OnAhead1000Visible(false);
		
		puBoost.gameObject.SetActive(true);
		PlayerData.utilsAhead2500--;
		foreach(PlayerController pc in playerControllers)
		{
			pc.startBoost();
			pc.pickPowerup(PowerupsController.PowerupType.Boost);
		}
		playerHolder.audio.PlayOneShot(AudioContainer.getAudioClip("ui_consumable"));
	}

	public void utilButtonPressed(bool isPressed)
	{
		isUtilButtonPressed = isPressed;
	}
	
	public static void onDialogClicked(string option)
	{
		Localization localization = Localization.instance;
		
		if(option == localization.Get(AppConfigController.GetCurrentAppConfig().quitAppConfirmText ))
		{
			switch(_Instance.currentGameState)
			{
			case gameState.startMenu:
				Application.Quit();
				break;
			default:
				break;
			}			
		}
	}

	static void onIAPMoneyReceived (int amount, string msg) {
		PlayerData.currency += amount;
		Localization localization = Localization.instance;
		MenuController.ShowPopUP(localization.Get("You've received") +  " " + amount + " " + localization.Get("Coins") + "!" + (string.IsNullOrEmpty(msg) ? string.Empty : "\n" + msg));
	}
	
	public static void onIAPGemReceived (int amount, string msg) {
		PlayerData.gems += amount;
		Localization localization = Localization.instance;
		MenuController.ShowPopUP(localization.Get("You've received") +  " " + amount + " " + (amount>1?localization.Get("Gems"):localization.Get("Gem")) + "!" + (string.IsNullOrEmpty(msg) ? string.Empty : "\n" + msg));
	}
	
	void updateThemeChange () {
		Camera.mainCamera.backgroundColor = Color.Lerp(Camera.mainCamera.backgroundColor, RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].backGroundColor, Time.deltaTime);
		RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].backGroundColor, Time.deltaTime);
	}
	
	/// <summary>
	/// delete the old Character that is not matching the persistant data and create a new playerkeep the team in current state
	/// </summary>
	void createCharacter()
	{
		if(playerHolder != null){
			foreach (PlayerController pc in playerControllers) {
				DestroyObject(pc.gameObject);
			}
			playerHolder.GetComponent<PlayerMovement>().UnHook();
			Destroy(playerHolder);
		}
		
		playerControllers.Clear();
		
		playerHolder = new GameObject();
		PlayerMovement pm = playerHolder.AddComponent<PlayerMovement>();
		PlayerController.OnBoostStarted += pm.onBoostStarted;
		pm.gameController = this;
		pm.football = Instantiate(FootballPrefab) as GameObject;
		pm.football.transform.parent = playerHolder.transform;
		pm.football.transform.localScale = new Vector3(3,3,3);
		pm.football.GetComponent<BallAnimation>().gameController = this;
		
		playerHolder.AddComponent<AudioSource>();
		playerHolder.name = "PlayersContainer";
		
		for(int i = 0; i < 3; i+=1)
			CreatePlayer();
	}
	
	void CreatePlayer()
	{
		GameObject playerChar = instantiateCharacter(PlayerData.currentCharacter);
		PlayerController wc = playerChar.transform.GetComponent<PlayerController>();
		
		if(PlayerData.GetCharacterShirt(PlayerData.currentCharacter) != string.Empty)
		{
			Debug.Log("Change shirt to "+PlayerData.GetCharacterShirt(PlayerData.currentCharacter));
			SkinnedMeshRenderer smr = playerChar.GetComponentInChildren<SkinnedMeshRenderer>();
			Material[] m = smr.sharedMaterials;
			m[1] = Resources.Load("Shirt/Materials/Shirt_footballKit_" + PlayerData.GetCharacterShirt(PlayerData.currentCharacter) + "P") as Material;
			smr.sharedMaterials = m;
		}
		else
		{
			SkinnedMeshRenderer smr = playerChar.GetComponentInChildren<SkinnedMeshRenderer>();
			Material[] m = smr.sharedMaterials;
			m[1] = Resources.Load("Shirt/Materials/Shirt_footballKit_DefaultP") as Material;
			smr.sharedMaterials = m;
		}
		
		if(wc != null)
		{
			wc.gameController = this;
			wc.checkAndEnableUpgrades();
			playerChar.transform.parent = playerHolder.transform;
			playerControllers.Add(wc);
		}
		else
			Destroy(playerChar);
	}
	
	GameObject instantiateCharacter(string character)
	{
		GameSeries seriesType = GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType ();
		// return first char if given name doesnt match any character
		foreach (GameObject go in characters ) {
			if(go.GetComponent<PlayerController>().playerCharacter == character){
				return Instantiate(go) as GameObject;
			}
		}
		
		if(characters.Length == 0)
			Debug.LogError("GameController does not contain any characters");
		// if there is character but not matching
		return Instantiate(characters[0]) as GameObject;
	}
	
	void initialise()
	{
		if(!_playerInitialised && RoadController.GetInstance().initialized)
		{
			ResetPlayers();
			PlayerController.PlayerEvent += playerEvent;
			
			_playerInitialised = true;
		}
	}
	
	void UpdateGUI()
	{	

		// Update slide bar on coin collection
		if( currentGameState == gameState.playing) {
			sliderBarEffChecking();
			for(int i=0; i<flyOffCoins.Count; ++i)
			{
				if(flyOffPos != null)
				{
					flyOffCoins[i].transform.position = Vector3.Slerp( flyOffCoins[i].transform.position, 
					                                                                flyOffPos.position, Time.deltaTime * 5);
				}
				else
				{
					flyOffCoins[i].transform.localPosition = Vector3.Slerp( flyOffCoins[i].transform.localPosition, 
							new Vector3(35, 375, -1), Time.deltaTime * 5);
				}
				flyOffCoins[i].transform.localScale = Vector3.Slerp( flyOffCoins[i].transform.localScale, 
				                                                    Vector3.zero, Time.deltaTime * 2.5f);
			}
		}

		//Update GameOver
		if(currentGameState == gameState.gameOver)
		{
			Localization localization = Localization.instance;
			gameoverDeathReason.text = localization.Get(_deathMessageKey);
		}

		
	}
	private void sliderBarEffChecking()
	{
		if(coinSliderBarEffTimeRemain > 0)
		{
			coinSliderBarEffTimeRemain -= Time.deltaTime;
			ps_SliderBarStarLayout.emissionRate = 5f;
			ps_SliderBarStar.emissionRate = 5f;
		}
		else
		{
			ps_SliderBarStarLayout.emissionRate = 0f;
			ps_SliderBarStar.emissionRate = 0f;
		}
		
	}
	
	void setupUtils()
	{
		ahead1000Active = false;
		ahead2500Active = false;
		
		foreach(PlayerController pc in playerControllers)
		{
			pc.enableWings(false);
		}
		
		if(PlayerData.utilsAhead2500 > 0)
		{
			_ahead2500Visible = 1;
			if(OnAhead2500Visible != null)
				OnAhead2500Visible(true);
		}
		if(PlayerData.utilsAhead1000 > 0)
		{
			_ahead1000Visible = 1;
			if(OnAhead1000Visible != null)
				OnAhead1000Visible(true);
		}

		if(PlayerData.utilsResurrect > 0)
		{
			if(OnResurrectVisible != null)
				OnResurrectVisible(true);
		}
		
		foreach(PlayerController pc in playerControllers)
		{
			pc.enableHelmet( false);
			pc.enableShield( false);
			pc.enableBoots( false);

			if(PlayerData.powerupChestGuard > 0)
			{
				HealthShield = 1 * PlayerData.powerupChestGuard;
				pc.enableShield(true);
			}
			else
			{
				HealthShield = 0;
			}
			if(PlayerData.powerupLegGuard > 0)
			{
				HealthBoots = 1 * PlayerData.powerupLegGuard;
				pc.enableBoots(true);
			}
			else{
				HealthBoots = 0;
			}

		}
	}

	void updateUtils()
	{
		if(_ahead1000Visible > 0)
		{
			_ahead1000Visible -= Time.deltaTime * 0.2f;
			if(_ahead1000Visible <= 0 && OnAhead1000Visible != null)
				OnAhead1000Visible(false);
		}
		if(_ahead2500Visible > 0)
		{
			_ahead2500Visible -= Time.deltaTime * 0.2f;
			if(_ahead2500Visible <= 0 && OnAhead2500Visible != null)
				OnAhead2500Visible(false);
		}
	}
	
	void UpdateScore()
	{
		if(currentGameState == gameState.playing && !PlayerMovement.isDying)
		{
			int miscMultiplier = _AchievedMissionCount;
			
			int distance = _CurrentDistanceRun;
			int coins = _CurrentCoins;
		
			// bonus stuff
			int comboPoints1 = _starLevel1Count;
			int comboPoints2 = _starLevel2Count;
			int comboPoints3 = _starLevel3Count;
			
			int normalCoinsInHundreds = _NormalCoinsCollected / 100;
			int powersCollected = numPowerupsCollected;

			int prevScore = _CurrentScore;
			int currentScore = miscMultiplier * ((distance) + 5 * coins +
                                                  comboGetBonusScore[1] * comboPoints1 + comboGetBonusScore[2] * comboPoints2 + comboGetBonusScore[3] * comboPoints3 + 500 * normalCoinsInHundreds + 25 * powersCollected);

			_CurrentScore = currentScore;
			CharacterShopController.GetInstance().CheckBallTexture(_CurrentScore);
			if(Nextpeer.IsCurrentlyInTournament())
			{
				Nextpeer.ReportScoreForCurrentTournament((uint)_CurrentDistanceRun);
			}
		}
	}

	void checkBackBtnClicked()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && currentGameState == GameController.gameState.pauseMenu)
		{
			_Instance.guiEvent(GuiEvents.GuiEventType.Resume);
			return;
		}

		if(blockBackBtn)
			return;

		if(MenuController.GetInstance().GetTopView() != UIViewType.None && 
		   MenuController.GetInstance().GetTopView() != UIViewType.Update)
			return;
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			switch(_Instance.currentGameState)
			{
			case gameState.characterStore:
				if(!CharacterShopController.GetInstance().inTutorial)
				{
					CharacterShopController.GetInstance().enableShop(false);
					_Instance.guiEvent(GuiEvents.GuiEventType.BackMenuFromCharacterStore);
				}
				break;
			case gameState.stats:
				_Instance.guiEvent(GuiEvents.GuiEventType.Options);
				break;
			case gameState.pauseMenu:
				_Instance.guiEvent(GuiEvents.GuiEventType.Resume);
				break;
			case gameState.startMenu:
				Localization localization = Localization.instance;
				float conDate = (float)(TimeManager.GetCurrentDateTime() - DateTime.Parse(PlayerData.firstTimeLoginDate, System.Globalization.CultureInfo.InvariantCulture)).TotalSeconds;
				if(conDate > 0 && conDate < 177280f)
				{
					EtceteraAndroid.showAlert2(localization.Get(AppConfigController.GetCurrentAppConfig().quitAppTitle),
					                           localization.Get(AppConfigController.GetCurrentAppConfig().quitAppDesc1),
					                           localization.Get(AppConfigController.GetCurrentAppConfig().quitAppConfirmText),
					                           localization.Get(AppConfigController.GetCurrentAppConfig().quitAppCancelText));
				}
			    else
			    {
			        EtceteraAndroid.showAlert2(localization.Get(AppConfigController.GetCurrentAppConfig().quitAppTitle),
			                                   localization.Get(AppConfigController.GetCurrentAppConfig().quitAppDesc2),
			                                   localization.Get(AppConfigController.GetCurrentAppConfig().quitAppConfirmText),
			                                   localization.Get(AppConfigController.GetCurrentAppConfig().quitAppCancelText));
			     }
				break;
			case gameState.askForContinue:
				break;
			case gameState.missionReport:
				_Instance.guiEvent(GuiEvents.GuiEventType.Restart);
				break;
			case gameState.playing:
				_Instance.guiEvent(GuiEvents.GuiEventType.Pause);
				break;
			case gameState.resumeCountDown:
				_Instance.guiEvent(GuiEvents.GuiEventType.Pause);
				break;
			default:
				_Instance.guiEvent(GuiEvents.GuiEventType.MainMenu);
				break;
			}
		}
	}
	
	public void coinEvent(CoinController.CoinValue coinValue, Vector3 worldPos)
	{
		int coinBonus = 0;
		if(coinValue == CoinController.CoinValue.One)
			coinBonus = 1;
		if(coinValue == CoinController.CoinValue.Two)
			coinBonus = 2;
		if(coinValue == CoinController.CoinValue.Three)
			coinBonus = 3;
		
		if(playerControllers[0].magnetActive)
		{
			if(PowerupMagnet == 5)
				coinBonus *= 3;
			else if(PowerupMagnet >= 3)
				coinBonus *= 2;
		}
		
		_CurrentCoins += coinBonus;
		_NormalCoinsCollected += coinBonus;
		_NumCoinsUsedInThisRound++;

		Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
		screenPos.z = 0;
		Vector3 uiPos = ui_GAME_Camera.ScreenToWorldPoint(screenPos);

		_flyOffCoinIndex += 1;
		if(_flyOffCoinIndex == flyOffCoins.Count)
			_flyOffCoinIndex = 0;
		flyOffCoins[_flyOffCoinIndex].transform.position = uiPos;
		if(coinValue == CoinController.CoinValue.One)
		{
			flyOffCoins[_flyOffCoinIndex].spriteName = "UI_icon_l";
			flyOffCoins[_flyOffCoinIndex].transform.localScale = new Vector3(60,60,1);
		}
		if(coinValue == CoinController.CoinValue.Two)
		{
			flyOffCoins[_flyOffCoinIndex].spriteName = "UI_icon_l2";
			flyOffCoins[_flyOffCoinIndex].transform.localScale = new Vector3(100,80,1);}
		if(coinValue == CoinController.CoinValue.Three)
		{
			flyOffCoins[_flyOffCoinIndex].spriteName = "UI_icon_l3";
			flyOffCoins[_flyOffCoinIndex].transform.localScale = new Vector3(100,80,1);}

		flyOffCoinsTweenColor[_flyOffCoinIndex].Reset();
		flyOffCoinsButtonTween[_flyOffCoinIndex].Play(true);
		
		_CoinsToNextStarSegment += coinBonus;
				
		if(_CoinsToNextStarSegment >= comboBonusRequirement[3] && _StarSegmentLevel == 3){
			_CoinsToNextStarSegment = 0;
			_starLevel3Count++;
			starUpgradeEff();
			playerHolder.audio.PlayOneShot(AudioContainer.getAudioClip("ui_cool"));
		}
		else if(_CoinsToNextStarSegment >= comboBonusRequirement[3] && _StarSegmentLevel == 2){
			_CoinsToNextStarSegment = 0;
			_StarSegmentLevel = 3;
			_starLevel3Count++;
			starUpgradeEff();
			playerHolder.audio.PlayOneShot(AudioContainer.getAudioClip("ui_cool"));
		}else
		if(_CoinsToNextStarSegment >= comboBonusRequirement[2] && _StarSegmentLevel == 1){
			_CoinsToNextStarSegment = 0;
			_StarSegmentLevel = 2;
			_starLevel2Count++;
			starUpgradeEff();
			playerHolder.audio.PlayOneShot(AudioContainer.getAudioClip("ui_cool"));
		}
		else if(_CoinsToNextStarSegment >= comboBonusRequirement[1] && _StarSegmentLevel == 0){
			_CoinsToNextStarSegment = 0;
			_StarSegmentLevel = 1;
			_starLevel1Count++;
			starUpgradeEff();
			playerHolder.audio.PlayOneShot(AudioContainer.getAudioClip("ui_wow"));
		}
		
		float segmentCoins = 100;
		if(_StarSegmentLevel == 0){
			segmentCoins = comboBonusRequirement[1];
		}
		if(_StarSegmentLevel == 1){
			segmentCoins = comboBonusRequirement[2];
		}
		if(_StarSegmentLevel >=2 ){
			segmentCoins = comboBonusRequirement[3];
		}

		coinSliderBarEffTimeRemain = 0.5f;
		
		if(_lastStarSegmentLevel != _StarSegmentLevel)
			if(OnComboBonusRequirementChanged != null)
				OnComboBonusRequirementChanged(_StarSegmentLevel > 2 ? comboBonusRequirement[3] : comboBonusRequirement[_StarSegmentLevel+1] );
		
		if(OnCoinsToNextStarSegmentChanged != null)
			OnCoinsToNextStarSegmentChanged(_CoinsToNextStarSegment);
		
		_lastStarSegmentLevel = _StarSegmentLevel;
	}

	private void starUpgradeEff()
	{
		if(_StarSegmentLevel <= 0) return;
		if(go_StarUpgradeEff[_StarSegmentLevel] != null)
		{
			GameObject upgradeEff = Instantiate(go_StarUpgradeEff[_StarSegmentLevel]) as GameObject;
			upgradeEff.transform.parent = tran_StarUpgrade;
			upgradeEff.transform.localPosition = Vector3.zero;
		}
		
		uiLabel_ComboSoreAdd.color = new Color(1,1,1,1);
		uiLabel_ComboSoreAdd.text = "+"+comboGetBonusScore[_StarSegmentLevel];
		tc_ComboScoreAdd.Reset();
		tt_ComboScoreAdd.Reset();
		ts_ComboScoreAdd.StopAllCoroutines();
		ts_ComboScoreAdd.Reset();
		
		uibt_ComboScoreAdd.Play(true);

	}
	
	public void powerupEvent(PowerupsController.PowerupType powerupType, Vector3 worldPos, float value)
	{
		numPowerupsCollected++;

		foreach(PlayerController pc in playerControllers)
			pc.pickPowerup(powerupType);
		
		#if DEBUG_POWERUPS
		Debug.Log ("Power up Event: " + powerupType.ToString());
		#endif

		if(powerupType == PowerupsController.PowerupType.Question)
		{
			allAnswerCorrect = true;
			answeredQuestion = 0;
			changeGameState(GameController.gameState.askQAQuestion);
			guiEvent(GuiEvents.GuiEventType.AskQuestion);
		}
		else if(powerupType == PowerupsController.PowerupType.MegaCoin)
		{
			if(PowerupMagaCoin == 1)
				_CurrentCoins += 50;
			if(PowerupMagaCoin == 2)
				_CurrentCoins += 75;
			if(PowerupMagaCoin == 3)
				_CurrentCoins += 100;
			if(PowerupMagaCoin == 4)
				_CurrentCoins += 125;
			if(PowerupMagaCoin == 5)
				_CurrentCoins += 150;
		}
		else
		{
			
			foreach(PlayerController pc in playerControllers)
			{
				if(powerupType == PowerupsController.PowerupType.Invisible){
					pc.makeInvisible(true);
					puInvis.gameObject.SetActive(true);
					resetInvi();
				}
				else if(powerupType == PowerupsController.PowerupType.ShortInvisible){
					pc.makeInvisible (false);
					puInvis.gameObject.SetActive(true);
					resetInvi();
				}
				else if(powerupType == PowerupsController.PowerupType.Boost){
					pc.startBoost();
					puBoost.gameObject.SetActive(true);
					resetBoost();
				}
				else if(powerupType == PowerupsController.PowerupType.Magnet){
					pc.startMagnet();
					puMagnet.gameObject.SetActive(true);
					resetMagnet();
				}else if(powerupType == PowerupsController.PowerupType.Stamina){
					Debug.LogWarning("added stamina: " + value);
					float newStamina = _currentStamina + value;
					_CurrentStamina = Mathf.Clamp(newStamina, _currentStamina, GlobalSettings.GetInstance().staminaPerGame);
					break;
				}
			}
		}
	}
	
	public void playerEvent(PlayerEventType eventType, PlayerController player)
	{
		if (eventType == PlayerEventType.Die)
		{
			lifeLeft --;
			Debug.Log("lifeLeft : "+lifeLeft);
			foreach(DynamicMat dm in player.dynamicMats)
			{
				dm.renderer.enabled = false;
			}
			player.enabled = false;
			playerHolder.GetComponent<PlayerMovement>().setNextPlayer();
			changeGameState(gameState.askQAQuestion);

			guiEvent(GuiEvents.GuiEventType.ShowDieNotification);
			
			if(player.deathReason == PlayerController.playerCollisionResult.noStamina)
			{
				_CurrentStamina = GlobalSettings.GetInstance().staminaPerGame;
			}
		}
		else if(eventType == PlayerEventType.CellMessage)
		{
			_cellMessage = playerHolder.GetComponent<PlayerMovement>().currentCell.cellMessage;
			_cellMessageFade = 1;
		}
		else if(eventType == PlayerEventType.stateChange)
		{
			_CurrentDistanceRun = playerHolder.GetComponent<PlayerMovement>().distanceTravelled;
		}
		else if(eventType == PlayerEventType.playerStumbled)
		{
			_CoinsToNextStarSegment = 0;
			_StarSegmentLevel = 0;
			numStumbles ++;
			if(checkStamina)
			{
				_CurrentStamina = Mathf.Clamp(_CurrentStamina - GlobalSettings.GetInstance().staminaPerGame 
			                              * GlobalSettings.GetInstance().staminaPenaltyOnStumble, 0, _CurrentStamina);
			}
		}
	}

	public void changeGameState(gameState gs)
	{
		gameState lastState = currentGameState;
		currentGameState = gs;

		if(OnGameStateChanged != null)
			OnGameStateChanged(lastState, currentGameState);
	}

	IEnumerator prepareRun() 
	{
		Debug.Log("GameController prepareRun");
		_numGamesPlayed += 1;

		_isPreparingRun = true;
		missionButton.GetComponent<IngameMissionBtn>().reset();
		yield return new WaitForSeconds(0.2f);
		yield return new WaitForSeconds(0.8f);

		if(OnPrepareRun != null) OnPrepareRun();

		UpdateSnapshotPowerups();


		RoadTutorialController.SaveTutorialsDone();
		
		int index = 0;
		
		Instantiate(p_openingEffect, playerHolder.transform.position, playerHolder.transform.rotation);

		ResetPlayers();
		
		foreach(PlayerController pc in playerControllers)
		{
			pc.playRandomAnimation(pc.clipsRun,-1);
		}
		
		// reset variables
		_AchievedMissionCount = currentMultiplier;
		_dieCount = 0;
		_CurrentCoins = 0;
		_CurrentGems = 0;
		_CurrentScore = 0;
		_CurrentStamina = GlobalSettings.GetInstance().staminaPerGame;
		_CurrentDistanceRun = 0;
		_NormalCoinsCollected = 0;
		_CoinsToNextStarSegment = 0;
		_StarSegmentLevel = 0;
		_starLevel1Count = 0;
		_starLevel2Count = 0;
		_starLevel3Count = 0;
		_ahead1000Visible = 0;
		_ahead2500Visible = 0;
		isAheadUsed = false;
		numResurrectUsed = 0;
		numStumbles = 0;
		numPowerupsCollected = 0;
		_NumCoinsUsedInThisRound = 0;
		_isFadingInMusic = false;
		_isFadingOutMusic = false;
		_numOfThemePerGame = 0;
		_numOfRunPerSession++;
		
		uiLabel_ComboSoreAdd.text = "";

		changeGameState(gameState.playing);

		SetGUIStates();

		resetMagnet();
		resetInvi();
		resetBoost();
		
		puBoost.gameObject.SetActive(false);
		puInvis.gameObject.SetActive(false);
		puMagnet.gameObject.SetActive(false);
		
		for(int i=0; i<flyOffCoins.Count; ++i)
		{
			flyOffCoins[i].transform.localPosition = new Vector3(50, 750, 1);
		}
		
		setupUtils();
		
		_isPreparingRun = false;
		
		if(playerControllers[0].skill == PlayerSkill.Magnet)
			puMagnet.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(2);
		
		RoadTutorialController.TriggerTutorialIfNotShownYet(0,RoadCell.cellDirection.north);
	}
	
	public void ResetPlayers() {
		
		int teamCount = 0;
		
		lifeLeft = 3;
		foreach(PlayerController pc in playerControllers)
		{
			pc.reset();
		}
		
		playerHolder.GetComponent<PlayerMovement>().Reset();
	}

	public void guiEvent(GuiEvents.GuiEventType guiEventType)
	{
		if(MenuController.GetInstance()._isPopUp)
			return;
		if(MunerisController.GetInstance().isShowingAD)
			return;

		switch(guiEventType)
		{
		case GuiEvents.GuiEventType.AnswerQuestionA:
			if(!UIAskQuestion.Instance.isRefreshing)
			{
				answeredQuestion++;
				allAnswerCorrect &= (UIAskQuestion.Instance.answerSlot == 0);
				Debug.Log(UIAskQuestion.Instance.answerSlot + " " + allAnswerCorrect);
				UIAskQuestion.Instance.StartCoroutine(UIAskQuestion.Instance.RefreshAfterAnswer(0,QuestionRefreshCompleted));
			}
			break;
		case GuiEvents.GuiEventType.AnswerQuestionB:
			if(!UIAskQuestion.Instance.isRefreshing)
			{
				answeredQuestion++;
				allAnswerCorrect &= (UIAskQuestion.Instance.answerSlot == 1);
				Debug.Log(UIAskQuestion.Instance.answerSlot + " " + allAnswerCorrect);
				UIAskQuestion.Instance.StartCoroutine(UIAskQuestion.Instance.RefreshAfterAnswer(1,QuestionRefreshCompleted));
			}
			break;
		case GuiEvents.GuiEventType.AnswerQuestionC:
			if(!UIAskQuestion.Instance.isRefreshing)
			{
				answeredQuestion++;
				allAnswerCorrect &= (UIAskQuestion.Instance.answerSlot == 2);
				Debug.Log(UIAskQuestion.Instance.answerSlot + " " + allAnswerCorrect);
				UIAskQuestion.Instance.StartCoroutine(UIAskQuestion.Instance.RefreshAfterAnswer(2,QuestionRefreshCompleted));
			}
			break;
		case GuiEvents.GuiEventType.ShowDieNotification:
			MenuController.GetInstance().AddView(UIViewType.LostLiveNotification);
			SetGUIStates();
			break;
		case GuiEvents.GuiEventType.CloseDieNotification:
			MenuController.GetInstance().RemoveView(UIViewType.LostLiveNotification);
			if(lifeLeft > 0)
			{
				changeGameState(gameState.playing);
				playerHolder.GetComponent<PlayerMovement>().ResetDirection();
				foreach(PlayerController pc in playerControllers)
				{
					pc.changeCharTime = 2.0f;
					pc.InvisibleForTime(2.0f);
				}
			}else
			{
				Debug.Log("tess to mission report");
				toMissionReport();
				Debug.Log("tess to mission report done");
			}
			break;
		case GuiEvents.GuiEventType.ContinueGame:
			clickedContinue();
			CameraController.gameCameraMode = CameraController.GameCameraMode.Center;
			break;
		case GuiEvents.GuiEventType.LeftCamera:
			CameraController.gameCameraMode = (CameraController.GameCameraMode) Mathf.Repeat((float) CameraController.gameCameraMode + 1, 5);
			Debug.Log(CameraController.gameCameraMode);
			break;
		case GuiEvents.GuiEventType.AddEnergy:
			if(PlayerData.energy <= 5)
			{
				MenuController.GetInstance().AddView(UIViewType.AddEnergy);
			}
			break;
		case  GuiEvents.GuiEventType.Restart:
			FlurryController.LogEvent("@ Restart Game");
				guiEvent(GuiEvents.GuiEventType.GameOver);
			break;
		case GuiEvents.GuiEventType.TapToStart:
			if(Application.platform != RuntimePlatform.OSXEditor && checkEnergy)
			{
				if(PlayerData.energy <= 0)
				{
					MenuController.GetInstance().AddView(UIViewType.AddEnergy);
					if(Nextpeer.IsCurrentlyInTournament())
					{
						Nextpeer.ReportForfeitForCurrentTournament();
					}
					return;
				} else {
					EnergyController.GetInstance().consumeEnergy();
				}
			}
			FlurryController.LogEvent("Run Start");
			FlurryController.LogEvent("Run With Character", "Character", PlayerData.currentCharacter.ToString());
			FlurryController.LogEvent("@ Start Game");
			Debug.Log("tap start");
			_continuousTimes = 0;
			isRestartingGame = false;
			
			changeGameState(gameState.opening);

			if(!_isPreparingRun)
			{
				if(PlayerData.isNextpeerOn && Nextpeer.IsNextpeerSupported() && !Nextpeer.IsCurrentlyInTournament())
				{
					Nextpeer.LaunchDashboard();
				}
				else
				{
					OnDashboardDisappear();
				}
			}
			
			SetGUIStates();
			
			CameraController.gameCameraMode = CameraController.GameCameraMode.Center;
			break;
		case GuiEvents.GuiEventType.Continue:
			clickedContinue();
			CameraController.gameCameraMode = CameraController.GameCameraMode.Center;
			break;
		case GuiEvents.GuiEventType.AskQuestion :
			uiQuestion.SetActive(true);
			
			MenuController.GetInstance().AddView(UIViewType.askQuestion);
			
			break;
		case GuiEvents.GuiEventType.MissionReport:
			if(Nextpeer.IsCurrentlyInTournament()){
				Nextpeer.ReportForfeitForCurrentTournament();
			}
			toMissionReport();
			break;
		case GuiEvents.GuiEventType.CharStoreToStart:
			FlurryController.LogEvent("@ Char Store to Game");
			if(Nextpeer.IsCurrentlyInTournament()){
				Nextpeer.ReportForfeitForCurrentTournament();
			}
			guiEvent(GuiEvents.GuiEventType.MainMenu);
			guiEvent(GuiEvents.GuiEventType.TapToStart);
			break;
		case GuiEvents.GuiEventType.MainMenu :
			createCharacter();
			ResetPlayers();
			FlurryController.LogEvent("@ Title Screen");
			if(GlobalSettings.GetInstance().saveStatsAtQuit && currentGameState == gameState.pauseMenu)
				updateStats();
			changeGameState(gameState.startMenu);
			
			SetGUIStates();
			break;
		case GuiEvents.GuiEventType.Pause:
			FlurryController.LogEvent("@ Pause Game");
			if(PlayerMovement.instance.GetActivePlayerController().currentAction != PlayerAction.dying && 
			   PlayerMovement.instance.GetActivePlayerController().currentAction != PlayerAction.dead)
			{
				changeGameState(gameState.pauseMenu);
				SetGUIStates();
			}
			break;
		case GuiEvents.GuiEventType.Resume :
			FlurryController.LogEvent("@ Resume Game");
			if(!hasResumeCountdown)
				changeGameState(gameState.playing);
			else
				changeGameState(gameState.resumeCountDown);
			SetGUIStates();
			break;
		case GuiEvents.GuiEventType.Unpause :
			changeGameState(gameState.playing);
			SetGUIStates();
			break;
		case GuiEvents.GuiEventType.Options :
			FlurryController.LogEvent("@ To Options Page");
			changeGameState(gameState.options);
			
			SetGUIStates();
			break;
		case GuiEvents.GuiEventType.Mission :
			FlurryController.LogEvent("@ To Mission Page");
			if(AppConfigController.GetCurrentAppConfig().platform == Platform.AN_AMAZON)
			{
				if(PlayGameServices.isSignedIn()){
					Debug.Log("milo signed in google");
					GoogleGameController.GetInstance().clickedBtn(GoogleGameBtnType.Achievement);
				}
				else{
					Debug.Log("milo not signed in google");
					changeGameState(gameState.missions);
					SetGUIStates();
				}
			}
			else if(AppConfigController.GetCurrentAppConfig().platform == Platform.iOS_UnRest)
			{
				if(AppConfigController.GetCurrentAppConfig().platform == Platform.iOS_UnRest)
				{
				}
				else
				{
					changeGameState(gameState.missions);
					SetGUIStates();
				}
				
			}
			else
			{
				if(PlayGameServices.isSignedIn()){
					Debug.Log("milo signed in google");
					GoogleGameController.GetInstance().clickedBtn(GoogleGameBtnType.Achievement);
				}
				else{
					Debug.Log("milo not signed in google");
					changeGameState(gameState.missions);
					SetGUIStates();
				}
			}
			
			break;
		case GuiEvents.GuiEventType.Privacy :
			FlurryController.LogEvent("@ Privacy Link");
			Application.OpenURL(AppConfigController.GetCurrentAppConfig().privacyPolicyLink);
			break;
		case GuiEvents.GuiEventType.Store :
			if(Nextpeer.IsCurrentlyInTournament()){
				Nextpeer.ReportForfeitForCurrentTournament();
			}
			FlurryController.LogEvent("@ To Store");
			changeGameState(gameState.store);
			
			SetGUIStates();
			break;
		case GuiEvents.GuiEventType.IAP:
			//IAP can be triggered from gameplay or character store or store. We need to remember where it is triggered from and goback to that state
			if(!_previousIAPRoutineState.Contains(currentGameState) && 
			   currentGameState != gameState.notEnoughCoins && 
			   currentGameState != gameState.notEnoughGems)
				_previousIAPRoutineState.Add(currentGameState);
			if(currentGameState == gameState.characterStore && 
			   OnInPurchaseDialogFromCharStore != null )
				OnInPurchaseDialogFromCharStore() ;
			
			FlurryController.LogEvent("@ To In App Purchase");
			changeGameState(gameState.IAP);

			SetGUIStates();
			break;
			
		case GuiEvents.GuiEventType.GameOver :
			FlurryController.LogEvent("@ Game Over Page");
			isRestartingGame = true;
			changeGameState(gameState.gameOver);

			SetGUIStates();
			
			tournamentResultButton.SetActive(false);
			tournamentResultButton.SetActive(Nextpeer.IsCurrentlyInTournament());
			playAgainButton.SetActive(!Nextpeer.IsCurrentlyInTournament());

			break;
		case GuiEvents.GuiEventType.Stats:
			FlurryController.LogEvent("@ To Stats Page");
			changeGameState(gameState.stats);
			
			SetGUIStates();
			break;
		case GuiEvents.GuiEventType.PostScoreFB:
			FlurryController.LogEvent("@ Share Score in FaceBook");
			Debug.Log("Share Score in FaceBook");
			break;
		case GuiEvents.GuiEventType.CharacterStore:
			if(Nextpeer.IsCurrentlyInTournament()){
				Nextpeer.ReportForfeitForCurrentTournament();
			}
			FlurryController.LogEvent("@ To Char Store");
			changeGameState (gameState.characterStore);
			
			SetGUIStates();
			break;
		case GuiEvents.GuiEventType.LeaderBoard:
			FlurryController.LogEvent("@ To Leaderboard");
			changeGameState (gameState.leaderboard);
			SetGUIStates();
			break;
		case GuiEvents.GuiEventType.Ranking:
				if(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().canGooglePlayServices)
				{
					GoogleGameController.GetInstance().clickedBtn(GoogleGameBtnType.LeaderBoard);
				}
				else if(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().hasFacebook)
				{
					FlurryController.LogEvent("@ To Facebook Rank List");
					changeGameState (gameState.facebookList);
					SetGUIStates();
				}
			break;
		
		case GuiEvents.GuiEventType.FBRanking:
			changeGameState (gameState.facebookList);
			SetGUIStates();
			break;
		case GuiEvents.GuiEventType.ToPreviousState:
			if(_previousIAPRoutineState.Count == 0)
				_previousIAPRoutineState.Add(gameState.startMenu);
			if(_previousIAPRoutineState[_previousIAPRoutineState.Count-1] == gameState.startMenu )
			{
				FlurryController.LogEvent("@ IAP Back Title Screen");
				guiEvent(GuiEvents.GuiEventType.MainMenu);
				_previousIAPRoutineState.RemoveAt(Mathf.Max(_previousIAPRoutineState.Count-1,0));
			}
			else if(_previousIAPRoutineState[_previousIAPRoutineState.Count-1] == gameState.store )
			{
				FlurryController.LogEvent("@ IAP Back Store");
				guiEvent(GuiEvents.GuiEventType.Store);
				_previousIAPRoutineState.RemoveAt(Mathf.Max(_previousIAPRoutineState.Count-1,0));
			}
			else if(_previousIAPRoutineState[_previousIAPRoutineState.Count-1] == gameState.characterStore )
			{
				FlurryController.LogEvent("@ IAP Back Char Store");
				guiEvent(GuiEvents.GuiEventType.CharacterStore);
				
				_previousIAPRoutineState.RemoveAt(Mathf.Max(_previousIAPRoutineState.Count-1,0));
			}
			else if(_previousIAPRoutineState[_previousIAPRoutineState.Count-1] == gameState.gameOver )
			{
				FlurryController.LogEvent("@ IAP Back Game Over");
				guiEvent(GuiEvents.GuiEventType.GameOver);
				
				_previousIAPRoutineState.RemoveAt(Mathf.Max(_previousIAPRoutineState.Count-1,0));
			}
			else
			{
				changeGameState(_previousIAPRoutineState[_previousIAPRoutineState.Count-1]);
				SetGUIStates();
				_previousIAPRoutineState.RemoveAt(_previousIAPRoutineState.Count-1);
			}
			break;
		case GuiEvents.GuiEventType.DailyBonus:
			FlurryController.LogEvent("@ To Daily Bonus Page");
			changeGameState(gameState.dailyBonus);
			
			SetGUIStates();
			break;
		case GuiEvents.GuiEventType.BackMenuFromCharacterStore:
			if(isRestartingGame)
			{
				isRestartingGame = false;
			}
			guiEvent(GuiEvents.GuiEventType.MainMenu);
			FlurryController.LogEvent("@ Back Title Screen From Char Store");
			break;
			
		case GuiEvents.GuiEventType.BackMenuFromGameOver:
			if(isRestartingGame)
			{
				isRestartingGame = false;
			}
			guiEvent(GuiEvents.GuiEventType.MainMenu);
			FlurryController.LogEvent("@ Back Title Screen From Game Over Page");
			break;
		case GuiEvents.GuiEventType.LikeFacebook:
			Application.OpenURL(AppConfigController.GetCurrentAppConfig().facebookPageLink);
			break;
		case GuiEvents.GuiEventType.Referral:
			MenuController.GetInstance().AddView(UIViewType.Referral);
			break;
		case GuiEvents.GuiEventType.RemoveView:
			MenuController.GetInstance().PopView();
			break;
		case GuiEvents.GuiEventType.IAPPopup :
			MenuController.GetInstance().PopView();
			MenuController.GetInstance().AddView(UIViewType.IAP);
			break;
		case GuiEvents.GuiEventType.IAPPop:
			if(MenuController.GetInstance().GetTopView() == UIViewType.IAP)
				guiEvent(GuiEvents.GuiEventType.RemoveView);
			else
				guiEvent(GuiEvents.GuiEventType.ToPreviousState);
			break;
		case GuiEvents.GuiEventType.Poke:
			if(currentGameState == GameController.gameState.startMenu)
			{
				CageController.GetInstance().playIdleAlternate();
			}
			else if(currentGameState == GameController.gameState.characterStore)
			{
				CharacterShopController.GetInstance().playCharacterRandomIdle();
			}
			break;
		case GuiEvents.GuiEventType.ContinueVideo:
			dieNotification.WatchVideo();
			break;
		case GuiEvents.GuiEventType.ContinueByVideo:
			MenuController.GetInstance().RemoveView(UIViewType.LostLiveNotification);
			CameraController.gameCameraMode = CameraController.GameCameraMode.Center;
			_CurrentStamina = GlobalSettings.GetInstance().staminaPerGame;
			RespawnMain();
			changeGameState(gameState.playing);
			SetGUIStates();
			break;
		case GuiEvents.GuiEventType.CompleteTournament:
			Nextpeer.ReportControlledTournamentOverWithScore((uint)_CurrentDistanceRun);
			break;
		case GuiEvents.GuiEventType.GameToMainMenu:
			Nextpeer.ReportForfeitForCurrentTournament();
			guiEvent(GuiEvents.GuiEventType.MainMenu);
			break;
		}
	}
	
	void loginSucceededEvent()
	{
		if(currentGameState == gameState.gameOver)
		{
			shareScoreToFB();
		}
	}
	
	void shareScoreToFB () {
	}
	
	void SetGUIStates()
	{
		foreach(PlayerController pc in playerControllers)
		{
			puMagnet.transform.gameObject.SetActive(pc.magnetActive);
			puInvis.transform.gameObject.SetActive(pc.isInvisible);
			puBoost.transform.gameObject.SetActive(pc.isBoosting);
			
			tc_Magnet.enabled = pc.magnetActive;
			
			tc_Invis.enabled = pc.isInvisible;
			
			tc_Boost.enabled = pc.isBoosting;
		}
		if(OnResurrectVisible != null)
			OnResurrectVisible(PlayerData.utilsResurrect > 0);

		FlurryController.LogEvent("@ "+ currentGameState);
	}

	private void updateStats()
	{
		PlayerData.totalGames++;
		PlayerData.currency += _CurrentCoins;
		PlayerData.totalCoins += _CurrentCoins;
		PlayerData.gems += _currentGems;
		if(_CurrentCoins > PlayerData.mostCoins)
			PlayerData.mostCoins = _CurrentCoins;
		
		if(_CurrentScore > PlayerData.highestScore)
		{
			PlayerData.highestScore = _CurrentScore;
			if(OnNewHighscore !=null)
				OnNewHighscore(_CurrentScore);
		}
		
		if(_CurrentDistanceRun > PlayerData.longestRun)
			PlayerData.longestRun = _CurrentDistanceRun;
		PlayerData.totalDistance += _CurrentDistanceRun;
		PlayerData.lastRun = _CurrentDistanceRun;
		if(_AchievedMissionCount > PlayerData.highestMultiplier)
			PlayerData.highestMultiplier = _AchievedMissionCount;
	}

	private string getDeathReasonDescriptionKey()
	{
		int randomInt = UnityEngine.Random.Range(1,5);

		switch(playerHolder.GetComponent<PlayerMovement>().deathReason)
		{
		case PlayerController.playerCollisionResult.hitBomb:
			if(randomInt == 1)
				return "Bang! and the bird is gone.";
			else if(randomInt == 2)
				return "My legs! I can't feel my legs!";
			else if(randomInt == 3)
				return "Ouch.";
			else if(randomInt == 4)
				return "Jump or lean to avoid bombs!";
			break;
		case PlayerController.playerCollisionResult.noDuck:
			if(randomInt == 1)
				return "gameover_noDuck_1";
			else if(randomInt == 2)
				return "gameover_noDuck_2";
			else if(randomInt == 3)
				return "gameover_noDuck_3";
			else if(randomInt == 4)
				return "gameover_noDuck_4";
			break;
		case PlayerController.playerCollisionResult.noJumpGap:
			if(randomInt == 1)
				return "gameover_noJumpGap_1";
			else if(randomInt == 2)
				return "gameover_noJumpGap_2";
			else if(randomInt == 3)
				return "gameover_noJumpGap_3";
			else if(randomInt == 4)
				return "gameover_noJumpGap_4";
			break;
		case PlayerController.playerCollisionResult.noJumpGapAlmost:
			if(randomInt == 1)
				return "gameover_noJumpGapAlmost_1";
			else if(randomInt == 2)
				return "gameover_noJumpGapAlmost_2";
			else if(randomInt == 3)
				return "gameover_noJumpGapAlmost_3";
			else if(randomInt == 4)
				return "gameover_noJumpGapAlmost_4";
			break;
		case PlayerController.playerCollisionResult.noJumpObstacle:
			if(randomInt == 1)
				return "gameover_noJumpObstacle_1";
			else if(randomInt == 2)
				return "gameover_noJumpObstacle_2";
			else if(randomInt == 3)
				return "gameover_noJumpObstacle_3";
			else if(randomInt == 4)
				return "gameover_noJumpObstacle_4";
			break;
		case PlayerController.playerCollisionResult.noLean:
			if(randomInt == 1)
				return "gameover_noLean_1";
			else if(randomInt == 2)
				return "gameover_noLean_2";
			else if(randomInt == 3)
				return "gameover_noLean_3";
			else if(randomInt == 4)
				return "gameover_noLean_4";
			break;
		case PlayerController.playerCollisionResult.noTurn:
			if(randomInt == 1)
				return "gameover_noTurn_1";
			else if(randomInt == 2)
				return "gameover_noTurn_2";
			else if(randomInt == 3)
				return "gameover_noTurn_3";
			else if(randomInt == 4)
				return "gameover_noTurn_4";
			break;
		}
		return "gameover_generic_1";
	}
	
	void getRandomDeathPic()
	{
		int randomInt = UnityEngine.Random.Range(0,2);
		gameOverDeathPic.spriteName = "UI_gameover_pic_20_color";
		gameOverDeathPic.MakePixelPerfect();
		
	}
	
	void addListener()
	{
		PurchaseController.OnMoneyReceived += onIAPMoneyReceived;
		PurchaseController.OnGemReceived += onIAPGemReceived;
		RoadController.OnThemeChangeCompleted += onThemeChangeCompleted;
		
		DailyBonusController.OnFinishGetBonusGift += onFinishGetBonusGift;
		PurchaseController.OnPurchasedCharNotEnoughCoins += onPurchaseCharNotEnoughCoins;
		PurchaseController.OnPurchaseUpgradeNotEnoughCoins += onPurchaseUpgradeNotEnoughCoins;
		PurchaseController.OnPurchaseStoreNotEnoughCoins += onPurchaseStoreNotEnoughCoins;
		PurchaseController.OnPurchasePowerUpNotEnoughCoins += onPurchasePowerUpNotEnoughCoins;
		PurchaseController.OnPurchaseUpgradeNotEnoughGems += onPurchaseNotEnoughGems;
		PurchaseController.OnPurchaseStoreNotEnoughGems += onPurchaseNotEnoughGems;
		PurchaseController.OnPurchasePowerUpNotEnoughGems += onPurchaseNotEnoughGems;
		PurchaseController.OnPurchasedCharNotEnoughGems += onPurchaseNotEnoughGems;
		
		//Nextpeer Awake
		
		Nextpeer.DashboardDidDisappear += OnDashboardDisappear;
		Nextpeer.DidTournamentStartWithDetails += OnTournamentStartWithDetails;
		
		EtceteraAndroidManager.askForReviewDontAskAgainEvent += androidAskForReviewDontAskAgain;
		EtceteraAndroidManager.askForReviewRemindMeLaterEvent += androidAskForReviewRemindLater;
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent += androidAskForReviewOpenMarket;
		MissionsController.OnMissionUnlocked += unlockMission;
		
		
		CoinController.CoinEvent += coinEvent;
		PowerupsController.PowerupEvent += powerupEvent;
		
		DialogController.OnDialogClicked += onDialogClicked;
	}
	
	void removeListener()
	{
		PurchaseController.OnMoneyReceived -= onIAPMoneyReceived;
		PurchaseController.OnGemReceived -= onIAPGemReceived;
		RoadController.OnThemeChangeCompleted -= onThemeChangeCompleted;
		
		DailyBonusController.OnFinishGetBonusGift -= onFinishGetBonusGift;
		PurchaseController.OnPurchasedCharNotEnoughCoins -= onPurchaseCharNotEnoughCoins;
		PurchaseController.OnPurchaseUpgradeNotEnoughCoins -= onPurchaseUpgradeNotEnoughCoins;
		PurchaseController.OnPurchaseStoreNotEnoughCoins -= onPurchaseStoreNotEnoughCoins;
		PurchaseController.OnPurchasePowerUpNotEnoughCoins -= onPurchasePowerUpNotEnoughCoins;
		PurchaseController.OnPurchaseUpgradeNotEnoughGems -= onPurchaseNotEnoughGems;
		PurchaseController.OnPurchaseStoreNotEnoughGems -= onPurchaseNotEnoughGems;
		PurchaseController.OnPurchasePowerUpNotEnoughGems -= onPurchaseNotEnoughGems;
		PurchaseController.OnPurchasedCharNotEnoughGems -= onPurchaseNotEnoughGems;
		
		//Nextpeer Destory
		
		Nextpeer.DashboardDidDisappear -= OnDashboardDisappear;
		Nextpeer.DidTournamentStartWithDetails -= OnTournamentStartWithDetails;
		
		EtceteraAndroidManager.askForReviewDontAskAgainEvent -= androidAskForReviewDontAskAgain;
		EtceteraAndroidManager.askForReviewRemindMeLaterEvent -= androidAskForReviewRemindLater;
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= androidAskForReviewOpenMarket;
		MissionsController.OnMissionUnlocked -= unlockMission;
		
		CoinController.CoinEvent -= coinEvent;
		PowerupsController.PowerupEvent -= powerupEvent;
		PlayerController.PlayerEvent -= playerEvent;
		
		DialogController.OnDialogClicked -= onDialogClicked;
	}
	
	private MissionsController.MissionList _lastAchievedMission = MissionsController.MissionList.NONE;
	
	private string _nextThemeName = string.Empty;
	
	private void onThemeChangeCompleted(RoadTheme rt)
	{
		_nextThemeName = rt.themeName;
		_numOfThemePerGame++;
		
		numCoinsUsedLastRound = _numCoinsUsedInThisRound;
		_numCoinsUsedInThisRound = 0;
	}

	private void onFinishGetBonusGift()
	{
		guiEvent(GuiEvents.GuiEventType.MainMenu);
	}

	private void onPurchaseCharNotEnoughCoins()
	{
		showNotEnoughCoins();
	}

	private void onPurchaseUpgradeNotEnoughCoins()
	{
		showNotEnoughCoins();
	}

	private void onPurchaseStoreNotEnoughCoins()
	{
		showNotEnoughCoins();
	}

	private void onPurchasePowerUpNotEnoughCoins()
	{
		showNotEnoughCoins();
	}

	private void onPurchaseNotEnoughGems()
	{
		showNotEnoughGems();
	}

	private void showNotEnoughCoins()
	{
		if(OnInPurchaseDialog != null)
			OnInPurchaseDialog(currentGameState);
		MenuController.GetInstance().AddView(UIViewType.NotEnoughCoins);
	}

	private void showNotEnoughGems()
	{
		if(OnInPurchaseDialog != null)
			OnInPurchaseDialog(currentGameState);
		MenuController.GetInstance().AddView(UIViewType.NotEnoughGems);
	}
	
	public static gameState GetCurrentGameState()
	{
		return _Instance.currentGameState;
	}

	public static GameController GetInstance()
	{
		return _Instance;
	}

	public void countDownMagnet() {
		if(!tc_Magnet.enabled)
			tc_Magnet.enabled = true;
	}
	
	public void countDownMagnet(float time) {
		if(!tc_Magnet.enabled)
			tc_Magnet.enabled = true;
		tc_Magnet.transform.parent.FindChild("magnetLabel").GetComponent<UILabel>().text = time.ToString("0");
	}
	
	public void countDownInvi() {
		if(!tc_Invis.enabled)
			tc_Invis.enabled = true;
	}
	
	public void countDownInvi(float time) {
		if(!tc_Invis.enabled)
			tc_Invis.enabled = true;
		tc_Invis.transform.parent.FindChild("invisLabel").GetComponent<UILabel>().text = time.ToString("0");
	}
	
	public void countDownBoost() {
		if(!tc_Boost.enabled)
			tc_Boost.enabled = true;
	}
	
	public void countDownBoost(float time) {
		if(!tc_Boost.enabled)
			tc_Boost.enabled = true;
		tc_Boost.transform.parent.FindChild("boostLabel").GetComponent<UILabel>().text = time.ToString("0");
	}
	
	public void resetMagnet() {
		puMagnet.color = new Color(1f,1f,1f,1f);
		tc_Magnet.enabled = false;
		tc_Magnet.transform.parent.FindChild("magnetLabel").GetComponent<UILabel>().text = "";
	}
	
	public void resetInvi() {
		puInvis.color = new Color(1f,1f,1f,1f);
		tc_Invis.enabled = false;
		tc_Invis.transform.parent.FindChild("invisLabel").GetComponent<UILabel>().text = "";
	}
	
	public void resetBoost() {
		puBoost.color = new Color(1f,1f,1f,1f);
		tc_Boost.enabled = false;
		tc_Boost.transform.parent.FindChild("boostLabel").GetComponent<UILabel>().text = "";
	}
	
	string getScoreRate()
	{
		if(_CurrentScore < 1000)
			return "0 - 999";
		if(_CurrentScore < 3000)
			return "1000 - 2999";
		if(_CurrentScore < 5000)
			return "3000 - 4999";
		if(_CurrentScore < 10000)
			return "5000 - 9999";
		if(_CurrentScore < 20000)
			return "10000 - 19999";
		if(_CurrentScore < 35000)
			return "20000 - 34999";
		if(_CurrentScore < 50000)
			return "35000 - 49999";
		if(_CurrentScore < 75000)
			return "50000 - 74999";
		if(_CurrentScore < 100000)
			return "75000 - 99999";
		if(_CurrentScore < 150000)
			return "100000 - 149999";
		if(_CurrentScore < 200000)
			return "150000 - 199999";
		if(_CurrentScore < 300000)
			return "200000 - 299999";
		if(_CurrentScore < 500000)
			return "300000 - 499999";
		if(_CurrentScore < 650000)
			return "500000 - 649999";
		if(_CurrentScore < 800000)
			return "650000 - 799999";
		if(_CurrentScore < 1000000)
			return "800000 - 999999";
		if(_CurrentScore < 1200000)
			return "1000000 - 1199999";
		if(_CurrentScore < 1500000)
			return "1200000 - 1499999";
		if(_CurrentScore < 2000000)
			return "1500000 - 1999999";
		if(_CurrentScore < 3000000)
			return "2000000 - 2999999";
		if(_CurrentScore < 5000000)
			return "3000000 - 4999999";
		if(_CurrentScore < 7500000)
			return "5000000 - 7499999";
		if(_CurrentScore < 10000000)
			return "7500000 - 9999999";
		if(_CurrentScore < 15000000)
			return "10000000 - 14999999";
		if(_CurrentScore < 20000000)
			return "15000000 - 19999999";
		if(_CurrentScore < 30000000)
			return "20000000 - 29999999";
		if(_CurrentScore < 50000000)
			return "30000000 - 49999999";
		if(_CurrentScore < 75000000)
			return "50000000 - 74999999";
		if(_CurrentScore < 100000000)
			return "75000000 - 99999999";
		if(_CurrentScore < 250000000)
			return "100000000 - 249999999";
		if(_CurrentScore < 500000000)
			return "250000000 - 499999999";
		return "500000000+";
	}
	
	string getCoinRate()
	{
		if(_CurrentCoins == 0)
			return "0";
		if(_CurrentCoins < 50)
			return "0 - 49";
		if(_CurrentCoins < 100)
			return "50 - 99";
		if(_CurrentCoins < 150)
			return "100 - 149";
		if(_CurrentCoins < 200)
			return "150 - 199";
		if(_CurrentCoins < 300)
			return "200 - 299";
		if(_CurrentCoins < 500)
			return "300 - 499";
		if(_CurrentCoins < 750)
			return "500 - 749";
		if(_CurrentCoins < 1000)
			return "750 - 999";
		if(_CurrentCoins < 1500)
			return "1000 - 1499";
		if(_CurrentCoins < 2000)
			return "1500 - 1999";
		if(_CurrentCoins < 2500)
			return "2000 - 2499";
		if(_CurrentCoins < 3000)
			return "2500 - 2999";
		if(_CurrentCoins < 3500)
			return "3000 - 3499";
		if(_CurrentCoins < 4000)
			return "3500 - 3999";
		if(_CurrentCoins < 4500)
			return "4000 - 4499";
		if(_CurrentCoins < 5000)
			return "4500 - 4999";
		if(_CurrentCoins < 5500)
			return "5000 - 5499";
		if(_CurrentCoins < 6000)
			return "5500 - 5999";
		if(_CurrentCoins < 6500)
			return "6000 - 6499";
		if(_CurrentCoins < 7000)
			return "6500 - 6999";
		if(_CurrentCoins < 7500)
			return "7000 - 7499";
		if(_CurrentCoins < 8000)
			return "7500 - 7999";
		if(_CurrentCoins < 8500)
			return "8000 - 8499";
		if(_CurrentCoins < 9000)
			return "8500 - 8999";
		if(_CurrentCoins < 9500)
			return "9000 - 9499";
		if(_CurrentCoins < 10000)
			return "9500 - 9999";
		return "10000+";
	}
	
	string getDistanceRate()
	{
		if(_CurrentDistanceRun < 100)
			return "0 - 99";
		if(_CurrentDistanceRun < 200)
			return "100 - 199";
		if(_CurrentDistanceRun < 350)
			return "200 - 349";
		if(_CurrentDistanceRun < 500)
			return "350 - 499";
		if(_CurrentDistanceRun < 750)
			return "500 - 749";
		if(_CurrentDistanceRun < 1000)
			return "750 - 999";
		if(_CurrentDistanceRun < 1250)
			return "1000 - 1249";
		if(_CurrentDistanceRun < 1500)
			return "1250 - 1499";
		if(_CurrentDistanceRun < 1750)
			return "1500 - 1749";
		if(_CurrentDistanceRun < 2000)
			return "1750 - 1999";
		if(_CurrentDistanceRun < 2250)
			return "2000 - 2249";
		if(_CurrentDistanceRun < 2500)
			return "2250 - 2499";
		if(_CurrentDistanceRun < 2750)
			return "2500 - 2749";
		if(_CurrentDistanceRun < 3000)
			return "2750 - 2999";
		if(_CurrentDistanceRun < 3500)
			return "3000 - 3499";
		if(_CurrentDistanceRun < 4000)
			return "3500 - 3999";
		if(_CurrentDistanceRun < 4500)
			return "4000 - 4499";
		if(_CurrentDistanceRun < 5000)
			return "4500 - 4999";
		if(_CurrentDistanceRun < 5500)
			return "5000 - 5499";
		if(_CurrentDistanceRun < 6000)
			return "5500 - 5999";
		if(_CurrentDistanceRun < 6500)
			return "6000 - 6499";
		if(_CurrentDistanceRun < 7000)
			return "6500 - 6999";
		if(_CurrentDistanceRun < 7500)
			return "7000 - 7499";
		if(_CurrentDistanceRun < 8000)
			return "7500 - 7999";
		if(_CurrentDistanceRun < 8500)
			return "8000 - 8499";
		if(_CurrentDistanceRun < 9000)
			return "8500 - 8999";
		if(_CurrentDistanceRun < 9500)
			return "9000 - 9499";
		if(_CurrentDistanceRun < 10000)
			return "9500 - 9999";
		if(_CurrentDistanceRun < 11000)
			return "10000 - 10999";
		if(_CurrentDistanceRun < 12000)
			return "11000 - 11999";
		if(_CurrentDistanceRun < 13000)
			return "12000 - 12999";
		if(_CurrentDistanceRun < 14000)
			return "13000 - 13999";
		if(_CurrentDistanceRun < 15000)
			return "14000 - 14999";
		if(_CurrentDistanceRun < 16000)
			return "15000 - 15999";
		if(_CurrentDistanceRun < 17000)
			return "16000 - 16999";
		if(_CurrentDistanceRun < 18000)
			return "17000 - 17999";
		if(_CurrentDistanceRun < 19000)
			return "18000 - 18999";
		if(_CurrentDistanceRun < 20000)
			return "19000 - 19999";
		if(_CurrentDistanceRun < 22000)
			return "20000 - 21999";
		if(_CurrentDistanceRun < 24000)
			return "22000 - 23999";
		if(_CurrentDistanceRun < 26000)
			return "24000 - 25999";
		if(_CurrentDistanceRun < 28000)
			return "26000 - 27999";
		if(_CurrentDistanceRun < 30000)
			return "28000 - 29999";
		if(_CurrentDistanceRun < 35000)
			return "30000 - 34999";
		if(_CurrentDistanceRun < 40000)
			return "35000 - 39999";
		if(_CurrentDistanceRun < 45000)
			return "40000 - 44999";
		if(_CurrentDistanceRun < 50000)
			return "45000 - 49999";
		if(_CurrentDistanceRun < 55000)
			return "50000 - 54999";
		if(_CurrentDistanceRun < 60000)
			return "55000 - 59999";
		if(_CurrentDistanceRun < 65000)
			return "60000 - 64999";
		if(_CurrentDistanceRun < 70000)
			return "65000 - 69999";
		if(_CurrentDistanceRun < 75000)
			return "70000 - 74999";
		if(_CurrentDistanceRun < 80000)
			return "75000 - 79999";
		if(_CurrentDistanceRun < 85000)
			return "80000 - 84999";
		if(_CurrentDistanceRun < 90000)
			return "85000 - 89999";
		if(_CurrentDistanceRun < 95000)
			return "90000 - 94999";
		if(_CurrentDistanceRun < 100000)
			return "95000 - 99999";
		if(_CurrentDistanceRun < 110000)
			return "100000 - 109999";
		if(_CurrentDistanceRun < 120000)
			return "110000 - 119999";
		if(_CurrentDistanceRun < 130000)
			return "120000 - 129999";
		if(_CurrentDistanceRun < 140000)
			return "130000 - 139999";
		if(_CurrentDistanceRun < 150000)
			return "140000 - 149999";
		if(_CurrentDistanceRun < 175000)
			return "150000 - 174999";
		if(_CurrentDistanceRun < 200000)
			return "175000 - 199999";
		if(_CurrentDistanceRun < 300000)
			return "200000 - 299999";
		if(_CurrentDistanceRun < 400000)
			return "300000 - 399999";
		if(_CurrentDistanceRun < 500000)
			return "400000 - 499999";
		if(_CurrentDistanceRun < 750000)
			return "500000 - 749999";
		if(_CurrentDistanceRun < 1000000)
			return "750000 - 999999";
		return "1000000+";
	}
	
	void androidAskForReviewDontAskAgain () {
		neverRemind();
		FlurryController.LogEvent("Ask For Review","Android","No");
	}
	
	void androidAskForReviewRemindLater () {
		remindLater();
		FlurryController.LogEvent("Ask For Review","Android","Remind Later");
	}
	
	void androidAskForReviewOpenMarket () {
		reviewed();
		FlurryController.LogEvent("Ask For Review","Android","Rated");
	}
	
	void neverRemind () {
		PlayerData.isReviewed = true;
	}
	
	void reviewed () {
		PlayerData.isReviewed = true;
		Localization localization = Localization.instance;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			MenuController.ShowPopUP(localization.Get("Thank you for your support!"));
		}
		else if (Application.platform == RuntimePlatform.Android) {
			MenuController.ShowPopUP(localization.Get("Thank you for your support!"));
		}
	}
	
	void remindLater () {
		PlayerData.nextReviewTime =  TimeManager.GetTargetDateTime(28800).ToString();
	}
	
	public static void askForRanking () {
		if (PlayerData.totalGames < 4) {
			return;
		}
		
		if (PlayerData.nextReviewTime == string.Empty)
		{
			PlayerData.nextReviewTime = DateTime.Now.ToString();
		}
		
		Localization localization = Localization.instance;
		if (!PlayerData.isReviewed && TimeManager.GetRemainingTime(DateTime.Parse(PlayerData.nextReviewTime)) <= 0) {
			if (Application.platform == RuntimePlatform.IPhonePlayer){
			
			}
			else {
				EtceteraAndroid.askForReviewNow(localization.Get(AppConfigController.GetCurrentAppConfig().reviewAppTitle), 
				                                localization.Get(AppConfigController.GetCurrentAppConfig().reviewAppDesc),
				                                GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().hasAmazonGameCircle);
			}
		}
	}
	
	public int getContinuePrice()
	{
		switch(continueCurrencyType)
		{
		case CurrencyType.Coin:
			return continuePrice + _continuousTimes * continuePrice;
		case CurrencyType.Gem:
			return continuePrice + Mathf.Clamp(_continuousTimes * 10, 0,20);
		case CurrencyType.IAP:
			return continuePrice;
		}
		return 0;
	}
	
	public bool canContinue()
	{
		if(alwaysContinue)
		{
			return true;
		}
		return hasEnoughToContinue();
	}
	
	public bool hasEnoughToContinue()
	{
		switch(continueCurrencyType)
		{
		case CurrencyType.Coin:
			return PlayerData.currency >= getContinuePrice();
		case CurrencyType.Gem:
			return PlayerData.gems >= getContinuePrice();
		}
		return false;
	}
	
	public void setContinueIAPBtn(IAPBtn btn)
	{
		if(continueCurrencyType == CurrencyType.Coin)
		{
			int diff = getContinuePrice() - PlayerData.currency;
			if(diff <= PurchaseController.GetInstance().getPackage(0))
				btn.iapType = IAPBtn.IAPType.Pack1;
			else if(diff <= PurchaseController.GetInstance().getPackage(1))
				btn.iapType = IAPBtn.IAPType.Pack2;
			else if(diff <= PurchaseController.GetInstance().getPackage(2))
				btn.iapType = IAPBtn.IAPType.Pack3;
			else if(diff <= PurchaseController.GetInstance().getPackage(3))
				btn.iapType = IAPBtn.IAPType.Pack4;
			else if(diff <= PurchaseController.GetInstance().getPackage(4))
				btn.iapType = IAPBtn.IAPType.Pack5;
			else
				btn.iapType = IAPBtn.IAPType.Pack5;

		}
		else if(continueCurrencyType == CurrencyType.Gem)
		{
			btn.iapType = IAPBtn.IAPType.Package;
			int diff = getContinuePrice() - PlayerData.gems;
			ConsumablePackageMapping mappingdata = null;
			for(int i=0;i<GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().consumablePackageMappings.Length;++i)
			{
				if(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().consumablePackageMappings[i].type != CurrencyType.Gem)
					continue;
				mappingdata = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().consumablePackageMappings[i];
				if(mappingdata.quantity >= diff)
					break;
			}

			if(mappingdata != null)
			{
				btn.packageName = mappingdata.packageName;
			}
		}
	}

	public void toMissionReport()
	{
		if(OnGameFinishedDistance != null)
			OnGameFinishedDistance(_CurrentDistanceRun);
		updateStats();
		
		_deathMessageKey = getDeathReasonDescriptionKey();
		getRandomDeathPic();
		if(MissionsController.GetInstance().accomplishedThisRun.Count > 0)
		{
			changeGameState(gameState.missionReport);
			SetGUIStates();
		}
		else
			guiEvent(GuiEvents.GuiEventType.GameOver);
		
		askForRanking();
		FlurryController.LogEvent("Each Run - Score", "score", getScoreRate());
		FlurryController.LogEvent("Each Run - Coins Collected", "amount", getCoinRate());
		FlurryController.LogEvent("Each Run - Distance", "distance", getDistanceRate());
		FlurryController.LogEvent("Each Run - Number of Themes Completed", "Finished Themes", _numOfThemePerGame.ToString());
	}
	
	void clickedContinue()
	{
		FlurryController.LogEvent("@ Clicked Continue");
		
		if(!canContinue())
			return;
		
		
		FlurryController.LogEvent("Continue Game");
		FlurryController.LogEvent("Continue Count","Continue Times", _continuousTimes.ToString());

		if(continueCurrencyType == CurrencyType.Coin)
		{
			if(alwaysContinue && !hasEnoughToContinue()){
				MenuController.GetInstance().AddView(UIViewType.NotEnoughCoins);
				return;
			}
			PlayerData.currency -= getContinuePrice();
			
		}
		else if(continueCurrencyType == CurrencyType.Gem)
		{
			if(alwaysContinue && !hasEnoughToContinue()){
				MenuController.GetInstance().AddView(UIViewType.NotEnoughGems);
				return;
			}
			PlayerData.gems -= getContinuePrice();
		}
		
		MenuController.GetInstance().RemoveView(UIViewType.LostLiveNotification);
		continueGame();
	}
	
	public void continueGame()
	{
		_continuousTimes ++;
		_CurrentStamina = GlobalSettings.GetInstance().staminaPerGame;
		RespawnMain();
		AddOneLife();
		AddOneLife();
		changeGameState(gameState.playing);
		SetGUIStates();
	}
	
	public int getContinueTimes()
	{
		return _continuousTimes;
	}
	
	public static string GetMd5Hash(string input)
	{
		MD5 md5Hasher = MD5.Create ();
		
		byte[] data = md5Hasher.ComputeHash (Encoding.UTF8.GetBytes(input));
		
		// Create a new Stringbuilder to collect the bytes
		// and create a string.
		StringBuilder sBuilder = new StringBuilder();
		
		// Loop through each byte of the hashed data 
		// and format each one as a hexadecimal string.
		for (int i = 0; i < data.Length; i++)
		{
			sBuilder.Append(data[i].ToString("x2"));
		}
		
		// Return the hexadecimal string.
		return sBuilder.ToString();
	}
	
	public static bool VerifyMd5Hash(string input, string hash)
	{
		// Hash the input.
		string hashOfInput = GetMd5Hash(input);
		
		// Create a StringComparer an compare the hashes.
		StringComparer comparer = StringComparer.OrdinalIgnoreCase;
		
		return comparer.Compare(hashOfInput, hash) == 0?true:false;
	}


	public static void d_OnVenderPointsReceived(int amount)
	{
		onIAPMoneyReceived(amount,"debug");
	}
	
	public static void d_OnGemReceived(int amount)
	{
		onIAPGemReceived(amount,"debug");
	}

	public static void d_setPauseMode(int mode)
	{
		switch(mode)
		{
		case 1:
			_Instance.d_resumeTween.duration = 0.001f;
			_Instance.hasResumeCountdown = false;
			break;
		case 2:
			_Instance.d_resumeTween.duration = 0.25f;
			_Instance.hasResumeCountdown = true;
			break;
		}
	}

	public void AddOneLife()
	{
		if(lifeLeft == 3)
			return;
		bool startRow = false;
		int numAdded = 0;
		Vector3[] spawnPos = new Vector3[2];
		spawnPos[0] = new Vector3(-0.15f,0,-0.35f);
		spawnPos[1] = new Vector3(0.1f,0,-0.5f);

		int leadDeadPlayerIndex = -1;
		int leadAlivePlayerIndex = -1;
		int leadPlayerIndex = -1;
		
		int index = 0;

		CreatePlayer();
		lifeLeft++;
		foreach(PlayerController pc in playerControllers)
		{
			if(!pc.detectDeath)
			{
				pc.transform.localPosition = spawnPos[numAdded];
				pc.transform.localRotation = Quaternion.identity;
				pc.playRandomRunAnimation();
				numAdded++;
			}
			else
				leadAlivePlayerIndex = index;

			index ++;
		}
	}

	void QuestionRefreshCompleted()
	{
		Debug.Log("QuestionRefreshCompleted " + allAnswerCorrect);
		if(!allAnswerCorrect)
		{
			QuestionResult(false);
			Invoke("FinishAskQuestion", 1.0f);
		}
		else if(answeredQuestion == 3)
		{
			NGUITools.PlaySound(AudioContainer.getAudioClip("answer_correct_all"));
			if(lifeLeft<3)
			{
				AddOneLife();
			}
			else
			{
				if(healthShield <= 0){
					HealthShield = 1;
				}
				else if(healthBoots <= 0){
					HealthBoots = 1;
				}
				else{
					boost1000();
				}
				Debug.Log("healthShield " + healthShield + "  healthBoots " + healthBoots);
			}

			QuestionResult(true);
			Invoke("FinishAskQuestion", 1.0f);
		}
		else
		{
			UIAskQuestion.Instance.RefreshQuestion();
		}
	}

	void QuestionResult(bool isCorrect)
	{
		uiQuestion.SetActive(false);
		if(isCorrect)
		{
			NGUITools.PlaySound(AudioContainer.getAudioClip("answer_correct"));
			uiCorrectAns.SetActive(true);
		}
		else
		{
			NGUITools.PlaySound(AudioContainer.getAudioClip("answer_wrong"));
			uiWrongAns.SetActive(true);
			UIAskQuestion.Instance.DisableText();
		}
		
	}

	void FinishAskQuestion()
	{
		changeGameState(gameState.playing);
		MenuController.GetInstance().RemoveView(UIViewType.askQuestion);
		
		uiCorrectAns.SetActive(false);
		uiWrongAns.SetActive(false);
		
		foreach(PlayerController pc in playerControllers)
		{
			pc.changeCharTime = 2.0f;
		}
	}

	private void RespawnMain()
	{
		lifeLeft = 1;
		CreatePlayer();
		playerControllers[0].detectDeath = true;
		List<GameObject> particles = new List<GameObject>();
		foreach(Transform child in playerControllers[0].transform)
		{
			if(child.name.Contains("particle"))
				particles.Add(child.gameObject);
		}
		foreach(GameObject particle in particles){
			DestroyImmediate(particle);
		}
		playerControllers[0].audio.clip = null;
		playerControllers[0].gameObject.SetActive(true);
		playerControllers[0].transform.localPosition = Vector3.zero;
		playerControllers[0].changeCharTime = 2.0f;
		playerControllers[0].InvisibleForTime(2.0f);
		playerControllers[0].playRandomRunAnimation();
		playerControllers[0].transform.localRotation = Quaternion.identity;
	}

	private void SetUpNotification()
	{
		if(Application.isEditor)
			return;
		AndroidJavaClass androidPushClass = new AndroidJavaClass ("com.renvivel.unityandroidparse.ParsePushApplication");
		if (androidPushClass != null) 
		{
			if(!PlayerPrefs.HasKey("isLocalNotificationSet"))
			{
				foreach(CustomLocalNotification cln in customLocalNotificationList)
				{
					androidPushClass.CallStatic ("SetupAlarm", Muneris.ReferenceManager.INSTANCE.CurrentActivity, "World Soccer Runner", "World Soccer Runner", cln.message,cln.timeFromStart); 
				}
				PlayerPrefs.SetInt("isLocalNotificationSet",1);
			}
		}
		else
			Debug.Log("androidPushClass not found");
		Debug.Log("milo: Init alarm");
	}

	void OnDashboardDisappear()
	{
		if(currentGameState == gameState.opening)
		{
			Debug.Log("milo Dashboard Disappear");
			foreach(PlayerController playerInfo in playerControllers)
			{
				playerInfo.playAnimation(PlayerAction.idle.ToString()+"_0");
			}
			if(OnGameStarted != null) OnGameStarted();
			StartCoroutine(prepareRun());
		}

		tournamentResultButton.SetActive(Nextpeer.IsCurrentlyInTournament());
		playAgainButton.SetActive(!Nextpeer.IsCurrentlyInTournament());
	}
	
	void OnTournamentStartWithDetails(NPTournamentStartDataContainer obj)
	{
		Debug.Log("Nextpeer: OnTournamentStartWithDetails " + obj.TournamentIsGameControlled + " " + obj.TournamentUUID) ;
		if(currentGameState == gameState.gameOver)
		{
			Debug.Log("Nextpeer.IsCurrentlyInTournament()" + Nextpeer.IsCurrentlyInTournament());
			guiEvent(GuiEvents.GuiEventType.MainMenu);
			guiEvent(GuiEvents.GuiEventType.TapToStart);
		}
	}
	
	public void OnActivateNextpeer(bool mChecked)
	{
		PlayerData.isNextpeerOn = mChecked;
	}
}
