using System.Collections.Generic;
using UnityEngine;
using E = GuiEvents.GuiEventType;
using U = UpgradeBtnController.UtilityType;

// The character store: its stage of characters, the buy, invite and personalise buttons, the gear and shirt upgrades, the lock icons and the tutorial pages.
public static class Shop
{
	public static void Build(GameController gc, CameraController cam, GameObject screen, Camera uiCam)
	{
		Transform ui = screen.transform;
		CharacterShopController shop = Scene.Obj("CharacterShop", screen.transform.parent).AddComponent<CharacterShopController>();
		shop.gameController = gc;
		shop.cameraController = cam;
		shop.root_UI = screen;
		shop.root_objects = Scene.Hidden("CharacterStoreStage", null);
		shop.root_objects.transform.position = new Vector3(50, 0, 0);
		shop.previewOrder = InitScene.characters;
		shop.autoPlayRandomIdleAnimations = true;
		shop.storeCharacterData = new CharacterShopController.CharacterData[InitScene.characters.Length];
		shop.shopCharacters = new List<Transform>();
		List<SkinnedMeshRenderer> avatars = new List<SkinnedMeshRenderer>();
		for (int i = 0; i < InitScene.characters.Length; i++)
		{
			Transform at = Scene.Point(InitScene.characters[i], shop.root_objects.transform, new Vector3(3 * i, 0, 0));
			GameScene.Character(InitScene.characters[i], GameScene.skills[i], at);
			CharacterShopController.CharacterData data = new CharacterShopController.CharacterData();
			data.charType = InitScene.characters[i];
			data.playerController = at.GetComponent<PlayerController>();
			data.camFocusPoint = Scene.Point("Focus", at, new Vector3(0, 1, 0));
			data.camFocusPoint_upgrade = Scene.Point("FocusUpgrade", at, new Vector3(0.5f, 1, 0));
			shop.storeCharacterData[i] = data;
			shop.shopCharacters.Add(at);
			avatars.Add(at.GetComponentsInChildren<SkinnedMeshRenderer>(true)[0]);
		}

		Camera_Orbit orbit = Scene.Add<Camera_Orbit>("StageOrbit", shop.root_objects.transform);
		orbit.target = shop.root_objects;
		orbit.orbitDistance = 8f;
		orbit.orbitHeight = 2f;
		orbit.orbitSpeed = 10f;
		UITexture spot = Scene.Add<UITexture>("StageSpotlight", ui);
		spot.material = new Material("StageSpotlight");
		spot.gameObject.AddComponent<TweenVertexLit>().mainColorEnd = new Color(1, 0.9f, 0.2f);
		spot.gameObject.AddComponent<TweenVertexLitColor>().specColorEnd = Color.white;

		shop.storeCharacter = Scene.Button("BuyCharacterButton", ui).AddComponent<StoreCharacter>();
		shop.storeCharacter.uiLabel_price = Scene.Label("CharacterPrice", shop.storeCharacter.transform, "");
		shop.storeCharacter.uis_currency = Scene.Sprite("CharacterCurrency", shop.storeCharacter.transform, "UI_icon_l");
		shop.inviteBtn = Scene.Button("InviteButton", ui).AddComponent<StoreInviteBtn>();
		shop.inviteBtn.uiLabel_price = Scene.Label("InvitePrice", shop.inviteBtn.transform, "");
		shop.freeCoinsBtn = Scene.Button("FreeCoinsButton", ui, E.IAP);
		shop.uiLabel_CharcterPage = Scene.Label("CharacterPage", ui, "");
		shop.uis_lockCharacter = Scene.Sprite<UISlicedSprite>("LockIcon", ui, "UI_lock");
		shop.nextPageButton = Scene.Button("NextCharacterButton", ui);
		shop.nextBtn = Scene.Sprite<UISlicedSprite>("NextArrow", shop.nextPageButton.transform, "UI_arrow_r");
		shop.nextBtnColl = shop.nextPageButton.GetComponent<BoxCollider>();
		shop.previousPageButton = Scene.Button("PreviousCharacterButton", ui);
		shop.previousBtn = Scene.Sprite<UISlicedSprite>("PreviousArrow", shop.previousPageButton.transform, "UI_arrow_l");
		shop.previousBtnColl = shop.previousPageButton.GetComponent<BoxCollider>();
		shop.goBtn = Scene.Button("GoButton", ui, E.CharStoreToStart);
		shop.backBtn = Scene.Button("CharacterStoreBackButton", ui, E.BackMenuFromCharacterStore);
		shop.nextPagePanel = Scene.Point("PagePanel", ui, Vector3.zero);
		shop.scrollCamera = Scene.Point("ScrollCameraPoint", ui, Vector3.zero);
		shop.ui_Camera = Scene.Add<Camera>("CharacterStoreCamera", ui.parent);
		shop.ui_CameraDetector = shop.ui_Camera.gameObject.AddComponent<UICamera>();
		shop.shirtCamera = Scene.Add<UICamera>("ShirtCamera", ui.parent);
		shop.iapPage = Scene.Obj("IAPPage", ui);
		shop.ballMat = new Material("Ball");
		shop.ballTex0 = Texture("Ball_0");
		shop.ballTex20000 = Texture("Ball_20000");
		shop.ballTex100000 = Texture("Ball_100000");

		shop.showLockedSkills = true;
		shop.go_lockAllSkills = Lock("LockAllSkills", ui);
		shop.go_lockMagnet = Lock("LockMagnet", ui);
		shop.go_lockHelm = Lock("LockHelmet", ui);
		shop.go_lockBoots = Lock("LockBoots", ui);
		shop.go_lockShield = Lock("LockShield", ui);

		GameObject personalise = Scene.Button("PersonaliseButton", ui);
		shop.upGradeBtn = personalise;
		shop.uiLabel_upgrade = Scene.Localized("Label", personalise.transform, "Personalise");
		shop.uis_upgrade = Scene.Sprite<UISlicedSprite>("PersonaliseBackground", personalise.transform, "UI_button");
		GameObject panel = Scene.Obj("UpgradePanel", ui);
		Scene.Tween<TweenScale>(panel).from = Vector3.zero;
		CharacterStoreUpgradeBtn upgrade = personalise.AddComponent<CharacterStoreUpgradeBtn>();
		upgrade.uiBtnTween_DisplayUpgrade = Scene.ButtonTween(personalise, panel, null, null);
		upgrade.uiBtnTween_HideUpgrade = Scene.ButtonTween(personalise, panel, null, null);
		upgrade.uiBtnTween_HideUpgrade.playDirection = UIButtonTween.Direction.Reverse;
		upgrade.uiBtnTween_DisplayNextPage = Scene.ButtonTween(personalise, shop.nextPagePanel.gameObject, null, null);
		upgrade.uiBtnTween_HideNextPage = Scene.ButtonTween(personalise, shop.nextPagePanel.gameObject, null, null);
		upgrade.uiBtnTween_DisplayNextPage.enabled = upgrade.uiBtnTween_HideNextPage.enabled = false;
		upgrade.hudCamera = uiCam;
		upgrade.scrollCamera = Scene.Add<Camera>("UpgradeScrollCamera", ui);
		upgrade.frameCamera = Scene.Add<Camera>("UpgradeFrameCamera", ui);
		shop.characterStoreUpgradeBtn = upgrade;

		SkinnedMeshRenderer[] shopAvators = avatars.ToArray();
		List<UpgradeBtnController> upgrades = new List<UpgradeBtnController>();
		Transform gear = Scene.Obj("Gear", panel.transform).transform;
		foreach (U type in new[] { U.Helmet, U.Boots, U.Shield })
			upgrades.Add(Upgrade(type, gear, cam.GetComponent<Camera>(), uiCam, shopAvators));
		Transform shirts = Scene.Obj("Shirts", panel.transform).transform;
		foreach (U type in new[] { U.Default, U.Brazil, U.Germany, U.Spain, U.England })
			upgrades.Add(Upgrade(type, shirts, cam.GetComponent<Camera>(), uiCam, shopAvators));
		shop.upgradeBtnController = upgrades.ToArray();

		shop.tutor_UI = Scene.Hidden("CharacterStoreTutorial", ui);
		Transform tutor = shop.tutor_UI.transform;
		shop.tutor_Cam = Scene.Add<Camera>("TutorialCamera", tutor);
		shop.tutor_Cam.enabled = false;
		shop.tt_shadowPage = Scene.Tween<TweenTransform>(Scene.Obj("TutorialShadow", tutor));
		shop.characterStoreTutorData = new CharacterShopController.CharacterStoreTutorData[2];
		for (int i = 0; i < 2; i++)
		{
			CharacterShopController.CharacterStoreTutorData page = new CharacterShopController.CharacterStoreTutorData();
			page.characterTutorPage = Scene.Hidden("TutorialPage" + (i + 1), tutor);
			Scene.Localized("TutorialPage" + (i + 1) + "Text", page.characterTutorPage.transform, "char_store_tutorial_" + i);
			page.tt_tutor = Scene.Tween<TweenTransform>(page.characterTutorPage);
			page.tt_tutor.to = Scene.Point("TutorialPage" + (i + 1) + "End", tutor, Vector3.zero);
			page.characterShadowStart = Scene.Point("ShadowStart" + (i + 1), tutor, new Vector3(-200, 0, 0));
			page.characterShadowEnd = Scene.Point("ShadowEnd" + (i + 1), tutor, new Vector3(200 * i, 0, 0));
			shop.characterStoreTutorData[i] = page;
		}
		Scene.Button("TutorialNextButton", tutor).AddComponent<CharacterStoreTutorBtn>();
	}

	static Texture2D Texture(string name)
	{
		Texture2D t = new Texture2D(64, 64);
		t.name = name;
		return t;
	}

	static GameObject Lock(string name, Transform parent)
	{
		GameObject go = Scene.Sprite(name, parent, "UI_lock").gameObject;
		Scene.Label(name + "Text", go.transform, "");
		return go;
	}

	static UpgradeBtnController Upgrade(U type, Transform parent, Camera mainCam, Camera uiCam, SkinnedMeshRenderer[] avatars)
	{
		bool isGear = type < U.Argentina;
		string name = (isGear ? "Upgrade_" : "Shirt_") + type;
		GameObject go = Scene.Obj(name, parent);
		UpgradeBtnController u = go.AddComponent<UpgradeBtnController>();
		u.utilityType = type;
		Scene.Sprite<UISlicedSprite>("Light", Scene.Obj("BG", Scene.Obj("Enable_Btn", go.transform).transform).transform, "UI_button_i");
		Scene.Obj("Equip", go.transform).AddComponent<BoxCollider>();
		Transform t = go.transform;
		string n = type.ToString();
		u.uiLabel_ItemName = Scene.Label(n + "Name", t, n);
		u.uiLabel_ItemLv = Scene.Label(n + "Level", t, "");
		u.uiLabel_ItemOnOff = Scene.Label(n + "OnOff", t, "");
		u.uiLabel_ItemPrice = Scene.Label(n + "Price", Scene.Obj(n + "PriceTag", t).transform, "");
		u.uiLabel_InfoDesc = Scene.Label(n + "Info", t, "\n\n");
		u.uiLabel_infoTitle = Scene.Label(n + "InfoTitle", t, n);
		u.uis_ItemOnOff = Scene.Sprite<UISlicedSprite>(n + "OnOffSwitch", t, "UI_button_h_off");
		u.uis_itemIcon = Scene.Sprite<UISlicedSprite>(n + "Icon", t, "");
		u.uis_upgradeIcon = Scene.Sprite<UISlicedSprite>(n + "UpgradeIcon", t, "UI_upgrade");
		u.uis_coinsIcon = Scene.Sprite<UISlicedSprite>(n + "CoinIcon", t, "UI_icon_l");
		u.uis_InfoIcon = Scene.Sprite<UISlicedSprite>(n + "InfoIcon", t, "UI_button_n_off");
		u.infoDescBox = Scene.Sprite<UISlicedSprite>(n + "InfoBox", t, "UI_box");
		u.infoCancelBox = Scene.Obj(n + "InfoCancel", t).AddComponent<BoxCollider>();
		u.itemIconName = isGear ? new[] { n + "_0", n + "_1", n + "_2", n + "_3", n + "_4", n + "_5" } : new[] { "shirt_" + n, "shirt_" + n + "_owned" };
		u.mCam = mainCam;
		u.UICam = uiCam;
		u.shopAvators = avatars;
		u.appearance = (int)type;
		u.titles = (int)type % 5;
		u.group = ((char)('A' + (int)type % 8)).ToString();
		return u;
	}
}
