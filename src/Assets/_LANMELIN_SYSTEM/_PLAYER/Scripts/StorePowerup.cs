/*
 * Each store power-up button shows its level as "Lv" plus two digits, and refreshes it whenever
 * PurchaseController reports an upgrade. Clicking looks up the mapping for the next level and asks
 * PurchaseController to buy it. GetBoostDistance gives the boost length from the boost level.
 */
using UnityEngine;

// The store's power-up upgrade button (its click buys the next level of its power-up), and the boost's length by the boost level.
public class StorePowerup : MonoBehaviour
{
	public PowerupsController.PowerupType powerupType;
	public UILabel levelLabel;

	public static int GetBoostDistance()
	{
		// Example: boost level 3 gives 50 + 150 = 200.
		return 50 + 50 * GameController.PowerupBoost;
	}

	void Start()
	{
		PurchaseController.OnPowerupUpgraded += onPowerupUpgraded;
		updateLabel();
	}

	void OnDestroy()
	{
		PurchaseController.OnPowerupUpgraded -= onPowerupUpgraded;
	}

	void OnClick()
	{
		// Without a mapping for the next level, for example at the top level, the click does
		// nothing.
		int nextLevel = getLevel() + 1;
		foreach (PowerupMapping map in GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().powerupMappings)
		{
			if (map.type == powerupType && map.level == nextLevel)
			{
				PurchaseController.GetInstance().tryBuyPowerup(map);
				return;
			}
		}
	}

	void onPowerupUpgraded(PowerupsController.PowerupType type)
	{
		updateLabel();
	}

	void updateLabel()
	{
		if (levelLabel != null)
		{
			// "d2" pads to two digits, so level 3 shows "Lv 03".
			levelLabel.text = "Lv " + getLevel().ToString("d2");
		}
	}

	int getLevel()
	{
		switch (powerupType)
		{
		case PowerupsController.PowerupType.Boost: return PlayerData.powerupBoost;
		case PowerupsController.PowerupType.CoinValue: return PlayerData.powerupCoinValues;
		case PowerupsController.PowerupType.Invisible: return PlayerData.powerupInvisibility;
		case PowerupsController.PowerupType.Magnet: return PlayerData.powerupMagnet;
		case PowerupsController.PowerupType.MegaCoin: return PlayerData.powerupMegaCoin;
		case PowerupsController.PowerupType.Chest: return PlayerData.powerupChestGuard;
		case PowerupsController.PowerupType.Leg: return PlayerData.powerupLegGuard;
		}
		return 0;
	}
}
