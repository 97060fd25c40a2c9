/*
 * Assembles the character store with the Scene helpers and wires each created object into the
 * store controller's fields. Build makes a hidden stage with one character per entry in
 * InitScene.characters, then the buttons, cameras and lock icons, then the personalise panel with
 * its gear, shirt and ball upgrades, and last two tutorial pages. The private helpers add a click
 * message, a lock sprite with a label, a blank texture, or one complete upgrade button. Build
 * reads InitScene.characters, GameScene.skills and the Scene font and atlas, so these must be set
 * before it runs.
 */
using System.Collections.Generic;
using UnityEngine;
using static Scene;
using E = GuiEvents.GuiEventType;
using U = UpgradeBtnController.UtilityType;

// The character store: its stage of characters, the buy, invite and personalise buttons, the gear and shirt upgrades, the lock icons and the tutorial pages.
public static class Shop
{
	public static void Build(GameController gc, CameraController cam, GameObject screen, Camera uiCam)
	{
		Transform ui = screen.transform;
		// The controller goes on the screen's parent, beside the UI rather than inside it.
		CharacterShopController shop = Add<CharacterShopController>("CharacterShop", ui.parent);
		shop.gameController = gc;
		shop.cameraController = cam;
		shop.root_UI = screen;
		shop.root_objects = Hidden("CharacterStoreStage", null);
		// Characters stand at local x = 3 * i, so with the stage at x = 50 the first three are at
		// world x 50, 53 and 56.
		shop.root_objects.transform.position = new Vector3(50, 0, 0);
		shop.previewOrder = InitScene.characters;
		shop.autoPlayRandomIdleAnimations = true;
		shop.storeCharacterData = new CharacterShopController.CharacterData[InitScene.characters.Length];
		shop.shopCharacters = new List<Transform>();
		List<SkinnedMeshRenderer> avatars = new List<SkinnedMeshRenderer>();
		for (int i = 0; i < InitScene.characters.Length; i++)
		{
			CharacterShopController.CharacterData data = new CharacterShopController.CharacterData();
			Transform at = Point(data.charType = InitScene.characters[i], shop.root_objects.transform, new Vector3(3 * i, 0, 0));
			// GameScene.skills is indexed with the same i, so it needs at least as many entries as
			// InitScene.characters.
			data.playerController = GameScene.Character(data.charType, GameScene.skills[i], at).GetComponent<PlayerController>();
			data.camFocusPoint = Point("Focus", at, new Vector3(0, 1, 0));
			data.camFocusPoint_upgrade = Point("FocusUpgrade", at, new Vector3(0.5f, 1, 0));
			shop.storeCharacterData[i] = data;
			shop.shopCharacters.Add(at);
			// Takes the first skinned renderer, inactive ones included; a character without one
			// throws here. The list keeps character order and is handed to every upgrade button.
			avatars.Add(at.GetComponentsInChildren<SkinnedMeshRenderer>(true)[0]);
		}

		shop.storeCharacter = Button("BuyCharacterButton", ui).AddComponent<StoreCharacter>();
		shop.storeCharacter.uiLabel_price = Label("CharacterPrice", shop.storeCharacter.transform);
		shop.storeCharacter.uis_currency = Sprite("CharacterCurrency", shop.storeCharacter.transform, "UI_icon_l");
		shop.inviteBtn = Button("InviteButton", ui).AddComponent<StoreInviteBtn>();
		shop.inviteBtn.uiLabel_price = Label("InvitePrice", shop.inviteBtn.transform);
		shop.freeCoinsBtn = Button("FreeCoinsButton", ui, E.IAP);
		shop.uiLabel_CharcterPage = Label("CharacterPage", ui);
		shop.uis_lockCharacter = Sprite<UISlicedSprite>("LockIcon", ui, "UI_lock");
		// Message returns the button it was given, so the call chains; a click calls
		// switchToNextCharacter on the store controller.
		shop.nextPageButton = Message(Button("NextCharacterButton", ui), shop.gameObject, "switchToNextCharacter");
		shop.nextBtn = Sprite<UISlicedSprite>("NextArrow", shop.nextPageButton.transform, "UI_arrow_r");
		shop.nextBtnColl = shop.nextPageButton.GetComponent<BoxCollider>();
		shop.previousPageButton = Message(Button("PreviousCharacterButton", ui), shop.gameObject, "switchToPreviousCharacter");
		shop.previousBtn = Sprite<UISlicedSprite>("PreviousArrow", shop.previousPageButton.transform, "UI_arrow_l");
		shop.previousBtnColl = shop.previousPageButton.GetComponent<BoxCollider>();
		shop.goBtn = Button("GoButton", ui, E.CharStoreToStart);
		Button("CharacterStoreBackButton", ui, E.BackMenuFromCharacterStore);
		shop.ui_Camera = Add<Camera>("CharacterStoreCamera", ui.parent);
		shop.ui_CameraDetector = shop.ui_Camera.gameObject.AddComponent<UICamera>();
		shop.shirtCamera = Add<UICamera>("ShirtCamera", ui.parent);
		// The ball material is the one on the football prefab's first renderer, inactive children
		// included.
		shop.ballMat = gc.FootballPrefab.GetComponentInChildren<Renderer>(true).sharedMaterial;
		// One blank texture per ball score used below: 0, 20000 and 100000.
		shop.ballTex0 = Texture("Ball_0");
		shop.ballTex20000 = Texture("Ball_20000");
		shop.ballTex100000 = Texture("Ball_100000");
		shop.showLockedSkills = true;
		shop.go_lockAllSkills = Lock("LockAllSkills", ui);
		shop.go_lockMagnet = Lock("LockMagnet", ui);
		shop.go_lockHelm = Lock("LockHelmet", ui);
		shop.go_lockBoots = Lock("LockBoots", ui);
		shop.go_lockShield = Lock("LockShield", ui);

		GameObject personalise = shop.upGradeBtn = Button("PersonaliseButton", ui);
		shop.uiLabel_upgrade = Localized("Label", personalise.transform, "Personalise");
		shop.uis_upgrade = Sprite<UISlicedSprite>("PersonaliseBackground", personalise.transform, "UI_button");
		GameObject panel = Obj("UpgradePanel", ui);
		Tween<TweenScale>(panel).from = Vector3.zero;
		// the panel's tweens come before the button: a click plays the one enabled, then the button swaps which one is
		UIButtonTween display = ButtonTween(personalise, panel), hide = ButtonTween(personalise, panel);
		CharacterStoreUpgradeBtn upgrade = shop.characterStoreUpgradeBtn = personalise.AddComponent<CharacterStoreUpgradeBtn>();
		upgrade.uiBtnTween_DisplayUpgrade = display;
		upgrade.uiBtnTween_HideUpgrade = hide;
		// Both tweens drive the same panel; the hide one plays it backwards, toward the zero scale
		// set as its from value.
		upgrade.uiBtnTween_HideUpgrade.playDirection = UIButtonTween.Direction.Reverse;
		upgrade.scrollCamera = Add<Camera>("UpgradeScrollCamera", ui);

		List<UpgradeBtnController> upgrades = new List<UpgradeBtnController>();
		Transform gear = Obj("Gear", panel.transform).transform, shirts = Obj("Shirts", panel.transform).transform;
		// place is the running count, 0 for the first type through 7 for the last. Types ordered
		// before U.Argentina in the enum go under Gear, the rest under Shirts.
		foreach (U type in new[] { U.Helmet, U.Boots, U.Shield, U.Default, U.Brazil, U.Germany, U.Spain, U.England })
			upgrades.Add(Upgrade(type, upgrades.Count, type < U.Argentina ? gear : shirts, cam.camera, uiCam, avatars.ToArray()));
		// Only these eight go to the controller; the ball buttons below are not in this array.
		shop.upgradeBtnController = upgrades.ToArray();
		Transform balls = Obj("Balls", panel.transform).transform;
		foreach (int score in new[] { 0, 20000, 100000 })
		{
			UpgradeBtnController ball = Button("Ball_Btn_" + score, balls).AddComponent<UpgradeBtnController>();
			Message(ball.gameObject, ball.gameObject, "ChangeBallTexture");
			// The member name is built from the score, as "Ball" + 20000 gives Ball20000;
			// Enum.Parse throws if UtilityType has no such member.
			ball.utilityType = (U)System.Enum.Parse(typeof(U), "Ball" + score);
			ball.mCam = cam.camera;
			ball.UICam = uiCam;
		}

		shop.tutor_UI = Hidden("CharacterStoreTutorial", ui);
		Transform tutor = shop.tutor_UI.transform;
		shop.tutor_Cam = Add<Camera>("TutorialCamera", tutor);
		// The tutorial starts hidden and its camera off.
		shop.tutor_Cam.enabled = false;
		shop.tt_shadowPage = Tween<TweenTransform>(Obj("TutorialShadow", tutor));
		shop.characterStoreTutorData = new CharacterShopController.CharacterStoreTutorData[2];
		for (int i = 0; i < 2; i++)
		{
			CharacterShopController.CharacterStoreTutorData page = shop.characterStoreTutorData[i] = new CharacterShopController.CharacterStoreTutorData();
			page.characterTutorPage = Hidden("TutorialPage" + (i + 1), tutor);
			// Page i + 1 reads key char_store_tutorial_i, so the first page uses
			// char_store_tutorial_0.
			Localized("TutorialPage" + (i + 1) + "Text", page.characterTutorPage.transform, "char_store_tutorial_" + i);
			page.tt_tutor = Tween<TweenTransform>(page.characterTutorPage);
			page.tt_tutor.to = Point("TutorialPage" + (i + 1) + "End", tutor, Vector3.zero);
			page.characterShadowStart = Point("ShadowStart" + (i + 1), tutor, new Vector3(-200, 0, 0));
			// Both shadows start at x = -200; page 1 ends at x = 0 and page 2 at x = 200.
			page.characterShadowEnd = Point("ShadowEnd" + (i + 1), tutor, new Vector3(200 * i, 0, 0));
		}
		Button("TutorialNextButton", tutor).AddComponent<CharacterStoreTutorBtn>();
	}

	static Texture2D Texture(string name)
	{
		// All three textures are new 64 by 64 ones that differ only by name.
		Texture2D t = new Texture2D(64, 64);
		t.name = name;
		return t;
	}

	static GameObject Message(GameObject button, GameObject target, string functionName)
	{
		// The target and function name are what a click on the button invokes.
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		return button;
	}

	static GameObject Lock(string name, Transform parent)
	{
		GameObject go = Sprite(name, parent, "UI_lock").gameObject;
		// Each lock gets a child label named name + "Text", left empty.
		Label(name + "Text", go.transform);
		return go;
	}

	static UpgradeBtnController Upgrade(U type, int place, Transform parent, Camera mainCam, Camera uiCam, SkinnedMeshRenderer[] avatars)
	{
		string n = type.ToString();
		UpgradeBtnController u = Obj((type < U.Argentina ? "Upgrade_" : "Shirt_") + n, parent).AddComponent<UpgradeBtnController>();
		Transform t = u.transform;
		u.utilityType = type;
		Sprite<UISlicedSprite>("Light", Obj("BG", Obj("Enable_Btn", t).transform).transform, "UI_button_i");
		// the Equip toggles stand beyond the stage, where the store's camera sees them from every character
		Obj(n + "Equip", t).AddComponent<BoxCollider>().transform.localPosition = new Vector3(51 + 2 * place, 0, 15);
		u.uiLabel_ItemName = Label(n + "Name", t, n);
		u.uiLabel_ItemLv = Label(n + "Level", t);
		u.uiLabel_ItemOnOff = Label(n + "OnOff", t);
		// The price label sits inside its own PriceTag button, whose click calls upgradeItem on
		// this upgrade's object.
		u.uiLabel_ItemPrice = Label(n + "Price", Message(Button(n + "PriceTag", t), u.gameObject, "upgradeItem").transform);
		u.uiLabel_InfoDesc = Label(n + "Info", t, "\n\n");
		u.uiLabel_infoTitle = Label(n + "InfoTitle", t, n);
		u.uis_ItemOnOff = Sprite<UISlicedSprite>(n + "OnOffSwitch", t, "UI_button_h_off");
		u.uis_itemIcon = Sprite<UISlicedSprite>(n + "Icon", t);
		u.uis_upgradeIcon = Sprite<UISlicedSprite>(n + "UpgradeIcon", t, "UI_upgrade");
		u.uis_coinsIcon = Sprite<UISlicedSprite>(n + "CoinIcon", t, "UI_icon_l");
		u.uis_InfoIcon = Sprite<UISlicedSprite>(n + "InfoIcon", t, "UI_button_n_off");
		// The info icon and the cancel box both call showInfoDesc on the same object.
		Message(u.uis_InfoIcon.gameObject, u.gameObject, "showInfoDesc").AddComponent<BoxCollider>();
		u.infoDescBox = Sprite<UISlicedSprite>(n + "InfoBox", t, "UI_box");
		u.infoCancelBox = Message(Obj(n + "InfoCancel", t), u.gameObject, "showInfoDesc").AddComponent<BoxCollider>();
		// A type n ordered before U.Argentina gets six icon names, n_0 to n_5; any other gets
		// shirt_n and shirt_n_owned.
		u.itemIconName = type < U.Argentina ? new[] { n + "_0", n + "_1", n + "_2", n + "_3", n + "_4", n + "_5" } : new[] { "shirt_" + n, "shirt_" + n + "_owned" };
		u.mCam = mainCam;
		u.UICam = uiCam;
		u.shopAvators = avatars;
		u.appearance = (int)type;
		u.titles = (int)type % 5;
		// All three come from the enum value: for a value of 9, appearance is 9, titles is 4 (9
		// mod 5) and group is "B" ('A' + 9 mod 8).
		u.group = ((char)('A' + (int)type % 8)).ToString();
		return u;
	}
}
