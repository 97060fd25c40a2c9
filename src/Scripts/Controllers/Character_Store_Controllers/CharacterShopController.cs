/*
 * Runs the character store screen: it picks which 3D character is shown, moves the store camera
 * between a normal view and an upgrade view, and keeps the price, lock, page and upgrade widgets
 * in step with the selected character. Awake registers itself as a static instance, indexes the
 * inspector's character list by type and subscribes to purchase, upgrade and game-state events;
 * OnDestroy unsubscribes them. Entering the characterStore state runs enableShop(true), which
 * calls switchCharacter, and that calls updateShopPageInfo to refresh every widget. Purchase
 * callbacks set the _isBackFromPurchase flags so that the next enableShop restores the same
 * character and panel rather than the saved current character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

// controls the character shop page, i.e. the camera positioning and upgrading the character 
public class CharacterShopController : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake with no duplicate check, so if several instances exist the last one to wake
	/// wins.
	/// </summary>
	private static CharacterShopController _instance;
	
	public GameController gameController;
	public CameraController cameraController;
	
	public GameObject root_UI;
	public GameObject root_objects;
	
	public Transform nextPagePanel;// camela transform move positon
	public Transform scrollCamera;// camela transform move rotation
	
	public GameObject tutor_UI;
	public Camera tutor_Cam;
	
	/// <summary>
	/// Character types in navigation order; both the page count and the wrap-around order of next
	/// and previous come from this array.
	/// </summary>
	public string[] previewOrder;
	public CharacterData[] storeCharacterData;
	
	public CharacterStoreTutorData[] characterStoreTutorData;
	
	// structure for the initial character cameras
	[System.Serializable]
	public class CharacterData
	{
		public string charType;
		public PlayerController playerController;
		public Transform camFocusPoint;
		public Transform camFocusPoint_upgrade;
	}
	
	[System.Serializable]
	public class CharacterStoreTutorData
	{
		public GameObject characterTutorPage;
		public Transform characterShadowStart;// this is the character shadow inintial transform
		public Transform characterShadowEnd;//this is the character shadow destination after show the tutor pages
		public TweenTransform tt_tutor;
	}
	
	/// <summary>
	/// Built in Awake from storeCharacterData, keyed by charType. If two entries share a type, the
	/// later one overwrites the earlier.
	/// </summary>
	Dictionary<string, CharacterData> _characterData;
	
	/// <summary>
	/// Both fields are reassigned only by switchCharacter, and most refresh methods read them, so a
	/// character must be switched in before those methods run.
	/// </summary>
	PlayerController _playerController;
	string _currentSelectedCharType;
	
	// settings toggles
	public bool autoPlayRandomIdleAnimations;
	public StoreCharacter storeCharacter;
	public GameObject freeCoinsBtn;
	public StoreInviteBtn inviteBtn;
	
	// character shop upgrade page, this is part of character shop
	public UILabel uiLabel_CharcterPage;
	public UILabel uiLabel_upgrade;
	public UISlicedSprite uis_upgrade;
	
	public UISlicedSprite uis_lockCharacter;
	
	public UpgradeBtnController[] upgradeBtnController;
	public CharacterStoreUpgradeBtn characterStoreUpgradeBtn;
	
	public UISlicedSprite nextBtn;
    public UISlicedSprite previousBtn;
    public BoxCollider nextBtnColl;
    public BoxCollider previousBtnColl;
	
	public GameObject upGradeBtn;
	public GameObject goBtn;// after end up game, it shows this button
	public GameObject backBtn;
	
	/// <summary>
	/// True while the upgrade panel is open. enableUpgradePanel forces it back to false whenever
	/// the selected character is locked.
	/// </summary>
	public bool _isInUpgradePanel;
	
	public Camera ui_Camera;
	public UICamera ui_CameraDetector;
	public bool showLockedSkills;
	public GameObject go_lockAllSkills;
	public GameObject go_lockMagnet;
	public GameObject go_lockHelm;
	public GameObject go_lockBoots;
	public GameObject go_lockShield;
	
	// add for IAP
	public GameObject iapPage;
	
	// For changing ball texture
	public UICamera shirtCamera;
	public Material ballMat;
	public Texture2D ballTex0;
	public Texture2D ballTex20000;
	public Texture2D ballTex100000;
	
	// flags for character page, to determind whether or not to display animation of 
	// character passing 3d buy link and reset animation position
	bool _isBackFromPurchasePage = false;
	/// <summary>
	/// Set by the purchase-dialog callbacks and cleared at the end of enableShop(true), so they
	/// only affect the first reopening after a purchase dialog.
	/// </summary>
	bool _isBackFromPurchaseWithUpgradePage = false;
	
	// in character page, iterate all character profiles
	public List<Transform> shopCharacters;
	
	public GameObject nextPageButton;
	public GameObject previousPageButton;
	public bool inTutorial;
	/// <summary>
	/// Never reset here, so the tutorial resumes from the page it reached.
	/// </summary>
	int _currentTutorPage;
	
	public TweenTransform tt_shadowPage;
	
	/// <summary>
	/// Grey tint for the upgrade button of a locked character; white for an unlocked one.
	/// </summary>
	Color _lockedColor = new Color(.5f, .5f, .5f, 1);
	Color _unlockedColor = new Color(1, 1, 1, 1);
	
	public static CharacterShopController GetInstance()
	{
		// Only logs; callers still receive null if Awake has not run yet.
		if (_instance == null)
			Debug.LogError("CharacterShopController uninitialized");
		
		return _instance;
	}
	
	void Awake()
	{
		_instance = this;
		_characterData = new Dictionary<string, CharacterData>();
		// Later Start and event callbacks look characters up in this dictionary, so it must be
		// filled before any of them run.
		foreach (CharacterData charData in storeCharacterData)
		{
			_characterData[charData.charType] = charData;
		}
		addListeners();
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Keeps shirtCamera ahead of ui_CameraDetector in the UICamera list. For example, with
		// [detector, X, shirt] the indexes are 0 and 2, so shirt is removed, then inserted at the
		// detector's index 0, giving [shirt, detector, X].
		if(UICamera.mList.IndexOf(shirtCamera) > UICamera.mList.IndexOf(ui_CameraDetector))
		{
			UICamera.mList.RemoveAt(UICamera.mList.IndexOf(shirtCamera));
			UICamera.mList.Insert(UICamera.mList.IndexOf(ui_CameraDetector), shirtCamera);
		}
	}
	
	void OnDestroy()
	{
		// The events are static, so without this a destroyed controller would stay subscribed.
		removeListeners();
	}
	
	//-----------------LISTENERS------------------
	void addListeners()
    {
		PurchaseController.OnCharUpgraded += onUtilUpgraded;
		UpgradeBtnController.OnUtilEquiped += onUtilEquiped;
		StoreCharacter.OnPurchasedChar += onPurchasedChar;
		PurchaseController.OnReadyPurchaseChar += onReadyPurchaseChar;
		
		GameController.OnInPurchaseDialog += onInPurchaseDialog;
		GameController.OnInPurchaseDialogFromCharStore += onInPurchaseDialogFromStore;
		GameController.OnGameStateChanged += onGameStateChanged;
    }
	
	void removeListeners()
    {
		PurchaseController.OnCharUpgraded -= onUtilUpgraded;
		UpgradeBtnController.OnUtilEquiped -= onUtilEquiped;
		StoreCharacter.OnPurchasedChar -= onPurchasedChar;
		PurchaseController.OnReadyPurchaseChar -= onReadyPurchaseChar;
		
		GameController.OnInPurchaseDialog -= onInPurchaseDialog;
		GameController.OnInPurchaseDialogFromCharStore -= onInPurchaseDialogFromStore;
		GameController.OnGameStateChanged -= onGameStateChanged;
    }
	
	void onGameStateChanged(GameController.gameState oldState, GameController.gameState newState)
	{
        // Only transitions into or out of the store matter; a change between two other states does
        // nothing here.
        if(oldState != GameController.gameState.characterStore && newState == GameController.gameState.characterStore)
        {
            enableShop(true);
            // When the upgrade panel is still open, the camera keeps its upgrade focus.
            if(!_isInUpgradePanel)
	            toNormalMode();
        } else if (oldState == GameController.gameState.characterStore && newState != GameController.gameState.characterStore)
        {
            enableShop(false);
        }
	}
	
	void onUtilUpgraded(UpgradeBtnController.UtilityType utilityType)
	{
		// Upgrades made while another state is active are ignored.
		if(gameController.currentGameState == GameController.gameState.characterStore)
			enableUtil(utilityType, true);
	}
	
	void onUtilEquiped(UpgradeBtnController.UtilityType utilityType, bool isEquiped)
	{
		if(gameController.currentGameState == GameController.gameState.characterStore)
			enableUtil(utilityType, isEquiped);
	}
	
	void OnApplicationPause(bool b){
	}
	
	// if ready purchased character, the character move animation state to normal, 
	// so pass this callback to get purchase buy link status.
	void onReadyPurchaseChar()
	{
		// Makes the next enableShop(true) re-select _currentSelectedCharType instead of
		// PlayerData.currentCharacter.
		_isBackFromPurchasePage = true;
	}
	
	void onPurchasedChar()
	{
		Debug.Log("current selected Char Type after purchase: " + _currentSelectedCharType);
			
		// The purchased character becomes the active one, and its skill seeds the utility levels.
		// For example, HelmMax sets utilsHelmet to 5 and Shield2 sets utilsShield to 2. Magnet,
		// None and any other skill leave the levels unchanged.
		PlayerData.currentCharacter = _currentSelectedCharType;
		switch(_characterData[_currentSelectedCharType].playerController.skill)
		{
		case PlayerSkill.AllMax:
			PlayerData.utilsHelmet = 5;
			PlayerData.utilsBoots = 5;
			PlayerData.utilsShield = 5;
			break;
		case PlayerSkill.BootsMax:
			PlayerData.utilsBoots = 5;
			break;
		case PlayerSkill.HelmMax:
			PlayerData.utilsHelmet = 5;
			break;
		case PlayerSkill.ShieldMax:
			PlayerData.utilsShield = 5;
			break;
		case PlayerSkill.Boots2:
			PlayerData.utilsBoots = 2;
			break;
		case PlayerSkill.Helm2:
			PlayerData.utilsHelmet = 2;
			break;
		case PlayerSkill.Shield2:
			PlayerData.utilsShield = 2;
			break;
		}
		Debug.Log("Player data using current Charactor: " + PlayerData.currentCharacter);
		
		_playerController.playRandomAnimation(_playerController.clipsActivated, -1);
		_playerController.playRandomAnimationQueued(_playerController.clipsIdle);
		
		// Refreshes the page now that the character counts as unlocked, which brings back the
		// upgrade button and hides the lock icons.
		updateShopPageInfo();
	}
	
	void onInPurchaseDialog(GameController.gameState gs)
	{
		if(gs == GameController.gameState.characterStore)
		{
			Debug.Log("On purchase dialog");
			_isBackFromPurchasePage = true;
			// Records whether the upgrade panel was open, so returning from the dialog reopens it
			// through displayUpgradeWhenLogin.
			_isBackFromPurchaseWithUpgradePage = _isInUpgradePanel;
		}
	}
	
	void onInPurchaseDialogFromStore()
	{
		Debug.Log("On purchase dialog from store");
		_isBackFromPurchasePage = true;
		_isBackFromPurchaseWithUpgradePage = _isInUpgradePanel;
	}
	
	// enables/disables the upgrade elements, and associated char
	void enableUtil(UpgradeBtnController.UtilityType utilityType, bool enable)
	{
		// utilityType is not read; the body only plays the activation clip, then queues an idle
		// clip, and only when enable is true.
		if(enable)
		{
			_playerController.playRandomAnimation(_playerController.clipsActivated, -1);
			_playerController.playRandomAnimationQueued(_playerController.clipsIdle);
		}
	}
    //----------------END LISTENERS-----------------
	
	public void playCharacterRandomIdle()
	{
		// Idle variations play only for unlocked characters, and only when no alternate idle is
		// already playing.
		if(PlayerData.getCharacterUnlocked(_playerController.playerCharacter) 
			&& _playerController.isNotPlayingAlternateIdleAnimations())
		{
			_playerController.playRandomIdleAnimation();
		}
	}
	
	// enabled from clicking next page character char character
	public void switchToNextCharacter()
	{
		// Wraps around. With 3 entries, index 2 goes to index 0. If the current type is not in
		// previewOrder, nothing changes.
		for(int i = 0; i < previewOrder.Length; i++)
		{
			if(_currentSelectedCharType == previewOrder[i])
			{
				if(i == previewOrder.Length - 1)
				{
					switchCharacter(previewOrder[0]);
				}
				else
				{
					switchCharacter(previewOrder[i + 1]);
				}
				break;
			}
		}
        Debug.Log(_currentSelectedCharType);
	}
	
	public void switchToPreviousCharacter()
	{
		for(int i = 0; i < previewOrder.Length; i++)
		{
			if(_currentSelectedCharType == previewOrder[i])
			{
				// Wraps the other way: index 0 goes to the last entry.
				if(i == 0)
				{
					switchCharacter(previewOrder[previewOrder.Length - 1]);
				}
				else
				{
					switchCharacter(previewOrder[i - 1]);
				}
				break;
			}
		}
	}
	
	public void toUpgradeMode()
	{
		// Both camera modes look up _currentSelectedCharType in _characterData, so a character
		// must already be selected.
		cameraController.targetTransform = _characterData[_currentSelectedCharType].camFocusPoint_upgrade;
		cameraController.camMode = CameraController.cameraMode.characterStore_upgrade;
	}
	
	public void toNormalMode()
	{
		cameraController.targetTransform = _characterData[_currentSelectedCharType].camFocusPoint;
		cameraController.camMode = CameraController.cameraMode.characterStore;
	}
	
	public void enableShop(bool b)
	{
		// For each store character, this finds the first upgrade button whose team equals that
		// character's saved shirt. It dresses the character in that kit and records the pairing in
		// characterShirtDict, adding the key or overwriting it. The break stops at the first
		// match.
		foreach(Transform shopCharacter in shopCharacters)
		{
			foreach(UpgradeBtnController upgradeBtn in upgradeBtnController)
			{
				if(upgradeBtn.team == PlayerData.GetCharacterShirt(shopCharacter.name))
				{
					upgradeBtn.TryOnTeamKit(shopCharacter.name);
					
					if(!UpgradeBtnController.characterShirtDict.ContainsKey(shopCharacter.name))
					{
						UpgradeBtnController.characterShirtDict.Add(shopCharacter.name, upgradeBtn.team);
					}
					else
					{
						UpgradeBtnController.characterShirtDict[shopCharacter.name] = upgradeBtn.team;
					}
					break;
				}
			}
		}
        
		if(b)
		{
			// Stops a closeShop that is still pending from leaving the store less than a second
			// ago; otherwise it would hide the store just reopened.
			CancelInvoke("closeShop");
			
			ui_Camera.enabled = true;
			ui_CameraDetector.enabled = true;
			
			root_objects.SetActive(true);
			root_UI.SetActive(true);
			
			// switchCharacter sets goBtn again right after, and hides it for a locked character.
			goBtn.SetActive(gameController.isRestartingGame);
			// activate the 3d models
			if(!_isBackFromPurchasePage)
			{
				Debug.Log("current character: " + PlayerData.currentCharacter);
				switchCharacter(PlayerData.currentCharacter);
			}
			else
			{
				switchCharacter(_currentSelectedCharType);
			}
			
			// When restarting, or when returning from a purchase that began in the upgrade panel,
			// the store opens with the upgrade panel shown.
			if(gameController.isRestartingGame || _isBackFromPurchaseWithUpgradePage)
			{
				displayUpgradeWhenLogin();
			}
			
			// The flags are cleared only after switchCharacter and displayUpgradeWhenLogin have
			// used them.
			_isBackFromPurchasePage = false;
			_isBackFromPurchaseWithUpgradePage = false;
			if(PlayerData.isFirstTimeInCharStore)
				StartCoroutine(startTutorial());
		}
		else
		{
			foreach(UpgradeBtnController utilIcon in upgradeBtnController)
			{
				utilIcon.enableInfoDesc(false);
			}
			// The upgrade panel is closed and the UI cameras are turned off at once, but the root
			// objects stay active for 1 second before closeShop hides them.
			resetUpgrade();
			ui_Camera.enabled = false;
			ui_CameraDetector.enabled = false;
			
			Invoke("closeShop", 1f);
		}
	}
	
	void closeShop()
	{
		root_objects.SetActive(false);
		root_UI.SetActive(false);
	}
	
	void resetUpgrade()
	{
		if(_isInUpgradePanel)
		{
			// Plays the hide tween before the state change, so the panel animates out.
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.Play(true);
			enableUpgradePanel(false);
		}
	}
	
	// on the condition where upgrade page is default openned, 
	// because of character restarting the play from last played character store
	// or buy new character coming back from 3d buy character page
	// then undo the panel
	void displayUpgradeWhenLogin()
	{
		// Sets the flag first; enableUpgradePanel may still reset it to false when the selected
		// character is locked.
		_isInUpgradePanel = true;
		characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.Play(true);
		enableUpgradePanel(true);
		toUpgradeMode();
	}
	
	void updateShopPageInfo()
	{
		// The order matters: initStoreUpgradeBtn settles _isInUpgradePanel before updateCameraMode
		// reads it.
		updateCharPrice();
		
		updateNextPreviousPageBtn();
		updateCurrentPageDisplayText();
		
		// for locked toggle
		updateLockCharacterIcon();
		
		// for upgrade related
		initStoreUpgradeBtn();
		updateCameraMode();
		
		foreach(UpgradeBtnController upgradeBtnCon in upgradeBtnController)
		{
			// Highlights each upgrade button whose team matches the shirt that enableShop recorded
			// for PlayerData.currentCharacter.
			if(upgradeBtnCon.team == UpgradeBtnController.characterShirtDict[PlayerData.currentCharacter])
			{
				upgradeBtnCon.UpdateLightBg(true);
			}
			else
			{
				upgradeBtnCon.UpdateLightBg(false);
			}
		}
		
	}
	// updating friends or coins
	void updateCharPrice()
	{
		storeCharacter.updatePriceBtn(_currentSelectedCharType);
		
		if(inviteBtn != null)
			inviteBtn.updatePriceBtn(_currentSelectedCharType);
		
		if(freeCoinsBtn != null)
		{
			// The free-coins button is hidden when this character is bought with Friends rather
			// than coins.
			if(GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(_currentSelectedCharType) == CurrencyType.Friends)
				freeCoinsBtn.SetActive(false);
			else
				freeCoinsBtn.SetActive(true);
		}
	}
	
	void updateCharUpgradeItem()
	{
		for(int i = 0; i < upgradeBtnController.Length; i ++)
		{
			upgradeBtnController[i].initUpgradeBtn();
		}
	}
	
	void enableUpgradePanel(bool b)
	{
		// A locked character always closes the panel, whatever b asks for. Both tweens are
		// disabled, so the toggle button cannot animate the panel open again.
		if(!PlayerData.getCharacterUnlocked(_currentSelectedCharType))
		{
			_isInUpgradePanel = false;
			characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.enabled = false;
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.enabled = false;
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.Play(true);
			nextPageButton.SetActive(true);
			previousPageButton.SetActive(true);
			updateNextPreviousPageBtn();
			foreach(UpgradeBtnController utilIcon in upgradeBtnController)
			{
				utilIcon.enableInfoDesc(false);
			}
			return;
		}
		
		// Opening the panel refreshes the upgrade buttons and hides page navigation, so the
		// character cannot change while it is open.
		if(b)
		{
			_isInUpgradePanel = true;
			updateCharUpgradeItem();
			
			characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.enabled = false;
			// Only the hide tween is left enabled while the panel is open; closing the panel
			// reverses this.
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.enabled = true;
			
			nextPageButton.SetActive(false);
			previousPageButton.SetActive(false);
			
			characterStoreUpgradeBtn.transform.Find("Label").GetComponent<UILabel>().text =  Localization.Localize("Hide");
			//enable button to toggle back to next page
		}
		else
		{
			_isInUpgradePanel = false;
			characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.enabled = true;
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.enabled = false;
			
			nextPageButton.SetActive(true);
			previousPageButton.SetActive(true);
			updateNextPreviousPageBtn();
			
			characterStoreUpgradeBtn.transform.Find("Label").GetComponent<UILabel>().text = Localization.Localize("Personalise");
			//enable button to toggle to character store ugprade page
			foreach(UpgradeBtnController utilIcon in upgradeBtnController)
			{
				utilIcon.enableInfoDesc(false);
			}
		}
	}
	
	public void toggleUpgradePanel()
	{
		// The camera follows the final _isInUpgradePanel value, which stays false for a locked
		// character.
		enableUpgradePanel(!_isInUpgradePanel);
		updateCameraMode();
	}
	
	void updateCameraMode()
	{
		if(_isInUpgradePanel)
		{
			toUpgradeMode();
		}
		else
		{	
			toNormalMode();
		}
	}
	
	void initStoreUpgradeBtn()
	{
		// The upgrade button is shown only for unlocked characters.
		upGradeBtn.SetActive(PlayerData.getCharacterUnlocked(_currentSelectedCharType));
		
		if(PlayerData.getCharacterUnlocked(_currentSelectedCharType))
		{
			characterStoreUpgradeBtn.canClick = true;
			uiLabel_upgrade.color = _unlockedColor;
			uis_upgrade.color = _unlockedColor;
			
			// if currently openned page is the character upgrade page, display the upgrade page,
			// because the current char is unlocked
			enableUpgradePanel(_isInUpgradePanel);
		}
		else
		{
			characterStoreUpgradeBtn.canClick = false;
			uiLabel_upgrade.color = _lockedColor;
			uis_upgrade.color = _lockedColor;
			// A locked character closes an open panel with the hide animation. In normal mode, the
			// call only resets the tween and button state.
			if(_isInUpgradePanel)
			{
				characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.Play(true);
				enableUpgradePanel(false);
			}
			else	// is at normal mode
			{
				enableUpgradePanel(_isInUpgradePanel);
			}
		}
	}
	
	void updateLockCharacterIcon()
	{
		// Clears the lock icons before showing the one for this character. The per-skill locks are
		// cleared only when showLockedSkills is set.
		uis_lockCharacter.gameObject.SetActive(false);
		if(showLockedSkills)
		{
			go_lockAllSkills.SetActive(false);
			go_lockBoots.SetActive(false);
			go_lockHelm.SetActive(false);
			go_lockShield.SetActive(false);
			go_lockMagnet.SetActive(false);
		}
		
		if(!PlayerData.getCharacterUnlocked(_currentSelectedCharType))
		{
			// Only locked characters show a lock. For example, Boots2 shows the boots lock
			// labelled "Lv 2", BootsMax shows it labelled "Max Lv", and None shows the generic
			// lock icon.
			switch(_characterData[_currentSelectedCharType].playerController.skill)
			{
			case PlayerSkill.AllMax:
				go_lockAllSkills.SetActive(true);
				break;
			case PlayerSkill.BootsMax:
				go_lockBoots.SetActive(true);
				go_lockBoots.GetComponentInChildren<UILabel>().text = "Max Lv";
				break;
			case PlayerSkill.HelmMax:
				go_lockHelm.SetActive(true);
				go_lockHelm.GetComponentInChildren<UILabel>().text = "Max Lv";
				break;
			case PlayerSkill.ShieldMax:
				go_lockShield.SetActive(true);
				go_lockShield.GetComponentInChildren<UILabel>().text = "Max Lv";
				break;
			case PlayerSkill.Magnet:
				go_lockMagnet.SetActive(true);
				break;
			case PlayerSkill.Boots2:
				go_lockBoots.SetActive(true);
				go_lockBoots.GetComponentInChildren<UILabel>().text = "Lv 2";
				break;
			case PlayerSkill.Helm2:
				go_lockHelm.SetActive(true);
				go_lockHelm.GetComponentInChildren<UILabel>().text = "Lv 2";
				break;
			case PlayerSkill.Shield2:
				go_lockShield.SetActive(true);
				go_lockShield.GetComponentInChildren<UILabel>().text = "Lv 2";
				break;
			case PlayerSkill.None:
				uis_lockCharacter.gameObject.SetActive(true);
				break;
			}
		}
	}
	
	void updateNextPreviousPageBtn()
	{
		// The previous button is disabled at position 0, and the next button at the last position.
		// For example, with 4 characters at position 3, only previous stays enabled. A position of
		// -1 leaves both enabled.
		bool isEnable = getCurrentCharacterPos() != 0;
		previousBtnColl.enabled = previousBtn.enabled = isEnable;
		
		isEnable = getCurrentCharacterPos() < getTotalCharactersInStore() - 1;
		nextBtnColl.enabled = nextBtn.enabled = isEnable;
	}
	
	void updateCurrentPageDisplayText()
	{
		// Shows a one-based position: position 0 of 5 reads "1/5". A type missing from
		// previewOrder reads "0/5".
		uiLabel_CharcterPage.text = (getCurrentCharacterPos() + 1).ToString() + "/" + getTotalCharactersInStore().ToString();
	}
	
	
	/// <summary>
	/// Linear search through previewOrder; returns -1 when the selected type is not listed.
	/// </summary>
	public int getCurrentCharacterPos()
	{
		for(int i = 0; i < previewOrder.Length; i++)
		{
			if(_currentSelectedCharType == previewOrder[i])
			{
				return i;
			}
		}
		return -1;
	}
	
	public int getTotalCharactersInStore()
	{
		return previewOrder.Length;
	}

	// for other script to get the current 
	public string getCurrentPlayerCharacters()
	{
		return _currentSelectedCharType;
	}
	
	void switchCharacter(string charType)
	{
		// An unknown type falls back to the owned character from the scene settings, but only if
		// that type is registered, so the recursion goes at most one level deep. If neither is
		// registered, the selection stays unchanged.
		if(!_characterData.ContainsKey(charType))
		{
			Debug.LogWarning("character not registered to shop: " + charType);
			if(_characterData.ContainsKey(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().ownedChar))
			{
				switchCharacter(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().ownedChar);
			}
			return;
		}
		
		// Only unlocked characters become the saved current character; locked ones are just
		// previewed, and their go button is hidden.
		if(PlayerData.getCharacterUnlocked(charType))
		{
			PlayerData.currentCharacter = charType;
			goBtn.SetActive(gameController.isRestartingGame);
		}
		else
		{
			goBtn.SetActive(false);
		}
		
		_currentSelectedCharType = charType;
		_playerController = _characterData[charType].playerController;
		_playerController.autoRandomPlayIdle = autoPlayRandomIdleAnimations;
		_playerController.enableWings(false);
		
		//equip the utils according to character shop info
		if(PlayerData.currentCharacter == charType)
		{
			//activate the upgrades when activating the current selected character
			_playerController.checkAndEnableUpgrades();
		}
		else
		{
			//disable upgrades for other character
			_playerController.enableBoots(false);
			_playerController.enableHelmet(false);
			_playerController.enableShield(false);
		}
		
		_playerController.playRandomAnimation(_playerController.clipsActivated, -1);
		updateShopPageInfo();
	}
	
	IEnumerator startTutorial()
	{
		inTutorial = true;
		tutor_UI.SetActive(true);
		// Waits one frame after activating the tutorial UI before showing the page and enabling
		// its camera.
		yield return null;
		initTutor();
		tutor_Cam.enabled = true;
	}
	
	void initTutor()
	{
		activeTutor(_currentTutorPage);
	}
	
	void disableTutor()
	{
		for (int i=0; i<characterStoreTutorData.Length; i++)
		{
			CharacterStoreTutorData tutorData = characterStoreTutorData[i];			
			
			tutorData.characterTutorPage.SetActive(false);
			if (tt_shadowPage.gameObject.active)
				tt_shadowPage.gameObject.SetActive(false);
		}
	}
	void activeTutor(int page)
	{
		// Moving past the last page closes the tutorial and clears the first-time flag, so it does
		// not start again.
		if(page >= characterStoreTutorData.Length)
		{
			tutor_UI.SetActive(false);
			inTutorial = false;
			PlayerData.isFirstTimeInCharStore = false;
			return;
		}
		
		for (int i=0; i<characterStoreTutorData.Length; i++)
		{
			CharacterStoreTutorData tutorData = characterStoreTutorData[i];			
			// Only the requested page stays visible. Its tween, if one is set, is reset and played
			// from the start.
			tutorData.characterTutorPage.SetActive(i == page);
			if(i == page && tutorData.tt_tutor != null)
			{
				tutorData.tt_tutor.Reset();
				tutorData.tt_tutor.Play(true);
			}
		}
		CharacterStoreTutorData tutor = characterStoreTutorData[page];
		// The shadow tween plays only for pages that define a start transform, moving from start
		// to end. On other pages it keeps its last state.
		if (tutor.characterShadowStart != null)
		{
			if(!tt_shadowPage.gameObject.active)
				tt_shadowPage.gameObject.SetActive(true);
			tt_shadowPage.from = tutor.characterShadowStart;
			tt_shadowPage.to = tutor.characterShadowEnd;
			tt_shadowPage.Reset();
			tt_shadowPage.Play(true);
		}
	}
	
	public void clickedTutorNextPage()
	{
		// For example, with 3 pages, clicking on page 2 moves to 3 and closes the tutorial.
		_currentTutorPage ++ ;
		activeTutor(_currentTutorPage);
	}
	
	//	For changing ball texture
	public void ChangeBallTexture()
	{
		// Stores 0 when no value exists yet. Only the values 20000 and 100000 select their
		// matching textures; any other value falls back to ballTex0.
		if(!PlayerPrefs.HasKey("BallTex"))
		{
			PlayerPrefs.SetInt("BallTex", 0);
		}
		
		int id = PlayerPrefs.GetInt("BallTex");
		switch(id)
		{
		case 20000:
			ballMat.mainTexture = ballTex20000;
			break;
		case 100000:
			ballMat.mainTexture = ballTex100000;
			break;
		default:
			ballMat.mainTexture = ballTex0;
			break;
		}
		Debug.Log("Change Ball Texture " + PlayerPrefs.GetInt("BallTex"));
	}
	
	/// <summary>
	/// Cached ball renderer. The lookup below is repeated on each call until it finds one.
	/// </summary>
	Renderer ballRenderer;
	public void CheckBallTexture(int score)
	{
		if(!ballRenderer)
			ballRenderer = GameObject.Find("PlayersContainer").transform.FindChild("Ball(Clone)").GetChild(0).GetChild(0).renderer;
		
		if(ballRenderer)
		{
			// The thresholds are strict. A score of 20000 keeps ballTex0, 20001 switches to
			// ballTex20000, and 100001 switches to ballTex100000.
			if(score > 100000)
			{
				// Assigns the texture only when it differs. Renderer.material gives this renderer
				// its own material instance, so ballMat is not changed here.
				if(ballRenderer.renderer.material.mainTexture != ballTex100000)
				{
					ballRenderer.renderer.material.mainTexture = ballTex100000;
				}
			}
			else if(score > 20000)
			{
				if(ballRenderer.renderer.material.mainTexture != ballTex20000)
				{
					ballRenderer.renderer.material.mainTexture = ballTex20000;
				}
			}
			else
			{
				if(ballRenderer.renderer.material.mainTexture != ballTex0)
				{
					ballRenderer.renderer.material.mainTexture = ballTex0;
				}
			}
		}
	}
}
