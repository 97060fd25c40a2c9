/*
 * Holds promotion entries grouped by category in serializable lists so they can be set in the
 * Unity Inspector, and picks promotion categories at random. Each PromotionInfo carries fields for
 * several kinds of item, plus a description, a thumbnail name, a discount and a button type. The
 * controller's methods either draw a random index or compute the time left before the next stamp
 * collection, and branch on that value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public enum PromotionBtnType
{
	Discount,		// 有一定的折扣, 正常賣
	NonDiscount,	// 沒有折扣, 正常賣
	Ads				// 有廣告, 沒有折扣, 正常賣
}

[System.Serializable]
public class PromotionInfo
{
	public string                           playerCharacters;
	public UpgradeBtnController.UtilityType upgardUtilityType;
	
	public int                              iapPackageNum;
	
	public StoreUtil.UtilityType            storeUtilityType;
	
	
	public PowerupsController.PowerupType   powerUpType;

	public string                           desc;
	
	public string                           thumbNailName;
	public float                            discount;
	
	public PromotionBtnType                 promotionBtnType;
}




[System.Serializable]
public class PromotionClass
{
	// 人物Buy
	public List<PromotionInfo> charPromotionInfo;
	
	// 人物Upgrade
	public List<PromotionInfo> charUpgradePromotionInfo;
	
	// 商店內商品누입
	public List<PromotionInfo> storePromotionInfo;
	
	// IAP付費누입
	public List<PromotionInfo> iapPromotionInfo;
	
	// 消耗品누입
	public List<PromotionInfo> consumablePromotionInfo;
}





public class PromotionController : MonoBehaviour
{
	public PromotionClass  PromotionClassList = new PromotionClass();

	void genPromotion()
	{
		// The integer Random.Range excludes the upper bound, so aType is 0, 1 or 2.
		int aType = UnityEngine.Random.Range(0, 3);
		
		switch (aType)
		{
			case 0:     // 角色누入
				break;
				
			case 1:     // 道具누入
				break;
				
			case 2:     // 人物Upgrade누入  
				break;
				
			default:
				break;
		}


	}

	
	void promoteCharType()
	{
        DateTime aNextCollectStampTime = DateTime.Parse(PlayerData.nextCollectStampTime); // 下次領취右꾻獀時間
		// Negative once the next stamp time has passed; for example, 30 seconds before it this
		// gives 30.
		var aRemaindSecs = (aNextCollectStampTime - TimeManager.GetCurrentDateTime()).TotalSeconds; //省下的時間


        if (aRemaindSecs < 0) // 時間小於零可以先領取
        {
        }
	}

	
	void promotePowerUpType()
	{
		int aPowerUp = UnityEngine.Random.Range(0, 2);
		
		if (aPowerUp == 0)   // 누入磁鐵
		{
			
		}
		else if (aPowerUp == 1) // 누入雙倍리金幣
		{
			
		}
		
	}

	
	void promoteIAPType()
	{
		int aPowerUp = UnityEngine.Random.Range(0, 5);
	}
}
