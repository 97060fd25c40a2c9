using System;
using System.Collections.Generic;
using UnityEngine;

// The game scene's world: tuning, camera, cage, road and its themes, power-ups, bombs, missions, the runners and the football.
public static class GameScene
{
	public static readonly PlayerSkill[] skills = { PlayerSkill.None, PlayerSkill.Magnet, PlayerSkill.BootsMax, PlayerSkill.AllMax, PlayerSkill.HelmMax, PlayerSkill.Shield2 };
	static GameObject _slideEffect;

	public static void Build()
	{
		Scene.ForgetPrefabs();
		Scene.Obj("GlobalSettings", null).AddComponent<GlobalSettings>();
		Scene.Obj("PoolItems", null).tag = "PoolItemParent";
		Scene.Obj("InputController", null).AddComponent<InputController>();

		GameObject camObj = Scene.Obj("Main Camera", null);
		camObj.tag = "MainCamera";
		camObj.AddComponent<Camera>();
		camObj.AddComponent<Skybox>().material = new Material("Skybox");
		CameraController cam = camObj.AddComponent<CameraController>();
		cam.defaultTargetTransform = Scene.Point("TitleTarget", null, new Vector3(0, 1, -2));
		cam.followDistanceY_START = cam.followDistanceY_TUNNEL = 1.2f;
		cam.followDistanceZ_START = cam.followDistanceZ_TUNNEL = 2.5f;
		cam.followDistanceY_RUN = cam.followDistanceY_RUN_LEFT = cam.followDistanceY_RUN_RIGHT = 1.6f;
		cam.followDistanceZ_RUN = cam.followDistanceZ_RUN_LEFT = cam.followDistanceZ_RUN_RIGHT = 3f;
		cam.followDistanceX_RUN_LEFT = -1f;
		cam.followDistanceX_RUN_RIGHT = 1f;
		cam.followDistanceY_CHAR_STORE = cam.followDistanceY_CHAR_STORE_UPGRADE = 1f;
		cam.followDistanceZ_CHAR_STORE = 2f;
		cam.followDistanceZ_CHAR_STORE_UPGRADE = 1.5f;
		cam.followDistanceX_CHAR_STORE_UPGRADE = 0.5f;
		cam.lookAhead = 2f;
		cam.rotateLookAhead = 1f;
		cam.rotatePivot = new Vector3(0, 0.9f, 0);
		cam.dollyCurve = new AnimationCurve();

		GameObject cageObj = Scene.Obj("Cage", null);
		cageObj.transform.position = new Vector3(0, 0, -2);
		cageObj.AddComponent<AudioSource>();
		CageController cage = cageObj.AddComponent<CageController>();
		cage.ani = Scene.Add<Animation>("CageModel", cageObj.transform);
		Scene.Clips(cage.ani, "standby_0", "active_0", "standby_1", "standby_2");
		cage.ani_opening_standBy_alternate = new string[] { "standby_1", "standby_2" };
		cage.ac_opening_standBy_alternate = new string[] { "opening_idle_1", "opening_idle_2" };
		cage.ac_opening_standBy_player = "opening_player";

		BuildRoad();
		BuildPickups();

		GameObject gcObj = Scene.Obj("GameController", null);
		GameController gc = gcObj.AddComponent<GameController>();
		gc.checkEnergy = true;
		gc.floor = Scene.Mesh("Floor", null).gameObject;
		gc.FootballPrefab = Football();
		_slideEffect = Effect("SlideEffect", 1f);
		gc.characters = new GameObject[InitScene.characters.Length];
		for (int i = 0; i < gc.characters.Length; i++)
			gc.characters[i] = Character(InitScene.characters[i], skills[i], Scene.Prefab(InitScene.characters[i]).transform);
		gc.prefab_bus = Model("Bus").transform;
		gc.p_openingEffect = Effect("OpeningEffect", 2f);
		gc.go_StarUpgradeEff = new GameObject[] { null, Effect("StarUpgrade1", 1f), Effect("StarUpgrade2", 1f), Effect("StarUpgrade3", 1f) };
		gc.comboBonusRequirement = new int[] { 0, 30, 50, 80 };
		gc.comboGetBonusScore = new int[] { 0, 100, 250, 500 };
		gc.customLocalNotificationList = new List<CustomLocalNotification>();
		AudioController music = Scene.Add<AudioController>("Music", gcObj.transform);
		music.titleMusic = "title";
		music.charShopMusic = "character_store";

		GameObject missions = Scene.Obj("Missions", null);
		missions.AddComponent<AudioSource>();
		missions.AddComponent<MissionsController>().gameController = gc;
		Scene.Obj("EnergyController", null).AddComponent<EnergyController>();

		Menus.Build(gc, cam, music.GetComponent<AudioSource>());

		Scene.Obj("TestPool", null).AddComponent<Test_Pool>().prefab = Model("PoolTestItem");
	}

	static void BuildRoad()
	{
		RoadController road = Scene.Obj("RoadController", null).AddComponent<RoadController>();
		GameObject coinRow = Scene.Prefab("CoinRow");
		for (int i = 0; i < 5; i++)
		{
			GameObject coin = Scene.Mesh("coin", coinRow.transform).gameObject;
			coin.transform.localPosition = new Vector3(0, 0, -1.2f + 0.6f * i);
			coin.AddComponent<CoinController>();
		}
		road.coinRow = coinRow;

		Dictionary<string, GameObject> tiles = new Dictionary<string, GameObject>();
		foreach (string name in new[] { "Opening", "Switch", "Tunnel", "TunnelInterior", "I", "L", "T" })
			tiles[name] = Tile(name, null);
		tiles["Switch"].GetComponent<CellCollider>().jumpActive = true;
		tiles["Half"] = Tile("Half", c => Lean1(c, 0f, 1f, -0.6f, 0.15f));
		tiles["HalfFront"] = Tile("HalfFront", c => Lean1(c, 0f, 0.5f, -0.6f, 0.15f));
		tiles["HalfRear"] = Tile("HalfRear", c => Lean1(c, 0.5f, 1f, -0.6f, 0.15f));
		tiles["HalfBoth"] = Tile("HalfBoth", c => { Lean1(c, 0f, 0.4f, -0.6f, 0.15f); Lean2(c, 0.6f, 1f, -0.15f, 0.6f); });
		tiles["HalfWide"] = Tile("HalfWide", c => Lean1(c, 0f, 1f, -0.6f, 0.3f));
		tiles["Broken"] = Tile("Broken", c => { c.jumpActive = true; c.jumpStart = 0.35f; c.jumpSplat = 0.5f; c.jumpStumble = 0.6f; c.jumpEnd = 0.65f; });
		tiles["Jump"] = Tile("Jump", c => { c.jumpActive = true; c.jumpStart = 0.45f; c.jumpEnd = 0.55f; });
		tiles["JumpDuck"] = Tile("JumpDuck", c => { c.duckActive = true; c.canJumpOverDuck = true; c.duckStart = 0.45f; c.duckEnd = 0.55f; });
		tiles["Duck"] = Tile("Duck", c => { c.duckActive = true; c.duckStart = 0.45f; c.duckEnd = 0.55f; });
		Switch(tiles["Switch"].GetComponent<CellCollider>());

		GameObject confetti = Scene.Prefab("Confetti");
		confetti.AddComponent<ParticleSystem>();
		List<GameObject> deco = new List<GameObject> { Model("Flag"), Model("Billboard") };
		GameObject arch = Model("Arch");
		road.roadThemes = new RoadTheme[] {
			Theme("Stadium", new Color(0.3f, 0.6f, 1f), "bgm_stadium", tiles, arch, deco, confetti),
			Theme("City", new Color(1f, 0.6f, 0.3f), "bgm_city", tiles, arch, deco, null)
		};
		foreach (RoadTheme theme in road.roadThemes)
			theme.transform.parent = road.transform;
	}

	static void Switch(CellCollider c)
	{
		c.jumpStart = 0.35f;
		c.jumpSplat = 0.5f;
		c.jumpStumble = 0.6f;
		c.jumpEnd = 0.65f;
	}

	static void Lean1(CellCollider c, float start, float end, float left, float right)
	{
		c.lean1Active = true;
		c.lean1Start = start;
		c.lean1End = end;
		c.lean1Left = left;
		c.lean1Right = right;
		c.lean1EdgeWidth = 0.1f;
	}

	static void Lean2(CellCollider c, float start, float end, float left, float right)
	{
		c.lean2Active = true;
		c.lean2Start = start;
		c.lean2End = end;
		c.lean2Left = left;
		c.lean2Right = right;
		c.lean2EdgeWidth = 0.1f;
	}

	static GameObject Model(string name)
	{
		GameObject model = Scene.Prefab(name);
		Scene.Mesh("mesh", model.transform);
		return model;
	}

	static GameObject Tile(string name, Action<CellCollider> set)
	{
		GameObject tile = Model("Tile_" + name);
		CellCollider c = tile.AddComponent<CellCollider>();
		if (set != null)
			set(c);
		return tile;
	}

	static RoadTheme Theme(string name, Color color, string bgm, Dictionary<string, GameObject> t, GameObject arch, List<GameObject> deco, GameObject particles)
	{
		RoadTheme theme = Scene.Obj("Theme_" + name, null).AddComponent<RoadTheme>();
		theme.themeName = name;
		theme.backGroundColor = color;
		theme.BGM = bgm;
		theme.floorMaterial = new Material("Floor_" + name);
		theme.t_skybox = new Texture2D(256, 256);
		theme.t_skybox.name = "Sky_" + name;
		theme.particlesOnCam = particles;
		theme.decoArch = arch;
		theme.decoObject = deco;
		theme.tile_opening = t["Opening"];
		theme.tileSwitch = t["Switch"];
		theme.tileTunnel = t["Tunnel"];
		theme.tileTunnelInterior = t["TunnelInterior"];
		theme.tileA_I = theme.tileB_I = t["I"];
		theme.tileA_I_Half = theme.tileB_I_Half = t["Half"];
		theme.tileA_I_Half_Front = theme.tileB_I_Half_Front = t["HalfFront"];
		theme.tileA_I_Half_Rear = theme.tileB_I_Half_Rear = t["HalfRear"];
		theme.tileA_I_Half_Both = theme.tileB_I_Half_Both = t["HalfBoth"];
		theme.tileA_I_Half_Wide = theme.tileB_I_Half_Wide = t["HalfWide"];
		theme.tileA_I_Broken = theme.tileB_I_Broken = t["Broken"];
		theme.tileA_I_Jump = theme.tileB_I_Jump = t["Jump"];
		theme.tileA_I_JumpDuck = theme.tileB_I_JumpDuck = t["JumpDuck"];
		theme.tileA_I_Duck = theme.tileB_I_Duck = t["Duck"];
		theme.tileA_L = theme.tileB_L = t["L"];
		theme.tileA_T = theme.tileB_T = t["T"];
		return theme;
	}

	static void BuildPickups()
	{
		PowerupsController powerups = Scene.Obj("PowerupsController", null).AddComponent<PowerupsController>();
		powerups.prefabBoost = Powerup("BoostPowerup", PowerupsController.PowerupType.Boost, Scene.Prefab("BoostPowerup").transform);
		powerups.prefabCoinValue = Powerup("CoinValuePowerup", PowerupsController.PowerupType.CoinValue, Scene.Prefab("CoinValuePowerup").transform);
		powerups.prefabInvisibilty = Powerup("InvisibilityPowerup", PowerupsController.PowerupType.Invisible, Scene.Prefab("InvisibilityPowerup").transform);
		powerups.prefabMagnet = Powerup("MagnetPowerup", PowerupsController.PowerupType.Magnet, Scene.Prefab("MagnetPowerup").transform);
		powerups.prefabMegaCoin = Powerup("MegaCoinPowerup", PowerupsController.PowerupType.MegaCoin, Scene.Prefab("MegaCoinPowerup").transform);
		powerups.prefabQuestion = Powerup("QuestionPowerup", PowerupsController.PowerupType.Question, Scene.Prefab("QuestionPowerup").transform);
		GameObject stamina = Scene.Prefab("StaminaTile");
		Powerup("Stamina", PowerupsController.PowerupType.Stamina, Scene.Obj("Stamina", stamina.transform).transform).transform.localPosition = new Vector3(0, 0.8f, 0);
		powerups.poolInstanceCount = 3;
		powerups.staminaTile_Switch = powerups.staminaTile_I = powerups.staminaTile_I_Half = powerups.staminaTile_I_Half_Front = powerups.staminaTile_I_Half_Rear
			= powerups.staminaTile_I_Half_Both = powerups.staminaTile_I_Half_Wide = powerups.staminaTile_I_Broken = powerups.staminaTile_I_Jump
			= powerups.staminaTile_I_JumpDuck = powerups.staminaTile_I_Duck = powerups.staminaTile_L = powerups.staminaTile_T = stamina;

		BombsController bombs = Scene.Obj("BombsController", null).AddComponent<BombsController>();
		GameObject bombTile = Scene.Prefab("BombTile");
		GameObject bomb = Scene.Mesh("Bomb", bombTile.transform).gameObject;
		bomb.transform.localPosition = new Vector3(0, 0.8f, 0);
		bomb.AddComponent<AudioSource>();
		bomb.AddComponent<BombController>();
		bombs.poolInstanceCount = 3;
		bombs.bombTile_Switch = bombs.bombTile_I = bombs.bombTile_I_Half = bombs.bombTile_I_Half_Front = bombs.bombTile_I_Half_Rear
			= bombs.bombTile_I_Half_Both = bombs.bombTile_I_Half_Wide = bombs.bombTile_I_Broken = bombs.bombTile_I_Jump
			= bombs.bombTile_I_JumpDuck = bombs.bombTile_I_Duck = bombs.bombTile_L = bombs.bombTile_T = bombTile;
	}

	static GameObject Powerup(string name, PowerupsController.PowerupType type, Transform at)
	{
		at.gameObject.AddComponent<MeshRenderer>().sharedMaterials = new Material[] { new Material(name) };
		at.gameObject.AddComponent<AudioSource>();
		PowerupController pu = at.gameObject.AddComponent<PowerupController>();
		pu.powerupType = type;
		pu.audioCollectBonus = "powerup";
		return at.gameObject;
	}

	static GameObject Football()
	{
		GameObject ball = Scene.Prefab("Ball");
		ball.AddComponent<BallAnimation>();
		Scene.Mesh("ball", Scene.Obj("DM_ball", ball.transform).transform);
		return ball;
	}

	static GameObject Effect(string name, float lifeTime)
	{
		GameObject effect = Scene.Prefab(name);
		effect.AddComponent<ParticleSystem>();
		effect.AddComponent<EffectParticle>().particleSystems = new ParticleSystem[] { effect.GetComponent<ParticleSystem>() };
		effect.AddComponent<DestroyAfter>().lifeTime = lifeTime;
		return effect;
	}

	public static GameObject Character(string name, PlayerSkill skill, Transform at)
	{
		GameObject go = at.gameObject;
		go.AddComponent<AudioSource>();
		Animation anim = go.AddComponent<Animation>();
		PlayerController pc = go.AddComponent<PlayerController>();
		pc.playerCharacter = name;
		pc.skill = skill;
		pc.clipsRun = new List<AnimationClip>(Scene.Clips(anim, "run_0", "run_1"));
		pc.clipsJump = new List<AnimationClip>(Scene.Clips(anim, "jump_0"));
		pc.clipsDuck = new List<AnimationClip>(Scene.Clips(anim, "slide_0"));
		pc.clipsStumble = new List<AnimationClip>(Scene.Clips(anim, "stumble_0"));
		pc.clipsDie = new List<AnimationClip>(Scene.Clips(anim, "die_0", "die_1"));
		pc.clipsIdle = new List<AnimationClip>(Scene.Clips(anim, "idle_0", "idle_1"));
		pc.clipsActivated = new List<AnimationClip>(Scene.Clips(anim, "activated_0"));
		pc.clipStandby = Scene.Clips(anim, "standby_0")[0];
		Renderer mesh = Scene.Mesh<SkinnedMeshRenderer>("mesh", go.transform, new Material(name), new Material("Shirt_footballKit_DefaultP"));
		mesh.gameObject.AddComponent<DynamicMat>();
		Scene.Mesh("shadow", go.transform).gameObject.AddComponent<LockRotation>().targetRotation = new Vector3(90, 0, 0);
		pc.wings = Scene.Hidden("wings", go.transform);
		pc.helmet = Scene.Hidden("helmet", go.transform);
		pc.boots = Scene.Hidden("boots", go.transform);
		pc.shield = Scene.Hidden("shield", go.transform);
		pc.effect_slide = _slideEffect;
		return go;
	}
}
