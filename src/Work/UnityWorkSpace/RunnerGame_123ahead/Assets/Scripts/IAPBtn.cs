using UnityEngine;

// A package button: its click requests the purchase of its package (Pack1..Pack5: the coin packages in order).
public class IAPBtn : MonoBehaviour {
	public enum IAPType { Pack1, Pack2, Pack3, Pack4, Pack5, Package }

	public IAPType iapType;
	public string packageName;

	void OnClick()
	{
		PurchaseController.PurchaseInAppProduct(getPackageName());
	}

	string getPackageName()
	{
		if(iapType == IAPType.Package)
			return packageName;
		int coinPack = 0;
		foreach(ConsumablePackageMapping map in GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().consumablePackageMappings)
		{
			if(map.type != CurrencyType.Coin)
				continue;
			if(coinPack == (int)iapType)
				return map.packageName;
			coinPack++;
		}
		return packageName;
	}
}
