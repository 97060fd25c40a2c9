/*
 * Drives the game with text commands given to Play.Do and checks two things: the text that its
 * "show" command returns, and the static PlayerData values. The areas covered are purchase screens
 * and delivered product messages, energy recharge and buying, daily stamps and their debug
 * buttons, the ranking and missions screens, and road tutorials. Every test begins with
 * Play.Start(). Three of them then call Play.Start(1, Play.PrefsFile) before checking what carries
 * over. Values written straight into PlayerData or into found controllers set up cases that button
 * clicks alone would reach only slowly.
 */
using System;
using Muneris.VirtualStore;
using UnityEngine;
using Xunit;

// The in-app purchase, energy, daily bonus, rankings and road tutorial jobs, played through play's scenes.
public class EnergyBonusTests
{
	/// <summary>
	/// Builds a delivered message with the text "Thanks" and one bundle of the product; the pop-up
	/// checks below expect it after a " / ".
	/// </summary>
	static ProductMessage Paid(string productId, int quantity)
	{
		return new ProductMessage("Thanks", new ProductPackageBundle(new Product(productId), quantity));
	}

	[Fact]
	public void IapPackageEndsUnpaidAndAPaidMessageCreditsOnce()
	{
		Play.Start();
		Play.Start(1, Play.PrefsFile);
		string shown = Play.Do("click CoinsShopButton", "click Pack2Button", "show", "click PopUpOkButton");
		// The Pack2 purchase ends on a "Purchase Failed" pop-up with no coins credited; "show"
		// comes before the Ok click so the pop-up text is read while it is still up.
		Assert.Contains("state: IAP", shown);
		Assert.Contains("PopUpText: Purchase Failed", shown);
		Assert.Equal(0, PlayerData.currency);
		// back from the purchase screen to the page it was opened from, or to the title
		Assert.Contains("state: startMenu", Play.Do("click IAPBackButton", "show"));
		// The back button returns to where IAP was opened from: options when opened by a guiEvent
		// from options, the start menu when set by changeGameState from the start menu.
		Assert.Contains("state: options", Play.Do("click OptionsButton", "send GameController guiEvent IAP", "click IAPBackButton", "show"));
		Assert.Contains("state: startMenu", Play.Do("click OptionsBackButton", "send GameController changeGameState IAP", "click IAPBackButton", "show"));

		// Messages come in from outside the scenes; the coin pop-up is closed before the next two
		// arrive back to back, and only the gem pop-up is asserted after them.
		Muneris.Muneris.DeliverProductMessage(Paid("Coins", 30000));
		Assert.Contains("PopUpText: You've received 30000 Coins! / Thanks", Play.Do("show", "click PopUpOkButton"));
		Muneris.Muneris.DeliverProductMessage(Paid("Gem", 5));
		Muneris.Muneris.DeliverProductMessage(Paid("char_hamster", 1));
		Assert.Contains("PopUpText: You've received 5 Gems! / Thanks", Play.Do("show"));
		// Exact totals show each message credited once; the "char_hamster" product unlocks the
		// character looked up as "hamster".
		Assert.Equal(30000, PlayerData.currency);
		Assert.Equal(5, PlayerData.gems);
		Assert.True(PlayerData.getCharacterUnlocked("hamster"));
	}

	[Fact]
	public void EnergyIsSpentRechargedAndBought()
	{
		Play.Start();
		Assert.Contains("energy: 4", Play.Do("click PlayButton", "show"));
		// The moment the clock started: now less the seconds since startup.
		DateTime gameStart = TimeManager.GetCurrentDateTime().AddSeconds(-Time.realtimeSinceStartup);
		PlayerData.energy = 3;
		// Worked example: the charge started 2*rechargeSec - 8 s before that moment, so one
		// recharge has finished (3 to 4) and the second has about 8 s left, which the timer shows
		// as 00:06 or 00:07 after startup.
		PlayerData.energyChargeStartTime = gameStart.AddSeconds(-2 * EnergyController.GetInstance().rechargeSec + 8).ToString();
		Play.Start(1, Play.PrefsFile);
		string shown = Play.Do("show");
		Assert.Contains("energy: 4", shown);
		Assert.Matches("EnergyTimer: 00:0[67]", shown);
		Assert.Matches("EnergyTimer: 00:0[45]", Play.Do("wait 2", "show"));
		shown = Play.Do("wait 6", "show");
		// After 8 more seconds the second recharge finishes, and at 5 energy the timer reads "+0".
		Assert.Contains("energy: 5", shown);
		Assert.Contains("EnergyTimer: +0", shown);

		PlayerData.energy = 0;
		Assert.Contains("views: AddEnergy", Play.Do("click PlayButton", "show"));
		Assert.Contains("top NotEnoughGems", Play.Do("click BuyEnergyButton", "show"));
		PlayerData.gems = 12;
		// With 12 gems the purchase closes every view, refills energy to 5 and costs 10 gems (12
		// to 2).
		shown = Play.Do("click CloseNotEnoughGemsButton", "click BuyEnergyButton", "show");
		Assert.Contains("views:  (top None)", shown);
		Assert.Equal(5, PlayerData.energy);
		Assert.Equal(2, PlayerData.gems);
	}

	[Fact]
	public void DailyStampsAreCollectedWhenDueAndTheThirdPaysABonus()
	{
		Play.Start();
		string shown = Play.Do("click DailyBonusButton", "wait 1", "show");
		Assert.Contains("state: dailyBonus", shown);
		Assert.Contains("Stamp1Mark", shown);
		Assert.Equal(1, PlayerData.numCollectedStamp);
		// The next stamp is due about a day later, between 86000 and 86400 s ahead.
		double ahead = (DateTime.Parse(PlayerData.nextCollectStampTime) - TimeManager.GetCurrentDateTime()).TotalSeconds;
		Assert.InRange(ahead, 86000, 86400);

		// Reopening before that time collects nothing; only the AddDayButton moves on to stamp 2.
		Play.Do("click CloseDailyBonusButton", "click DailyBonusButton", "wait 1");
		Assert.Equal(1, PlayerData.numCollectedStamp);
		shown = Play.Do("click AddDayButton", "wait 1", "show");
		Assert.Contains("Stamp2Mark", shown);
		Assert.DoesNotContain("Stamp3Mark", shown);

		// Sum of the four reward counters; the third stamp must raise exactly one of them by one.
		int rewards = PlayerData.utilsResurrect + PlayerData.utilsAhead1000 + PlayerData.utilsAhead2500 + PlayerData.gems;
		// Moves the due time back so the next opening collects stamp 3.
		PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(-10).ToString();
		Assert.Contains("Stamp3Mark", Play.Do("click CloseDailyBonusButton", "click DailyBonusButton", "wait 1", "show"));
		Assert.Contains("IncreaseItem: +1", Play.Do("wait 3.5", "show"));
		Assert.Contains("state: startMenu", Play.Do("wait 2", "show"));
		// After the bonus is paid the stamp count starts over at 0.
		Assert.Equal(rewards + 1, PlayerData.utilsResurrect + PlayerData.utilsAhead1000 + PlayerData.utilsAhead2500 + PlayerData.gems);
		Assert.Equal(0, PlayerData.numCollectedStamp);

		Play.Start();
		// A fresh game reaching the third stamp through AddDayButton clicks across two visits also
		// ends with one reward in total and the count back at 0.
		Play.Do("click DailyBonusButton", "wait 1", "click AddDayButton", "click AddDayButton", "wait 0.6", "click CloseDailyBonusButton", "wait 2",
			"click DailyBonusButton", "wait 1", "click AddDayButton", "wait 8");
		Assert.Equal(1, PlayerData.utilsResurrect + PlayerData.utilsAhead1000 + PlayerData.utilsAhead2500 + PlayerData.gems);
		Assert.Equal(0, PlayerData.numCollectedStamp);
	}

	[Fact]
	public void DailyBonusDebugButtonsAddCoinsAndResetTheDayAndTutorials()
	{
		Play.Start();
		// Non-default values, so the reset buttons' effect can be seen.
		PlayerData.currentRoadTutorialProgress = 3;
		PlayerData.isFirstTimeInCharStore = false;
		Assert.Contains("You've received 10000 Coins!", Play.Do("click DailyBonusButton", "wait 1", "click AddCoinsButton", "show", "click PopUpOkButton"));
		Assert.Equal(10000, PlayerData.currency);
		// ResetDay zeroes the stamps and puts the next stamp beyond GetTargetDateTime(88000);
		// ResetTutorials sets the road tutorial progress to -1 and the first-time store flag to
		// true.
		Play.Do("click ResetDayButton", "click ResetTutorialsButton");
		Assert.Equal(0, PlayerData.numCollectedStamp);
		Assert.True(DateTime.Parse(PlayerData.nextCollectStampTime) > TimeManager.GetTargetDateTime(88000));
		Assert.Equal(-1, PlayerData.currentRoadTutorialProgress);
		Assert.True(PlayerData.isFirstTimeInCharStore);
	}

	[Fact]
	public void RankingOpensGoogleOrTheFacebookListAndMissionsOpenLocally()
	{
		Play.Start();
		// With Google Play services allowed, the ranking button leaves the state at startMenu;
		// once they are turned off it opens the Facebook list.
		Assert.Contains("state: startMenu", Play.Do("click RankingButton", "show"));
		string shown = Play.Do("click FacebookRankingButton", "click FacebookLoginButton", "show");
		Assert.Contains("state: facebookList", shown);
		// The login click leaves the button text at "Login Facebook".
		Assert.Contains("FacebookLoginText: Login Facebook", shown);
		Assert.Contains("state: missions", Play.Do("click FacebookListBackButton", "click MissionsButton", "show"));

		GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().canGooglePlayServices = false;
		Assert.Contains("state: facebookList", Play.Do("click MissionsBackButton", "click RankingButton", "show"));
	}

	[Fact]
	public void RoadTutorialsShowOnceAndHide()
	{
		Play.Start();
		// Kept so the icon's state can be read between steps.
		InGameTutorController tutor = (InGameTutorController)UnityEngine.Object.FindObjectOfType(typeof(InGameTutorController));
		Assert.Contains("TutorialText: Run as far as you can!", Play.Do("click PlayButton", "wait 3.2", "show"));
		Assert.True(tutor.uis_Icon.enabled);
		Assert.Equal("tut_run", tutor.uis_Icon.spriteName);
		// Two seconds on, the first tip and its icon are hidden; 1.2 s later the jump tip shows.
		Assert.DoesNotContain("TutorialText", Play.Do("wait 2", "show"));
		Assert.False(tutor.uis_Icon.enabled);
		Assert.Contains("TutorialText: Swipe up to jump", Play.Do("wait 1.2", "show"));

		Play.Do("click PauseButton", "click QuitRunButton", "click PlayButton", "wait 1");
		// Quitting the run leaves progress at 1, and after the restart with Play.PrefsFile the
		// first tip does not show again.
		Assert.Equal(1, PlayerData.currentRoadTutorialProgress);
		Play.Start(1, Play.PrefsFile);
		Assert.DoesNotContain("TutorialText", Play.Do("click PlayButton", "wait 3.2", "show"));

		// Looked up again after the restart rather than reusing the earlier reference.
		tutor = (InGameTutorController)UnityEngine.Object.FindObjectOfType(typeof(InGameTutorController));
		// Tutorial 4 triggered directly shows the stamina element and icon after 4 s and hides
		// both 1.2 s later.
		RoadTutorialController.TriggerTutorialIfNotShownYet(4, RoadCell.cellDirection.north);
		Play.Do("wait 4");
		Assert.True(tutor.ui_stamina.activeSelf && tutor.uis_Icon.enabled);
		Play.Do("wait 1.2");
		Assert.False(tutor.ui_stamina.activeSelf || tutor.uis_Icon.enabled);
	}
}
