/*
 * Plays runs through Play.Do and reads GameController, PlayerMovement, MenuController and
 * PlayerData directly to check lives, continues and their price, boosts, quiz rewards and the back
 * button. Until advances simulated time in quarter seconds until a condition holds, so deaths and
 * boosts with no fixed timing are over before anything is asserted. Answer clicks either the right
 * answer slot of the open question or the slot after it. GemRewards counts gems that missions
 * finished during the run added, so gem checks see only the continue's cost. Every test begins
 * with Play.Start().
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LivesTests
{
	static GameController Gc { get { return GameController.GetInstance(); } }

	// steps the game a quarter second at a time until done, at most that many seconds
	static void Until(Func<bool> done, float seconds)
	{
		// Example: 15 seconds allows at most 60 waits of 0.25 s, and the condition is checked
		// before each one.
		for (float t = 0; t < seconds && !done(); t += 0.25f)
			Play.Do("wait 0.25");
		// Fails the test when time runs out before the condition holds.
		Assert.True(done());
	}

	// gems the missions done in this run gave
	static int GemRewards()
	{
		int gems = 0;
		foreach (MissionsController.MissionList mission in MissionsController.GetInstance().accomplishedThisRun)
		{
			MissionReward reward = GameCharSceneSetting.GetGameCharSceneSetting().getMissionReward(mission);
			// A mission without a reward, or with a reward that has no gems, adds nothing.
			gems += reward != null && reward.hasGems ? reward.gemQuantity : 0;
		}
		return gems;
	}

	static void Answer(bool right)
	{
		// A wrong answer picks the next slot, wrapping past the third: answerSlot 2 gives slot 0,
		// clicked as "AnswerA".
		int slot = (UIAskQuestion.Instance.answerSlot + (right ? 0 : 1)) % 3;
		Play.Do("click Answer" + (char)('A' + slot), "wait 1.1");
	}

	[Fact]
	public void AheadBoostsShowAtTheRunsStartAndBoostTheTeam()
	{
		Play.Start();
		// "menu" runs the ContextMenu item of that name on GameController. The Ahead buttons stay
		// hidden on the start menu and appear 1.2 s into a run.
		Play.Do("menu GameController Add Coins", "click StoreButton", "click BuyAhead1000Button", "click BuyAhead2500Button", "click StoreBackButton");
		Assert.Null(Game.Find("Ahead1000Button"));
		Play.Do("click PlayButton", "wait 1.2");
		Assert.NotNull(Game.Find("Ahead1000Button"));
		Assert.NotNull(Game.Find("Ahead2500Button"));

		PlayerMovement pm = PlayerMovement.instance;
		int start = pm.distanceTravelled;
		Play.Do("click Ahead1000Button");
		// Using Ahead1000 spends only that item, yet both buttons hide, and the whole team boosts.
		Assert.Equal(0, PlayerData.utilsAhead1000);
		Assert.Equal(1, PlayerData.utilsAhead2500);
		Assert.Null(Game.Find("Ahead1000Button"));
		Assert.Null(Game.Find("Ahead2500Button"));
		Assert.True(pm.isBoosting && Gc.playerControllers.TrueForAll(pc => pc.isBoosting));
		Until(() => !pm.isBoosting, 20);
		// The Ahead1000 boost carries the runner 150 to 160 units; the Ahead2500 boost below
		// carries it 800 to 810.
		Assert.InRange(pm.distanceTravelled - start, 150, 160);
		Assert.Equal(GameController.gameState.playing, Gc.currentGameState);

		Play.Start(6, Play.PrefsFile);
		Play.Do("click PlayButton", "wait 1.2");
		pm = PlayerMovement.instance;
		start = pm.distanceTravelled;
		Play.Do("click Ahead2500Button");
		Until(() => !pm.isBoosting, 40);
		Assert.InRange(pm.distanceTravelled - start, 800, 810);
	}

	[Fact]
	public void ADeathCostsALifeAndTheLastOffersAContinue()
	{
		Play.Start();
		Play.Do("click PlayButton");
		PlayerController first = PlayerMovement.instance.GetActivePlayerController();
		// A first death leaves 2 lives and a notice without a continue button, and leadership
		// passes to another enabled controller of the remaining two.
		Until(() => Gc.lifeLeft == 2, 15);
		string shown = Play.Do("show");
		Assert.Contains("views: LostLiveNotification", shown);
		Assert.Null(Game.Find("ContinueButton"));
		PlayerController lead = PlayerMovement.instance.GetActivePlayerController();
		Assert.True(lead != first && lead.enabled && Gc.playerControllers.Count == 2);

		Play.Do("click CloseLostLifeButton");
		Assert.Equal(GameController.gameState.playing, Gc.currentGameState);
		// After the notice is closed the new lead runs while flagged invisible.
		Assert.True(lead.isInvisible);
		Until(() => Gc.lifeLeft == 1, 20);
		Play.Do("click CloseLostLifeButton");
		Until(() => Gc.lifeLeft == 0, 20);
		// Losing the last life offers a continue at 100.
		Assert.Contains("ContinuePrice: 100", Play.Do("show"));

		Play.Do("click ContinueButton");
		Assert.Equal(UIViewType.NotEnoughCoins, MenuController.GetInstance().GetTopView());
		// With no coins the continue opens NotEnoughCoins; the ContinueVideo event changes
		// nothing, and the lost-life notice is back on top.
		Play.Do("click CloseNotEnoughCoinsButton", "send GameController guiEvent ContinueVideo");
		Assert.True(Gc.lifeLeft == 0 && Game.Find("VideoButton") == null && MenuController.GetInstance().GetTopView() == UIViewType.LostLiveNotification);
		Play.Do("menu GameController Add Coins", "click ContinueButton");
		Assert.Equal(GameController.gameState.playing, Gc.currentGameState);
		Assert.True(Gc.lifeLeft == 3 && Gc.playerControllers.Count == 3);
		int reward = GameCharSceneSetting.GetGameCharSceneSetting().getMissionReward(MissionsController.MissionList.Resurrect).coinQuantity;
		// Worked number: 50000 from the menu item, less the 100 continue, plus the Resurrect
		// mission's coin reward; the next continue costs 200.
		Assert.Equal(50000 - 100 + reward, PlayerData.currency);
		Assert.Equal(200, Gc.getContinuePrice());

		Until(() => Gc.lifeLeft == 2, 20);
		Play.Do("click CloseLostLifeButton");
		Until(() => Gc.lifeLeft == 1, 20);
		Play.Do("click CloseLostLifeButton");
		// Two further deaths bring up a question; three right answers leave 2 lives.
		Until(() => MenuController.GetInstance().GetTopView() == UIViewType.askQuestion, 20);
		Answer(true);
		Answer(true);
		Answer(true);
		Assert.Equal(2, Gc.lifeLeft);
		// Plays on for at most 60 s. Each further question is answered wrongly, which must keep
		// the lives and close the view, and each lost-life notice is closed.
		for (float t = 0; Gc.lifeLeft > 0 && t < 60; t += 0.25f)
		{
			UIViewType top = MenuController.GetInstance().GetTopView();
			if (top == UIViewType.askQuestion)
			{
				int lives = Gc.lifeLeft;
				Answer(false);
				Play.Do("wait 1");
				Assert.True(Gc.lifeLeft == lives && MenuController.GetInstance().GetTopView() == UIViewType.None);
			}
			Play.Do(top == UIViewType.LostLiveNotification ? "click CloseLostLifeButton" : "wait 0.25");
		}
		// The questions did not raise the price.
		Assert.Contains("ContinuePrice: 200", Play.Do("show"));
		Play.Do("click CloseLostLifeButton");
		// Closing the last notice without continuing leads to the mission report, and Escape then
		// leads to game over.
		Assert.Equal(GameController.gameState.missionReport, Gc.currentGameState);
		Play.Do("key Escape", "wait 1");
		shown = Play.Do("show");
		Assert.Contains("state: gameOver", shown);
		Assert.Contains("DeathReason: ", shown);
		// As this is the only game played, the totals and bests equal this run's values.
		Assert.Equal(1, PlayerData.totalGames);
		Assert.Equal(Gc.currentScore, PlayerData.highestScore);
		Assert.Equal(PlayerMovement.instance.distanceTravelled, PlayerData.longestRun);
		Assert.Equal(PlayerData.longestRun, PlayerData.totalDistance);
		Assert.Equal(Gc.currentCoins, PlayerData.totalCoins);
		Assert.Equal(Gc.AchievedMissionsCount, PlayerData.highestMultiplier);
	}

	[Fact]
	public void PauseAndBackFollowTheBackButtonRules()
	{
		Play.Start();
		Play.Do("click PlayButton", "wait 2", "click PauseButton");
		Assert.Equal(GameController.gameState.pauseMenu, Gc.currentGameState);
		int distance = PlayerMovement.instance.distanceTravelled;
		Play.Do("wait 1");
		// Distance stays the same during a second of pause and grows after resuming; Escape
		// toggles pause and play.
		Assert.Equal(distance, PlayerMovement.instance.distanceTravelled);
		Play.Do("click ResumeButton", "wait 0.5");
		Assert.Equal(GameController.gameState.playing, Gc.currentGameState);
		Assert.True(PlayerMovement.instance.distanceTravelled > distance);
		Play.Do("key Escape");
		Assert.Equal(GameController.gameState.pauseMenu, Gc.currentGameState);
		Play.Do("key Escape");
		Assert.Equal(GameController.gameState.playing, Gc.currentGameState);

		// Escape goes back one screen: from stats to options, and from the store to the start
		// menu.
		Play.Do("key Escape", "click QuitRunButton", "click OptionsButton", "click StatsButton", "key Escape");
		Assert.Equal(GameController.gameState.options, Gc.currentGameState);
		Play.Do("key Escape", "click StoreButton", "key Escape");
		Assert.Equal(GameController.gameState.startMenu, Gc.currentGameState);

		// Debug.Log writes to Console.Out, so the quit alert is counted from captured output; the
		// finally block gives the console back even when a step throws.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Play.Do("click ReferralButton", "key Escape", "click CloseReferralButton", "key Escape");
		}
		finally
		{
			Console.SetOut(console);
		}
		// Splitting on the text gives one more piece than it has matches, so this counts exactly
		// one quit alert from the two Escapes.
		Assert.Equal(1, log.ToString().Split("Alert: Quit Game").Length - 1);
		Assert.Equal(GameController.gameState.startMenu, Gc.currentGameState);
	}

	[Fact]
	public void TheContinuePriceRisesAndNeedsTheCurrency()
	{
		Play.Start();
		GameController gc = Gc;
		gc.alwaysContinue = false;
		// With alwaysContinue off, 0 coins cannot pay a continue, 100 coins can, and an IAP price
		// cannot.
		Assert.False(gc.canContinue());
		PlayerData.currency = 100;
		Assert.True(gc.canContinue() && gc.hasEnoughToContinue());
		gc.continueCurrencyType = CurrencyType.IAP;
		Assert.False(gc.canContinue());
		gc.AddOneLife();
		Assert.True(gc.lifeLeft == 3 && gc.playerControllers.Count == 3);

		gc.alwaysContinue = true;
		gc.continueCurrencyType = CurrencyType.Gem;
		gc.continuePrice = 5;
		Play.Do("click PlayButton", "wait 1.2");
		// The gem price rises by 10 after each paid continue and stops at 25, as the fourth round
		// shows.
		foreach (int price in new[] { 5, 15, 25, 25 })
		{
			while (gc.lifeLeft > 0)
			{
				PlayerMovement.instance.GetActivePlayerController().killPlayer(PlayerController.playerCollisionResult.noJumpObstacle);
				Until(() => MenuController.GetInstance().GetTopView() == UIViewType.LostLiveNotification, 5);
				// The notice for the last life stays open so that the continue button can be
				// clicked.
				if (gc.lifeLeft > 0)
					Play.Do("click CloseLostLifeButton");
			}
			Assert.Contains("ContinuePrice: " + price, Play.Do("show"));
			if (price == 5)
			{
				// The first time there are no gems, so NotEnoughGems opens; the menu item then
				// adds gems.
				Play.Do("click ContinueButton");
				Assert.Equal(UIViewType.NotEnoughGems, MenuController.GetInstance().GetTopView());
				Play.Do("click CloseNotEnoughGemsButton", "menu GameController Add 100 Gems");
			}
			// Gems from missions done in the run are taken out on both sides, so the difference is
			// exactly the price.
			int before = PlayerData.gems - GemRewards();
			Play.Do("click ContinueButton");
			Assert.True(gc.lifeLeft == 3 && PlayerData.gems - GemRewards() == before - price);
		}
	}

	[Fact]
	public void AQuizWonAtFullLivesGivesAShieldThenBootsThenABoost()
	{
		Play.Start();
		// Full lives here, so three right answers give a shield and no boots.
		Play.Do("click PlayButton", "wait 1.2", "key B");
		for (int i = 0; i < 3; i++)
			Answer(true);
		Play.Do("wait 1");
		Assert.True(Gc.lifeLeft == 3 && Gc.HealthShield == 1 && Gc.HealthBoots == 0);

		// A Question powerup starts the next quiz; the second win gives boots and the third an
		// Ahead1000 boost, with lives and shield unchanged.
		Gc.powerupEvent(PowerupsController.PowerupType.Question, Vector3.zero, 0);
		Assert.Equal(GameController.gameState.askQAQuestion, Gc.currentGameState);
		for (int i = 0; i < 3; i++)
			Answer(true);
		Assert.Equal(1, Gc.HealthBoots);
		Play.Do("wait 1");
		Gc.powerupEvent(PowerupsController.PowerupType.Question, Vector3.zero, 0);
		for (int i = 0; i < 3; i++)
			Answer(true);
		Assert.True(Gc.ahead1000Active && PlayerMovement.instance.isBoosting);
		Assert.True(Gc.lifeLeft == 3 && Gc.HealthShield == 1);
	}
}
