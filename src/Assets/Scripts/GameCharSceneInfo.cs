/*
 * Serializable data classes and enums describing one game build: its scene and owned character,
 * which platform services are on, its language files, and price tables for characters and their
 * upgrades, power-ups, utilities, consumable packages, daily rewards and mission rewards. Every
 * array and list field starts empty rather than null, so code reading a freshly created instance
 * can loop over them without a null check. The classes only hold values, and UpgradeMapping.Find
 * is their one lookup.
 */
using UnityEngine;
using System.Collections.Generic;

// The settings of one app build: its scene, characters, prices, rewards and languages.
[System.Serializable]
public class GameCharSceneInfo {
	public string bundleID;
	public string gameScene;
	public string ownedChar;
	public GameSeries gameSeries;
	public GameControlType gameControlType;
	public bool canGooglePlayServices;
	public bool hasFacebook;
	public bool hasAmazonGameCircle;
	public TextAsset[] language = new TextAsset[0];
	public List<CharPricingInfo> charPricing = new List<CharPricingInfo>();
	public PowerupMapping[] powerupMappings = new PowerupMapping[0];
	public UtilMapping[] utilMappings = new UtilMapping[0];
	public ConsumablePackageMapping[] consumablePackageMappings = new ConsumablePackageMapping[0];
	public DailyRewardMapping[] dailyRewardMappings = new DailyRewardMapping[0];
	public List<MissionAchievement> missionAchievementList = new List<MissionAchievement>();
}

public enum CurrencyType {
	Coin,
	Gem,
	IAP,
	Friends
}

public enum GameSeries {
	Soccer_Run,
	AstroBoy_Run,
	Doraemon
}

public enum GameControlType {
	swipe,
	button
}

[System.Serializable]
public class CharPricingInfo {
	public string charType;
	public int price;
	public CurrencyType currencyType;
	public string iapIndex;
	public string iapPricing;
	public string productId;
	/// <summary>
	/// A character's upgrade costs, which can be searched with UpgradeMapping.Find by type and
	/// level.
	/// </summary>
	public UpgradeMapping[] upgradeMappings = new UpgradeMapping[0];
}

[System.Serializable]
public class UpgradeMapping {
	public UpgradeBtnController.UtilityType type;
	public int level;
	public CurrencyType currency;
	public int cost;

	public UpgradeMapping(UpgradeBtnController.UtilityType type, int level, CurrencyType currency, int cost) {
		this.type = type;
		this.level = level;
		this.currency = currency;
		this.cost = cost;
	}

	/// <summary>
	/// Scans in order and returns the first entry matching both type and level, so with duplicates
	/// the earlier one wins; with no match or an empty array it returns null, and a null array
	/// throws. With entries (t, 1) and (t, 2), asking for level 2 returns the second.
	/// </summary>
	public static UpgradeMapping Find(UpgradeMapping[] maps, UpgradeBtnController.UtilityType type, int level) {
		foreach (UpgradeMapping map in maps) {
			if (map.type == type && map.level == level) {
				return map;
			}
		}
		return null;
	}
}

[System.Serializable]
public class PowerupMapping {
	public PowerupsController.PowerupType type;
	public int level;
	public CurrencyType currency;
	public int cost;

	public PowerupMapping(PowerupsController.PowerupType type, int level, CurrencyType currency, int cost) {
		this.type = type;
		this.level = level;
		this.currency = currency;
		this.cost = cost;
	}
}

[System.Serializable]
public class UtilMapping {
	public StoreUtil.UtilityType type;
	public CurrencyType currency;
	public int cost;

	public UtilMapping(StoreUtil.UtilityType type, CurrencyType currency, int cost) {
		this.type = type;
		this.currency = currency;
		this.cost = cost;
	}
}

[System.Serializable]
public class DailyRewardMapping {
	public string item;

	public DailyRewardMapping(string item) {
		this.item = item;
	}
}

[System.Serializable]
public class ConsumablePackageMapping {
	public string packageName;
	public CurrencyType type;
	public int quantity;

	public ConsumablePackageMapping(string packageName, CurrencyType type, int quantity) {
		this.packageName = packageName;
		this.type = type;
		this.quantity = quantity;
	}
}

[System.Serializable]
public class MissionAchievement {
	public MissionsController.MissionList missionKey;
	public string missionGoogleKey;
	/// <summary>
	/// Created with the instance, so a new achievement reads as no gems and no coins until set.
	/// </summary>
	public MissionReward missionReward = new MissionReward();
}

[System.Serializable]
public class MissionReward {
	public bool hasGems;
	public int gemQuantity;
	public bool hasCoins;
	public int coinQuantity;
}
