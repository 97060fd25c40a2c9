/*
 * Builds the game scene in code: global controllers, camera and cage, the road with two themes
 * that share one tile set, the power-up and bomb prefabs, the football, the character prefabs and,
 * through Menus.Build, the whole interface. Road and Pickups create their controllers before
 * GameController is added. Build sets _slideEffect before the character loop because Character
 * hands that shared effect to every runner. The static checkStamina is read once, when Build
 * copies it into the new GameController.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Scene;
using P = PowerupsController.PowerupType;

// The game scene's world: tuning, camera, cage, road and its themes, power-ups, bombs, missions, the runners and the football.
public static class GameScene
{
	/// <summary>
	/// Indexed in step with InitScene.characters: character i gets skills[i], so penguin gets None
	/// and lizard gets Magnet. The Build loop runs over the character count, so this array must be
	/// at least as long.
	/// </summary>
	public static readonly PlayerSkill[] skills = { PlayerSkill.None, PlayerSkill.Magnet, PlayerSkill.BootsMax, PlayerSkill.AllMax, PlayerSkill.HelmMax, PlayerSkill.Shield2 };
	static GameObject _slideEffect;
	/// <summary>
	/// Set this before the game scene is built; a scene that already exists keeps the value it
	/// copied.
	/// </summary>
	public static bool checkStamina;

	public static void Build()
	{
		Obj("GlobalSettings", null).AddComponent<GlobalSettings>();
		Obj("PoolItems", null).tag = "PoolItemParent";
		Obj("InputController", null).AddComponent<InputController>();

		GameObject camObj = Obj("Main Camera", null);
		camObj.tag = "MainCamera";
		camObj.AddComponent<Camera>();
		camObj.AddComponent<Skybox>().material = new Material("Skybox");
		CameraController cam = camObj.AddComponent<CameraController>();
		cam.defaultTargetTransform = Point("TitleTarget", null, new Vector3(0, 1, -2));
		// The camera modes share follow distances. Start, tunnel and both store views sit 1.2 up
		// and 2.5 back, while the three run modes sit 1.6 up and 3 back, with the left and right
		// runs offset one unit sideways.
		cam.followDistanceY_START = cam.followDistanceY_TUNNEL = cam.followDistanceY_CHAR_STORE = cam.followDistanceY_CHAR_STORE_UPGRADE = 1.2f;
		cam.followDistanceZ_START = cam.followDistanceZ_TUNNEL = cam.followDistanceZ_CHAR_STORE = cam.followDistanceZ_CHAR_STORE_UPGRADE = 2.5f;
		cam.followDistanceY_RUN = cam.followDistanceY_RUN_LEFT = cam.followDistanceY_RUN_RIGHT = 1.6f;
		cam.followDistanceZ_RUN = cam.followDistanceZ_RUN_LEFT = cam.followDistanceZ_RUN_RIGHT = 3f;
		cam.followDistanceX_RUN_LEFT = -1f;
		cam.followDistanceX_RUN_RIGHT = 1f;
		cam.lookAhead = 2f;
		cam.dollyCurve = new AnimationCurve();

		GameObject cageObj = Obj("Cage", null);
		cageObj.transform.position = new Vector3(0, 0, -2);
		cageObj.AddComponent<AudioSource>();
		CageController cage = cageObj.AddComponent<CageController>();
		cage.ani = Add<Animation>("CageModel", cageObj.transform);
		Clips(cage.ani, "standby_0", "active_0", "standby_1", "standby_2");
		// These alternate names refer to clips registered on the line above.
		cage.ani_opening_standBy_alternate = new[] { "standby_1", "standby_2" };
		cage.ac_opening_standBy_alternate = new[] { "opening_idle_1", "opening_idle_2" };
		cage.ac_opening_standBy_player = "opening_player";

		Road();
		Pickups();

		GameController gc = Obj("GameController", null).AddComponent<GameController>();
		gc.checkEnergy = true;
		gc.checkStamina = checkStamina;
		gc.alwaysContinue = true;
		gc.floor = Mesh("Floor", null).gameObject;
		gc.FootballPrefab = Prefab("Ball");
		gc.FootballPrefab.AddComponent<BallAnimation>();
		Mesh("ball", Obj("DM_ball", gc.FootballPrefab.transform).transform);
		_slideEffect = Effect("SlideEffect", 1f);
		// Makes one prefab per InitScene character name, in the same order, each paired with
		// skills[i].
		gc.characters = new GameObject[InitScene.characters.Length];
		for (int i = 0; i < gc.characters.Length; i++)
			gc.characters[i] = Character(InitScene.characters[i], skills[i], Prefab(InitScene.characters[i]).transform);
		gc.prefab_bus = Model("Bus").transform;
		gc.p_openingEffect = Effect("OpeningEffect", 2f);
		// Slot 0 is left null, so the three effects sit at indices 1 to 3.
		gc.go_StarUpgradeEff = new[] { null, Effect("StarUpgrade1", 1f), Effect("StarUpgrade2", 1f), Effect("StarUpgrade3", 1f) };
		// comboBonusRequirement and comboGetBonusScore are paired by index, so 50 goes with 250
		// and 80 with 500.
		gc.comboBonusRequirement = new[] { 0, 30, 50, 80 };
		gc.comboGetBonusScore = new[] { 0, 100, 250, 500 };
		AudioController music = Add<AudioController>("Music", gc.transform);
		music.titleMusic = "title";
		music.audio.loop = true;
		music.charShopMusic = "character_store";

		GameObject missions = Obj("Missions", null);
		missions.AddComponent<AudioSource>();
		missions.AddComponent<MissionsController>().gameController = gc;
		Obj("EnergyController", null).AddComponent<EnergyController>();
		Menus.Build(gc, cam, music.audio);
		Obj("TestPool", null).AddComponent<Test_Pool>().prefab = Model("PoolTestItem");
		Camera_Orbit orbit = Add<Camera_Orbit>("OrbitCamera", null);
		orbit.target = cageObj;
		orbit.orbitDistance = 4f;
		orbit.orbitHeight = 1f;
		orbit.orbitSpeed = 30f;
		Lit<TweenVertexLit>("VertexLit").mainColorEnd = Color.red;
		Lit<TweenVertexLitColor>("VertexLitColor").specColorEnd = Color.red;
		Lit<TweenVertexLitEmissive>("VertexLitEmissive").emissiveColorEnd = Color.red;
	}

	/// <summary>
	/// Creates a top-level UITexture with its own material named after it, then attaches a T tween
	/// to the texture's object.
	/// </summary>
	static T Lit<T>(string name) where T : UITweener
	{
		UITexture texture = Add<UITexture>(name, null);
		texture.material = new Material(name);
		return Tween<T>(texture.gameObject);
	}

	/// <summary>
	/// The coin row has five coins spaced 0.6 apart and centred on the row: i = 0 gives z = -1.2
	/// and i = 4 gives z = 1.2. Sixteen tile models then get their jump, duck and lean zones, and
	/// both themes are built from that one tile set.
	/// </summary>
	static void Road()
	{
		RoadController road = Obj("RoadController", null).AddComponent<RoadController>();
		road.coinRow = Prefab("CoinRow");
		for (int i = 0; i < 5; i++)
		{
			Renderer coin = Mesh("coin", road.coinRow.transform);
			coin.transform.localPosition = new Vector3(0, 0, -1.2f + 0.6f * i);
			coin.gameObject.AddComponent<CoinController>();
		}

		// Keys are the tile names without "Tile_". Theme looks its fields up by these keys, so a
		// RoadTheme tile field with no matching key throws KeyNotFoundException.
		Dictionary<string, CellCollider> t = new Dictionary<string, CellCollider>();
		foreach (string name in new[] { "opening", "Switch", "Tunnel", "TunnelInterior", "I", "L", "T", "I_Half", "I_Half_Front", "I_Half_Rear", "I_Half_Both", "I_Half_Wide", "I_Broken", "I_Jump", "I_JumpDuck", "I_Duck" })
			t[name] = Model("Tile_" + name).AddComponent<CellCollider>();
		Gap(t["Switch"]);
		Gap(t["I_Broken"]);
		// Lean zones use start and end values between 0 and 1 here. I_Half_Both fills both slots,
		// covering 0 to 0.35 and 0.65 to 1, with no lean zone between 0.35 and 0.65.
		Lean(t["I_Half"], 1, 0f, 1f, -0.6f, 0.15f);
		Lean(t["I_Half_Front"], 1, 0f, 0.5f, -0.6f, 0.15f);
		Lean(t["I_Half_Rear"], 1, 0.5f, 1f, -0.6f, 0.15f);
		Lean(t["I_Half_Both"], 1, 0f, 0.35f, -0.6f, 0.1f);
		Lean(t["I_Half_Both"], 2, 0.65f, 1f, -0.1f, 0.6f);
		Lean(t["I_Half_Wide"], 1, 0f, 1f, -0.6f, 0.3f);
		t["I_Jump"].jumpActive = true;
		t["I_Jump"].jumpStart = 0.45f;
		t["I_Jump"].jumpEnd = 0.55f;
		foreach (string name in new[] { "I_JumpDuck", "I_Duck" })
		{
			t[name].duckActive = true;
			t[name].duckStart = 0.45f;
			t[name].duckEnd = 0.55f;
		}
		t["I_JumpDuck"].canJumpOverDuck = true;

		GameObject confetti = Prefab("Confetti");
		confetti.AddComponent<ParticleSystem>();
		List<GameObject> deco = new List<GameObject> { Model("Flag"), Model("Billboard") };
		GameObject arch = Model("Arch");
		road.roadThemes = new[] {
			Theme("Stadium", new Color(0.3f, 0.6f, 1f), t, arch, deco, confetti),
			Theme("City", new Color(1f, 0.6f, 0.3f), t, arch, deco, null)
		};
		foreach (RoadTheme theme in road.roadThemes)
			theme.transform.parent = road.transform;
	}

	/// <summary>
	/// Gives a tile a jump window from 0.35 to 0.65, with splat at 0.5 and stumble at 0.6 inside
	/// it. It is used for the Switch and I_Broken tiles.
	/// </summary>
	static void Gap(CellCollider c)
	{
		c.jumpActive = true;
		c.jumpStart = 0.35f;
		c.jumpSplat = 0.5f;
		c.jumpStumble = 0.6f;
		c.jumpEnd = 0.65f;
	}

	/// <summary>
	/// which selects slot 1; any other value writes slot 2. The edge width is always 0.1.
	/// </summary>
	static void Lean(CellCollider c, int which, float start, float end, float left, float right)
	{
		if (which == 1)
		{
			c.lean1Active = true;
			c.lean1Start = start;
			c.lean1End = end;
			c.lean1Left = left;
			c.lean1Right = right;
			c.lean1EdgeWidth = 0.1f;
		}
		else
		{
			c.lean2Active = true;
			c.lean2Start = start;
			c.lean2End = end;
			c.lean2Left = left;
			c.lean2Right = right;
			c.lean2EdgeWidth = 0.1f;
		}
	}

	/// <summary>
	/// Fills every public GameObject field of RoadTheme whose name starts with "tile" from the tile
	/// dictionary. A field named tileA_I_Jump or tileB_I_Jump drops six characters to leave
	/// "I_Jump", so A and B variants get the same model. A field named tile_L drops four characters
	/// to "_L", and the leading underscore is then trimmed to "L". Both themes receive the same
	/// tile objects, the same arch and the same deco list instance.
	/// </summary>
	static RoadTheme Theme(string name, Color color, Dictionary<string, CellCollider> t, GameObject arch, List<GameObject> deco, GameObject particles)
	{
		RoadTheme theme = Obj("Theme_" + name, null).AddComponent<RoadTheme>();
		theme.themeName = name;
		theme.backGroundColor = color;
		theme.BGM = "bgm_" + name;
		theme.t_skybox = new Texture2D(256, 256);
		theme.t_skybox.name = "Sky_" + name;
		theme.particlesOnCam = particles;
		theme.decoArch = arch;
		theme.decoObject = deco;
		foreach (FieldInfo f in typeof(RoadTheme).GetFields())
		{
			if (f.FieldType == typeof(GameObject) && f.Name.StartsWith("tile"))
				f.SetValue(theme, t[f.Name.Substring(f.Name.StartsWith("tileA_") || f.Name.StartsWith("tileB_") ? 6 : 4).TrimStart('_')].gameObject);
		}
		return theme;
	}

	/// <summary>
	/// Each power-up prefab gets a renderer, an audio source and a PowerupController of its type.
	/// The stamina pickup is different: it is a child 0.8 above its own tile prefab, and that tile
	/// fills every PowerupsController field starting with "staminaTile_". Bombs follow the same
	/// pattern, with the bomb 0.6 up and the tile filling every "bombTile_" field.
	/// </summary>
	static void Pickups()
	{
		PowerupsController powerups = Obj("PowerupsController", null).AddComponent<PowerupsController>();
		powerups.prefabBoost = Powerup(Prefab("BoostPowerup"), P.Boost);
		powerups.prefabCoinValue = Powerup(Prefab("CoinValuePowerup"), P.CoinValue);
		powerups.prefabInvisibilty = Powerup(Prefab("InvisibilityPowerup"), P.Invisible);
		powerups.prefabMagnet = Powerup(Prefab("MagnetPowerup"), P.Magnet);
		powerups.prefabMegaCoin = Powerup(Prefab("MegaCoinPowerup"), P.MegaCoin);
		powerups.prefabQuestion = Powerup(Prefab("QuestionPowerup"), P.Question);
		GameObject stamina = Prefab("StaminaTile");
		Powerup(Obj("Stamina", stamina.transform), P.Stamina).transform.localPosition = new Vector3(0, 0.8f, 0);
		powerups.poolInstanceCount = 3;
		SetAll(powerups, "staminaTile_", stamina);

		BombsController bombs = Obj("BombsController", null).AddComponent<BombsController>();
		GameObject bombTile = Prefab("BombTile");
		GameObject bomb = Mesh("Bomb", bombTile.transform).gameObject;
		bomb.transform.localPosition = new Vector3(0, 0.6f, 0);
		bomb.AddComponent<AudioSource>();
		bomb.AddComponent<BombController>();
		bombs.poolInstanceCount = 3;
		SetAll(bombs, "bombTile_", bombTile);
	}

	/// <summary>
	/// Assigns the same prefab to every public field whose name starts with the prefix, found by
	/// reflection on the runtime type. A matching field whose type cannot hold a GameObject makes
	/// SetValue throw.
	/// </summary>
	static void SetAll(object target, string prefix, GameObject prefab)
	{
		foreach (FieldInfo f in target.GetType().GetFields())
		{
			if (f.Name.StartsWith(prefix))
				f.SetValue(target, prefab);
		}
	}

	static GameObject Powerup(GameObject go, P type)
	{
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(go.name);
		go.AddComponent<AudioSource>();
		PowerupController pu = go.AddComponent<PowerupController>();
		pu.powerupType = type;
		pu.audioCollectBonus = "powerup";
		return go;
	}

	/// <summary>
	/// A prefab whose EffectParticle lists its single ParticleSystem and whose DestroyAfter is
	/// given lifeTime seconds.
	/// </summary>
	static GameObject Effect(string name, float lifeTime)
	{
		GameObject effect = Prefab(name);
		effect.AddComponent<EffectParticle>().particleSystems = new[] { effect.AddComponent<ParticleSystem>() };
		effect.AddComponent<DestroyAfter>().lifeTime = lifeTime;
		return effect;
	}

	// Unity loops these clips; here they last an hour
	static AnimationClip[] Looping(Animation anim, params string[] names)
	{
		AnimationClip[] clips = new AnimationClip[names.Length];
		for (int i = 0; i < names.Length; i++)
			anim.AddClip(clips[i] = new AnimationClip(names[i], 3600f), names[i]);
		return clips;
	}

	/// <summary>
	/// Makes an existing transform into a character. Run, idle and standby clips loop for an hour,
	/// and the other clip sets come from Clips. It adds a two-material skinned mesh, a shadow whose
	/// LockRotation target is (90, 0, 0), and hidden wings, helmet, boots and shield. It reads
	/// _slideEffect, so it must run after Build has set that field.
	/// </summary>
	public static GameObject Character(string name, PlayerSkill skill, Transform at)
	{
		GameObject go = at.gameObject;
		go.AddComponent<AudioSource>();
		Animation anim = go.AddComponent<Animation>();
		PlayerController pc = go.AddComponent<PlayerController>();
		pc.playerCharacter = name;
		pc.skill = skill;
		pc.clipsRun = new List<AnimationClip>(Looping(anim, "run_0", "run_1"));
		pc.clipsJump = new List<AnimationClip>(Clips(anim, "jump_0"));
		pc.clipsDuck = new List<AnimationClip>(Clips(anim, "slide_0"));
		pc.clipsStumble = new List<AnimationClip>(Clips(anim, "stumble_0"));
		pc.clipsDie = new List<AnimationClip>(Clips(anim, "die_0", "die_1"));
		pc.clipsIdle = new List<AnimationClip>(Looping(anim, "idle_0", "idle_1"));
		pc.clipsActivated = new List<AnimationClip>(Clips(anim, "activated_0"));
		pc.clipStandby = Looping(anim, "standby_0")[0];
		SkinnedMeshRenderer mesh = Add<SkinnedMeshRenderer>("mesh", at);
		mesh.sharedMaterials = new[] { new Material(name), new Material("Shirt_footballKit_DefaultP") };
		mesh.gameObject.AddComponent<DynamicMat>();
		Mesh("shadow", at).gameObject.AddComponent<LockRotation>().targetRotation = new Vector3(90, 0, 0);
		pc.wings = Hidden("wings", at);
		pc.helmet = Hidden("helmet", at);
		pc.boots = Hidden("boots", at);
		pc.shield = Hidden("shield", at);
		pc.effect_slide = _slideEffect;
		return go;
	}
}
