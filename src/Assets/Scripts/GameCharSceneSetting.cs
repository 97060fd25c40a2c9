/*
 * Loads per-bundle game configuration at startup, keeps one surviving instance across scene loads,
 * and answers lookups for character pricing, in-app purchase data and mission achievements. Awake
 * maps the inspector list by bundle ID, overwrites character and shirt-upgrade prices from a
 * remote cargo hashtable, and sets the localization languages. Start then picks the current app's
 * entry, fills PricingMaps and missionAchievementMaps from it, and sorts each entry's consumable
 * packages. Both Start helpers read GameCharSceneMaps, so they depend on Awake having run init
 * first. The context-menu methods edit the inspector data by hand and nothing in this class calls
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GameCharSceneSetting : MonoBehaviour {
	
	/// <summary>
	/// Must be assigned in the inspector before Awake, because updateLocalization replaces its
	/// languages with the current bundle's list.
	/// </summary>
	public Localization localization;
	/// <summary>
	/// Inspector-authored entries, one per bundle ID; the source for GameCharSceneMaps and the data
	/// the context-menu methods edit in place.
	/// </summary>
	public List<GameCharSceneInfo> GameCharSceneInfoList;
	/// <summary>
	/// Set in Start, so it is null until then; getGameCharSceneInfo returns null and
	/// getGameSeriesType throws if called earlier.
	/// </summary>
	private GameCharSceneInfo currentGameCharSceneInfo;
	/// <summary>
	/// Keyed by bundleID; on a duplicate ID the first list entry wins and later ones are only
	/// logged.
	/// </summary>
	public Dictionary<string,GameCharSceneInfo> GameCharSceneMaps = new Dictionary<string, GameCharSceneInfo> ();
	/// <summary>
	/// Keyed by charType and holds only the current bundle's characters, filled in Start; the same
	/// CharPricingInfo objects that init already repriced.
	/// </summary>
	public Dictionary<string, CharPricingInfo> PricingMaps = new Dictionary<string, CharPricingInfo> ();
	public Dictionary<MissionsController.MissionList,MissionAchievement> missionAchievementMaps = new Dictionary<MissionsController.MissionList,MissionAchievement>();
	/// <summary>
	/// Set only by the instance that survives the duplicate check in Awake.
	/// </summary>
	private static GameCharSceneSetting _Instance;

	void Awake() {
		// The count includes this component, so more than one means another copy already exists,
		// for example after the scene holding this object loads again. DestroyImmediate(this)
		// removes only this component, and the return keeps the static and shared data of the
		// first copy untouched.
		if(GameObject.FindObjectsOfType(typeof(GameCharSceneSetting)).Length > 1) {
			GameObject.DestroyImmediate(this);
			Debug.Log ("Double GameCharSceneSetting");
			return;
		}
		_Instance = this;
		GameObject.DontDestroyOnLoad(gameObject);
		// init must run before updateLocalization, which indexes GameCharSceneMaps by the current
		// bundle ID.
		init ();
        updateLocalization();
	}

	/// <summary>
	/// Returns null until the first instance has run Awake.
	/// </summary>
	public static GameCharSceneSetting GetGameCharSceneSetting() {
		return _Instance;
	}
					
	void Start () {
		initCurrentGameCharSceneInfo ();
		initAchievementList ();

		// Orders each entry's packages by the text name of their type, then by ascending quantity
		// within one type; two Coin entries of 90000 and 30000 end up as 30000 then 90000.
		// Comparing names rather than enum values means the order follows the spelling of the
		// types.
		foreach (GameCharSceneInfo info in GameCharSceneInfoList) {
			System.Array.Sort(info.consumablePackageMappings,
				delegate(ConsumablePackageMapping arg1, ConsumablePackageMapping arg2) {
				int result = 0;
				if((result =  arg1.type.ToString().CompareTo(arg2.type.ToString())) == 0) {
					return arg1.quantity.CompareTo(arg2.quantity);
				}
				return result;
			});
		}
	}

	private void initCurrentGameCharSceneInfo() {
		// Throws KeyNotFoundException if the running app's bundle ID has no entry in
		// GameCharSceneInfoList.
		currentGameCharSceneInfo = GameCharSceneMaps [AppConfigController.GetCurrentAppConfig ().bundleID];

		// A repeated charType keeps its first entry; the repeat is logged and cannot be looked up.
		for (int i = 0; i < currentGameCharSceneInfo.charPricing.Count; i++) {
			if (!PricingMaps.ContainsKey (currentGameCharSceneInfo.charPricing [i].charType)) {
				PricingMaps.Add (currentGameCharSceneInfo.charPricing [i].charType, currentGameCharSceneInfo.charPricing [i]);
			} else {
				Debug.LogWarning("Repeated char pricing");	
			}
		}
	}

	private void init() {
		for (int i = 0; i < GameCharSceneInfoList.Count; i++) {
			if (!GameCharSceneMaps.ContainsKey (GameCharSceneInfoList [i].bundleID)) {
				GameCharSceneMaps.Add (GameCharSceneInfoList [i].bundleID, GameCharSceneInfoList [i]);
			} else {
				Debug.LogWarning("Repeated Bundle ID");
			}
		}
		Debug.Log ("Start get cargo");
		// tmp is the same object Start later stores as currentGameCharSceneInfo, so the prices
		// written below are what the pricing getters return.
		GameCharSceneInfo tmp = GameCharSceneMaps [AppConfigController.GetCurrentAppConfig ().bundleID];
		Hashtable cargoHash = Muneris.Muneris.GetCargo ();
		Hashtable charHash = cargoHash["character"] as Hashtable;
		foreach (CharPricingInfo info in tmp.charPricing) {
			// Characters absent from the cargo keep their inspector price and currency.
			Hashtable hash = charHash[info.charType] as Hashtable;
			if(hash == null)
				continue;
			string currency = hash["currency"] as string;
			// Convert.ToInt32 accepts a boxed number or numeric text, so either "250" or 250 gives
			// 250.
			int price = System.Convert.ToInt32(hash["price"]);
			Debug.Log(price);
			Debug.Log (currency);
			Debug.Log (price.GetType ());
			Debug.Log (currency.GetType ());
			info.price = price;
			// An unrecognised currency string leaves currencyType as it was while the price above
			// has already been replaced.
			if(currency == "Gems") {
				info.currencyType = CurrencyType.Gem;
			} else if(currency =="Coins") {
				info.currencyType = CurrencyType.Coin;
			} else if(currency =="Friends") {
				info.currencyType = CurrencyType.Friends;
			}
		}
		
		Hashtable shirtHash = cargoHash["shirt"] as Hashtable;
		// Each key must spell an UpgradeBtnController.UtilityType name exactly, since Enum.Parse
		// here is case-sensitive; a bad key throws and is logged by the catch, and the loop moves
		// on to the next key.
		foreach(string key in shirtHash.Keys) {
			try {
				Debug.Log(key);
				Hashtable hash = shirtHash[key] as Hashtable;
				string currency = hash["currency"] as string;
				int price = System.Convert.ToInt32(hash["price"]);
				UpgradeBtnController.UtilityType utilType = (UpgradeBtnController.UtilityType)System.Enum.Parse(typeof(UpgradeBtnController.UtilityType),key);
				Debug.Log(utilType);
				// The same shirt price is written into every character's upgrade table, always at
				// level 1. An exception partway through this loop leaves the characters already
				// processed updated and the rest unchanged.
				foreach (CharPricingInfo info in tmp.charPricing) {
					UpgradeMapping.Find(info.upgradeMappings,utilType,1).cost = price;
					if(currency == "Gems") {
						UpgradeMapping.Find(info.upgradeMappings,utilType,1).currency = CurrencyType.Gem;
					} else if(currency =="Coins") {
						UpgradeMapping.Find(info.upgradeMappings,utilType,1).currency = CurrencyType.Coin;
					} else if(currency =="Friends") {
						UpgradeMapping.Find(info.upgradeMappings,utilType,1).currency = CurrencyType.Friends;
					}
				}
			}catch(System.Exception e) {
				Debug.Log(e.Message);
			}
		}
	}

	private void initAchievementList() {
		// Same precondition as initCurrentGameCharSceneInfo: the current bundle ID must be in
		// GameCharSceneMaps or the indexer throws.
		List<MissionAchievement> achievementList = GameCharSceneMaps [AppConfigController.GetCurrentAppConfig ().bundleID].missionAchievementList;
		for (int i = 0; i < achievementList.Count; i++) {
			if (!missionAchievementMaps.ContainsKey (achievementList [i].missionKey)) {
				missionAchievementMaps.Add (achievementList [i].missionKey, achievementList [i]);	
			} else {
				Debug.LogWarning("Repeated mission Key");
			}
		}
	}


    private void updateLocalization() {
        Debug.Log("BundleID:" + AppConfigController.GetCurrentAppConfig().bundleID);
        // Replaces, rather than merges, the localization language list with the current bundle's.
        localization.languages = GameCharSceneMaps[AppConfigController.GetCurrentAppConfig().bundleID].language;
    }

	public GameCharSceneInfo getGameCharSceneInfo() {
		return currentGameCharSceneInfo;
	}

	/// <summary>
	/// The caller must pass a charType present in PricingMaps; unlike the getters below, an unknown
	/// key makes the indexer throw instead of returning a default.
	/// </summary>
	public CurrencyType getBuyCharCurrencyType(string pp) {
		return PricingMaps [pp].currencyType;
	}

	/// <summary>
	/// Returns null for a character with no pricing entry.
	/// </summary>
	public string getCharIAPPricing(string pp) {
		if (!PricingMaps.ContainsKey (pp)) {
			return null;
		}
		return PricingMaps [pp].iapPricing;
	}

	public string getPurchaseCharIAPIndex(string pp) {
		if (!PricingMaps.ContainsKey (pp)) {
			return null;
		}
		return PricingMaps[pp].iapIndex;
	}

	/// <summary>
	/// Returns 0 for a character with no pricing entry, which callers cannot tell apart from a free
	/// character.
	/// </summary>
	public int getCharPricing(string pp) {
		if (!PricingMaps.ContainsKey (pp)) {
			return 0;
		}
		return PricingMaps [pp].price;
	}

	/// <summary>
	/// Reverse lookup by linear scan; returns the charType of the first entry whose productId
	/// matches, or null if none does.
	/// </summary>
	public string productIdToChar(string itemName) {
		foreach(KeyValuePair<string,CharPricingInfo> entry in PricingMaps) {
			if(entry.Value.productId == itemName) {
				return entry.Key;
			}
		}
		return null;
	}

    /// <summary>
    /// Gives the same result as getPurchaseCharIAPIndex: iapIndex for a known character, null
    /// otherwise.
    /// </summary>
    public string charToPackageId(string charId) {
		if (PricingMaps.ContainsKey (charId)) {
			return PricingMaps[charId].iapIndex;
	    }
	    return null;
    }

	public string getAchievementGoogleKey (MissionsController.MissionList ml) {
		if (!missionAchievementMaps.ContainsKey (ml)) {
			return null;	
		}
		return missionAchievementMaps [ml].missionGoogleKey;
	}

	/// <summary>
	/// Uses the mission's enum name directly with no map lookup, so it returns a key even for
	/// missions missing from missionAchievementMaps.
	/// </summary>
	public string getAchievementAmazonKey (MissionsController.MissionList ml) {
		return ml.ToString ();
	}

	/// <summary>
	/// Returns null for a mission with no achievement entry.
	/// </summary>
	public MissionReward getMissionReward(MissionsController.MissionList ml) {
		if (!missionAchievementMaps.ContainsKey (ml)) {
			return null;
		}
		return missionAchievementMaps [ml].missionReward;
	}

	public GameSeries getGameSeriesType() {
		return currentGameCharSceneInfo.gameSeries;
	}

	/// <summary>
	/// Editor-only helper that rewrites Chest and Leg costs for levels 1 to 5 of one hard-coded
	/// bundle. Level 4 switches to gems (100) while the others stay in coins, and levels outside 1
	/// to 5 are untouched.
	/// </summary>
	[ContextMenu("Scale Price")]
	private void scalePrice () {
		foreach(GameCharSceneInfo info in GameCharSceneInfoList) {
			if(info.bundleID == "com.mirimex.google.worldsoccerrunner") {
				PowerupMapping[] maps = info.powerupMappings;
				foreach(PowerupMapping map in maps) {
					if(map.type == PowerupsController.PowerupType.Chest || map.type == PowerupsController.PowerupType.Leg) {
						switch(map.level) {
						case 1:
							map.cost = 500;
							map.currency = CurrencyType.Coin;
							break;
						case 2:
							map.cost = 6000;
							map.currency = CurrencyType.Coin;
							break;
						case 3:
							map.cost = 12000;
							map.currency = CurrencyType.Coin;
							break;
						case 4:
							map.cost = 100;
							map.currency = CurrencyType.Gem;
							break;
						case 5:
							map.cost = 24000;
							map.currency = CurrencyType.Coin;
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds one text line per mission of one hard-coded bundle, made of its Google key, a space,
	/// the gem count and "GEMS", then logs the whole text once; a mission with a 5-gem reward
	/// prints "key 5GEMS".
	/// </summary>
	[ContextMenu("List Mission Rewards")]
	private void listMissionRewards() {
		string tmp = string.Empty;
		foreach(GameCharSceneInfo info in GameCharSceneInfoList) {
			if(info.bundleID == "com.sytebex.itunes.worldsoccerrunner") {
				List<MissionAchievement> maps = info.missionAchievementList;
				foreach(MissionAchievement map in maps) {
					tmp += map.missionGoogleKey + " " + map.missionReward.gemQuantity + "GEMS\n";
				}
			}
		}
		Debug.Log (tmp);
	}

	/// <summary>
	/// Multiplies every gem reward of one hard-coded bundle by 10 each time it is run, so a reward
	/// of 5 becomes 50 after one run and 500 after two.
	/// </summary>
	[ContextMenu("Change Price")]
	private void changePrice() {
		foreach(GameCharSceneInfo info in GameCharSceneInfoList) {
			if(info.bundleID == "com.mirimex.google.worldsoccerrunner") {
				List<MissionAchievement> maps = info.missionAchievementList;
				foreach(MissionAchievement map in maps) {
					if(map.missionReward.hasGems) {
						map.missionReward.gemQuantity *= 10;
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills only arrays that are empty, so entries already set in the inspector are kept and
	/// running it again changes nothing for them.
	/// </summary>
	[ContextMenu("Add Default Values")]
	private void addDefaultValues () {
		foreach(GameCharSceneInfo info in GameCharSceneInfoList) {
			if(info.consumablePackageMappings.Length == 0) {
				List<ConsumablePackageMapping> maps = new List<ConsumablePackageMapping>();
				maps.Add(new ConsumablePackageMapping("1",CurrencyType.Coin,30000));
				maps.Add(new ConsumablePackageMapping("2",CurrencyType.Coin,90000));
				maps.Add(new ConsumablePackageMapping("3",CurrencyType.Coin,420000));
				maps.Add(new ConsumablePackageMapping("4",CurrencyType.Coin,1120000));
				maps.Add(new ConsumablePackageMapping("5",CurrencyType.Coin,2400000));
				info.consumablePackageMappings = maps.ToArray();
			}

			// Five powerup types at levels 1 to 5; level 1 is free, level 4 costs 5 gems, and the
			// other levels cost coins.
			if(info.powerupMappings.Length == 0) {
				List<PowerupMapping> maps = new List<PowerupMapping>();
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Boost,1,CurrencyType.Coin,0));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.CoinValue,1,CurrencyType.Coin,0));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Invisible,1,CurrencyType.Coin,0));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Magnet,1,CurrencyType.Coin,0));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.MegaCoin,1,CurrencyType.Coin,0));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Boost,2,CurrencyType.Coin,4500));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.CoinValue,2,CurrencyType.Coin,4500));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Invisible,2,CurrencyType.Coin,4500));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Magnet,2,CurrencyType.Coin,4500));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.MegaCoin,2,CurrencyType.Coin,4500));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Boost,3,CurrencyType.Coin,9000));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.CoinValue,3,CurrencyType.Coin,9000));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Invisible,3,CurrencyType.Coin,9000));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Magnet,3,CurrencyType.Coin,9000));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.MegaCoin,3,CurrencyType.Coin,9000));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Boost,4,CurrencyType.Gem,5));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.CoinValue,4,CurrencyType.Gem,5));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Invisible,4,CurrencyType.Gem,5));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Magnet,4,CurrencyType.Gem,5));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.MegaCoin,4,CurrencyType.Gem,5));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Boost,5,CurrencyType.Coin,18000));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.CoinValue,5,CurrencyType.Coin,18000));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Invisible,5,CurrencyType.Coin,18000));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.Magnet,5,CurrencyType.Coin,18000));
				maps.Add(new PowerupMapping(PowerupsController.PowerupType.MegaCoin,5,CurrencyType.Coin,18000));
				info.powerupMappings = maps.ToArray();
			}

			// Ahead2500 gets two entries, one priced in coins and one in gems.
			if(info.utilMappings.Length == 0) {
				List<UtilMapping> maps = new List<UtilMapping>();
				maps.Add(new UtilMapping(StoreUtil.UtilityType.Ahead1000,CurrencyType.Coin,2000));
				maps.Add(new UtilMapping(StoreUtil.UtilityType.Ahead2500,CurrencyType.Coin,20000));
				maps.Add(new UtilMapping(StoreUtil.UtilityType.Ahead2500,CurrencyType.Gem,2));
				maps.Add(new UtilMapping(StoreUtil.UtilityType.Resurrect,CurrencyType.Gem,3));
				info.utilMappings = maps.ToArray();
			}

			// Upgrade tables live on each character rather than on the bundle, so each character's
			// empty table gets its own copy of the defaults.
			foreach(CharPricingInfo pricingInfo in info.charPricing) {
				if(pricingInfo.upgradeMappings.Length == 0) {
					List<UpgradeMapping> maps = new List<UpgradeMapping>();
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Boots,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Helmet,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Shield,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Boots,2,CurrencyType.Coin,6000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Helmet,2,CurrencyType.Coin,6000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Shield,2,CurrencyType.Coin,6000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Boots,3,CurrencyType.Coin,12000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Helmet,3,CurrencyType.Coin,12000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Shield,3,CurrencyType.Coin,12000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Boots,4,CurrencyType.Gem,10));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Helmet,4,CurrencyType.Gem,10));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Shield,4,CurrencyType.Gem,10));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Boots,5,CurrencyType.Coin,18000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Helmet,5,CurrencyType.Coin,18000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Shield,5,CurrencyType.Coin,18000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Argentina,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Brazil,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.England,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.France,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Germany,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Ghana,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Italy,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.IvoryCoast,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Japan,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Korea,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Mexico,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Netherlands,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Portugal,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Russia,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Spain,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.US,1,CurrencyType.Coin,3000));
					maps.Add(new UpgradeMapping(UpgradeBtnController.UtilityType.Default,1,CurrencyType.Coin,3000));
					pricingInfo.upgradeMappings = maps.ToArray();
				}
			}

			// Each default reward is named by a plain string.
			if(info.dailyRewardMappings.Length == 0) {
				List<DailyRewardMapping> maps = new List<DailyRewardMapping>();
				maps.Add(new DailyRewardMapping("Resurrect"));
				maps.Add(new DailyRewardMapping("Ahead1000"));
				maps.Add(new DailyRewardMapping("Ahead2500"));
				info.dailyRewardMappings = maps.ToArray();
			}
		}
	}
}
