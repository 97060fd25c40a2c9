/*
 * Checks what outlasts a run and what the components do in the host's scenes. The first class
 * covers saves encrypted with the install id, version 1 conversion and hash checks on the wallet,
 * console-logged effects, daily and distance events, the review and update prompts, SDK callbacks
 * and the editor menu items. The second class finds objects by name, or active components by type,
 * and checks their behaviour, including a reflection scan for static handlers whose objects were
 * destroyed. Log captures the console, and several assertions match the captured text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Muneris.AppVersionCheck;
using Muneris.Takeover;
using UnityEngine;
using Xunit;

// Saves, recording, screenshot, day and distance events, review and update prompts, SDK callbacks and the editor menus, played through play's scenes.
public class SavesAndComponentsTests
{
	// What Debug.Log and the commands printed.
	static string Log(Action action)
	{
		// Captures everything written to Console while the action runs. The console is restored in
		// the finally block, and an exception from the action still propagates.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	static string Log(params string[] commands)
	{
		// Writes the command output into the same capture, so one string holds both the output and
		// the console log.
		return Log(() => Console.Write(Play.Do(commands)));
	}

	// Plays a run with no steering until the last life is lost and closed.
	static string RunToTheEnd()
	{
		// Plays for at most 60 rounds, stopping at game over or the mission report. Each round
		// closes a lost-life notice if one is open, and otherwise waits 2 s.
		string log = Log("click PlayButton");
		for (int i = 0; i < 60 && GameController.GetInstance().currentGameState != GameController.gameState.gameOver
			&& GameController.GetInstance().currentGameState != GameController.gameState.missionReport; i++)
			log += Log(MenuController.GetInstance().GetTopView() == UIViewType.LostLiveNotification ? "click CloseLostLifeButton" : "wait 2");
		return log;
	}

	static GameObject Any(string name)
	{
		// Returns the first object the host lists with that name, or null.
		return EngineHost.AllObjects().FirstOrDefault(go => go.name == name);
	}

	[Fact]
	public void SavesAreEncryptedWithTheInstallIdAndSurviveARestart()
	{
		TEA tea = new TEA();
		Play.Start();
		Play.Do("menu GameController Add Coins", "menu GameController Add 10 Gems", "click PlayButton", "wait 1");
		string key = Muneris.Muneris.GetDeviceId().InstallId;
		// These keys are excluded from the encryption check below.
		string[] plain = { "munerisInstallId", "saveVersion", "currentCharacter", "cCoins", "eeset", "cGems", "eeset_gem" };
		// Each line of the saves file is tab-separated: the key is the second field and the value
		// the third.
		Dictionary<string, string> saved = File.ReadAllLines(Play.PrefsFile).Select(l => l.Split('\t')).ToDictionary(f => f[1], f => f[2]);
		foreach (KeyValuePair<string, string> pref in saved.Where(p => !plain.Contains(p.Key)))
			Assert.NotEqual(pref.Value, tea.Decrypt(pref.Value, key));
		// After one play, the wallet decrypts to 50000 and energy to 4.
		Assert.Equal("50000", tea.Decrypt(saved["aCoins"], key));
		Assert.Equal("4", tea.Decrypt(saved["energy"], key));

		Play.Start(1, Play.PrefsFile);
		// A restart on the same file keeps the install id, so the values still decrypt.
		Assert.Equal(key, Muneris.Muneris.GetDeviceId().InstallId);
		Assert.Contains("saved coins: 50000  gems: 10", Play.Do("show"));
		Assert.Equal(4, PlayerData.energy);
	}

	[Fact]
	public void AVersion1SaveIsConvertedAndAForgedWalletIsRefused()
	{
		TEA tea = new TEA();
		string old = SystemInfo.deviceUniqueIdentifier;
		// Builds a version 1 save: values are encrypted with the device identifier, cCoins holds
		// the MD5 of the coin count, and eeset holds the MD5 of that MD5.
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "runnergame-tests", Guid.NewGuid().ToString("N"), "prefs.txt");
		PlayerPrefs.SetString("saveVersion", "1");
		PlayerPrefs.SetString("aCoins", tea.Encrypt("1234", old));
		PlayerPrefs.SetString("cCoins", GameController.GetMd5Hash("1234"));
		PlayerPrefs.SetString("eeset", GameController.GetMd5Hash(GameController.GetMd5Hash("1234")));
		PlayerPrefs.SetString("totalGames", tea.Encrypt("7", old));
		Play.Start(1, PlayerPrefs.FilePath);
		// After conversion, the coins and the game count read back unchanged.
		Assert.Equal("2", PlayerPrefs.GetString("saveVersion"));
		Assert.Contains("saved coins: 1234  gems: 0", Play.Do("show"));
		Assert.Equal(7, PlayerData.totalGames);

		string key = Muneris.Muneris.GetDeviceId().InstallId;
		// Stores a new coin value under the install id without updating its hashes. Reading
		// currency then throws, and show prints the error.
		PlayerPrefs.SetString("aCoins", tea.Encrypt("999999", key));
		Assert.Throws<NullReferenceException>(() => PlayerData.currency);
		Assert.Contains("error: Object reference", Play.Do("show"));
		PlayerData.gems = 5;
		// Writing gems stores matching data. Replacing the gem hash afterwards makes the next read
		// throw as well.
		PlayerPrefs.SetString("eeset_gem", GameController.GetMd5Hash("forged"));
		Assert.Throws<NullReferenceException>(() => PlayerData.gems);
	}

	[Fact]
	public void TheEveryplayToggleSavesAndNothingIsRecorded()
	{
		Play.Start();
		// Recording is off on a fresh save. Turning it on in Options is saved and restored after a
		// restart.
		Assert.False(Any("EveryplayCheckbox").GetComponent<UICheckbox>().isChecked);
		Play.Do("click OptionsButton", "check EveryplayCheckbox true", "click OptionsBackButton");
		Play.Start(1, Play.PrefsFile);
		Assert.True(PlayerData.isEveryPlayOn);
		Assert.True(Any("EveryplayCheckbox").GetComponent<UICheckbox>().isChecked);

		// The run ends and its game-over transition is logged, with no recording started and no
		// recording support query. The upload button stays hidden.
		string log = RunToTheEnd() + Log("wait 2");
		Assert.Contains("arg2 == GameController.gameState.gameOver", log);
		Assert.DoesNotContain("Record Start", log);
		Assert.DoesNotContain("IsRecordingSupported", log);
		Assert.False(Any("UploadButton").activeSelf);
	}

	[Fact]
	public void KeySWritesABlankScreenshot()
	{
		Play.Start();
		// Remembers the files already present, so exactly one new file must appear after the key
		// press.
		string[] before = Directory.Exists("Screenshot") ? Directory.GetFiles("Screenshot") : new string[0];
		Play.Do("key S");
		string shot = Directory.GetFiles("Screenshot").Except(before).Single();
		// The shot is deleted before its name is checked, so the folder is cleaned up even if the
		// check fails.
		File.Delete(shot);
		Assert.Matches(@"^Screenshot_\d{14}\.png$", Path.GetFileName(shot));
	}

	[Fact]
	public void PpaEventsComeOnTheSecondToFourthDayAndForLongRuns()
	{
		List<string> raised = new List<string>();
		Action<string> listen = raised.Add;
		// Collects the id of every PPA event raised. The handler is removed in finally because the
		// event is static.
		PPAController.OnPPACompleted += listen;
		try
		{
			Play.Start();
			Assert.NotEqual(string.Empty, PlayerData.firstTimeLoginDate);
			// Moves the first-login date back by each amount and pauses and resumes after each.
			// Only 1.5, 2.5 and 3.5 days raise events: 1, 2 and 3.
			foreach (double days in new[] { 0.5, 1.5, 2.5, 3.5, 4.5 })
			{
				PlayerData.firstTimeLoginDate = TimeManager.GetCurrentDateTime().AddDays(-days).ToString();
				Play.Do("pause true", "pause false");
			}
			Assert.Equal(new[] { "1", "2", "3" }, raised);

			raised.Clear();
			// With 500 distance per cell, one run goes past 4000 and raises events 4 to 7.
			GlobalSettings.GetInstance().roadDistancePerCell = 500;
			RunToTheEnd();
			Assert.True(PlayerData.lastRun >= 4000);
			Assert.Equal(new[] { "4", "5", "6", "7" }, raised);
		}
		finally { PPAController.OnPPACompleted -= listen; }
	}

	/// <summary>
	/// Invokes the private static handler of that name, as the review dialog would on an answer.
	/// </summary>
	static void Answer(string reviewEvent)
	{
		((Action)typeof(EtceteraAndroidManager).GetField(reviewEvent, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))();
	}

	[Fact]
	public void TheReviewPromptComesAfterFourGamesAndItsAnswersAreKept()
	{
		Play.Start();
		// Three games are too few for a prompt. After the fourth the prompt is logged.
		PlayerData.totalGames = 3;
		Assert.DoesNotContain("Review prompt", Log(GameController.askForRanking));
		Assert.Contains("Review prompt: ", RunToTheEnd());
		Assert.Equal(4, PlayerData.totalGames);

		Answer("askForReviewRemindMeLaterEvent");
		// Remind-me-later sets the next review time about 28800 s ahead, give or take 10 s, and no
		// prompt is shown before then.
		Assert.InRange(TimeManager.GetRemainingTime(DateTime.Parse(PlayerData.nextReviewTime)), 28790, 28810);
		Assert.DoesNotContain("Review prompt", Log(GameController.askForRanking));
		Assert.False(PlayerData.isReviewed);
		// Both Don't-ask-again and Will-open-market mark the game as reviewed.
		Answer("askForReviewDontAskAgainEvent");
		Assert.True(PlayerData.isReviewed);
		PlayerData.isReviewed = false;
		Answer("askForReviewWillOpenMarketEvent");
		Assert.True(PlayerData.isReviewed);
	}

	[Fact]
	public void ACriticalUpdateOpensTheUpdateViewAndTheSdkCallbacksAreFollowed()
	{
		Play.Start();
		// A non-critical version opens no view. A critical one opens Update, and Update Now opens
		// its store URL.
		Muneris.Muneris.DeliverNewAppVersion(new NewAppVersion(false, "market://old"));
		Assert.Equal(UIViewType.None, MenuController.GetInstance().GetTopView());
		Muneris.Muneris.DeliverNewAppVersion(new NewAppVersion(true, "market://details?id=" + AppConfigController.BundleID));
		Assert.Contains("views: Update", Play.Do("wait 0.1", "show"));
		Assert.Contains("Application.OpenURL: market://details?id=" + AppConfigController.BundleID, Log("click UpdateNowButton"));

		// A text message from the SDK is shown in the popup.
		Muneris.Muneris.DeliverTextMessage(new Muneris.TextMessage("Goal of the week!"));
		Assert.Contains("PopUpText: Goal of the week!", Play.Do("show", "click PopUpOkButton", "click UpdateLaterButton"));

		Play.Do("click PlayButton");
		for (int i = 0; i < 30 && MenuController.GetInstance().GetTopView() != UIViewType.LostLiveNotification; i++)
			Play.Do("wait 1");
		// No video is available here, so asking to continue by video is reported as a takeover
		// failure.
		Assert.Contains("OnTakeoverFail: Continue", Log("send LostLifeView WatchVideo"));
		Assert.False(MunerisController.GetInstance().isShowingAD);
		MunerisCallback callback = new MunerisCallback();
		TakeoverEvent video = new TakeoverEvent("continueByVideo");
		// Loading the takeover sets the showing-ad flag, and dismissing it clears the flag while
		// the lost-life notice stays open.
		callback.OnTakeoverLoaded(video);
		Assert.True(MunerisController.GetInstance().isShowingAD);
		callback.OnTakeoverDismiss(video);
		Assert.False(MunerisController.GetInstance().isShowingAD);
		Assert.Contains("views: LostLiveNotification", Play.Do("show"));
		callback.OnTakeoverLoaded(video);
		// When the request ends after loading, the run resumes with no view on top.
		callback.OnTakeoveRequestEnd(video);
		Assert.False(MunerisController.GetInstance().isShowingAD);
		Assert.Contains("state: playing", Play.Do("wait 0.1", "show"));
		Assert.Equal(UIViewType.None, MenuController.GetInstance().GetTopView());
	}

	[Fact]
	public void TheEditorMenusDoWhatTheySay()
	{
		Play.Start();
		// The atlas and font menu items print totals without errors.
		string log = Log("menu EditorTools Change Atlas", "menu EditorTools Change Font", "menu EditorTools Checking using Atlas in Scene", "menu EditorTools Checking using Font in Scene");
		Assert.Contains("OtherAtlas Total:", log);
		Assert.Contains("OtherFont Total:", log);
		Assert.DoesNotContain("error", log);

		GameCharSceneInfo info = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo();
		PowerupMapping chest = info.powerupMappings.First(m => m.type == PowerupsController.PowerupType.Chest && m.level == 4);
		// The Settings menu items change the prices of the level-4 chest (1 becomes 100 gems),
		// multiply the gem mission reward by 10, and fill the emptied package list with 5
		// defaults.
		chest.cost = 1;
		MissionReward gems = info.missionAchievementList.First(a => a.missionReward.hasGems).missionReward;
		int quantity = gems.gemQuantity;
		info.consumablePackageMappings = new ConsumablePackageMapping[0];
		Assert.DoesNotContain("error", Play.Do("menu Settings Scale Price", "menu Settings List Mission Rewards", "menu Settings Change Price", "menu Settings Add Default Values"));
		Assert.Equal(100, chest.cost);
		Assert.Equal(CurrencyType.Gem, chest.currency);
		Assert.Equal(quantity * 10, gems.gemQuantity);
		Assert.Equal(5, info.consumablePackageMappings.Length);

		// 10 plus 100 gems show as 110.
		Assert.Contains("saved coins: 50000  gems: 110", Play.Do("menu GameController Add Coins", "menu GameController Add 10 Gems", "menu GameController Add 100 Gems", "show"));
		Play.Do("menu DailyBonus Test Get");
		// The test-get menu item brings the collected stamps to 2 and clears the next collect
		// time.
		Assert.Equal(2, PlayerData.numCollectedStamp);
		Assert.Equal(string.Empty, PlayerData.nextCollectStampTime);
		Assert.Contains("saved coins: 0  gems: 0", Play.Do("menu GameController Delete All Saves", "show"));
		PlayerData.currency = 10;
		// The Init menu item clears the saves, so the earlier wallet write leaves no coin key, and
		// a restart shows an empty wallet.
		Play.Do("menu Init Delete All Saves", "click PlayButton");
		Assert.False(PlayerPrefs.HasKey("aCoins"));
		Play.Start(1, Play.PrefsFile);
		Assert.Contains("saved coins: 0  gems: 0", Play.Do("show"));
	}
}

// The small components, each where the host's scenes hold it.
public class SmallComponentTests
{
	static GameObject Any(string name)
	{
		return EngineHost.AllObjects().FirstOrDefault(go => go.name == name);
	}

	/// <summary>
	/// Returns the first component of that type on any object active in the hierarchy that
	/// satisfies the match, or null.
	/// </summary>
	static T Active<T>(Func<T, bool> match) where T : Component
	{
		return EngineHost.AllObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).FirstOrDefault(match);
	}

	[Fact]
	public void CameraOrbitCirclesItsTarget()
	{
		Play.Start();
		Camera_Orbit orbit = Any("OrbitCamera").GetComponent<Camera_Orbit>();
		Vector3 before = orbit.transform.position;
		Play.Do("wait 1");
		Vector3 target = orbit.target.transform.position;
		Vector3 offset = orbit.transform.position - target;
		Assert.NotEqual(before, orbit.transform.position);
		// After a second of play the camera has moved. It keeps orbitDistance horizontally and
		// orbitHeight vertically from its target, within three decimals, and looks straight at it.
		Assert.Equal(orbit.orbitDistance, new Vector3(offset.x, 0, offset.z).magnitude, 3);
		Assert.Equal(orbit.orbitHeight, offset.y, 3);
		Assert.True(Vector3.Distance(orbit.transform.forward * offset.magnitude, target - orbit.transform.position) < 0.001f);
	}

	[Fact]
	public void LockRotationHoldsItsAngles()
	{
		Play.Start();
		LockRotation shadow = Active<LockRotation>(l => true);
		// Turns the parent 90 degrees about the up axis. A frame later, the child's forward and up
		// still follow targetRotation in world space.
		shadow.transform.parent.Rotate(Vector3.up, 90);
		Play.Do("wait 0.1");
		Quaternion held = Quaternion.Euler(shadow.targetRotation);
		Assert.True(held * Vector3.forward == shadow.transform.forward && held * Vector3.up == shadow.transform.rotation * Vector3.up);
	}

	[Fact]
	public void DestroyAfterEndsTheOpeningEffectAndEffectParticleSwitchesEmission()
	{
		Play.Start();
		Play.Do("click PlayButton", "wait 1.5");
		GameObject effect = Any("OpeningEffect(Clone)");
		EffectParticle particles = effect.GetComponent<EffectParticle>();
		// enable switches emission on the first particle system.
		particles.enable(false);
		Assert.False(particles.particleSystems[0].enableEmission);
		particles.enable(true);
		Assert.True(particles.particleSystems[0].enableEmission);
		// The opening effect still exists at 2.7 s after Play and is destroyed by 3.2 s. Destroyed
		// Unity objects compare equal to null.
		Play.Do("wait 1.2");
		Assert.True(effect != null);
		Play.Do("wait 0.5");
		Assert.True(effect == null);
	}

	[Fact]
	public void VertexLitTweensColourTheirMaterial()
	{
		Play.Start();
		// After 1.1 s each tween ends red in its own shader property.
		Play.Do("send VertexLit Play true", "send VertexLitColor Play true", "send VertexLitEmissive Play true", "wait 1.1");
		Assert.Equal(Color.red, Any("VertexLit").GetComponent<UITexture>().material.GetColor("_Color"));
		Assert.Equal(Color.red, Any("VertexLitColor").GetComponent<UITexture>().material.GetColor("_SpecColor"));
		Assert.Equal(Color.red, Any("VertexLitEmissive").GetComponent<UITexture>().material.GetColor("_Emission"));
	}

	[Fact]
	public void TestPoolButtonsFetchAndRelease()
	{
		Play.Start();
		Func<int> used = () => EngineHost.AllObjects().Count(go => go.name == "PoolTestItem(Clone)" && go.activeSelf);
		// Each GET activates one pooled clone, and REL releases one.
		Play.Do("gui GET", "gui GET");
		Assert.Equal(2, used());
		Play.Do("gui REL");
		Assert.Equal(1, used());
	}

	[Fact]
	public void PoolEffectReleasesAnEffectByName()
	{
		Play.Start();
		PoolEffect pool = new PoolEffect();
		pool.initialise(2, Any("SlideEffect"));
		foreach (string name in new[] { "Dust", "Spark" })
		{
			EffectWrapper effect = new EffectWrapper();
			effect.initialise(Any("SlideEffect"));
			effect.prefabInstance.name = name;
			pool.items.Add(effect);
		}
		pool.fetch();
		pool.fetch();
		EffectWrapper spark = new EffectWrapper();
		spark.initialise(Any("SlideEffect"));
		spark.prefabInstance.name = "Spark";
		// The wrapper released here is not one in the pool, so the pooled item is matched by name.
		// The freed item is moved to y = 1000.
		pool.release(spark);
		Assert.True(pool.items[0].inUse);
		Assert.False(pool.items[1].inUse);
		Assert.Equal(1000f, pool.items[1].prefabInstance.transform.position.y);
	}

	// The handlers on the static events and the SDK's callbacks that belong to a destroyed object.
	static List<string> DeadListeners()
	{
		List<string> dead = new List<string>();
		foreach (Type type in typeof(GameController).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				object value = field.GetValue(null);
				IEnumerable<object> targets = value is Delegate d ? d.GetInvocationList().Select(h => h.Target)
					: value is System.Collections.IList list ? list.Cast<object>() : Enumerable.Empty<object>();
				foreach (object target in targets)
					if (target is UnityEngine.Object o && o == null)
						dead.Add(type.Name + "." + field.Name + " -> " + target.GetType().Name + " " + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(target));
			}
		return dead;
	}

	[Fact]
	public void AReloadedGameSceneLeavesNoDestroyedListenerBehind()
	{
		Play.Start();
		// With no energy, Play opens the add-energy view, which is closed, before energy is
		// restored and a run starts.
		PlayerData.energy = 0;
		Play.Do("click PlayButton", "click CloseAddEnergyButton");
		PlayerData.energy = 5;
		Play.Do("click PlayButton", "wait 1.5");
		// Spawns a bomb and a magnet, so that their components are alive when the scene reloads.
		StaticModel_PoolItem bomb = BombsController.GetInstance().fetchTile(RoadCell.cellType.I_Tile);
		bomb.SetRenderers(bomb.prefabInstance, true);
		PowerupsController.GetInstance().placePowerup(PowerupsController.PowerupType.Magnet, Vector3.zero);
		Play.Do("wait 0.1");
		Assert.NotNull(Active<BombController>(b => true));
		Assert.NotNull(Active<PowerupController>(p => true));

		// Handlers already dead before the reload are excluded, so only ones left behind by the
		// reload count.
		List<string> dead = DeadListeners();
		Application.LoadLevel(InitScene.GameSceneName);
		Play.Do("wait 0.1");
		Assert.Empty(DeadListeners().Except(dead));
		// The options slider still works after the reload without errors.
		Assert.DoesNotContain("error", Play.Do("click OptionsButton", "slider SoundSlider 0.5"));
	}

	[Fact]
	public void BombsAndPowerupsTurnWhileVisible()
	{
		Play.Start();
		Play.Do("click PlayButton");
		HashSet<Type> turned = new HashSet<Type>();
		for (int i = 0; i < 300 && turned.Count < 2; i++)
		{
			if (MenuController.GetInstance().GetTopView() == UIViewType.LostLiveNotification)
				Play.Do("click CloseLostLifeButton");
			// Takes a visible bomb and a shown power-up of an active type. Over 0.2 s each must
			// change its facing while still active, and both types must do so at least once within
			// 300 rounds.
			Component[] items = { Active<BombController>(b => b.renderer.isVisible),
				Active<PowerupController>(p => p.renderer.enabled && PowerupsController.GetInstance().isActive(p.powerupType)) };
			Vector3[] before = items.Select(c => c != null ? c.transform.forward : Vector3.zero).ToArray();
			Play.Do("wait 0.2");
			for (int k = 0; k < 2; k++)
				if (items[k] != null && items[k].gameObject.activeInHierarchy && items[k].transform.forward != before[k])
					turned.Add(items[k].GetType());
		}
		Assert.Equal(2, turned.Count);
	}

	[Fact]
	public void AudioControllerFadesMusicBetweenMenus()
	{
		Play.Start();
		AudioSource music = Any("Music").audio;
		Assert.Equal("title", music.clip.name);
		Play.Do("click CharacterStoreButton", "wait 0.3");
		// Shortly after opening the character store the music is fading, still on the title clip.
		// After 3 s the store clip plays at the saved volume.
		Assert.InRange(music.volume, 0.05f, 0.95f);
		Assert.Equal("title", music.clip.name);
		Play.Do("wait 3");
		Assert.Equal("character_store", music.clip.name);
		Assert.Equal(PlayerData.settingsMusicVolume, music.volume);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void CagePlaysIdleThenActiveSounds()
	{
		Play.Start();
		Play.Do("wait 0.1");
		CageController cage = CageController.GetInstance();
		// At idle the cage loops its idle clip with its animation hidden. Pressing Play switches
		// it to the non-looping active clip.
		Assert.Equal("opening_idle", cage.audio.clip.name);
		Assert.True(cage.audio.loop && cage.audio.isPlaying);
		Assert.False(cage.ani.gameObject.activeSelf);
		Assert.Equal("opening_player", cage.audio_player.clip.name);
		Play.Do("click PlayButton");
		Assert.Equal("opening_active", cage.audio.clip.name);
		Assert.False(cage.audio.loop);
	}
}
