using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The Init scene: the loader, this app's settings (characters, prices, languages), localization, fonts, purchases and the SDK wrapper.
public static class InitScene
{
	public const string Name = "Init";
	public const string GameSceneName = "Game";
	public static readonly string[] characters = { "penguin", "lizard", "rabbit", "panda", "penguin_xmas", "hamster" };
	static readonly CurrencyType[] _currencies = { CurrencyType.Coin, CurrencyType.Coin, CurrencyType.Coin, CurrencyType.Gem, CurrencyType.Gem, CurrencyType.Friends };

	public static void Build()
	{
		GameObject init = Scene.Obj("Init", null);
		init.AddComponent<InitController>().progressLabel = Scene.Label("ProgressLabel", init.transform, "");

		GameObject assets = Scene.Obj("UIAssets", null);
		assets.AddComponent<DontDestroy>();
		GameObject atlas = Scene.Obj("Atlas", null);
		atlas.AddComponent<DontDestroyOnLoad>();
		Scene.atlas = Atlas("MainAtlas", atlas.transform);
		Scene.font = Scene.Add<UIFont>("MainFont", assets.transform);
		Scene.font.replacement = Scene.Add<UIFont>("DynamicFont", assets.transform);

		GameObject settings = Scene.Obj("Settings", null);
		Localization localization = settings.AddComponent<Localization>();
		GameCharSceneSetting setting = settings.AddComponent<GameCharSceneSetting>();
		setting.localization = localization;
		setting.GameCharSceneInfoList = new List<GameCharSceneInfo> { Info() };
		setting.GetType().GetMethod("addDefaultValues", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(setting, null);
		DevicesLanguageChecking language = settings.AddComponent<DevicesLanguageChecking>();
		language.localization = localization;
		language.fontReferences = new UIFont[] { Scene.font };
		language.koreanFontReplacements = new UIFont[] { Scene.Add<UIFont>("KoreanFont", assets.transform) };
		language.thaiFontReplacements = new UIFont[] { Scene.Add<UIFont>("ThaiFont", assets.transform) };
		language.dynamicFontReplacements = new UIFont[] { Scene.font.replacement };

		Scene.Obj("Purchases", null).AddComponent<PurchaseController>().purchaseAmount = new int[] { 30000, 90000, 420000, 1120000, 2400000 };
		Scene.Obj("Muneris", null).AddComponent<MunerisController>();
		Scene.Obj("ScreenshotTaker", null).AddComponent<ScreenshotTaker>();
		Scene.Obj("FacebookLeaderboard", null).AddComponent<FBLeaderboardController>();
		Scene.Obj("GoogleGame", null).AddComponent<GoogleGameController>().leaderboardID = "leaderboard_distance";
	}

	static GameCharSceneInfo Info()
	{
		GameCharSceneInfo info = new GameCharSceneInfo();
		info.bundleID = AppConfigController.BundleID;
		info.gameScene = GameSceneName;
		info.ownedChar = characters[0];
		info.gameSeries = GameSeries.Soccer_Run;
		info.gameControlType = GameControlType.swipe;
		info.canGooglePlayServices = true;
		info.hasFacebook = true;
		info.language = new TextAsset[] { Text("English"), Text("German") };
		for (int i = 0; i < characters.Length; i++)
		{
			CharPricingInfo pricing = new CharPricingInfo();
			pricing.charType = characters[i];
			pricing.currencyType = _currencies[i];
			pricing.iapIndex = "char" + (i + 1);
			pricing.iapPricing = "$0.99";
			pricing.productId = "char_" + characters[i];
			info.charPricing.Add(pricing);
		}
		info.utilMappings = new UtilMapping[] {
			new UtilMapping(StoreUtil.UtilityType.Ahead1000, CurrencyType.Coin, 2000),
			new UtilMapping(StoreUtil.UtilityType.Ahead2500, CurrencyType.Coin, 20000),
			new UtilMapping(StoreUtil.UtilityType.Ahead2500, CurrencyType.Gem, 2),
			new UtilMapping(StoreUtil.UtilityType.Resurrect, CurrencyType.Gem, 3)
		};
		int n = 0;
		foreach (MissionsController.MissionList mission in Enum.GetValues(typeof(MissionsController.MissionList)))
		{
			if (mission == MissionsController.MissionList.NONE)
				continue;
			MissionAchievement achievement = new MissionAchievement();
			achievement.missionKey = mission;
			achievement.missionGoogleKey = "achievement_" + mission;
			achievement.missionReward.hasCoins = n % 3 != 2;
			achievement.missionReward.coinQuantity = 250 * (n / 3 + 1);
			achievement.missionReward.hasGems = n % 3 == 2;
			achievement.missionReward.gemQuantity = n / 3 + 1;
			info.missionAchievementList.Add(achievement);
			n++;
		}
		return info;
	}

	public static TextAsset Text(string name)
	{
		TextAsset asset = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name + ".txt")));
		asset.name = name;
		return asset;
	}

	static UIAtlas Atlas(string name, Transform parent)
	{
		UIAtlas atlas = Scene.Add<UIAtlas>(name, parent);
		foreach (string sprite in new[] { "icon_resurrect", "icon_ahead1000", "icon_ahead2500", "icon_gem", "UI_gameover_pic_20_color" })
		{
			UIAtlas.Sprite s = new UIAtlas.Sprite();
			s.name = sprite;
			s.outer = s.inner = new Rect(0, 0, 64, 64);
			atlas.spriteList.Add(s);
		}
		return atlas;
	}
}
