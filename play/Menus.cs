using System.Collections.Generic;
using UnityEngine;
using E = GuiEvents.GuiEventType;
using S = GameController.gameState;

// The game scene's interface: a screen per game state, the dialog views, the HUD, the stores, the daily bonus and the tutorial.
public static class Menus
{
	static Transform _ui;
	static GameObject[] _screens;
	static GameObject[] _views;

	public static void Build(GameController gc, CameraController cam, AudioSource music)
	{
		_ui = Scene.Obj("UI", null).transform;
		_screens = new GameObject[System.Enum.GetValues(typeof(S)).Length];
		_views = new GameObject[System.Enum.GetValues(typeof(UIViewType)).Length];
		Camera uiCam = Scene.Add<Camera>("UICamera", _ui);
		uiCam.orthographic = true;
		uiCam.gameObject.AddComponent<UICamera>();
		gc.ui_GAME_Camera = uiCam;
		MenuController menu = _ui.gameObject.AddComponent<MenuController>();
		menu.screenOfState = _screens;
		menu.objectOfView = _views;
		menu.popUp = Scene.Hidden("PopUp", _ui);
		menu.uiLabel_popUp = Scene.Label("PopUpText", menu.popUp.transform, "");
		Scene.Button("PopUpOkButton", menu.popUp.transform).AddComponent<PopUpBtn>();

		Title();
		Hud(gc);
		Transform pause = Screen(S.pauseMenu, "PauseScreen");
		GameObject countdown = Screen(S.resumeCountDown, "ResumeCountdownScreen").gameObject;
		countdown.AddComponent<GuiEvents>().guiEventType = E.Unpause;
		gc.d_resumeTween = Scene.Tween<TweenScale>(countdown);
		gc.d_resumeTween.duration = 0.001f;
		gc.d_resumeTween.eventReceiver = countdown;
		gc.d_resumeTween.callWhenFinished = "OnClick";
		Scene.ButtonTween(Scene.Button("ResumeButton", pause, E.Resume), countdown, null, null);
		Scene.Button("QuitRunButton", pause, E.MainMenu);
		Options(gc, music);
		Stores(gc);
		Reports(gc);
		Views(gc);
		Shop.Build(gc, cam, Screen(S.characterStore, "CharacterStoreScreen").gameObject, uiCam);

		GameObject tools = Scene.Obj("EditorTools", null);
		ChangeUIAtlas change = tools.AddComponent<ChangeUIAtlas>();
		change.atlasClass = new AtlasClass();
		change.atlasClass.from = Scene.atlas;
		change.atlasClass.to = Scene.Add<UIAtlas>("OtherAtlas", tools.transform);
		change.atlasClass.to.spriteList = Scene.atlas.spriteList;
		change.fontClass = new FontClass();
		change.fontClass.from = Scene.font;
		change.fontClass.to = Scene.Add<UIFont>("OtherFont", tools.transform);
	}

	static Transform Screen(S state, string name)
	{
		GameObject screen = Scene.Hidden(name, _ui);
		_screens[(int)state] = screen;
		return screen.transform;
	}

	static Transform View(UIViewType type, string name)
	{
		GameObject view = Scene.Hidden(name, _ui);
		_views[(int)type] = view;
		return view.transform;
	}

	static void Title()
	{
		Transform title = Screen(S.startMenu, "TitleScreen");
		Scene.Button("PlayButton", title, E.TapToStart);
		Scene.Button("OptionsButton", title, E.Options);
		Scene.Button("StoreButton", title, E.Store);
		Scene.Button("CharacterStoreButton", title, E.CharacterStore);
		Scene.Button("MissionsButton", title, E.Mission);
		Scene.Button("RankingButton", title, E.Ranking);
		Scene.Button("FacebookRankingButton", title, E.FBRanking);
		Scene.Button("CoinsShopButton", title, E.IAP);
		Scene.Button("ReferralButton", title, E.Referral);
		Scene.Button("PokeButton", title, E.Poke);
		UITexture glow = Scene.Add<UITexture>("TitleGlow", title);
		glow.material = new Material("TitleGlow");
		TweenVertexLitEmissive emissive = glow.gameObject.AddComponent<TweenVertexLitEmissive>();
		emissive.style = UITweener.Style.PingPong;
		emissive.emissiveColorEnd = new Color(1, 0.9f, 0.2f);
		Transform energy = Scene.Obj("Energy", title).transform;
		EnergyViewController view = energy.gameObject.AddComponent<EnergyViewController>();
		view.energyBtn = Scene.Obj("EnergyBonus", energy);
		view.timer = Scene.Label("EnergyTimer", energy, "");
		view.buyBtn = Scene.Button("AddEnergyButton", energy, E.AddEnergy);
		view.counters = new GameObject[5];
		for (int i = 0; i < 5; i++)
			view.counters[i] = Scene.Sprite("Energy" + (i + 1), energy, "UI_energy").gameObject;
	}

	static void Hud(GameController gc)
	{
		Transform hud = Screen(S.playing, "HUD");
		_screens[(int)S.askQAQuestion] = _screens[(int)S.askForContinue] = hud.gameObject;
		Scene.Button("PauseButton", hud, E.Pause);
		Scene.Button("CameraButton", hud, E.LeftCamera);
		Scene.Button("Ahead1000Button", hud).AddComponent<UtilButton>().utilType = StoreUtil.UtilityType.Ahead1000;
		Scene.Button("Ahead2500Button", hud).AddComponent<UtilButton>().utilType = StoreUtil.UtilityType.Ahead2500;
		gc.puMagnet = Icon(hud, "Magnet", "magnetLabel", out gc.tc_Magnet);
		gc.puInvis = Icon(hud, "Invisibility", "invisLabel", out gc.tc_Invis);
		gc.puBoost = Icon(hud, "Boost", "boostLabel", out gc.tc_Boost);
		gc.shieldAmountLabel = Scene.Label("ShieldAmount", hud, "0");
		gc.bootAmountLabel = Scene.Label("BootsAmount", hud, "0");
		gc.flyOffPos = Scene.Point("CoinCounter", hud, new Vector3(35, 375, 0));
		gc.flyOffCoins = new List<UISprite>();
		gc.flyOffCoinsTweenColor = new List<TweenColor>();
		gc.flyOffCoinsButtonTween = new List<UIButtonTween>();
		for (int i = 0; i < 5; i++)
		{
			UISprite coin = Scene.Sprite("FlyOffCoin" + (i + 1), hud, "UI_icon_l");
			gc.flyOffCoins.Add(coin);
			TweenColor fade = Scene.Tween<TweenColor>(coin.gameObject);
			fade.to = new Color(1, 1, 1, 0);
			gc.flyOffCoinsTweenColor.Add(fade);
			gc.flyOffCoinsButtonTween.Add(Scene.ButtonTween(coin.gameObject, null, null, null));
		}
		gc.ps_SliderBarStar = Scene.Add<ParticleSystem>("SliderBarStar", hud);
		gc.ps_SliderBarStarLayout = Scene.Add<ParticleSystem>("SliderBarStarLayout", hud);
		gc.tran_StarUpgrade = Scene.Point("StarUpgrade", hud, Vector3.zero);
		gc.uiLabel_ComboSoreAdd = Scene.Label("ComboScoreAdd", hud, "");
		GameObject combo = gc.uiLabel_ComboSoreAdd.gameObject;
		gc.tc_ComboScoreAdd = Scene.Tween<TweenColor>(combo);
		gc.tc_ComboScoreAdd.to = new Color(1, 1, 1, 0);
		gc.tt_ComboScoreAdd = Scene.Tween<TweenTransform>(combo);
		gc.tt_ComboScoreAdd.to = Scene.Point("ComboScoreAddEnd", hud, new Vector3(0, 60, 0));
		gc.ts_ComboScoreAdd = Scene.Tween<TweenScale>(combo);
		gc.uibt_ComboScoreAdd = Scene.ButtonTween(combo, null, null, null);

		gc.missionButton = Scene.Obj("MissionBanner", _ui);
		gc.missionButton.AddComponent<IngameMissionBtn>().uiLabel_mission = Scene.Label("MissionBannerText", gc.missionButton.transform, "");

		InGameTutorController tutor = Scene.Add<InGameTutorController>("RoadTutorial", _ui);
		Transform t = tutor.transform;
		string[][] icons = { new[] { "tut_run" }, new[] { "tut_swipe_up" }, new[] { "tut_swipe_down" }, new[] { "tut_swipe_left", "tut_swipe_right" }, new[] { "tut_stamina" } };
		tutor.inGameTutorData = new InGameTutorController.InGameTutorData[icons.Length];
		for (int i = 0; i < icons.Length; i++)
		{
			tutor.inGameTutorData[i] = new InGameTutorController.InGameTutorData();
			tutor.inGameTutorData[i].iconSpriteName = icons[i];
			tutor.inGameTutorData[i].descriptionKey = "tutorial_" + i;
		}
		tutor.inGameTutorData_Btn = new InGameTutorController.InGameTutorData[0];
		tutor.uis_Icon = Scene.Sprite("TutorialIcon", t, "");
		tutor.uis_fingerPrint = Scene.Sprite("FingerPrint", t, "tut_finger");
		tutor.uiss_Bg = Scene.Sprite<UISlicedSprite>("TutorialBackground", t, "UI_bg");
		tutor.uiLabel_Desc = Scene.Localized("TutorialText", t, "tutorial_0");
		tutor.uis_Icon.enabled = tutor.uis_fingerPrint.enabled = tutor.uiss_Bg.enabled = tutor.uiLabel_Desc.enabled = false;
		tutor.tt_FingerPrint = Scene.Tween<TweenTransform>(tutor.uis_fingerPrint.gameObject);
		tutor.trans_Left = Scene.Point("Left", t, new Vector3(-100, 0, 0));
		tutor.trans_Right = Scene.Point("Right", t, new Vector3(100, 0, 0));
		tutor.trans_Top = Scene.Point("Top", t, new Vector3(0, 100, 0));
		tutor.trans_Bot = Scene.Point("Bottom", t, new Vector3(0, -100, 0));
		tutor.ts_arrow = Scene.Tween<TweenScale>(Scene.Sprite("TutorialArrow", t, "tut_arrow").gameObject);
		tutor.ui_stamina = Scene.Hidden("StaminaHint", t);
		tutor.ui_add = Scene.Hidden("StaminaAddHint", t);
		tutor.ui_stamina_arrow = Scene.Hidden("StaminaArrow", t);
	}

	static UISprite Icon(Transform hud, string name, string labelName, out TweenColor blink)
	{
		Transform group = Scene.Obj(name, hud).transform;
		UISprite icon = Scene.Sprite(name + "Icon", group, "UI_pu_" + name);
		icon.gameObject.SetActive(false);
		blink = icon.gameObject.AddComponent<TweenColor>();
		blink.style = UITweener.Style.PingPong;
		blink.duration = 0.25f;
		blink.to = new Color(1, 1, 1, 0.3f);
		blink.enabled = false;
		Scene.Label(labelName, group, "");
		return icon;
	}

	static void Options(GameController gc, AudioSource music)
	{
		Transform options = Screen(S.options, "OptionsScreen");
		UISlider slider = Scene.Add<UISlider>("MusicSlider", options);
		GameSettings_MusicVolume musicVolume = slider.gameObject.AddComponent<GameSettings_MusicVolume>();
		musicVolume.slider = slider;
		musicVolume.musicPlayer = music;
		slider = Scene.Add<UISlider>("SoundSlider", options);
		slider.gameObject.AddComponent<GameSettings_SoundVolume>().slider = slider;
		slider = Scene.Add<UISlider>("SensitivitySlider", options);
		slider.gameObject.AddComponent<GameSettings_Sensitivity>().slider = slider;

		GameObject record = Scene.Obj("Record", _ui);
		RecordController recorder = record.AddComponent<RecordController>();
		recorder.optionCheckbox = Scene.Add<UICheckbox>("EveryplayCheckbox", options);
		recorder.optionCheckbox.eventReceiver = record;
		UICheckbox nextpeer = Scene.Add<UICheckbox>("NextpeerCheckbox", options);
		nextpeer.eventReceiver = gc.gameObject;
		nextpeer.functionName = "OnActivateNextpeer";
		nextpeer.gameObject.AddComponent<settingCheckBox>().type = settingCheckBox.SettingType.NextPeer;

		Scene.Button("SupportButton", options).AddComponent<GameSettingsBtn>().gameSettingBtnType = GameSettingsBtn.GameSettingBtnType.Support;
		Scene.Button("MoreGamesButton", options).AddComponent<GameSettingsBtn>().gameSettingBtnType = GameSettingsBtn.GameSettingBtnType.MoreGame;
		GameObject fb = Scene.Button("FacebookButton", options);
		UILabel wording = Scene.Localized("FacebookButtonText", fb.transform, "Login Facebook");
		GameSettingsBtn fbBtn = fb.AddComponent<GameSettingsBtn>();
		fbBtn.gameSettingBtnType = GameSettingsBtn.GameSettingBtnType.LoginFb;
		fbBtn.uiLabel_BtnWording = wording;
		Scene.Button("StatsButton", options, E.Stats);
		Scene.Button("PrivacyButton", options, E.Privacy);
		Scene.Button("LikeFacebookButton", options, E.LikeFacebook);
		Scene.Button("OptionsBackButton", options, E.MainMenu);

		Transform stats = Screen(S.stats, "StatsScreen");
		StatsDisplay display = stats.gameObject.AddComponent<StatsDisplay>();
		display.availableCoins = Scene.Label("StatsCoins", stats, "");
		display.totalCoins = Scene.Label("TotalCoins", stats, "");
		display.mostCoins = Scene.Label("MostCoins", stats, "");
		display.highestScore = Scene.Label("HighestScore", stats, "");
		display.longestRun = Scene.Label("LongestRun", stats, "");
		display.totalGames = Scene.Label("TotalGames", stats, "");
		display.totalDistance = Scene.Label("TotalDistance", stats, "");
		display.highestMultiplier = Scene.Label("HighestMultiplier", stats, "");
		Scene.Button("StatsBackButton", stats, E.Options);
		recorder.uploadButton = Scene.Button("UploadButton", Screen(S.gameOver, "GameOverScreen"));
		Scene.Tween<TweenScale>(recorder.uploadButton);
	}

	static void Stores(GameController gc)
	{
		Transform store = Screen(S.store, "StoreScreen");
		StoreDisplay display = store.gameObject.AddComponent<StoreDisplay>();
		display.availableCoins = Scene.Label("StoreCoins", store, "");
		display.backMainMenuBtn = Scene.Button("StoreBackButton", store, E.MainMenu);
		display.toCharStoreBtn = Scene.Button("StoreNextButton", store, E.CharacterStore);
		Util(store, "BuyAhead1000", StoreUtil.UtilityType.Ahead1000, CurrencyType.Coin);
		Util(store, "BuyAhead2500", StoreUtil.UtilityType.Ahead2500, CurrencyType.Coin);
		Util(store, "BuyAhead2500Gems", StoreUtil.UtilityType.Ahead2500, CurrencyType.Gem);
		Util(store, "BuyResurrect", StoreUtil.UtilityType.Resurrect, CurrencyType.Gem);
		foreach (PowerupsController.PowerupType type in new[] { PowerupsController.PowerupType.Boost, PowerupsController.PowerupType.Magnet, PowerupsController.PowerupType.Invisible,
			PowerupsController.PowerupType.MegaCoin, PowerupsController.PowerupType.CoinValue, PowerupsController.PowerupType.Chest, PowerupsController.PowerupType.Leg })
		{
			StorePowerup upgrade = Scene.Button("Upgrade" + type + "Button", store).AddComponent<StorePowerup>();
			upgrade.powerupType = type;
			upgrade.levelLabel = Scene.Label(type + "Level", upgrade.transform, "");
		}
		Scene.Button("StoreIAPButton", store, E.IAP);

		Transform iap = Screen(S.IAP, "IAPScreen");
		iap.gameObject.AddComponent<IAPDisplay>().availableCoins = Scene.Label("IAPCoins", iap, "");
		for (int i = 0; i < 5; i++)
			Scene.Button("Pack" + (i + 1) + "Button", iap).AddComponent<IAPBtn>().iapType = (IAPBtn.IAPType)i;
		Scene.Button("IAPBackButton", iap, E.IAPPop);
	}

	static void Util(Transform store, string name, StoreUtil.UtilityType type, CurrencyType currency)
	{
		GameObject button = Scene.Button(name + "Button", store);
		StoreUtil util = button.AddComponent<StoreUtil>();
		util.utilityType = type;
		util.currency = currency;
		util.uiLabel_price = Scene.Label(name + "Price", button.transform, "");
		util.uiLabel_owned = Scene.Label(name + "Owned", button.transform, "");
	}

	static void Reports(GameController gc)
	{
		GameObject row = Scene.Prefab("MissionRow");
		Mission(row, "Mission");
		row.AddComponent<UIDragCamera>();

		Transform missions = Screen(S.missions, "MissionsScreen");
		MissionsViewController list = missions.gameObject.AddComponent<MissionsViewController>();
		list.missionBtnList = new List<GameObject>();
		list.go_MissionBtn = row;
		list.scrollPageTrans = Scene.Obj("MissionList", missions).transform;
		list.uiDragCam = Scene.Add<UIDraggableCamera>("MissionsDragCamera", missions);
		Scene.Button("MissionsBackButton", missions, E.MainMenu);
		Scene.Button("AchievementsButton", missions).AddComponent<GoogleGameBtn>().googleGameBtnType = GoogleGameBtnType.Achievement;

		Transform report = Screen(S.missionReport, "MissionReportScreen");
		PostMortem post = report.gameObject.AddComponent<PostMortem>();
		post.multiplier = Scene.Localized("Multiplier", report, "Multiplier:");
		post.nextMission = Mission(Scene.Obj("NextMission", report), "NextMission");
		post.go_MissionBtn = row;
		post.uiDragCam = Scene.Add<UIDraggableCamera>("ReportDragCamera", report);
		post.scrollPageTran = Scene.Obj("DoneMissions", report).transform;
		post.scrollCam = Scene.Add<UICamera>("ReportCamera", report);
		Scene.Button("ReportNextButton", report, E.Restart);

		Transform over = _screens[(int)S.gameOver].transform;
		gc.gameoverDeathReason = Scene.Label("DeathReason", over, "");
		gc.gameOverDeathPic = Scene.Sprite("DeathPicture", over, "UI_gameover_pic_20_color");
		gc.playAgainButton = Scene.Button("PlayAgainButton", over, E.CharacterStore);
		gc.tournamentResultButton = Scene.Button("TournamentButton", over, E.CompleteTournament);
		Scene.Button("GameOverMainMenuButton", over, E.BackMenuFromGameOver);
		Scene.Button("GameOverStoreButton", over, E.Store);

		GameObject fbRow = Scene.Prefab("FacebookRow");
		FacebookBtnInfo info = fbRow.AddComponent<FacebookBtnInfo>();
		info.uiLabel_UserName = Scene.Label("FriendName", fbRow.transform, "");
		info.uiLabel_Score = Scene.Label("FriendScore", fbRow.transform, "");
		info.uiLabel_Rank = Scene.Label("FriendRank", fbRow.transform, "");
		info.uiTexture_UserPic = Scene.Add<UITexture>("FriendPicture", fbRow.transform);
		info.uiss_BackGround = Scene.Sprite<UISlicedSprite>("FriendBackground", fbRow.transform, "UI_icon_v");
		fbRow.AddComponent<UIDragCamera>();
		Transform fbList = Screen(S.facebookList, "FacebookListScreen");
		FacebookRankingController ranking = Scene.Add<FacebookRankingController>("FacebookRanking", _ui);
		ranking.facebookLoginBtn = Scene.Obj("FacebookLoginButton", fbList);
		ranking.facebookLoginBtn.AddComponent<BoxCollider>();
		ranking.facebookLoginBtn.AddComponent<FacebookBtn>();
		Scene.Localized("FacebookLoginText", ranking.facebookLoginBtn.transform, "Login Facebook");
		ranking.facebookBtnGenTran = Scene.Obj("FacebookRows", fbList).transform;
		ranking.go_FacebookBtn = fbRow;
		ranking.uiDragCam = Scene.Add<UIDraggableCamera>("FacebookDragCamera", fbList);
		ranking.userMaterial = new Material("FacebookUser");
		ranking.uiLabel_Loading = Scene.Label("LoadingLabel", fbList, "Loading...");
		ranking.tc_Loading = Scene.Tween<TweenColor>(ranking.uiLabel_Loading.gameObject);
		Scene.Button("FacebookListBackButton", fbList, E.MainMenu);
	}

	static Mission Mission(GameObject go, string name)
	{
		Mission mission = go.AddComponent<Mission>();
		mission.uiLabel_name = Scene.Label(name + "Name", go.transform, "");
		mission.uiLabel_desc = Scene.Label(name + "Description", go.transform, "");
		mission.go_done = Scene.Sprite(name + "Done", go.transform, "UI_done").gameObject;
		return mission;
	}

	static void Views(GameController gc)
	{
		Transform update = View(UIViewType.Update, "UpdateView");
		GameObject updateNow = Scene.Button("UpdateNowButton", update);
		updateNow.AddComponent<DialogController>().uiLabel_option = Scene.Localized("UpdateNowText", updateNow.transform, "Update Now");
		Scene.Button("UpdateLaterButton", update, E.RemoveView);

		Transform addEnergy = View(UIViewType.AddEnergy, "AddEnergyView");
		AddEnergyViewController energy = addEnergy.gameObject.AddComponent<AddEnergyViewController>();
		energy.counter = new UISprite[5];
		for (int i = 0; i < 5; i++)
			energy.counter[i] = Scene.Sprite("EnergyCounter" + (i + 1), addEnergy, "UI_energy");
		Scene.Button("BuyEnergyButton", addEnergy).AddComponent<BuyEnergyButton>();
		Scene.Button("CloseAddEnergyButton", addEnergy, E.RemoveView);

		Transform iap = View(UIViewType.IAP, "IAPView");
		Scene.Button("IAPViewPack1Button", iap).AddComponent<IAPBtn>().iapType = IAPBtn.IAPType.Pack1;
		Scene.Button("IAPViewPack5Button", iap).AddComponent<IAPBtn>().iapType = IAPBtn.IAPType.Pack5;
		Scene.Button("CloseIAPViewButton", iap, E.IAPPop);

		Transform lost = View(UIViewType.LostLiveNotification, "LostLifeView");
		gc.uiLostLive = lost.gameObject;
		DieNotification die = lost.gameObject.AddComponent<DieNotification>();
		gc.dieNotification = die;
		die.uiLabel_price = Scene.Label("ContinuePrice", lost, "");
		die.continueBtn = Scene.Button("ContinueButton", lost, E.Continue);
		die.iapBtn = Scene.Button("BuyCoinsButton", lost).AddComponent<IAPBtn>();
		die.videoBtn = Scene.Button("VideoButton", lost, E.ContinueVideo);
		Scene.Button("CloseLostLifeButton", lost, E.CloseDieNotification);

		foreach (UIViewType type in new[] { UIViewType.NotEnoughCoins, UIViewType.NotEnoughGems })
		{
			Transform view = View(type, type + "View");
			Scene.Button(type + "BuyButton", view, E.IAPPopup);
			Scene.Button("Close" + type + "Button", view, E.RemoveView);
		}
		Scene.Button("CloseReferralButton", View(UIViewType.Referral, "ReferralView"), E.RemoveView);

		Transform ask = View(UIViewType.askQuestion, "AskQuestionView");
		gc.uiQuestion = Scene.Obj("Question", ask);
		MultipleChoiceController choices = gc.uiQuestion.AddComponent<MultipleChoiceController>();
		QuestionContinueController answers = gc.uiQuestion.AddComponent<QuestionContinueController>();
		choices.answerBtns = new QuestionBtn[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject button = Scene.Button("Answer" + (char)('A' + i), gc.uiQuestion.transform);
			choices.answerBtns[i] = button.AddComponent<QuestionBtn>();
			choices.answerBtns[i].questionContinueController = answers;
			choices.answerBtns[i].uiLabel_ans = Scene.Label("Answer" + (char)('A' + i) + "Text", button.transform, "");
		}
		UIAskQuestion quiz = gc.uiQuestion.AddComponent<UIAskQuestion>();
		quiz.questionList = InitScene.Text("Questions");
		quiz.uiLabel_question = Scene.Label("QuestionText", gc.uiQuestion.transform, "");
		quiz.multipleChoice = choices;
		gc.uiCorrectAns = Scene.Hidden("CorrectAnswer", ask);
		Scene.Label("CorrectAnswerText", gc.uiCorrectAns.transform, "Correct!");
		gc.uiWrongAns = Scene.Hidden("WrongAnswer", ask);
		Scene.Label("WrongAnswerText", gc.uiWrongAns.transform, "Wrong!");

		DailyBonus(gc);
	}

	static void DailyBonus(GameController gc)
	{
		Transform page = View(UIViewType.DailyBonus, "DailyBonusView");
		GameObject receiver = Scene.Obj("DailyBonus", _ui);
		DailyBonusController bonus = receiver.AddComponent<DailyBonusController>();
		TweenScale moveIn = Scene.Tween<TweenScale>(page.gameObject);
		moveIn.from = new Vector3(0.1f, 0.1f, 0.1f);
		moveIn.duration = 0.5f;
		Scene.ButtonTween(Scene.Button("DailyBonusButton", _screens[(int)S.startMenu].transform, E.DailyBonus), page.gameObject, receiver, "finishedUIMoveIn");

		string[] finished = { "coinOneFinishTweening", "coinTwoFinishTweening", "coinThreeFinishTweening" };
		bonus.dialogInfo_Stamp = new DialogInfo[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject stamp = Scene.Sprite("Stamp" + (i + 1), page, "UI_stamp").gameObject;
			Scene.Label("Stamp" + (i + 1) + "Mark", stamp.transform, "stamp " + (i + 1));
			TweenScale hide = Scene.Tween<TweenScale>(stamp);
			hide.to = Vector3.zero;
			hide.duration = 0.3f;
			bonus.dialogInfo_Stamp[i] = stamp.AddComponent<DialogInfo>();
			bonus.dialogInfo_Stamp[i].uib_Hide = Scene.ButtonTween(stamp, null, receiver, finished[i]);
		}
		bonus.uiss_Treasure = Scene.Sprite<UISlicedSprite>("Treasure", page, "UI_treasure");
		Scene.Tween<TweenScale>(bonus.uiss_Treasure.gameObject).to = new Vector3(1.3f, 1.3f, 1.3f);
		bonus.uibt_Treasure = Scene.ButtonTween(bonus.uiss_Treasure.gameObject, null, receiver, "treasureFinishAnimation");
		bonus.ps_smoke = Scene.Add<ParticleSystem>("Smoke", page);
		bonus.ps_smoke.emissionRate = 0;
		bonus.bonusGiftIconName = new string[] { "icon_resurrect", "icon_ahead1000", "icon_ahead2500", "icon_gem" };
		bonus.go_GiftIcon = Scene.Obj("GiftIcon", page);
		Scene.Tween<TweenScale>(bonus.go_GiftIcon);
		bonus.uibt_GiftIcon = Scene.ButtonTween(bonus.go_GiftIcon, null, null, null);
		bonus.uis_bonusIcon = Scene.Sprite("BonusIcon", bonus.go_GiftIcon.transform, "icon_gem");
		bonus.uiLabel_IncreaseItem = Scene.Label("IncreaseItem", page, "");
		Scene.Tween<TweenScale>(bonus.uiLabel_IncreaseItem.gameObject);
		bonus.uibt_IncreaseItem = Scene.ButtonTween(bonus.uiLabel_IncreaseItem.gameObject, null, receiver, "getBonusGiftTweeningFinish");
		Scene.Button("CloseDailyBonusButton", page, E.MainMenu);

		string[] names = { "AddDayButton", "ResetDayButton", "AddCoinsButton", "ResetTutorialsButton" };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject button = Scene.Button(names[i], page);
			dailyBonusDebug debug = button.AddComponent<dailyBonusDebug>();
			debug.dbc = bonus;
			debug.gameController = gc;
			debug.ddb = (dailyBonusDebug.debugdb)i;
			if (i == 0)
				Scene.ButtonTween(button, page.gameObject, receiver, "finishedUIMoveIn");
		}
	}
}
