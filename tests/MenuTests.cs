/*
 * Drives the menu screens through typed commands and checks two things: the text that the "show"
 * command prints and the saved PlayerData values behind it. Each test starts with Play.Start,
 * which creates a new saves file, so coins, gems, missions and unlocks begin from a fresh install.
 * The tests also depend on running one at a time, because they share static singletons. Count
 * turns the indented "show" dump into a number of matching rows. Logged also captures what the
 * game writes to the console, such as service calls and login failures.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using M = MissionsController.MissionList;
using S = GameController.gameState;

// The missions, stats, options, store and character store jobs, played through play's scenes.
public class MenuTests
{
	/// <summary>
	/// Counts the rows of a show dump that start with two spaces followed by the given text.
	/// Multiline lets ^ match at the start of every row, and Escape makes characters such as ':' or
	/// '$' match literally. For example, "  MissionName: A\n  MissionName: B" counted for
	/// "MissionName:" gives 2.
	/// </summary>
	static int Count(string shown, string line)
	{
		return Regex.Matches(shown, "^  " + Regex.Escape(line), RegexOptions.Multiline).Count;
	}

	/// <summary>
	/// Returns the command output followed by everything written to Console while the commands ran.
	/// Play.Do is evaluated first, so the log is complete when it is appended. The finally block
	/// puts the real console back even if a command throws.
	/// </summary>
	static string Logged(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { return Play.Do(commands) + log; }
		finally { Console.SetOut(console); }
	}

	[Fact]
	public void MissionsAreAccomplishedPaidAndReported()
	{
		Play.Start();
		// Gives the player one Ahead 2500 item, so the Ahead2500Button click during the opening
		// has something to spend.
		PlayerData.utilsAhead2500 = 1;
		string shown = Play.Do("click MissionsButton", "click MissionsBackButton", "click PlayButton", "wait 1.2", "click Ahead2500Button");
		GameController gc = GameController.GetInstance();
		// Plays the run for at most 120 rounds, stopping once the mission report appears. Each
		// round answers a question with A, closes a lost-life notice, or waits a second and keeps
		// the show output, so that a mission banner shown mid-run is not missed.
		for (int i = 0; i < 120 && gc.currentGameState != S.missionReport; i++)
		{
			UIViewType top = MenuController.GetInstance().GetTopView();
			if (top == UIViewType.askQuestion)
				Play.Do("click AnswerA", "wait 1.1");
			else if (top == UIViewType.LostLiveNotification)
				Play.Do("click CloseLostLifeButton");
			else
				shown += Play.Do("wait 1", "show");
		}
		Assert.Contains("MissionBannerText: Amateur Jogger", shown);
		var done = MissionsController.GetInstance().accomplishedThisRun;
		Assert.Contains(M.Run500, done);
		Assert.True(done.All(PlayerData.getMission));
		// The multiplier is one plus the number of missions completed in this run; for example,
		// two missions give 3.
		Assert.Equal(1 + done.Count, gc.currentMultiplier);
		// Adds up the coin rewards of the completed missions, counting a reward only when hasCoins
		// is set. Missions that pay gems add nothing here.
		int rewards = done.Sum(m => GameCharSceneSetting.GetGameCharSceneSetting().getMissionReward(m).coinQuantity * (GameCharSceneSetting.GetGameCharSceneSetting().getMissionReward(m).hasCoins ? 1 : 0));
		// The saved wallet holds the run's coins plus those rewards; for example, 320 coins from
		// the run and 500 in rewards save 820.
		Assert.Equal(rewards + gc.currentCoins, PlayerData.currency);

		shown = Play.Do("show");
		Assert.Contains("state: missionReport", shown);
		// The label name appears twice because the value text itself starts with "Multiplier: ".
		// The count is padded to two digits, so two missions show "03x".
		Assert.Contains("Multiplier: Multiplier: 0" + (1 + done.Count) + "x", shown);
		Assert.Contains("MissionName: Amateur Jogger", shown);
		// The report lists exactly one MissionName row per mission completed in this run.
		Assert.Equal(done.Count, Count(shown, "MissionName:"));

		shown = Play.Do("click ReportNextButton", "click GameOverMainMenuButton", "click MissionsButton", "show");
		Assert.Contains("state: missions", shown);
		// The missions page lists 29 missions. Sending initMissionPage again still gives 29, so
		// rebuilding the page does not add duplicate rows.
		Assert.Equal(29, Count(shown, "MissionName:"));
		Assert.Equal(29, Count(Play.Do("send MissionsScreen initMissionPage", "show"), "MissionName:"));
		Assert.Contains("MissionDescription: Run 500 meters", shown);
		// The save was new, so the only rows marked done are the missions completed in the run
		// above.
		Assert.Equal(done.Count, Count(shown, "MissionDone: done"));
	}

	[Fact]
	public void StatsPageTypesOutTheSavedTotals()
	{
		Play.Start();
		PlayerData.highestScore = 12345;
		PlayerData.longestRun = 678;
		PlayerData.mostCoins = 90;
		PlayerData.totalGames = 3;
		PlayerData.totalDistance = 1500;
		PlayerData.totalCoins = 250;
		PlayerData.highestMultiplier = 4;
		// Half a second after opening Stats, the multiplier is already shown but the score row has
		// not appeared yet: the totals are typed out over time.
		string shown = Play.Do("click OptionsButton", "click StatsButton", "wait 0.5", "show");
		Assert.Contains("HighestMultiplier: x4", shown);
		Assert.DoesNotContain("HighestScore:", shown);
		// After four more seconds every total is present. The score is padded to eight digits, and
		// both distances get an "m" suffix.
		shown = Play.Do("wait 4", "show");
		foreach (string line in new[] { "HighestScore: 00012345", "LongestRun: 678m", "MostCoins: 90", "TotalGames: 3", "TotalDistance: 1500m", "TotalCoins: 250" })
			Assert.Contains(line, shown);
	}

	[Fact]
	public void OptionsSaveAndSetVolumesAndReachTheServices()
	{
		Play.Start();
		// Logged is used because the support, more-games and Facebook actions report to the
		// console rather than through the show dump.
		string shown = Logged("click OptionsButton", "slider MusicSlider 0.3", "slider SoundSlider 0.4", "slider SensitivitySlider 0.7",
			"check EveryplayCheckbox false", "check NextpeerCheckbox false", "click SupportButton", "click MoreGamesButton", "click FacebookButton", "wait 1.5", "show");
		Assert.Equal(0.3f, PlayerData.settingsMusicVolume);
		Assert.Equal(0.4f, PlayerData.settingsSoundVolume);
		Assert.Equal(0.7f, PlayerData.settingsSensitivity);
		// The sliders change the live volume of the "Music" and "Missions" audio sources as well
		// as the saved settings.
		Assert.Equal(0.3f, GameObject.Find("Music").audio.volume);
		Assert.Equal(0.4f, GameObject.Find("Missions").audio.volume);
		Assert.False(PlayerData.isEveryPlayOn);
		Assert.False(PlayerData.isNextpeerOn);
		Assert.Contains("customerSupport", shown);
		Assert.Contains("moreApps", shown);
		// Facebook login fails here, so the button keeps its "Login Facebook" label.
		Assert.Contains("Facebook login failed", shown);
		Assert.Contains("FacebookButtonText: Login Facebook", shown);

		// Restarting on the same saves file checks that the saved settings are loaded back into
		// the slider and checkboxes.
		Play.Start(1, Play.PrefsFile);
		Play.Do("click OptionsButton");
		Assert.Equal(0.4f, Game.Find("SoundSlider").GetComponent<UISlider>().sliderValue);
		Assert.False(Game.Find("NextpeerCheckbox").GetComponent<UICheckbox>().isChecked);
		Assert.False(Game.Find("EveryplayCheckbox").GetComponent<UICheckbox>().isChecked);
	}

	[Fact]
	public void StoreBuysUtilitiesAndPowerupsAtTheirMappedPrices()
	{
		Play.Start();
		// A fresh save cannot afford either item. The Ahead 1000 buy opens the not-enough-coins
		// view, and the Resurrect buy opens the not-enough-gems view.
		Assert.Contains("top NotEnoughCoins", Play.Do("click StoreButton", "click BuyAhead1000Button", "show"));
		Assert.Contains("top NotEnoughGems", Play.Do("click CloseNotEnoughCoinsButton", "click BuyResurrectButton", "show"));
		Assert.Equal(0, PlayerData.utilsAhead1000 + PlayerData.utilsResurrect);

		// The Add Coins menu brings the wallet to 50000, and the gems menu adds 10. Both are
		// needed before any of the four purchases can succeed.
		string shown = Play.Do("click CloseNotEnoughGemsButton", "menu GameController Add Coins", "menu GameController Add 10 Gems",
			"click BuyAhead1000Button", "click BuyAhead2500Button", "click BuyResurrectButton", "click UpgradeMagnetButton", "wait 0.1", "show");
		// After the buys, no popup remains on top.
		Assert.Contains("views:  (top None)", shown);
		// The three coin prices total 26500, leaving 23500. The store shows this as "023500".
		Assert.Equal(50000 - 2000 - 20000 - 4500, PlayerData.currency);
		Assert.Equal(10 - 3, PlayerData.gems);
		// Each utility is owned once, and a single upgrade puts the magnet at level 2.
		Assert.Equal(new[] { 1, 1, 1, 2 }, new[] { PlayerData.utilsAhead1000, PlayerData.utilsAhead2500, PlayerData.utilsResurrect, PlayerData.powerupMagnet });
		Assert.Contains("StoreCoins: 023500", shown);
		Assert.Contains("BuyAhead2500GemsOwned: 1", shown);
		Assert.Contains("BuyResurrectOwned: 1", shown);
		Assert.Contains("MagnetLevel: Lv 02", shown);
	}

	[Fact]
	public void CharacterStoreBuysCharactersGearAndShirts()
	{
		Play.Start();
		CharacterShopController shop = CharacterShopController.GetInstance();
		// This is the first visit to the character store, so it opens on the tutorial. Coins and
		// 100 gems are added beforehand so the later buys can go through.
		string shown = Play.Do("menu GameController Add Coins", "menu GameController Add 100 Gems", "click CharacterStoreButton", "show");
		Assert.Contains("TutorialPage1Text: Browse the team", shown);
		Assert.Contains("TutorialPage2Text", Play.Do("click TutorialNextButton", "show"));
		// The second Next ends the tutorial and clears the saved first-visit flag.
		Play.Do("click TutorialNextButton");
		Assert.False(PlayerData.isFirstTimeInCharStore);
		Assert.False(shop.inTutorial);

		// Previous then Next lands on page 2 of 6. Buying there costs 15000, leaving 35000 of the
		// 50000, and the bought character becomes the current one.
		shown = Play.Do("click PreviousCharacterButton", "click NextCharacterButton", "show", "click BuyCharacterButton");
		Assert.Contains("CharacterPage: 2/6", shown);
		Assert.Contains("CharacterPrice: 15000", shown);
		Assert.Equal(35000, PlayerData.currency);
		Assert.True(PlayerData.getCharacterUnlocked("lizard"));
		Assert.Equal("lizard", PlayerData.currentCharacter);

		// HelmetPriceTag buys the helmet and HelmetEquip turns it on. BrazilEquip only previews
		// the shirt in characterShirtDict: the saved shirt stays Default until BrazilPriceTag pays
		// for it.
		shown = Play.Do("click PersonaliseButton", "wait 1", "click HelmetPriceTag", "click HelmetEquip", "click BrazilEquip", "show");
		Assert.Equal("Brazil", UpgradeBtnController.characterShirtDict["lizard"]);
		Assert.Equal("Default", PlayerData.GetCharacterShirt("lizard"));
		Play.Do("click BrazilPriceTag");
		Assert.Contains("Label: Hide", shown);
		Assert.Contains("HelmetLevel: Lv 01", shown);
		Assert.Contains("HelmetOnOff: On", shown);
		// Helmet and shirt cost 3000 each, so 35000 falls to 29000.
		Assert.Equal(35000 - 3000 - 3000, PlayerData.currency);
		Assert.True(PlayerData.isUtilsHelmetEquipied);
		Assert.Equal("Brazil", PlayerData.GetCharacterShirt("lizard"));
		// A second HelmetEquip click switches the helmet off again.
		Assert.Contains("HelmetOnOff: Off", Play.Do("click HelmetEquip", "show"));
		Assert.Contains("BrazilInfo: Appearances:5 times", Play.Do("click BrazilInfoIcon", "show"));
		Assert.DoesNotContain("BrazilInfo:", Play.Do("click BrazilInfoCancel", "show"));
		Assert.Contains("Label: Personalise", Play.Do("click PersonaliseButton", "show"));

		// Two Next clicks and a buy spend 30 of the 100 gems and select the panda. The
		// intermediate page shows its boots already at max level.
		shown = Play.Do("click NextCharacterButton", "show", "click NextCharacterButton", "click BuyCharacterButton");
		Assert.Contains("LockBootsText: Max Lv", shown);
		Assert.Equal(70, PlayerData.gems);
		Assert.Equal("panda", PlayerData.currentCharacter);
		// The next character is priced in dollars. Its purchase fails here and shows a popup, and
		// the character stays locked.
		shown = Play.Do("click NextCharacterButton", "click BuyCharacterButton", "wait 0.2", "show", "click PopUpOkButton");
		Assert.Contains("CharacterPrice: $0.99", shown);
		Assert.Contains("PopUpText: Purchase Failed", shown);
		Assert.False(PlayerData.getCharacterUnlocked("penguin_xmas"));
		// Going back from there shows page 4 of 6, so the dollar-priced character is on page 5.
		Assert.Contains("CharacterPage: 4/6", Play.Do("click PreviousCharacterButton", "show"));

		// A best score of 25000 reaches the 20000 ball but not the 100000 one, so after both
		// clicks the football still wears the Ball_20000 texture.
		PlayerData.highestScore = 25000;
		Play.Do("click Ball_Btn_20000", "click Ball_Btn_100000");
		Assert.Equal("Ball_20000", GameController.GetInstance().playerHolder.GetComponent<PlayerMovement>().football.GetComponentInChildren<Renderer>().sharedMaterial.mainTexture.name);
	}

	[Fact]
	public void TooLittleOrMaxedBuysNothing()
	{
		Play.Start();
		// With boost at level 3, the next upgrade asks for gems. Coins alone bring up the
		// not-enough-gems view and leave the level unchanged.
		PlayerData.powerupBoost = 3;
		Assert.Contains("top NotEnoughGems", Play.Do("menu GameController Add Coins", "click StoreButton", "click UpgradeBoostButton", "show"));
		Assert.Equal(3, PlayerData.powerupBoost);

		// With the helmet at level 5, the upgrade shows "Max Lv" and takes no coins.
		PlayerData.utilsHelmet = 5;
		string shown = Play.Do("click CloseNotEnoughGemsButton", "click StoreBackButton", "click CharacterStoreButton", "click TutorialNextButton", "click TutorialNextButton",
			"click PersonaliseButton", "send Upgrade_Helmet upgradeItem", "show");
		Assert.Contains("HelmetPrice: Max Lv", shown);
		Assert.Equal(50000, PlayerData.currency);
		// Cutting the wallet to 100 coins makes the boots upgrade fail with the coins popup.
		PlayerData.currency = 100;
		Assert.Contains("top NotEnoughCoins", Play.Do("send Upgrade_Boots upgradeItem", "show"));
		Assert.Equal(0, PlayerData.utilsBoots);

		// Stepping back one character shows no price row.
		shown = Play.Do("click CloseNotEnoughCoinsButton", "click PersonaliseButton", "send CharacterShop switchToPreviousCharacter", "show");
		Assert.DoesNotContain("CharacterPrice", shown);
		// Two more steps back reach the panda. It needs gems this save does not have, so it stays
		// locked.
		Assert.Contains("top NotEnoughGems", Play.Do("send CharacterShop switchToPreviousCharacter", "send CharacterShop switchToPreviousCharacter", "click BuyCharacterButton", "show"));
		Assert.False(PlayerData.getCharacterUnlocked("panda"));
	}
}
