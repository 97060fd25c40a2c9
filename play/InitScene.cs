/*
 * Builds the Init scene in code: the loader and its progress label, the shared fonts, an atlas
 * with five 64 by 64 sprites, and a settings object. That object holds one GameCharSceneInfo
 * describing characters, prices, languages, store items and mission rewards. Info creates that
 * entry, then the settings component's private addDefaultValues runs through reflection, and the
 * guard upgrade mappings are appended after whatever it left. It also adds the purchase,
 * leaderboard and screenshot components, and Text loads .txt assets from folders beside the
 * executable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using static Scene;

// The Init scene: the loader, this app's settings (characters, prices, languages), localization, fonts, purchases and the SDK wrappers.
public static class InitScene
{
	public const string Name = "Init";
	public const string GameSceneName = "Game";
	public static readonly string[] characters = { "penguin", "lizard", "rabbit", "panda", "penguin_xmas", "hamster" };
	/// <summary>
	/// Indexed alongside characters: character i is priced in _currencies[i]. So penguin, lizard
	/// and rabbit cost coins, panda costs gems, penguin_xmas is IAP and hamster is Friends.
	/// </summary>
	static readonly CurrencyType[] _currencies = { CurrencyType.Coin, CurrencyType.Coin, CurrencyType.Coin, CurrencyType.Gem, CurrencyType.IAP, CurrencyType.Friends };

	public static void Build()
	{
		GameObject init = Obj("Init", null);
		GameObject assets = Obj("UIAssets", null);
		assets.AddComponent<DontDestroy>();
		// font and atlas are members of Scene. Menus.Build reads both later, so this build has to
		// run before the game scene's menus are made.
		font = Add<UIFont>("MainFont", assets.transform);
		font.replacement = Add<UIFont>("DynamicFont", assets.transform);
		init.AddComponent<InitController>().progressLabel = Label("ProgressLabel", null);
		GameObject atlasHolder = Obj("Atlas", null);
		atlasHolder.AddComponent<DontDestroyOnLoad>();
		atlas = Add<UIAtlas>("MainAtlas", atlasHolder.transform);
		foreach (string sprite in new[] { "icon_resurrect", "icon_ahead1000", "icon_ahead2500", "icon_gem", "UI_gameover_pic_20_color" })
		{
			UIAtlas.Sprite s = new UIAtlas.Sprite();
			s.name = sprite;
			s.outer = s.inner = new Rect(0, 0, 64, 64);
			atlas.spriteList.Add(s);
		}

		GameObject settings = Obj("Settings", null);
		Localization localization = settings.AddComponent<Localization>();
		GameCharSceneSetting setting = settings.AddComponent<GameCharSceneSetting>();
		setting.localization = localization;
		setting.GameCharSceneInfoList = new List<GameCharSceneInfo> { Info() };
		// addDefaultValues is private, so it is called through reflection. It runs after the info
		// list is set, and its powerup mappings are copied afterwards so the Chest and Leg entries
		// are appended after them.
		typeof(GameCharSceneSetting).GetMethod("addDefaultValues", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(setting, null);
		List<PowerupMapping> powerups = new List<PowerupMapping>(setting.GameCharSceneInfoList[0].powerupMappings);
		// Index level - 1 gives the cost for guard levels 1 to 5. Level 4 costs 100 gems and the
		// others cost coins, so level 3 costs 12000 coins. Chest and Leg share this table.
		int[] guardCosts = { 500, 6000, 12000, 100, 24000 };
		for (int level = 1; level <= 5; level++)
		{
			CurrencyType currency = level == 4 ? CurrencyType.Gem : CurrencyType.Coin;
			powerups.Add(new PowerupMapping(PowerupsController.PowerupType.Chest, level, currency, guardCosts[level - 1]));
			powerups.Add(new PowerupMapping(PowerupsController.PowerupType.Leg, level, currency, guardCosts[level - 1]));
		}
		setting.GameCharSceneInfoList[0].powerupMappings = powerups.ToArray();
		DevicesLanguageChecking language = settings.AddComponent<DevicesLanguageChecking>();
		language.localization = localization;
		language.fontReferences = new[] { font };
		language.koreanFontReplacements = new[] { Add<UIFont>("KoreanFont", assets.transform) };
		language.thaiFontReplacements = new[] { Add<UIFont>("ThaiFont", assets.transform) };
		language.dynamicFontReplacements = new[] { font.replacement };

		Obj("Purchases", null).AddComponent<PurchaseController>().purchaseAmount = new[] { 30000, 90000, 420000, 1120000, 2400000 };
		Obj("Muneris", null).AddComponent<MunerisController>();
		Obj("FacebookLeaderboard", null).AddComponent<FBLeaderboardController>();
		Obj("GoogleGame", null).AddComponent<GoogleGameController>().leaderboardID = "leaderboard_distance";
		Obj("ScreenshotTaker", null).AddComponent<ScreenshotTaker>();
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
		List<TextAsset> languages = new List<TextAsset>();
		// Every .txt file in the Languages folder becomes one language asset, named after the
		// file.
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Languages"), "*.txt"))
			languages.Add(Text(Path.GetFileNameWithoutExtension(file), "Languages"));
		info.language = languages.ToArray();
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
		info.utilMappings = new[] {
			new UtilMapping(StoreUtil.UtilityType.Ahead1000, CurrencyType.Coin, 2000),
			new UtilMapping(StoreUtil.UtilityType.Ahead2500, CurrencyType.Coin, 20000),
			new UtilMapping(StoreUtil.UtilityType.Ahead2500, CurrencyType.Gem, 2),
			new UtilMapping(StoreUtil.UtilityType.Resurrect, CurrencyType.Gem, 3)
		};
		// Rewards cycle in groups of three over every mission except NONE, in enum order, and n
		// counts only the included missions. Positions 0 and 1 of a group give coins and position
		// 2 gives gems, with amounts growing by group. So n = 0 and 1 give 250 coins, n = 2 gives
		// 1 gem, n = 3 gives 500 coins and n = 5 gives 2 gems.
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

	/// <summary>
	/// Reads folder/name.txt beside the executable into a TextAsset named name. A missing file
	/// throws from File.ReadAllText.
	/// </summary>
	public static TextAsset Text(string name, string folder = "Data")
	{
		TextAsset asset = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, folder, name + ".txt")));
		asset.name = name;
		return asset;
	}
}
