/*
 * Drives one upgrade-shop button, which stands for a gear item (helmet, boots, shield), a team kit
 * or a ball texture, as chosen by utilityType. initUpgradeBtn reads the item's level and equip
 * flag from PlayerData, looks up the next-level price in the current character's pricing map, and
 * fills in the labels and icons. A purchase event from PurchaseController reruns that refresh, but
 * only on the button of the matching type. Update turns a short press and release on the button's
 * Equip child into either a gear equip toggle or a kit try-on. Kit choices per character live in
 * the static characterShirtDict, and one static flag holds the info panel's open state for all
 * buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UpgradeBtnController : MonoBehaviour {

	public UpgradeBtnController.UtilityType utilityType;
	public UILabel uiLabel_ItemName;
	public UILabel uiLabel_ItemLv;
	public UILabel uiLabel_ItemOnOff;
	public UILabel uiLabel_ItemPrice;
	public UILabel uiLabel_InfoDesc;
	public UILabel uiLabel_infoTitle;

	public UISlicedSprite uis_ItemOnOff;
	public UISlicedSprite uis_itemIcon;

	public UISlicedSprite uis_upgradeIcon;
	public UISlicedSprite uis_coinsIcon;
	public UISlicedSprite uis_InfoIcon;

	public bool itemIconNameNoPrefix;
	public string[] itemIconName;
	public UISlicedSprite infoDescBox;

	public BoxCollider infoCancelBox;

	private UILocalizeWithFont _UILocalizeWithFont_itemOnOff;
	private UILocalizeWithFont _UILocalizeWithFont_infoDesc;

	private UpgradeMapping currentMapping;

	private string itemOnBtnName ="UI_button_h_on";
	private string itemOffBtnName = "UI_button_h_off";
	private string infoDescOn = "UI_button_n_on";
	private string infoDescOff = "UI_button_n_off";
	/// <summary>
	/// Static, so every button shares one open or closed state for the info panel.
	/// </summary>
	private static bool _openedInfoDesc = false;

	public string spriteName_coin = "UI_icon_l";
	private Vector3 spriteScale_coin = new Vector3(30, 30, 1);

	public string spriteName_gem = "UI_icon_l4";
	public Vector3 spriteScale_gem= new Vector3(40, 42, 1);


	public Camera mCam;
	public Camera UICam;

	/// <summary>
	/// Score a ball texture needs. Start parses it for Ball types only; others keep -1, so
	/// ChangeBallTexture's check passes for any highest score of 0 or more.
	/// </summary>
	[HideInInspector]
	public int requireScore = -1;


	/// <summary>
	/// Set by setDescription when the item is at max level. TryOnTeamKit saves a kit to PlayerData
	/// only when this is true; otherwise the kit is just tried on.
	/// </summary>
	private bool isBought;

	//關於變裝
	public static Dictionary<string, string> characterShirtDict = new Dictionary<string, string>(); 
	/// <summary>
	/// Last shirt material applied by TryOnTeamKit, shared by all instances. characterShirtDict
	/// above maps a character name to its chosen team suffix: TryOnTeamKit writes it and
	/// InitShirtLight reads it.
	/// </summary>
	public static Material currentShirtMat;
	public static bool canChanged;

	public int appearance;
	public int titles;
	public string group;
	public SkinnedMeshRenderer[] shopAvators;

	/// <summary>
	/// Press position and whether the press hit this button's Equip object; Update compares both on
	/// release.
	/// </summary>
	private Vector3 clickPos;
	private bool isNeedCheck;

	/// <summary>
	/// The last underscore-separated part of the GameObject name, e.g. "Kit_Btn_Brazil" gives
	/// "Brazil". It serves as the kit key and in the shirt material path.
	/// </summary>
	public string team {
		get
		{
			return name.Split('_')[name.Split('_').Length-1];
		}
	}

	public static event Action<UpgradeBtnController.UtilityType, bool> OnUtilEquiped;

	/// <summary>
	/// Order matters here. isGear treats every value below Argentina as gear, and upgradeItem
	/// treats every value from Argentina up as a kit, so new gear must go before Argentina.
	/// </summary>
	public enum UtilityType : int{
		Helmet=0,  //Head
		Boots,
		Shield,

		Argentina,
		Brazil,
		England,
		France,
		Germany,
		Ghana,
		Italy,
		IvoryCoast,
		Japan,
		Korea,
		Mexico,
		Netherlands,
		Portugal,
		Russia,
		Spain,
		US,
		Default,

		Ball0,
		Ball20000,
		Ball100000,
	};

	private static Dictionary<string, int> er;



	bool isGear
	{
		get
		{
			if( utilityType < UpgradeBtnController.UtilityType.Argentina )
			{
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Subscribes in Awake and unsubscribes in OnDestroy, so the static purchase event never calls
	/// a destroyed button.
	/// </summary>
	void Awake()
	{
		addListeners();
	}

	void Start()
	{
		// Ball buttons take their threshold from the object name: the third underscore part, up to
		// the first space. For example, "Ball_Btn_20000 (1)" gives 20000, and int.Parse throws if
		// that part is not a number.
		if( utilityType.ToString().Contains("Ball") )
		{
			requireScore = int.Parse(this.transform.name.Split('_')[2].Split(' ')[0]);
		}
	}

	void OnDestroy()
	{
		removeListeners();
	}

	void addListeners()
	{
		PurchaseController.OnCharUpgraded += HandlePurchaseControllerOnCharUpgraded;
	}

	void removeListeners()
	{
		PurchaseController.OnCharUpgraded -= HandlePurchaseControllerOnCharUpgraded;
	}

	/// <summary>
	/// Every button hears every purchase; only the one whose type was bought refreshes.
	/// </summary>
	void HandlePurchaseControllerOnCharUpgraded (UpgradeBtnController.UtilityType obj)
	{
		if( obj == utilityType)
		{
			initUpgradeBtn();
			updateEquipItem();
		}
	}

	private void initLocalize()
	{
	}

	public void initUpgradeBtn()
	{
		// Reapplies the stored equip state, which also refreshes the on/off sprite and raises
		// OnUtilEquiped.
		equip(isEquipped() );

		Debug.LogWarning( PlayerData.currentCharacter);
		// Finds the mapping for the next level, e.g. level 2 looks up level 3. setDescription
		// reads this mapping's cost and currency, so this lookup must come first.
		currentMapping=UpgradeMapping.Find(GameCharSceneSetting.GetGameCharSceneSetting().PricingMaps[PlayerData.currentCharacter].upgradeMappings,utilityType,getCurrentItemLv()+1);
		setDescription();
		enableInfoDesc(false);
	}
	public bool upgradeItem()
	{
		
		// Succeeds only with a mapping and a purchase that PurchaseController accepts. A bought
		// kit is then worn at once and its price row hidden.
		if(currentMapping!=null && PurchaseController.GetInstance().tryBuyUpgrade(currentMapping))
		{
			if( utilityType >= UtilityType.Argentina )
			{
				uiLabel_ItemPrice.transform.parent.gameObject.SetActive(false);
				TryOnTeamKit( PlayerData.currentCharacter );
			}
			return true;
		}else{
			Debug.Log (utilityType +" mapping: "+currentMapping);
		}
		
		return false;
	}

	private int getRequiredCoinsForUpgrade()
	{
		if(getCurrentItemLv()==0)
		{
			return 1000;
		}
		else if(getCurrentItemLv()==1)
		{
			return 3000;
		}
		else if(getCurrentItemLv()==2)
		{
			return 6000;
		}
		else if(getCurrentItemLv()==3)
		{
			return 12000;
		}
		else if(getCurrentItemLv()==4)
		{
			return 18000;
		}

		return 0;
	}

	private int getCurrentItemLv()
	{
		int lv=0;
		// Types without a case, such as the Ball values, get 999, which sends setDescription into
		// its max-level branch.
		switch(this.utilityType )
		{
			case  UtilityType.Boots:
				lv=PlayerData.utilsBoots;
				break;
			case  UtilityType.Shield:
				lv=PlayerData.utilsShield;
				break;
			case  UtilityType.Helmet:
				lv=PlayerData.utilsHelmet;
				break;

			case  UtilityType.Default:
				lv=PlayerData.utilsDefault;
				break;	
			case  UtilityType.Argentina:
				lv=PlayerData.utilsArgentina;
				break;
			case  UtilityType.Brazil:
				lv=PlayerData.utilsBrazil;
				break;
			case  UtilityType.England:
				lv=PlayerData.utilsEngland;
				break;
			case  UtilityType.France:
				lv=PlayerData.utilsFrance;
				break;
			case  UtilityType.Germany:
				lv=PlayerData.utilsGermany;
				break;
			case  UtilityType.Ghana:
				lv=PlayerData.utilsGhana;
				break;
			case  UtilityType.Italy:
				lv=PlayerData.utilsItaly;
				break;
			case  UtilityType.IvoryCoast:
				lv=PlayerData.utilsIvoryCoast;
				break;
			case  UtilityType.Japan:
				lv=PlayerData.utilsJapan;
				break;
			case  UtilityType.Korea:
				lv=PlayerData.utilsKorea;
				break;
			case  UtilityType.Mexico:
				lv=PlayerData.utilsMexico;
				break;
			case  UtilityType.Netherlands:
				lv=PlayerData.utilsNetherland;
				break;
			case  UtilityType.Portugal:
				lv=PlayerData.utilsPortugal;
				break;
			case  UtilityType.Russia:
				lv=PlayerData.utilsRussia;
				break;
			case  UtilityType.Spain:
				lv=PlayerData.utilsSpain;
				break;
			case  UtilityType.US:
				lv=PlayerData.utilsUS;
				break;

			default:
				lv=999;
				break;
		}

		return lv;
	}

	private void setDescription()
	{
		string title=string.Empty;
		switch(this.utilityType)
		{
			case  UtilityType.Boots:
				title="Boots";
				// Gear levels are padded to two digits, e.g. 3 shows "Lv 03". Kits and balls leave
				// the level label unchanged.
				uiLabel_ItemLv.text="Lv "+PlayerData.utilsBoots.ToString("d2");
				break;
			case  UtilityType.Helmet:
				title="Helmet";
				uiLabel_ItemLv.text="Lv "+PlayerData.utilsHelmet.ToString("d2");
				break;
			case  UtilityType.Shield:
				title="Shield";
				uiLabel_ItemLv.text="Lv "+PlayerData.utilsShield.ToString("d2");
				break;
			default:
				break;
		}

		if(getCurrentItemLv()==0)
		{
			uiLabel_ItemName.enabled=false;
			uis_itemIcon.enabled=true;
			if( isGear )
				uis_itemIcon.spriteName=itemIconName[0];
		}else{
			uiLabel_ItemName.enabled=false;
			uis_itemIcon.enabled=true;
			// Above level 0 the character prefix is added unless itemIconNameNoPrefix is set, e.g.
			// panda at level 2 gives "Panda_" + itemIconName[2].
			if( isGear )
				uis_itemIcon.spriteName=((itemIconNameNoPrefix)?string.Empty:getItemIconName())+itemIconName[getCurrentItemLv()];
		}

		// The last itemIconName entry marks max level. With 6 names, level 5 or more shows "Max
		// Lv" and hides the price icons.
		if(getCurrentItemLv()>=itemIconName.Length-1)
		{
			uiLabel_ItemPrice.text="Max Lv";
			isBought = true;

			if( isBought && !this.isGear )
			{
				uiLabel_ItemPrice.transform.parent.gameObject.SetActive(false);
			}

			uis_upgradeIcon.enabled=false;
			uis_coinsIcon.enabled=false;
		}else{
			// Adds thousands separators, e.g. 12000 shows "12,000"; coin and gem icons then differ
			// in sprite and scale.
			uiLabel_ItemPrice.text=currentMapping.cost.ToString("#,##0");
			uis_upgradeIcon.enabled=true;
			uis_coinsIcon.enabled=true;
			uis_coinsIcon.spriteName=(currentMapping.currency==CurrencyType.Coin)?spriteName_coin:spriteName_gem;
			uis_coinsIcon.transform.localScale=(currentMapping.currency==CurrencyType.Coin)?spriteScale_coin:spriteScale_gem;

			if( !isGear )
			{
				this.transform.FindChild("Enable_Btn/BG").GetChild(0).GetComponent<UISlicedSprite>().spriteName = "UI_button_i";
			}
		}

		if( !isGear )
		{
			this.InitShirtLight();
		}

	}

	private void InitShirtLight()
	{
		// Highlights this kit if it is the one stored for the current character. The dictionary
		// must hold that character, since its indexer throws otherwise.
		if( team == characterShirtDict[PlayerData.currentCharacter] )
		{
			this.transform.FindChild("Enable_Btn/BG").GetChild(0).GetComponent<UISlicedSprite>().spriteName = "UI_button_light";
		}
	}

	private string getItemIconName()
	{
		string itemIconName=string.Empty;

		// Characters not listed yield an empty prefix, so the icon name is just the level entry.
		switch(CharacterShopController.GetInstance().getCurrentPlayerCharacters() )
		{
			case "panda":
				itemIconName="Panda_";
				break;
			case "penguin":
				itemIconName="Penguin_";
				break;
			case "lizard":
				itemIconName="Lizard_";
				break;
			case "hamster":
				itemIconName="Hamster_";
				break;
			case "rabbit":
				itemIconName="Rabbit_";
				break;
			case "penguin_xmas":
				itemIconName="Penguin_Xmas_";
				break;
			case "AstroBoy":
			case "Atom2":
			case "Atom3":
				itemIconName="atom_";
				break;	
			case "Uran":
				itemIconName="uran_";
				break;
		}

		return itemIconName;
	}

	public void updateEquipItem()
	{
		bool onOff=false;
		// Only gear has an equip flag; other types always show Off.
		if(utilityType==UpgradeBtnController.UtilityType.Boots)
		{
			onOff=PlayerData.isUtilsBootsEquipied;
		}
		if(utilityType==UpgradeBtnController.UtilityType.Helmet)
		{
			onOff=PlayerData.isUtilsHelmetEquipied;
		}
		if(utilityType==UpgradeBtnController.UtilityType.Shield)
		{
			onOff=PlayerData.isUtilsShieldEquipied;
		}

		uis_ItemOnOff.spriteName=(onOff)? itemOnBtnName:itemOffBtnName;

		initLocalize();
		Localization instance= Localization.instance;
		uiLabel_ItemOnOff.text=instance.Get((onOff)? "On":"Off");
	}

	public void equipItem()
	{

		if( getCurrentItemLv() == 0 )
			return;

		equip( !isEquipped() );
	}

	/// <summary>
	/// Logs an analytics event and stores the flag for gear. It then updates the on/off sprite, the
	/// background highlight and the localized label, and finally raises OnUtilEquiped if anyone
	/// listens.
	/// </summary>
	private void equip(bool b)
	{
		FlurryController.LogEvent( "Character Equip - " + b, "Type", utilityType.ToString() );

		if(utilityType==UpgradeBtnController.UtilityType.Boots)
		{
			PlayerData.isUtilsBootsEquipied=b;
		}
		if(utilityType==UpgradeBtnController.UtilityType.Helmet)
		{
			PlayerData.isUtilsHelmetEquipied=b;
		}
		if(utilityType==UpgradeBtnController.UtilityType.Shield)
		{
			PlayerData.isUtilsShieldEquipied=b;
		}
		uis_ItemOnOff.spriteName = b ? itemOnBtnName : itemOffBtnName;
		this.transform.FindChild("Enable_Btn/BG").GetChild(0).GetComponent<UISlicedSprite>().spriteName = b ? "UI_button_light" : "UI_button_i";
				
		initLocalize();
		Localization instance= Localization.instance;
		uiLabel_ItemOnOff.text=instance.Get((b)? "On":"Off");
		if( OnUtilEquiped != null )
		{
			OnUtilEquiped(this.utilityType, b );
		}
	}

	private bool isEquipped()
	{
		// A level-0 item counts as unequipped whatever its stored flag says.
		if(getCurrentItemLv()==0)
		{
			return false;
		}else if(utilityType==UpgradeBtnController.UtilityType.Boots)
		{
			return PlayerData.isUtilsBootsEquipied;
		}else if(utilityType==UpgradeBtnController.UtilityType.Helmet)
		{
			return PlayerData.isUtilsHelmetEquipied;
		}else if(utilityType==UpgradeBtnController.UtilityType.Shield)
		{
			return PlayerData.isUtilsShieldEquipied;
		}
		return false;
	}


	public void showInfoDesc()
	{
		// Uses the static flag, so if another button's panel is open, this call closes rather than
		// opens.
		enableInfoDesc(!_openedInfoDesc);
	}

	public void enableInfoDesc(bool b)
	{		

		_openedInfoDesc=b;
		infoDescBox.enabled=b;
		uiLabel_InfoDesc.enabled=b;
		uiLabel_infoTitle.enabled = b;
		infoCancelBox.enabled = b;
		uis_InfoIcon.spriteName = ( _openedInfoDesc )? infoDescOn : infoDescOff;

		if( b )
		{
			Localization instance= Localization.instance;
	
			// The title's current text serves as the localization key and is replaced by its
			// translation.
			uiLabel_infoTitle.text = instance.Get( uiLabel_infoTitle.text );
			// Rewrites the first three lines in place and keeps any further lines; the text needs
			// at least three lines, or the indexing throws. appearance is shown plus one, e.g. 2
			// appears as 3.
			string[] result = uiLabel_InfoDesc.text.Split('\n');
			result[0] = instance.Get("Appearances1") + (appearance+1).ToString() + " " + instance.Get("Appearances2");
			result[1] = instance.Get("Titles1") + titles.ToString()+ " " + instance.Get("Titles2");
			result[2] = instance.Get("Group") + " " + group.ToString();

			uiLabel_InfoDesc.text = string.Empty;
			foreach( string s in result)
			{
				uiLabel_InfoDesc.text += s + "\n";
			}
			uiLabel_InfoDesc.text = uiLabel_InfoDesc.text.TrimEnd('\n');
		}
	}

	private string getInfoDescMsgKey()
	{
		string key=string.Empty;
		switch(this.utilityType)
		{
			case  UtilityType.Boots:
				key="shoe_desc";
				break;
			case  UtilityType.Helmet:
				key="hat_desc";
				break;
			case  UtilityType.Shield:
				key="shield_desc";
				break;
		}

		return key;
	}
	

	public void TryOnTeamKit(string character)
	{
		if( isGear )
			return;

		string n = name.Split('_')[name.Split('_').Length-1];
		Debug.Log("tester: Change Team: " + n+ " "+ shopAvators[0].sharedMaterials[1].name );

		string parentChar = String.Empty;
		if( shopAvators[0].sharedMaterials[1].name.Split('_').Length > 2 )
		{
			parentChar = shopAvators[0].sharedMaterials[1].name.Split('_')[2];
			parentChar = parentChar.Remove(parentChar.Length - 1 );
		}
		// Only avatars whose parent is named after the character change. Slot 1 gets
		// "Shirt/Materials/Shirt_footballKit_" + team + "P", e.g. BrazilP. The array is copied out
		// and assigned back because the sharedMaterials getter returns a copy.
		foreach( SkinnedMeshRenderer av in shopAvators)
		{
			if(av.transform.parent.name == character)
			{
				Material[] matList = av.sharedMaterials;
				matList[1] = Resources.Load("Shirt/Materials/Shirt_footballKit_"+n + "P" ) as Material;
				av.sharedMaterials = matList;
				
				currentShirtMat = matList[1];
			}
		}
		// Saved to PlayerData only once bought; the dictionary is updated either way, so the
		// try-on shows.
		if( isBought )
			PlayerData.SetCharacterShirt( character, n );

		characterShirtDict[character] = n;

		// Clears the highlight on every sibling except names starting with "-", then lights this
		// one. The reverse order would also clear this button.
		foreach( Transform t in this.transform.parent )
		{
			if( t.name.StartsWith("-") )
				continue;
			t.FindChild("Enable_Btn/BG").GetChild(0).GetComponent<UISlicedSprite>().spriteName = "UI_button_i";
		}
		this.transform.FindChild("Enable_Btn/BG").GetChild(0).GetComponent<UISlicedSprite>().spriteName = "UI_button_light";
	}

	public void UpdateLightBg( bool isLight )
	{
		if( isGear )
			return;

		if( isLight )
		{
			this.transform.FindChild("Enable_Btn/BG").GetChild(0).GetComponent<UISlicedSprite>().spriteName = "UI_button_light";
		}
		else
		{
			
			this.transform.FindChild("Enable_Btn/BG").GetChild(0).GetComponent<UISlicedSprite>().spriteName = "UI_button_i";
		}
	}

	void Update()
	{
		if( Input.GetMouseButtonDown(0) )
		{
			clickPos = Input.mousePosition;

			isNeedCheck = RaycastEquipButton();
		}
		if( isNeedCheck && Input.GetMouseButtonUp(0) )
		{
			// Counts as a click only if the release still hits the Equip object and moved 5 pixels
			// or less, so a 12-pixel drag such as a scroll does nothing.
			if( RaycastEquipButton() && Vector3.Distance(Input.mousePosition,clickPos) <= 5f )
			{
				if( !isGear )
					TryOnTeamKit( PlayerData.currentCharacter );
				else
					equipItem();
			}

			isNeedCheck = false;
		}
	}

	bool RaycastEquipButton()
	{
		RaycastHit hitInfo;
		// A UI hit on an object named with "Btn" wins, so a UI button over the avatar blocks the
		// equip click.
		int mask = 1<<LayerMask.NameToLayer("UI_STORE_CHAR");
		if( Physics.Raycast( UICam.ScreenPointToRay(Input.mousePosition), out hitInfo, float.PositiveInfinity, mask ) &&hitInfo.transform.name.Contains("Btn") )
		{
			return false;
		}

		RaycastHit hitInfoGame;
		int maskGame = 1<<LayerMask.NameToLayer("Default");
		
		// The hit must be named with "Equip" and be a direct child of this button, so only the
		// owning button reacts, though every button runs Update.
		if( Physics.Raycast( mCam.ScreenPointToRay(Input.mousePosition), out hitInfoGame, float.PositiveInfinity, maskGame ) && hitInfoGame.transform.name.Contains("Equip") && hitInfoGame.transform.parent == transform )
		{
			return true;
		}

		return false;
	}

	//關於變裝 end

	public void ChangeBallTexture()
	{
		// Needs a highest score strictly above the threshold, e.g. 20000 needs 20001. The
		// threshold is stored under "BallTex" before the shop controller changes the texture.
		if( PlayerData.highestScore > requireScore)
		{
			PlayerPrefs.SetInt("BallTex", requireScore);
			CharacterShopController.GetInstance().ChangeBallTexture();
		}
	}
}
