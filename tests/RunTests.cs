/*
 * Plays runs and checks the rules behind them: starting up, scoring, steering, deaths, power-ups,
 * stamina and road-cell geometry. The helpers advance game time in small waits until the lead
 * runner reaches a given cell or loses a life. Their loops are bounded, so a run that never gets
 * there ends in a failed assert instead of a hang. GC and PM are looked up on every use, so they
 * always point at the current game after any restart. Ahead, Pass and Bomb change cells in front
 * of the runner before it reaches them.
 */
using System;
using UnityEngine;
using Xunit;
using P = PowerupsController.PowerupType;
using T = RoadCell.cellType;
using D = RoadCell.cellDirection;
using R = PlayerController.playerCollisionResult;

// The jobs of a run: start, play, steer, power-ups; and the rules they rest on.
public class RunTests
{
	/// <summary>
	/// Looked up on every access instead of being stored, so it follows whatever instance is
	/// current after Play.Start.
	/// </summary>
	static GameController GC { get { return GameController.GetInstance(); } }
	static PlayerMovement PM { get { return PlayerMovement.instance; } }

	/// <summary>
	/// Waits in 0.03 s steps, up to 900 steps (27 s of game time), until the lead is on a cell of
	/// that type and at least that far through it. The final assert tells a real arrival apart from
	/// a timeout.
	/// </summary>
	static void RunTo(T type, float progress)
	{
		for (int i = 0; i < 900 && !(PM.currentCell.type == type && PM.cellProgress >= progress); i++)
			Play.Do("wait 0.03");
		Assert.Equal(type, PM.currentCell.type);
	}

	/// <summary>
	/// Follows each cell's first exit. Ahead(0) is the current cell, and on an L tile the next cell
	/// is the one round its turn.
	/// </summary>
	static RoadCell Ahead(int cells)
	{
		RoadCell cell = PM.currentCell;
		for (int i = 0; i < cells; i++)
			cell = cell.getNext(cell.exits[0]);
		return cell;
	}

	/// <summary>
	/// Like RunTo, but waits for one particular cell, for at most 300 steps (9 s).
	/// </summary>
	static void RunOnto(RoadCell cell, float progress)
	{
		for (int i = 0; i < 300 && !(PM.currentCell == cell && PM.cellProgress >= progress); i++)
			Play.Do("wait 0.03");
		Assert.Same(cell, PM.currentCell);
	}

	/// <summary>
	/// Places the power-up on the next cell, raised 1 plus the jump height above the cell mesh, and
	/// records it on the cell. It then runs 60% of the way through that cell, so the pickup has
	/// happened when Pass returns.
	/// </summary>
	static void Pass(P type)
	{
		RoadCell cell = Ahead(1);
		PowerupsController.GetInstance().placePowerup(type, cell.mesh.transform.position + Vector3.up * (1f + GlobalSettings.GetInstance().playerJumpHeight));
		cell.powerupType = type;
		RunOnto(cell, 0.6f);
	}

	/// <summary>
	/// Takes a bomb model from the pool that matches the cell's type, makes it visible and puts it
	/// on the cell. The cell is returned so the call can be nested in RunOnto.
	/// </summary>
	static RoadCell Bomb(RoadCell cell)
	{
		StaticModel_PoolItem bomb = BombsController.GetInstance().fetchTile(cell.type);
		cell.bombObject = bomb.prefabInstance;
		bomb.SetRenderers(cell.bombObject, true);
		cell.bombObject.transform.position = cell.position;
		return cell;
	}

	/// <summary>
	/// Waits in 0.1 s steps, up to 30 s, until a life is lost. It then checks that exactly one was
	/// lost, that the lead is dead for the given reason, and that the game has moved to its
	/// question state. The lead is returned so the caller can compare it with the next lead.
	/// </summary>
	static PlayerController Die(R reason)
	{
		PlayerController lead = PM.GetActivePlayerController();
		int lives = GC.lifeLeft;
		for (int i = 0; i < 300 && GC.lifeLeft == lives; i++)
			Play.Do("wait 0.1");
		Assert.Equal(lives - 1, GC.lifeLeft);
		Assert.Equal(PlayerAction.dead, lead.currentAction);
		Assert.Equal(reason, lead.deathReason);
		Assert.Equal(GameController.gameState.askQAQuestion, GC.currentGameState);
		return lead;
	}

	[Fact]
	public void StartConvertsTheSavesAppliesTheSettingsAndShowsTheTitleInTheDeviceLanguage()
	{
		// LANG is changed below, so it is saved here and put back in the outer finally.
		string lang = Environment.GetEnvironmentVariable("LANG");
		try
		{
			// Writes a version 1 save by hand: the score is encrypted with the device identifier,
			// and the device language is German.
			EngineHost.Reset();
			PlayerPrefs.FilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "runnergame-tests", Guid.NewGuid().ToString("N"), "prefs.txt");
			PlayerPrefs.SetString("saveVersion", "1");
			PlayerPrefs.SetString("highestScore", new TEA().Encrypt("4321", SystemInfo.deviceUniqueIdentifier));
			Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
			Play.Start(1, PlayerPrefs.FilePath);

			string shown = Play.Do("wait 0.1", "show");
			Assert.Contains("state: startMenu", shown);
			Assert.Contains("energy: 5", shown);
			// Starting the game converts the save to version 2 and still reads the old score as
			// 4321.
			Assert.Equal("2", PlayerPrefs.GetString("saveVersion"));
			Assert.Equal(4321, PlayerData.highestScore);
			GameCharSceneSetting setting = GameCharSceneSetting.GetGameCharSceneSetting();
			Assert.Equal(15000, setting.PricingMaps["lizard"].price);
			Assert.Equal("German", Localization.instance.currentLanguage);
			// The character the scene says is owned from the start is unlocked on a fresh start.
			Assert.True(PlayerData.getCharacterUnlocked(setting.getGameCharSceneInfo().ownedChar));
			AudioSource cage = CageController.GetInstance().audio;
			Assert.True(cage.isPlaying && cage.loop && cage.clip.name == "opening_idle");
			AudioSource music = AudioController.GetInstance().audio;
			Assert.True(music.isPlaying && music.clip.name == "title");

			DevicesLanguageChecking language = UnityEngine.Object.FindObjectOfType(typeof(DevicesLanguageChecking)) as DevicesLanguageChecking;
			// With a French locale, updateLanguage picks English.
			Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
			language.updateLanguage();
			Assert.Equal("English", Localization.instance.currentLanguage);

			// Prices are read from cargo.txt next to the test binaries. Removing the lizard row
			// and restarting shows that the remaining rows, such as rabbit at 30000, still load.
			string cargo = System.IO.Path.Combine(AppContext.BaseDirectory, "cargo.txt");
			string prices = System.IO.File.ReadAllText(cargo);
			try
			{
				System.IO.File.WriteAllText(cargo, prices.Replace("character\tlizard\tCoins\t15000\n", ""));
				Play.Start();
				Assert.Equal(30000, GameCharSceneSetting.GetGameCharSceneSetting().PricingMaps["rabbit"].price);
				Assert.Equal("English", Localization.instance.currentLanguage);
			}
			finally
			{
				// Restores the price file, so later tests see the original prices.
				System.IO.File.WriteAllText(cargo, prices);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("LANG", lang);
		}
	}

	[Fact]
	public void PlayRunsTheTeamDownTheRoadScoringAndChangingTheme()
	{
		Play.Start();
		// Marks the road tutorials as done, and cellsPerTheme = 1 makes the theme change after a
		// single cell.
		PlayerData.currentRoadTutorialProgress = 3;
		RoadController road = RoadController.GetInstance();
		road.cellsPerTheme = 1;

		Play.Do("click PlayButton");
		Assert.Equal(GameController.gameState.opening, GC.currentGameState);
		// Pressing Play spends one of the five energy points.
		Assert.Equal(4, PlayerData.energy);
		Play.Do("wait 1.2");
		Assert.Equal(GameController.gameState.playing, GC.currentGameState);
		Assert.Equal(3, GC.playerControllers.Count);
		RoadCell first = road.roadCells[0];
		Vector3 camera = Camera.main.transform.position;

		// After 8 s of running, the team has covered more than 70, collected coins and scored more
		// than its distance. The first cell has been recycled, over five cells lie ahead, the
		// theme has moved to the City music, and the camera has followed the runner.
		Play.Do("wait 8");
		Assert.True(PM.distanceTravelled > 70 && GC.currentCoins > 0 && GC.currentScore > PM.distanceTravelled);
		Assert.True(GC.playerControllers.TrueForAll(p => p.animation.isPlaying && p.currentAction == PlayerAction.running));
		Assert.DoesNotContain(first, road.roadCells);
		Assert.True(road.roadCells.Count - road.roadCells.IndexOf(PM.currentCell) > 5);
		Assert.Equal(1, road.roadThemesIndex);
		Assert.Equal("bgm_City", AudioController.GetInstance().audio.clip.name);
		Assert.True(Vector3.Distance(Camera.main.transform.position, PM.transform.position) < 5f);
		Assert.True(Vector3.Distance(Camera.main.transform.position, camera) > 15f);
	}

	[Fact]
	public void SwipesJumpSlideAndTurnTiltLeansAndASwipeWithNoTurnTrips()
	{
		Play.Start();
		Play.Do("click PlayButton", "wait 2");
		// Puts a bomb on the next cell and swipes up 20% of the way in. Reaching 90% of that cell
		// shows the jump cleared it.
		RoadCell bomb = Bomb(Ahead(1));
		RunOnto(bomb, 0.2f);
		Play.Do("swipe up");
		RunOnto(bomb, 0.9f);
		RunTo(T.I_Tile_Jump, 0.2f);
		Play.Do("swipe up");
		Assert.Equal(PlayerAction.jumping, GC.playerControllers[0].currentAction);
		RunTo(T.I_Tile_Duck, 0.2f);
		Play.Do("swipe down");
		Assert.Equal(PlayerAction.sliding, GC.playerControllers[0].currentAction);

		// One second later the star segment is at level 1. A left swipe with no turn counts as a
		// stumble and drops the level to 0.
		Play.Do("wait 1");
		Assert.Equal(1, GC.starSegmentLevel);
		Play.Do("swipe left");
		Assert.Equal(1, GC.numStumbles);
		Assert.Equal(0, GC.starSegmentLevel);

		RunTo(T.L_Tile, 0.2f);
		D exit = PM.currentCell.exits[0];
		// GetTurnDirection(north, 1) gives the direction matched to a right swipe, and any other
		// exit gets a left swipe. A held tilt of 0.15 must build PM.tilt past 0.3.
		Play.Do("swipe " + (exit == RoadCell.GetTurnDirection(D.north, 1) ? "right" : "left"), "tilt 0.15", "wait 1");
		Assert.Equal(exit, PM.currentDirection);
		Assert.True(PM.tilt > 0.3f);
		Assert.Equal(3, GC.lifeLeft);
		Assert.Equal(GameController.gameState.playing, GC.currentGameState);
	}

	[Fact]
	public void ABombAMissedJumpAndAMissedTurnKillTheLeadWithThatReason()
	{
		Play.Start();
		Play.Do("click PlayButton", "wait 2");
		// With no steering, the bomb two cells ahead kills the lead.
		Bomb(Ahead(2));
		PlayerController first = Die(R.hitBomb);

		Play.Do("click CloseLostLifeButton");
		// Closing the notice hands the lead to another runner.
		Assert.NotSame(first, PM.GetActivePlayerController());
		RunTo(T.I_Tile_Jump, 0.1f);
		Die(R.noJumpObstacle);

		Play.Do("click CloseLostLifeButton");
		RunTo(T.I_Tile_Duck, 0.2f);
		// The duck tile is passed by sliding, so that the next death comes from the L tile, where
		// there is no turn.
		Play.Do("swipe down");
		RunTo(T.L_Tile, 0.1f);
		Die(R.noTurn);
	}

	[Fact]
	public void PowerupsOnTheRoadWorkWhenTheTeamRunsThroughThem()
	{
		Play.Start();
		PlayerData.powerupMagnet = 5;
		int picked = 0;
		// Adds the coin value's number plus one for every coin event.
		Action<CoinController.CoinValue, Vector3> count = (value, at) => picked += (int)value + 1;
		Play.Do("click PlayButton", "wait 1.5");
		GameObject row = Ahead(3).coinObject;
		// Moves the coin row three cells ahead 1.5 to the right, so the later check that every
		// coin in it is gone relies on the magnet.
		row.transform.position += Vector3.right * 1.5f;
		Pass(P.Magnet);
		Assert.True(GC.puMagnet.gameObject.activeSelf && GC.playerControllers[0].magnetActive);
		// The magnet timer shows a number from 10 to 19.
		Assert.Matches("magnetLabel: 1[0-9]", Play.Do("show"));
		int coins = GC.currentCoins;
		CoinController.CoinEvent += count;
		try
		{
			Pass(P.MegaCoin);
			RunOnto(Ahead(1), 0.6f);
			// The mega coin adds 50, and each counted coin event adds three. For example, events
			// summing to 10 raise the total by 50 + 30.
			Assert.Equal(coins + 50 + 3 * picked, GC.currentCoins);
			Assert.All(row.GetComponentsInChildren<CoinController>(true), c => Assert.False(c.gameObject.activeSelf));
		}
		finally
		{
			// The static event outlives the test, so the handler is removed even if an assert
			// fails.
			CoinController.CoinEvent -= count;
		}

		Pass(P.Invisible);
		Assert.True(GC.puInvis.gameObject.activeSelf && GC.playerControllers[0].isInvisible);
		Assert.Matches("invisLabel: [1-8]", Play.Do("show"));
		// The team runs through a jump tile without jumping while invisible. The final check of
		// three lives shows that no life was lost.
		RunTo(T.I_Tile_Jump, 0.9f);

		Pass(P.Boost);
		Assert.True(GC.puBoost.gameObject.activeSelf && PM.isBoosting);
		// Waits for up to 10 s for the boost to end. Invisibility is still on afterwards, and the
		// boost has carried the team to a cell off the x = 0 line, still facing the cell's
		// direction.
		for (int i = 0; i < 100 && PM.isBoosting; i++)
			Play.Do("wait 0.1");
		Assert.True(GC.puInvis.gameObject.activeSelf && !GC.puBoost.gameObject.activeSelf);
		Assert.True(PM.currentCell.position.x != 0f && PM.currentCell.direction == PM.currentDirection);
		Assert.True(GC.playerControllers[0].isInvisible);

		// The question power-up opens the question view and its game state without taking a life.
		Pass(P.Question);
		Assert.Equal(GameController.gameState.askQAQuestion, GC.currentGameState);
		Assert.Equal(UIViewType.askQuestion, MenuController.GetInstance().GetTopView());
		Assert.Equal(3, GC.lifeLeft);
	}

	[Fact]
	public void StaminaDrainsPickupsRefillItAndEmptyKills()
	{
		// The static flag is on only while Play.Start runs, so it applies just to this game's
		// setup.
		GameScene.checkStamina = true;
		Play.Start();
		GameScene.checkStamina = false;
		Play.Do("click PlayButton", "wait 3");
		float stamina = GC._CurrentStamina;
		Assert.True(stamina < 98f);
		RoadCell cell = Ahead(1);
		PowerupsController.GetInstance().attachStaminaToCell(cell, 5f);
		string shown = Play.Do("show");
		// After 3 s of running, stamina shows between 90 and 99.9, and the next cell is listed
		// with its stamina pickup.
		Assert.Matches("energy: 4  stamina: 9[0-9]\\.[0-9]", shown);
		Assert.Matches("ahead I_Tile\\+Stamina ", shown);
		GC._CurrentStamina = 50f;
		RunOnto(cell, 0.6f);
		// Running through the pickup from 50 leaves between 51 and 55.
		Assert.InRange(GC._CurrentStamina, 51f, 55f);

		// With 0.2 stamina left the lead dies from lack of stamina, and stamina is refilled to
		// staminaPerGame.
		GC._CurrentStamina = 0.2f;
		Die(R.noStamina);
		Assert.Equal(GlobalSettings.GetInstance().staminaPerGame, GC._CurrentStamina);
	}

	[Fact]
	public void ARoadCellLeadsRoundItsTurnOnlyToItsExits()
	{
		// An L tile centred on (3, 0, 6), entered going north, with east as its only exit.
		RoadCell l = new RoadCell();
		l.type = T.L_Tile;
		l.direction = D.north;
		l.position = new Vector3(3f, 0f, 6f);
		l.exits.Add(D.east);
		// Progress 0 is 1.5 south of the centre, 0.5 is the centre, and 1 is 1.5 east of it. The
		// rotation at 1 faces +x, and by 0.75 the direction is already east.
		Assert.Equal(new Vector3(3f, 0f, 4.5f), l.getCellProgressPosition(0f, D.north, D.east));
		Assert.Equal(new Vector3(3f, 0f, 6f), l.getCellProgressPosition(0.5f, D.north, D.east));
		Assert.Equal(new Vector3(4.5f, 0f, 6f), l.getCellProgressPosition(1f, D.east, D.east));
		Assert.True(Vector3.Distance(Vector3.right, l.getCellProgressRotation(1f, D.east, D.east) * Vector3.forward) < 1e-4f);
		Assert.Equal(D.east, l.getCellProgressDirection(0.75f, D.north, D.east));
		Assert.True(l.isValidTurnDirection(D.east));
		Assert.False(l.isValidTurnDirection(D.west) || l.isValidTurnDirection(D.north));
	}

	[Fact]
	public void ScoreIsTheMultiplierTimesDistanceFiveACoinAndTheComboBonuses()
	{
		Play.Start();
		Play.Do("click PlayButton");
		// On this fresh save, a run with no swipes has its lead dying by 45% of the first jump
		// tile.
		RunTo(T.I_Tile_Jump, 0.45f);
		Assert.Equal(PlayerAction.dying, PM.GetActivePlayerController().currentAction);
		Play.Do("pause true", "pause false", "click QuitRunButton", "click PlayButton", "wait 1.5", "click PauseButton");
		// Coin events fill each star level: up to 30 from the coins already taken, then 50, 80 and
		// 80 more, 240 in all. The levels go 1, 2, 3 and stay at 3, and each step sets its bonus
		// label.
		int[] levels = { 30, 50, 80, 80 };
		string[] bonus = { "+100", "+250", "+500", "+500" };
		for (int i = 0; i < levels.Length; i++)
		{
			for (int c = i == 0 ? GC.currentCoins : 0; c < levels[i]; c++)
				GC.coinEvent(CoinController.CoinValue.One, Vector3.zero);
			Assert.Equal(Math.Min(i + 1, 3), GC.starSegmentLevel);
			Assert.Equal(bonus[i], GC.uiLabel_ComboSoreAdd.text);
		}
		Assert.Equal(240, GC.currentCoins);

		int expected = -1;
		// Runs on every score change and keeps the formula's value at that moment, so the last
		// value kept must equal the score once the game resumes.
		Action<int> check = score => expected = GC.currentMultiplier * (PM.distanceTravelled + 5 * 240 + 100 + 250 + 2 * 500 + 500 * 2);
		GameController.OnScoreChanged += check;
		try
		{
			Play.Do("click ResumeButton");
		}
		finally
		{
			GameController.OnScoreChanged -= check;
		}
		Assert.Equal(expected, GC.currentScore);
		Play.Do("swipe right");
		// A right swipe with no turn ahead is a stumble and resets the star level.
		Assert.Equal(0, GC.starSegmentLevel);
	}

	[Fact]
	public void AReturningPlayerWithTheRoadTutorialsDoneStartsARun()
	{
		Play.Start();
		// Loses all three lives by waiting 20 s at a time, closing each notice, then returns to
		// the menu and plays again. This leaves the road tutorial progress at 3.
		Play.Do("click PlayButton", "wait 20", "click CloseLostLifeButton", "wait 20", "click CloseLostLifeButton", "wait 20", "click CloseLostLifeButton", "wait 5", "click GameOverMainMenuButton", "click PlayButton", "wait 3");
		Assert.Equal(3, PlayerData.currentRoadTutorialProgress);
		Play.Start(1, Play.PrefsFile);
		// After a restart on the same saves file, Play goes straight to running.
		Assert.Contains("state: playing", Play.Do("click PlayButton", "wait 3", "show"));
	}
}
