/*
 * Builds every screen of the game scene's interface under one UI root and hands it to
 * MenuController. Each game state gets at most one screen in _screens and each dialog view one
 * object in _views, both indexed by enum value. Build needs the atlas and font from the Init scene
 * and an existing GameController, since many helpers store widgets straight into its fields. The
 * call order inside Build matters: Options creates _recorder, which Reports and Views use; Reports
 * makes the game-over screen that Views' close button tweens; Title makes the screen DailyBonus
 * adds its button to.
 */
using System.Collections.Generic;
using UnityEngine;
using static Scene;
using E = GuiEvents.GuiEventType;
using S = GameController.gameState;
using V = UIViewType;

// The game scene's interface: a screen per game state, the dialog views, the HUD, the stores, the reports, the daily bonus and the tutorial.
public static class Menus
{
	static Transform _ui;
	/// <summary>
	/// Shared with MenuController as screenOfState: slot n holds the screen for the gameState with
	/// value n, or null for states with no screen.
	/// </summary>
	static GameObject[] _screens;
	static GameObject[] _views;
	/// <summary>
	/// Created hidden in Options, then used by Reports and Views as the receiver of
	/// gameOverTweeningFinish.
	/// </summary>
	static RecordController _recorder;

	public static void Build(GameController gc, CameraController cam, AudioSource music)
	{
		_ui = Obj("UI", null).transform;
		// The arrays are sized by the number of enum values and indexed by (int) value, which
		// assumes the values run from 0 to count - 1.
		_screens = new GameObject[System.Enum.GetValues(typeof(S)).Length];
		_views = new GameObject[System.Enum.GetValues(typeof(V)).Length];
		gc.ui_GAME_Camera = Add<Camera>("UICamera", _ui);
		gc.ui_GAME_Camera.orthographic = true;
		gc.ui_GAME_Camera.gameObject.AddComponent<UICamera>();
		MenuController menu = _ui.gameObject.AddComponent<MenuController>();
		// The arrays are handed over while still empty. MenuController holds the same array
		// objects, so it sees the screens and views the later calls store in them.
		menu.screenOfState = _screens;
		menu.objectOfView = _views;
		menu.popUp = Hidden("PopUp", _ui);
		menu.uiLabel_popUp = Label("PopUpText", menu.popUp.transform);
		Button("PopUpOkButton", menu.popUp.transform).AddComponent<PopUpBtn>();

		Title();
		Hud(gc);
		// Resume shows the countdown screen through a button tween. The countdown's own scale
		// tween lasts 0.001 s and, when it finishes, calls OnClick on the countdown object, which
		// carries the Unpause GuiEvents, so the unpause follows almost at once.
		Transform pause = Screen(S.pauseMenu, "PauseScreen");
		GameObject countdown = Screen(S.resumeCountDown, "ResumeCountdownScreen").gameObject;
		countdown.AddComponent<GuiEvents>().guiEventType = E.Unpause;
		gc.d_resumeTween = Tween<TweenScale>(countdown);
		gc.d_resumeTween.duration = 0.001f;
		gc.d_resumeTween.eventReceiver = countdown;
		gc.d_resumeTween.callWhenFinished = "OnClick";
		ButtonTween(Button("ResumeButton", pause, E.Resume), countdown);
		Button("QuitRunButton", pause, E.MainMenu);
		Options(gc, music);
		Stores();
		Reports(gc);
		Views(gc);
		DailyBonus(gc);
		// The character store screen is made here, and Shop fills it using the UI camera.
		Shop.Build(gc, cam, Screen(S.characterStore, "CharacterStoreScreen").gameObject, gc.ui_GAME_Camera);

		// Swap tool from the Init atlas and font to new ones. The target atlas gets the same
		// sprite list object, not a copy, so both atlases list the same sprites.
		ChangeUIAtlas change = Obj("EditorTools", null).AddComponent<ChangeUIAtlas>();
		change.atlasClass = new AtlasClass();
		change.atlasClass.from = atlas;
		change.atlasClass.to = Add<UIAtlas>("OtherAtlas", change.transform);
		change.atlasClass.to.spriteList = atlas.spriteList;
		change.fontClass = new FontClass();
		change.fontClass.from = font;
		change.fontClass.to = Add<UIFont>("OtherFont", change.transform);
	}

	/// <summary>
	/// Makes a hidden screen under the UI root and records it for the state. A second call for the
	/// same state replaces the earlier entry, and View works the same way for view types.
	/// </summary>
	static Transform Screen(S state, string name)
	{
		_screens[(int)state] = Hidden(name, _ui);
		return _screens[(int)state].transform;
	}

	static Transform View(V type, string name)
	{
		_views[(int)type] = Hidden(name, _ui);
		return _views[(int)type].transform;
	}

	static void Title()
	{
		Transform title = Screen(S.startMenu, "TitleScreen");
		// Buttons takes pairs of an object name and the GuiEvents type its button fires.
		Buttons(title, "PlayButton", E.TapToStart, "OptionsButton", E.Options, "StoreButton", E.Store, "CharacterStoreButton", E.CharacterStore,
			"MissionsButton", E.Mission, "RankingButton", E.Ranking, "FacebookRankingButton", E.FBRanking, "CoinsShopButton", E.IAP,
			"ReferralButton", E.Referral, "PokeButton", E.Poke);
		EnergyViewController energy = Add<EnergyViewController>("Energy", title);
		energy.energyBtn = Obj("EnergyBonus", energy.transform);
		energy.timer = Label("EnergyTimer", energy.transform);
		energy.buyBtn = Button("AddEnergyButton", energy.transform, E.AddEnergy);
		energy.counters = new GameObject[5];
		// Five energy counters, Energy1 to Energy5, all using the UI_energy sprite.
		for (int i = 0; i < 5; i++)
			energy.counters[i] = Sprite("Energy" + (i + 1), energy.transform, "UI_energy").gameObject;
	}

	static void Hud(GameController gc)
	{
		Transform hud = Screen(S.playing, "HUD");
		// One HUD object is stored for playing, askQAQuestion and askForContinue.
		_screens[(int)S.askQAQuestion] = _screens[(int)S.askForContinue] = hud.gameObject;
		Buttons(hud, "PauseButton", E.Pause, "CameraButton", E.LeftCamera);
		AheadButtons ahead = _ui.gameObject.AddComponent<AheadButtons>();
		ahead.ahead1000Btn = Button("Ahead1000Button", hud);
		ahead.ahead1000Btn.AddComponent<UtilButton>().utilType = StoreUtil.UtilityType.Ahead1000;
		ahead.ahead2500Btn = Button("Ahead2500Button", hud);
		ahead.ahead2500Btn.AddComponent<UtilButton>().utilType = StoreUtil.UtilityType.Ahead2500;
		// Both ahead buttons start inactive.
		ahead.ahead1000Btn.SetActive(false);
		ahead.ahead2500Btn.SetActive(false);
		gc.puMagnet = Icon(hud, "Magnet", "magnetLabel", out gc.tc_Magnet);
		gc.puInvis = Icon(hud, "Invisibility", "invisLabel", out gc.tc_Invis);
		gc.puBoost = Icon(hud, "Boost", "boostLabel", out gc.tc_Boost);
		gc.shieldAmountLabel = Label("ShieldAmount", hud, "0");
		gc.bootAmountLabel = Label("BootsAmount", hud, "0");
		gc.flyOffPos = Point("CoinCounter", hud, new Vector3(35, 375, 0));
		gc.flyOffCoins = new List<UISprite>();
		gc.flyOffCoinsTweenColor = new List<TweenColor>();
		gc.flyOffCoinsButtonTween = new List<UIButtonTween>();
		// The three fly-off lists stay aligned by index: coin i, its fade tween to clear and its
		// button tween are added in the same pass.
		for (int i = 0; i < 5; i++)
		{
			UISprite coin = Sprite("FlyOffCoin" + (i + 1), hud, "UI_icon_l");
			gc.flyOffCoins.Add(coin);
			gc.flyOffCoinsTweenColor.Add(Tween<TweenColor>(coin.gameObject));
			gc.flyOffCoinsTweenColor[i].to = new Color(1, 1, 1, 0);
			gc.flyOffCoinsButtonTween.Add(ButtonTween(coin.gameObject));
		}
		gc.ps_SliderBarStar = Add<ParticleSystem>("SliderBarStar", hud);
		gc.ps_SliderBarStarLayout = Add<ParticleSystem>("SliderBarStarLayout", hud);
		gc.tran_StarUpgrade = Point("StarUpgrade", hud, Vector3.zero);
		gc.uiLabel_ComboSoreAdd = Label("ComboScoreAdd", hud);
		GameObject combo = gc.uiLabel_ComboSoreAdd.gameObject;
		gc.tc_ComboScoreAdd = Tween<TweenColor>(combo);
		gc.tc_ComboScoreAdd.to = new Color(1, 1, 1, 0);
		gc.tt_ComboScoreAdd = Tween<TweenTransform>(combo);
		gc.tt_ComboScoreAdd.to = Point("ComboScoreAddEnd", hud, new Vector3(0, 60, 0));
		gc.ts_ComboScoreAdd = Tween<TweenScale>(combo);
		gc.uibt_ComboScoreAdd = ButtonTween(combo);

		gc.missionButton = Obj("MissionBanner", _ui);
		gc.missionButton.AddComponent<IngameMissionBtn>().uiLabel_mission = Label("MissionBannerText", gc.missionButton.transform);

		InGameTutorController tutor = Add<InGameTutorController>("RoadTutorial", _ui);
		Transform t = tutor.transform;
		// Five tutorial steps. Step i shows the icons in row i and uses description key
		// tutorial_i, so step 3 shows both side-swipe icons with key tutorial_3. The button-step
		// array is left empty.
		string[][] icons = { new[] { "tut_run" }, new[] { "tut_swipe_up" }, new[] { "tut_swipe_down" }, new[] { "tut_swipe_left", "tut_swipe_right" }, new[] { "tut_stamina" } };
		tutor.inGameTutorData = new InGameTutorController.InGameTutorData[icons.Length];
		for (int i = 0; i < icons.Length; i++)
		{
			tutor.inGameTutorData[i] = new InGameTutorController.InGameTutorData();
			tutor.inGameTutorData[i].iconSpriteName = icons[i];
			tutor.inGameTutorData[i].descriptionKey = "tutorial_" + i;
		}
		tutor.inGameTutorData_Btn = new InGameTutorController.InGameTutorData[0];
		tutor.uis_Icon = Sprite("TutorialIcon", t);
		tutor.uis_fingerPrint = Sprite("FingerPrint", t, "tut_finger");
		tutor.uiss_Bg = Sprite<UISlicedSprite>("TutorialBackground", t, "UI_bg");
		tutor.uiLabel_Desc = Localized("TutorialText", t, "tutorial_0");
		// The icon, finger, background and text all start disabled.
		tutor.uis_Icon.enabled = tutor.uis_fingerPrint.enabled = tutor.uiss_Bg.enabled = tutor.uiLabel_Desc.enabled = false;
		tutor.tt_FingerPrint = Tween<TweenTransform>(tutor.uis_fingerPrint.gameObject);
		tutor.trans_Left = Point("Left", t, new Vector3(-100, 0, 0));
		tutor.trans_Right = Point("Right", t, new Vector3(100, 0, 0));
		tutor.trans_Top = Point("Top", t, new Vector3(0, 100, 0));
		tutor.trans_Bot = Point("Bottom", t, new Vector3(0, -100, 0));
		tutor.ts_arrow = Tween<TweenScale>(Sprite("TutorialArrow", t, "tut_arrow").gameObject);
		tutor.ui_stamina = Hidden("StaminaHint", t);
		tutor.ui_add = Hidden("StaminaAddHint", t);
		tutor.ui_stamina_arrow = Hidden("StaminaArrow", t);
	}

	/// <summary>
	/// Groups an inactive icon sprite named UI_pu_ plus name with a label. The icon's colour tween
	/// ping-pongs to 30% alpha over 0.25 s and is returned through blink.
	/// </summary>
	static UISprite Icon(Transform hud, string name, string labelName, out TweenColor blink)
	{
		Transform group = Obj(name, hud).transform;
		UISprite icon = Sprite(name + "Icon", group, "UI_pu_" + name);
		icon.gameObject.SetActive(false);
		blink = Tween<TweenColor>(icon.gameObject);
		blink.style = UITweener.Style.PingPong;
		blink.duration = 0.25f;
		blink.to = new Color(1, 1, 1, 0.3f);
		Label(labelName, group);
		return icon;
	}

	static void Options(GameController gc, AudioSource music)
	{
		Transform options = Screen(S.options, "OptionsScreen");
		UISlider slider = Add<UISlider>("MusicSlider", options);
		GameSettings_MusicVolume musicVolume = slider.gameObject.AddComponent<GameSettings_MusicVolume>();
		musicVolume.slider = slider;
		musicVolume.musicPlayer = music;
		slider = Add<UISlider>("SoundSlider", options);
		slider.gameObject.AddComponent<GameSettings_SoundVolume>().slider = slider;
		slider = Add<UISlider>("SensitivitySlider", options);
		slider.gameObject.AddComponent<GameSettings_Sensitivity>().slider = slider;
		// The recorder's object is built inactive and made active only after its checkbox and
		// receiver are assigned, so whatever RecordController does when it becomes active finds
		// them set.
		_recorder = Hidden("Record", _ui).AddComponent<RecordController>();
		_recorder.optionCheckbox = Add<UICheckbox>("EveryplayCheckbox", options);
		_recorder.optionCheckbox.eventReceiver = _recorder.gameObject;
		_recorder.gameObject.SetActive(true);
		UICheckbox nextpeer = Add<UICheckbox>("NextpeerCheckbox", options);
		// This checkbox reports changes by calling OnActivateNextpeer on the game controller's
		// object.
		nextpeer.eventReceiver = gc.gameObject;
		nextpeer.functionName = "OnActivateNextpeer";
		nextpeer.gameObject.AddComponent<settingCheckBox>().type = settingCheckBox.SettingType.NextPeer;
		Button("SupportButton", options).AddComponent<GameSettingsBtn>().gameSettingBtnType = GameSettingsBtn.GameSettingBtnType.Support;
		Button("MoreGamesButton", options).AddComponent<GameSettingsBtn>().gameSettingBtnType = GameSettingsBtn.GameSettingBtnType.MoreGame;
		GameObject fb = Button("FacebookButton", options);
		// GameSettingsBtn keeps this label as its wording field.
		UILabel wording = Localized("FacebookButtonText", fb.transform, "Login Facebook");
		GameSettingsBtn fbBtn = fb.AddComponent<GameSettingsBtn>();
		fbBtn.gameSettingBtnType = GameSettingsBtn.GameSettingBtnType.LoginFb;
		fbBtn.uiLabel_BtnWording = wording;
		Buttons(options, "StatsButton", E.Stats, "PrivacyButton", E.Privacy, "LikeFacebookButton", E.LikeFacebook, "OptionsBackButton", E.MainMenu);

		Transform stats = Screen(S.stats, "StatsScreen");
		StatsDisplay display = stats.gameObject.AddComponent<StatsDisplay>();
		display.availableCoins = Label("StatsCoins", stats);
		display.totalCoins = Label("TotalCoins", stats);
		display.mostCoins = Label("MostCoins", stats);
		display.highestScore = Label("HighestScore", stats);
		display.longestRun = Label("LongestRun", stats);
		display.totalGames = Label("TotalGames", stats);
		display.totalDistance = Label("TotalDistance", stats);
		display.highestMultiplier = Label("HighestMultiplier", stats);
		Button("StatsBackButton", stats, E.Options);
	}

	static void Stores()
	{
		Transform store = Screen(S.store, "StoreScreen");
		StoreDisplay display = store.gameObject.AddComponent<StoreDisplay>();
		display.availableCoins = Label("StoreCoins", store);
		display.backMainMenuBtn = Button("StoreBackButton", store, E.MainMenu);
		display.toCharStoreBtn = Button("StoreNextButton", store, E.CharacterStore);
		// These four utility buttons match the four utilMappings in InitScene.Info by type and
		// currency: Ahead1000 for coins, Ahead2500 for coins and for gems, and Resurrect for gems.
		Util(store, "BuyAhead1000", StoreUtil.UtilityType.Ahead1000, CurrencyType.Coin);
		Util(store, "BuyAhead2500", StoreUtil.UtilityType.Ahead2500, CurrencyType.Coin);
		Util(store, "BuyAhead2500Gems", StoreUtil.UtilityType.Ahead2500, CurrencyType.Gem);
		Util(store, "BuyResurrect", StoreUtil.UtilityType.Resurrect, CurrencyType.Gem);
		// One upgrade button per listed power-up type, named from the enum, such as
		// UpgradeBoostButton with a BoostLevel label. Chest and Leg are the types InitScene prices
		// by level.
		foreach (PowerupsController.PowerupType type in new[] { PowerupsController.PowerupType.Boost, PowerupsController.PowerupType.Magnet, PowerupsController.PowerupType.Invisible,
			PowerupsController.PowerupType.MegaCoin, PowerupsController.PowerupType.CoinValue, PowerupsController.PowerupType.Chest, PowerupsController.PowerupType.Leg })
		{
			StorePowerup upgrade = Button("Upgrade" + type + "Button", store).AddComponent<StorePowerup>();
			upgrade.powerupType = type;
			upgrade.levelLabel = Label(type + "Level", upgrade.transform);
		}
		Button("StoreIAPButton", store, E.IAP);

		Transform iap = Screen(S.IAP, "IAPScreen");
		iap.gameObject.AddComponent<IAPDisplay>().availableCoins = Label("IAPCoins", iap);
		// Pack buttons map by position to IAPType values: Pack1Button is (IAPType)0 and
		// Pack5Button is (IAPType)4.
		for (int i = 0; i < 5; i++)
			Button("Pack" + (i + 1) + "Button", iap).AddComponent<IAPBtn>().iapType = (IAPBtn.IAPType)i;
		Button("IAPBackButton", iap, E.IAPPop);
	}

	static void Util(Transform store, string name, StoreUtil.UtilityType type, CurrencyType currency)
	{
		StoreUtil util = Button(name + "Button", store).AddComponent<StoreUtil>();
		util.utilityType = type;
		util.currency = currency;
		util.uiLabel_price = Label(name + "Price", util.transform);
		util.uiLabel_owned = Label(name + "Owned", util.transform);
	}

	static void Reports(GameController gc)
	{
		// One row prefab carries the mission labels and a UIDragCamera. Both the missions list and
		// the post-run report use it as their row template.
		GameObject row = Prefab("MissionRow");
		Mission(row, "Mission");
		row.AddComponent<UIDragCamera>();
		Transform missions = Screen(S.missions, "MissionsScreen");
		MissionsViewController list = missions.gameObject.AddComponent<MissionsViewController>();
		list.missionBtnList = new List<GameObject>();
		list.go_MissionBtn = row;
		list.scrollPageTrans = Obj("MissionList", missions).transform;
		list.uiDragCam = Add<UIDraggableCamera>("MissionsDragCamera", missions);
		Button("MissionsBackButton", missions, E.MainMenu);
		Button("AchievementsButton", missions).AddComponent<GoogleGameBtn>().googleGameBtnType = GoogleGameBtnType.Achievement;

		Transform report = Screen(S.missionReport, "MissionReportScreen");
		PostMortem post = report.gameObject.AddComponent<PostMortem>();
		post.multiplier = Localized("Multiplier", report, "Multiplier:");
		post.nextMission = Mission(Obj("NextMission", report), "NextMission");
		post.go_MissionBtn = row;
		post.uiDragCam = Add<UIDraggableCamera>("ReportDragCamera", report);
		post.scrollPageTran = Obj("DoneMissions", report).transform;

		Transform over = Screen(S.gameOver, "GameOverScreen");
		// The game-over screen scales in from half size.
		Tween<TweenScale>(over.gameObject).from = new Vector3(0.5f, 0.5f, 0.5f);
		// The report's next button fires Restart and tweens the game-over screen, with _recorder
		// receiving gameOverTweeningFinish.
		ButtonTween(Button("ReportNextButton", report, E.Restart), over.gameObject, _recorder.gameObject, "gameOverTweeningFinish");
		_recorder.uploadButton = Button("UploadButton", over);
		Tween<TweenScale>(_recorder.uploadButton);
		gc.gameoverDeathReason = Label("DeathReason", over);
		// UI_gameover_pic_20_color is one of the sprites InitScene puts in the atlas.
		gc.gameOverDeathPic = Sprite("DeathPicture", over, "UI_gameover_pic_20_color");
		gc.playAgainButton = Button("PlayAgainButton", over, E.CharacterStore);
		gc.tournamentResultButton = Button("TournamentButton", over, E.CompleteTournament);
		Buttons(over, "GameOverMainMenuButton", E.BackMenuFromGameOver, "GameOverStoreButton", E.Store);

		Transform fbList = Screen(S.facebookList, "FacebookListScreen");
		FacebookRankingController ranking = Add<FacebookRankingController>("FacebookRanking", _ui);
		ranking.facebookLoginBtn = Button("FacebookLoginButton", fbList);
		ranking.facebookLoginBtn.AddComponent<FacebookBtn>();
		Localized("FacebookLoginText", ranking.facebookLoginBtn.transform, "Login Facebook");
		ranking.uiLabel_Loading = Label("LoadingLabel", fbList, "Loading...");
		ranking.tc_Loading = Tween<TweenColor>(ranking.uiLabel_Loading.gameObject);
		Button("FacebookListBackButton", fbList, E.MainMenu);
	}

	static Mission Mission(GameObject go, string name)
	{
		Mission mission = go.AddComponent<Mission>();
		mission.uiLabel_name = Label(name + "Name", go.transform);
		mission.uiLabel_desc = Label(name + "Description", go.transform);
		mission.go_done = Label(name + "Done", go.transform, "done").gameObject;
		return mission;
	}

	static void Views(GameController gc)
	{
		Transform update = View(V.Update, "UpdateView");
		GameObject updateNow = Button("UpdateNowButton", update);
		updateNow.AddComponent<DialogController>().uiLabel_option = Localized("UpdateNowText", updateNow.transform, "Update Now");
		Button("UpdateLaterButton", update, E.RemoveView);

		Transform addEnergy = View(V.AddEnergy, "AddEnergyView");
		AddEnergyViewController energy = addEnergy.gameObject.AddComponent<AddEnergyViewController>();
		energy.counter = new UISprite[5];
		for (int i = 0; i < 5; i++)
			energy.counter[i] = Sprite("EnergyCounter" + (i + 1), addEnergy, "UI_energy");
		Button("BuyEnergyButton", addEnergy).AddComponent<BuyEnergyButton>();
		Button("CloseAddEnergyButton", addEnergy, E.RemoveView);

		Transform iap = View(V.IAP, "IAPView");
		Button("IAPViewPack1Button", iap).AddComponent<IAPBtn>().iapType = IAPBtn.IAPType.Pack1;
		Button("IAPViewPack5Button", iap).AddComponent<IAPBtn>().iapType = IAPBtn.IAPType.Pack5;
		Button("CloseIAPViewButton", iap, E.IAPPop);

		Transform lost = View(V.LostLiveNotification, "LostLifeView");
		gc.uiLostLive = lost.gameObject;
		gc.dieNotification = lost.gameObject.AddComponent<DieNotification>();
		gc.dieNotification.uiLabel_price = Label("ContinuePrice", lost);
		gc.dieNotification.continueBtn = Button("ContinueButton", lost, E.Continue);
		gc.dieNotification.iapBtn = Button("BuyCoinsButton", lost).AddComponent<IAPBtn>();
		gc.dieNotification.videoBtn = Button("VideoButton", lost, E.ContinueVideo);
		// Closing the lost-life view tweens the game-over screen from Reports, with the same
		// recorder callback as the report's next button.
		ButtonTween(Button("CloseLostLifeButton", lost, E.CloseDieNotification), _screens[(int)S.gameOver], _recorder.gameObject, "gameOverTweeningFinish");

		// View and button names come from the enum name: NotEnoughCoinsView gets
		// NotEnoughCoinsBuyButton and CloseNotEnoughCoinsButton.
		foreach (V type in new[] { V.NotEnoughCoins, V.NotEnoughGems })
			Buttons(View(type, type + "View"), type + "BuyButton", E.IAPPopup, "Close" + type + "Button", E.RemoveView);
		Button("CloseReferralButton", View(V.Referral, "ReferralView"), E.RemoveView);

		Transform ask = View(V.askQuestion, "AskQuestionView");
		gc.uiQuestion = Obj("Question", ask);
		MultipleChoiceController choices = gc.uiQuestion.AddComponent<MultipleChoiceController>();
		QuestionContinueController answers = gc.uiQuestion.AddComponent<QuestionContinueController>();
		// Answers A, B and C each get a text label, and all three point to the one
		// QuestionContinueController on the question object.
		choices.answerBtns = new QuestionBtn[3];
		for (int i = 0; i < 3; i++)
		{
			string name = "Answer" + (char)('A' + i);
			choices.answerBtns[i] = Button(name, gc.uiQuestion.transform).AddComponent<QuestionBtn>();
			choices.answerBtns[i].questionContinueController = answers;
			choices.answerBtns[i].uiLabel_ans = Label(name + "Text", choices.answerBtns[i].transform);
		}
		UIAskQuestion quiz = gc.uiQuestion.AddComponent<UIAskQuestion>();
		// The questions come from Data/Questions.txt through InitScene.Text.
		quiz.questionList = InitScene.Text("Questions");
		quiz.uiLabel_question = Label("QuestionText", gc.uiQuestion.transform);
		quiz.multipleChoice = choices;
		gc.uiCorrectAns = Hidden("CorrectAnswer", ask);
		Label("CorrectAnswerText", gc.uiCorrectAns.transform, "Correct!");
		gc.uiWrongAns = Hidden("WrongAnswer", ask);
		Label("WrongAnswerText", gc.uiWrongAns.transform, "Wrong!");
	}

	static void DailyBonus(GameController gc)
	{
		Transform page = View(V.DailyBonus, "DailyBonusView");
		DailyBonusController bonus = Add<DailyBonusController>("DailyBonus", _ui);
		GameObject receiver = bonus.gameObject;
		TweenScale moveIn = Tween<TweenScale>(page.gameObject);
		moveIn.from = new Vector3(0.1f, 0.1f, 0.1f);
		moveIn.duration = 0.5f;
		// The daily bonus button goes on the title screen. It scales the bonus page in from 0.1
		// over 0.5 s and calls finishedUIMoveIn on the bonus controller.
		ButtonTween(Button("DailyBonusButton", _screens[(int)S.startMenu].transform, E.DailyBonus), page.gameObject, receiver, "finishedUIMoveIn");

		string[] finished = { "coinOneFinishTweening", "coinTwoFinishTweening", "coinThreeFinishTweening" };
		bonus.dialogInfo_Stamp = new DialogInfo[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject stamp = Sprite("Stamp" + (i + 1), page, "UI_stamp").gameObject;
			Label("Stamp" + (i + 1) + "Mark", stamp.transform, "stamp " + (i + 1));
			TweenScale hide = Tween<TweenScale>(stamp);
			hide.to = Vector3.zero;
			hide.duration = 0.3f;
			bonus.dialogInfo_Stamp[i] = stamp.AddComponent<DialogInfo>();
			// Stamp i shrinks to zero over 0.3 s, and finished[i] is the callback the controller
			// receives, so stamp 1 reports coinOneFinishTweening.
			bonus.dialogInfo_Stamp[i].uib_Hide = ButtonTween(stamp, null, receiver, finished[i]);
		}
		bonus.uiss_Treasure = Sprite<UISlicedSprite>("Treasure", page, "UI_treasure");
		Tween<TweenScale>(bonus.uiss_Treasure.gameObject).to = new Vector3(1.3f, 1.3f, 1.3f);
		bonus.uibt_Treasure = ButtonTween(bonus.uiss_Treasure.gameObject, null, receiver, "treasureFinishAnimation");
		bonus.ps_smoke = Add<ParticleSystem>("Smoke", page);
		// The smoke starts with an emission rate of 0.
		bonus.ps_smoke.emissionRate = 0;
		// All four gift icon names are among the sprites InitScene adds to the atlas.
		bonus.bonusGiftIconName = new[] { "icon_resurrect", "icon_ahead1000", "icon_ahead2500", "icon_gem" };
		bonus.go_GiftIcon = Obj("GiftIcon", page);
		Tween<TweenScale>(bonus.go_GiftIcon);
		bonus.uibt_GiftIcon = ButtonTween(bonus.go_GiftIcon);
		bonus.uis_bonusIcon = Sprite("BonusIcon", bonus.go_GiftIcon.transform, "icon_gem");
		bonus.uiLabel_IncreaseItem = Label("IncreaseItem", page);
		Tween<TweenScale>(bonus.uiLabel_IncreaseItem.gameObject);
		bonus.uibt_IncreaseItem = ButtonTween(bonus.uiLabel_IncreaseItem.gameObject, null, receiver, "getBonusGiftTweeningFinish");
		Button("CloseDailyBonusButton", page, E.MainMenu);

		// Each debug button takes its debugdb value from its position, so the names must stay in
		// that enum's order: AddDayButton is 0 and ResetTutorialsButton is 3.
		string[] names = { "AddDayButton", "ResetDayButton", "AddCoinsButton", "ResetTutorialsButton" };
		for (int i = 0; i < names.Length; i++)
		{
			dailyBonusDebug debug = Button(names[i], page).AddComponent<dailyBonusDebug>();
			debug.dbc = bonus;
			debug.gameController = gc;
			debug.ddb = (dailyBonusDebug.debugdb)i;
		}
		// Finds the add-day button by the name given above and makes it replay the page's move-in
		// with finishedUIMoveIn. Renaming that button makes Find return null here.
		ButtonTween(page.Find("AddDayButton").gameObject, page.gameObject, receiver, "finishedUIMoveIn");
	}
}
