/*
 * Each utility button finds the mapping for its utility type and currency in the scene settings.
 * Its label shows that mapping's cost and how many the player owns. A click passes the mapping to
 * PurchaseController.tryBuyUtil. The labels refresh when enabled and when PurchaseController
 * reports an upgrade of this utility type.
 */
using UnityEngine;

// A utility button of the store: buys one Ahead 1000, Ahead 2500 or Resurrect at its mapping's price.
public class StoreUtil : MonoBehaviour {
	public enum UtilityType { Ahead1000, Ahead2500, Resurrect }

	public UtilityType utilityType;
	public CurrencyType currency;
	public UILabel uiLabel_price;
	public UILabel uiLabel_owned;

	void Awake()
	{
		PurchaseController.OnUtilUpgraded += onUtilUpgraded;
	}

	void OnDestroy()
	{
		PurchaseController.OnUtilUpgraded -= onUtilUpgraded;
	}

	void OnEnable()
	{
		updateLabels();
	}

	void OnClick()
	{
		PurchaseController.GetInstance().tryBuyUtil(getMapping());
	}

	void onUtilUpgraded(UtilityType type)
	{
		if(type == utilityType)
			updateLabels();
	}

	/// <summary>
	/// The first mapping matching both type and currency wins; with none it returns null.
	/// </summary>
	UtilMapping getMapping()
	{
		foreach(UtilMapping map in GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().utilMappings)
		{
			if(map.type == utilityType && map.currency == currency)
				return map;
		}
		return null;
	}

	void updateLabels()
	{
		// Needs a matching mapping; it reads the cost of whatever getMapping returns.
		uiLabel_price.text = getMapping().cost.ToString();
		switch(utilityType)
		{
		case UtilityType.Ahead1000:
			uiLabel_owned.text = PlayerData.utilsAhead1000.ToString();
			break;
		case UtilityType.Ahead2500:
			uiLabel_owned.text = PlayerData.utilsAhead2500.ToString();
			break;
		case UtilityType.Resurrect:
			uiLabel_owned.text = PlayerData.utilsResurrect.ToString();
			break;
		}
	}
}
