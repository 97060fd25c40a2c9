/*
 * Handles real-money purchases through Muneris and in-game spending of coins (PlayerData.currency)
 * and gems. Awake keeps a single instance across scenes and subscribes to
 * GameController.OnGameInit, which registers the object as a Muneris callback.
 * PurchaseInAppProduct raises OnPurchaseLoading and hands a package id to MunerisController. The
 * SDK then reports back through the product callbacks, which raise finished, cancelled or failed
 * events; delivered and restored bundles go through interpretIAPSucceed, which turns product ids
 * into coin or gem grants or character unlocks. The tryBuy methods check the balance, deduct,
 * raise PlayerData counters and fire static events for the UI.
 */
using UnityEngine;
using Muneris;
using Muneris.VirtualStore;
using System.Collections;
using System.Collections.Generic;


public class PurchaseController : MonoBehaviour, IMunerisCallback, IProductMessageCallback, IPurchaseStatusCallback
{
	/// <summary>
	/// Assigned only by the instance that survives Awake; GetInstance returns null before that.
	/// </summary>
	private static PurchaseController _Instance;

	/// <summary>
	/// The events are static so UI code can subscribe without an instance reference; every raise is
	/// null-checked, so having no subscriber is allowed.
	/// </summary>
	public static event System.Action OnPurchaseLoading;

	public static event System.Action OnPurchaseFinished;

	public static event System.Action OnPurchaseFailed;

	public static event System.Action OnPurchaseCancelled;

	public static event System.Action<int, string> OnMoneyReceived;

	public static event System.Action<int, string> OnGemReceived;

	public static event System.Action OnPurchasedCharNotEnoughCoins;

	/// <summary>
	/// A plain static delegate field rather than an event, so outside code can also assign or
	/// invoke it directly. It is raised both after an IAP unlock and after a coin or gem unlock.
	/// </summary>
	public static System.Action<string> OnFinishPurchaseChar;

	public static event System.Action OnReadyPurchaseChar;

	public static event System.Action OnPurchasedCharNotEnoughGems;

	public static event System.Action OnPurchaseStoreNotEnoughCoins;

	public static event System.Action OnPurchasePowerUpNotEnoughCoins;

	public static event System.Action OnPurchaseUpgradeNotEnoughCoins;

	public static event System.Action OnPurchaseStoreNotEnoughGems;

	public static event System.Action OnPurchasePowerUpNotEnoughGems;

	public static event System.Action OnPurchaseUpgradeNotEnoughGems;

	public static event System.Action<StoreUtil.UtilityType> OnUtilUpgraded;

	public static event System.Action<PowerupsController.PowerupType> OnPowerupUpgraded;

	public static event System.Action<UpgradeBtnController.UtilityType> OnCharUpgraded;

	/// <summary>
	/// Indexed directly by getPackage; an index outside the array throws IndexOutOfRangeException.
	/// </summary>
	public int[] purchaseAmount;

private void Awake ()
	{
		// FindObjectsOfType also counts this object, so a count above one means another instance
		// already exists. The copy destroys itself before addListeners, which prevents a second
		// OnGameInit subscription. Its OnDestroy still calls removeListeners, and removing a
		// handler that was never added does nothing in C#.
		if(FindObjectsOfType(typeof(PurchaseController)).Length > 1)
		{
			Debug.LogWarning("More than 1 PurchaseController?");
			DestroyImmediate(this.gameObject);
			return;
		}

		_Instance = this;
		DontDestroyOnLoad(gameObject);
		addListeners();
	}

	void OnDestroy()
	{
		// Detaching from the static GameController event stops it from keeping a destroyed
		// instance alive and calling into it.
		removeListeners();
	}

	void addListeners()
	{
		GameController.OnGameInit += onGameInit;
	}

	void removeListeners()
	{
		GameController.OnGameInit -= onGameInit;
	}

	void onGameInit()
	{
		// The object becomes a Muneris callback only once OnGameInit fires, not in Awake.
		Muneris.Muneris.AddCallback(this);

		if(MunerisController.GetInstance().enabled)
		{
		}
	}

	public static PurchaseController GetInstance()
	{
		return _Instance;
	}

	public int getPackage(int packNum) {
		return purchaseAmount [packNum];
	}

	/// <summary>
	/// Raises the loading event before the request so the UI can block input while the SDK works.
	/// The log text is the platform suffix plus the SKU prefix and index, followed by `" selected`.
	/// </summary>
	public static void PurchaseInAppProduct(string productIndex)
	{
		if(OnPurchaseLoading != null)
		{
			OnPurchaseLoading();
		}
		MunerisController.GetInstance().RequestPurchase(productIndex);
		FlurryController.LogEvent(GetPurchaseFlurryEventSuffix(productIndex) + "\" selected");
	}
	
	/// <summary>
	/// A product message carries delivered content, so this path grants items, passing the message
	/// text on to the money and gem listeners.
	/// </summary>
	public void OnProductMessageReceive (ProductMessage productMessage)
	{
		interpretIAPSucceed(productMessage);
		LogController.Log("OnProductMessageReceive: " + productMessage.ToString());
	}
	
	/// <summary>
	/// A null exception means success, and that branch only raises OnPurchaseFinished and logs;
	/// items are granted through the message and restore paths. Any other exception counts as a
	/// cancel when its message contains the lowercase substring "cancel" (Contains is
	/// case-sensitive), and as a failure otherwise.
	/// </summary>
	public void OnProductPackagePurchase (ProductPackage productPackage, VirtualStoreException exception)
	{
		if(exception == null)
		{
			if(OnPurchaseFinished != null)
			{
				OnPurchaseFinished();
			}
			LogController.Log("OnProductPurchaseComplete: " + productPackage.ToString());
			FlurryController.LogEvent("@ Purchase success, Package "+productPackage.PackageId +" from "+GameController.GetInstance().currentGameState);
		}
		else if(exception.Message.Contains("cancel"))
		{
			if(OnPurchaseCancelled != null)
			{
				OnPurchaseCancelled();
			}
			LogController.Log("OnProductPurchaseCancel: " + productPackage.ToString());
		}
		else
		{
			if(OnPurchaseFailed != null)
			{
				OnPurchaseFailed();
			}
			interpretIAPFailed(productPackage);
			LogController.Log(exception.ToString());
			LogController.Log("OnProductPurchaseFail: " + productPackage.ToString());
			Localization l = Localization.instance;
		}
	}
	
	/// <summary>
	/// Restore grants every bundle again with a null message. Currency bundles add their quantity
	/// once more each time a restore arrives; character unlocks just set the flag to true again.
	/// </summary>
	public void OnProductPackageRestore (System.Collections.Generic.List<ProductPackage> productPackages, VirtualStoreException exception)
	{
		if(exception == null)
		{
			foreach(ProductPackage p in productPackages)
			{
				LogController.Log(p.ToString());
				foreach(ProductPackageBundle x in p.ProductPackageBundles)
				{
					interpretIAPSucceed(x.Product.ProductId, x.Quantity, null);
				}
			}
			LogController.Log("OnProductRestoreComplete: "); 
		}
		else
		{
			LogController.Log("OnProductRestoreFail: " + exception);
		}
	}


	
	/// <summary>
	/// Same steps as the success branch of OnProductPackagePurchase, reached through this separate
	/// callback.
	/// </summary>
	public void OnProductPurchaseComplete (ProductPackage productPackage)
	{
        if (OnPurchaseFinished != null)
		{
			OnPurchaseFinished();
		}
		LogController.Log("OnProductPurchaseComplete: " + productPackage.ToString());
		FlurryController.LogEvent("@ Purchase success, Package "+productPackage.PackageId +" from "+GameController.GetInstance().currentGameState);
	}
	
	/// <summary>
	/// Same steps as the failure branch of OnProductPackagePurchase.
	/// </summary>
	public void OnProductPurchaseFail (ProductPackage productPackage, VirtualStoreException e)
	{
		if(OnPurchaseFailed != null)
		{
			OnPurchaseFailed();
		}
		interpretIAPFailed(productPackage);
		LogController.Log(e.ToString());
		LogController.Log("OnProductPurchaseFail: " + productPackage.ToString());
		Localization l = Localization.instance;
	}
	
	public void OnProductPurchaseCancel (ProductPackage productPackage)
	{
		if(OnPurchaseCancelled != null)
		{
			OnPurchaseCancelled();
		}
		LogController.Log("OnProductPurchaseCancel: " + productPackage.ToString());
	}
	
	/// <summary>
	/// Same loop as the successful branch of OnProductPackageRestore, over an untyped ArrayList;
	/// each element is cast to ProductPackage by the foreach.
	/// </summary>
	public void OnProductRestoreComplete (System.Collections.ArrayList productPackages)
	{
		foreach(ProductPackage p in productPackages)
		{
			LogController.Log(p.ToString());
			foreach(ProductPackageBundle x in p.ProductPackageBundles)
			{
				interpretIAPSucceed(x.Product.ProductId, x.Quantity, null);
			}
		}
		LogController.Log("OnProductRestoreComplete: "); 
	}
	
	public void OnProductRestoreFail (VirtualStoreException e)
	{
		LogController.Log("OnProductRestoreFail: " + e);
	}
	
	/// <summary>
	/// Maps one product id to a reward using exact, case-sensitive comparisons. "Coins" and "Money"
	/// go to OnMoneyReceived, and "Gem" and "GamePoint" go to OnGemReceived. For example, ("Gem",
	/// 50, text) raises OnGemReceived(50, text). Any id other than "continuepoint" is looked up as
	/// a character; an unknown id is logged and nothing is granted.
	/// </summary>
	void interpretIAPSucceed(string productId, int? quantity, string msg)
	{
        if (productId == "Coins" || productId == "Money" || productId == "Gem" || productId == "GamePoint")
		{
			// Currency products need a quantity; Nullable.Value throws InvalidOperationException
			// when it is null.
			int amount = quantity.Value;

			if (productId == "Coins" || productId == "Money")
            {
				if(OnMoneyReceived != null)
				{
					OnMoneyReceived(amount, msg);
				}
            }
            else if (productId == "Gem" || productId == "GamePoint")
            {
				if(OnGemReceived != null)
				{
					OnGemReceived(amount, msg);
				}
            }
		}
		else if(productId == "continuepoint")
		{
			
		}
		else 
		{

			string character = GameCharSceneSetting.GetGameCharSceneSetting().productIdToChar(productId);

			if(character == null)
			{
				LogController.Log("unknown productID");
				return;
			}
			else
			{
				LogController.Log("finish purchase character: "+character);
							
				// The unlock is stored before the event fires, so listeners already see the
				// character as unlocked.
				PlayerData.setCharacterUnlocked(character, true);
				if(OnFinishPurchaseChar != null)
				{
					OnFinishPurchaseChar(character);
				}
			}
			                    
		}
    }

	void interpretIAPSucceed(ProductMessage p)
	{
		foreach(ProductPackageBundle x in p.ProductPackageBundles)
		{
			interpretIAPSucceed(x.Product.ProductId, x.Quantity, p.GetText(string.Empty));
		}
	}

	/// <summary>
	/// Grants every bundle of a package with no message text attached.
	/// </summary>
	void interpretIAPSucceed(ProductPackage p)
	{
		foreach(ProductPackageBundle x in p.ProductPackageBundles)
		{
			interpretIAPSucceed(x.Product.ProductId, x.Quantity, null);
		}
	}

	/// <summary>
	/// The pop-up appears only when a MenuController exists, for example while the menu scene is
	/// loaded; the analytics log and debug line run either way.
	/// </summary>
	void interpretIAPFailed(ProductPackage p)
	{
		if(MenuController.GetInstance() != null)
		{
			Localization l = Localization.instance;
			MenuController.ShowPopUP(l.Get("Purchase Failed"));
		}
		FlurryController.LogEvent(GetPurchaseFlurryEventSuffix(p.PackageId) + "\" failed");
		Debug.Log("Purchase Failed: " + p.PackageId);
	}

    /// <summary>
    /// Builds the analytics prefix from the running platform. On Android the app config picks
    /// Amazon or Google; the iPhone player and both editors have their own tags, and any other
    /// platform gets the generic tag. The result is the tag, then productSKUPrefix, then
    /// productIndex; callers append the closing quote and a verb.
    /// </summary>
    public static string GetPurchaseFlurryEventSuffix(string productIndex)
    {
        string iapPlatform = string.Empty;

		if(Application.platform == RuntimePlatform.Android)
		{
			if(AppConfigController.GetCurrentAppConfig().platform == Platform.AN_AMAZON)
			{
				iapPlatform = "amazoniap: package \"";
			}
			else
			{
				iapPlatform = "googleiap: package \"";
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			iapPlatform = "itunesiap: package \"";
		}
		else if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			iapPlatform = "editoriap: package \"";
		}
		else
		{
			iapPlatform = "iap: package \"";
		}
        return iapPlatform + AppConfigController.GetCurrentAppConfig().productSKUPrefix + productIndex;
    }


	/// <summary>
	/// Branches on the character's currency type, looking it up again for each branch that is
	/// tested. Coin and gem prices come from getRequiredPriceForPurchase, so a character that is
	/// already unlocked costs 0, succeeds, and raises OnFinishPurchaseChar again.
	/// </summary>
	public void purchaseCharacter(string character)
	{
		if(GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(character) == CurrencyType.Coin)
		{
			int currentCoin = PlayerData.currency;
			int requiredPrice = getRequiredPriceForPurchase(character);
			// A strict comparison, so an exact balance is enough: 500 coins against a price of 500
			// buys the character and leaves 0.
			if(requiredPrice > currentCoin)
			{
				Debug.Log("Not enough money");
				if(OnPurchasedCharNotEnoughCoins != null)
				{
					OnPurchasedCharNotEnoughCoins();
				}
                FlurryController.LogEvent("Not Enough Coins", "From Character Store Buy Char", character.ToString());
			}
			else
			{
				PlayerData.currency = PlayerData.currency - requiredPrice;
				PlayerData.setCharacterUnlocked(character, true);
				
				
				if(OnFinishPurchaseChar != null)
				{
					OnFinishPurchaseChar(character);
				}
			}
		}
		else if(GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(character) == CurrencyType.IAP)
		{
			// IAP characters need a non-empty unlock code before anything happens.
			// OnReadyPurchaseChar fires before the package id is checked, so it can fire without a
			// request being sent. The unlock itself comes later, when interpretIAPSucceed maps the
			// delivered product id back to this character.
			string productIdUnlockCode = GameCharSceneSetting.GetGameCharSceneSetting().getPurchaseCharIAPIndex(character);
			if(!string.IsNullOrEmpty(productIdUnlockCode))
			{
				if(OnReadyPurchaseChar != null)
				{
					OnReadyPurchaseChar();
				}

				string packageId = GameCharSceneSetting.GetGameCharSceneSetting().charToPackageId(character);
				
				if(!string.IsNullOrEmpty(packageId))
				{
					PurchaseInAppProduct(packageId);
				}
			}
		}
		else if(GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(character) == CurrencyType.Gem)
		{
			int currentGem = PlayerData.gems;
			int requiredGemPrice = getRequiredPriceForPurchase(character);
			if(requiredGemPrice > currentGem)
			{
				Debug.Log("Not enough gems");
				if(OnPurchasedCharNotEnoughGems != null)
				{
					OnPurchasedCharNotEnoughGems();
				}
                FlurryController.LogEvent("Not Enough Gems", "From Character Store Buy Char", character.ToString());
			}
			else
			{
				PlayerData.gems = PlayerData.gems - requiredGemPrice;
				PlayerData.setCharacterUnlocked(character, true);
				
				
				if(OnFinishPurchaseChar != null)
				{
					OnFinishPurchaseChar(character);
				}
			}
		}
	}

	/// <summary>
	/// Returns 0 for characters that are already unlocked, which makes every coin or gem check
	/// pass.
	/// </summary>
	public int getRequiredPriceForPurchase(string character)
	{
		if(PlayerData.getCharacterUnlocked(character))
		{
			return 0;
		}
		return GameCharSceneSetting.GetGameCharSceneSetting().getCharPricing(character);

	}

	/// <summary>
	/// Returns null for characters that are already unlocked; otherwise returns the IAP pricing
	/// from the scene settings.
	/// </summary>
	public string getRequiredIAPForPurchase(string character)
	{
		if(PlayerData.getCharacterUnlocked(character))
		{
			return null;
		}

		return GameCharSceneSetting.GetGameCharSceneSetting().getCharIAPPricing(character);
		
	}

	/// <summary>
	/// Any currency other than Coin is checked against gems. The bought item is a count, not a
	/// level: each success adds one to the matching PlayerData counter. For example, cost 300 coins
	/// with 250 held raises OnPurchaseStoreNotEnoughCoins, logs, and changes nothing.
	/// </summary>
	public void tryBuyUtil(UtilMapping map){
		int currency = map.currency == CurrencyType.Coin? PlayerData.currency : PlayerData.gems;
		if(map.cost > currency)
		{
			switch(map.currency)
			{
			case CurrencyType.Coin:
				if(OnPurchaseStoreNotEnoughCoins != null)
				{
					OnPurchaseStoreNotEnoughCoins();
				}
				FlurryController.LogEvent("Not Enough Coins", "From Store Utility", map.type.ToString());
				break;
			case CurrencyType.Gem:
				if(OnPurchaseStoreNotEnoughGems != null)
				{
					OnPurchaseStoreNotEnoughGems();
				}
				FlurryController.LogEvent("Not Enough Gems", "From Store Utility", map.type.ToString());
				break;
			}
		}
		else
		{
			if(map.currency == CurrencyType.Coin)
			{
				PlayerData.currency -= map.cost;
			}
			else if(map.currency == CurrencyType.Gem)
			{
				PlayerData.gems -= map.cost;
			}
			switch(map.type)
			{
			case StoreUtil.UtilityType.Ahead1000:
				PlayerData.utilsAhead1000 ++;
				break;
			case StoreUtil.UtilityType.Ahead2500:
				PlayerData.utilsAhead2500 ++;
				break;
			case StoreUtil.UtilityType.Resurrect:
				PlayerData.utilsResurrect ++;
				break;
			}
            FlurryController.LogEvent("Utility Upgrade", "Type", map.type.ToString());
			if(OnUtilUpgraded != null)
			{
				OnUtilUpgraded(map.type);
			}
		}
	}

	/// <summary>
	/// map.level is the level being bought. It is compared with the current level, never assigned,
	/// so each success raises the stored level by exactly one. A request at or below the current
	/// level is logged and rejected before any money moves.
	/// </summary>
	public void tryBuyPowerup(PowerupMapping map){
		int level = 0;
		switch(map.type)
		{
		case PowerupsController.PowerupType.Boost:
			level = PlayerData.powerupBoost;
			break;
		case PowerupsController.PowerupType.CoinValue:
			level = PlayerData.powerupCoinValues;
			break;
		case PowerupsController.PowerupType.Invisible:
			level = PlayerData.powerupInvisibility;
			break;
		case PowerupsController.PowerupType.Magnet:
			level = PlayerData.powerupMagnet;
			break;
		case PowerupsController.PowerupType.MegaCoin:
			level = PlayerData.powerupMegaCoin;
			break;
		case PowerupsController.PowerupType.Chest:
			level = PlayerData.powerupChestGuard;
			break;
		case PowerupsController.PowerupType.Leg:
			level = PlayerData.powerupLegGuard;
			break;
		// An unknown powerup type returns before the balance is read, so nothing is charged.
		default:
			Debug.LogError("unsupported powerup type");
			return;
		}
		if (level >= map.level) {
			Debug.LogError("currentPowerupLvl >= map.level");
			return;
		}

		int currency = map.currency == CurrencyType.Coin? PlayerData.currency : PlayerData.gems;
		if(map.cost > currency)
		{
			switch(map.currency)
			{
			case CurrencyType.Coin:
				if(OnPurchasePowerUpNotEnoughCoins != null)
				{
					OnPurchasePowerUpNotEnoughCoins();
				}
					FlurryController.LogEvent("Not Enough Coins", "From Store PowerUp upgrade", map.type.ToString());
				break;
			case CurrencyType.Gem:
					Debug.Log("Noy enough GEMS");
				if(OnPurchasePowerUpNotEnoughGems != null)
				{
					OnPurchasePowerUpNotEnoughGems();
				}
					FlurryController.LogEvent("Not Enough Gems", "From Store PowerUp upgrade", map.type.ToString());
				break;
			}
		}
		else
		{
			if(map.currency == CurrencyType.Coin)
			{
				PlayerData.currency -= map.cost;
			}
			else if(map.currency == CurrencyType.Gem)
			{
				PlayerData.gems -= map.cost;
			}
			switch(map.type)
			{
			case PowerupsController.PowerupType.Boost:
				PlayerData.powerupBoost ++;
				break;
			case PowerupsController.PowerupType.CoinValue:
				PlayerData.powerupCoinValues ++;
				break;
			case PowerupsController.PowerupType.Invisible:
				PlayerData.powerupInvisibility ++;
				break;
			case PowerupsController.PowerupType.Magnet:
				PlayerData.powerupMagnet ++;
				break;
			case PowerupsController.PowerupType.MegaCoin:
				PlayerData.powerupMegaCoin ++;
				break;
			case PowerupsController.PowerupType.Chest:
				PlayerData.powerupChestGuard ++;
				break;
			case PowerupsController.PowerupType.Leg:
				PlayerData.powerupLegGuard ++;
				break;
			}
            // The analytics entry records map.level minus one.
            FlurryController.LogEvent("Powerup Upgrade - " + map.type.ToString() + " (since v1.1.1)", "level", (map.level - 1).ToString());
			if(OnPowerupUpgraded != null)
			{
				OnPowerupUpgraded(map.type);
			}
		}
	}

	/// <summary>
	/// Returns true only when the cost was deducted; a shortage or a level already reached returns
	/// false. A type missing from the first switch keeps level 0, so any map.level above 0 passes
	/// the level check.
	/// </summary>
	public bool tryBuyUpgrade(UpgradeMapping map){
		int level = 0;

		bool bought = false;

		switch(map.type)
		{
		case UpgradeBtnController.UtilityType.Boots:
		level = PlayerData.utilsBoots;
			break;
		case UpgradeBtnController.UtilityType.Helmet:
		level = PlayerData.utilsHelmet;
			break;
		case UpgradeBtnController.UtilityType.Shield:
		level = PlayerData.utilsShield;
			break;
		case UpgradeBtnController.UtilityType.Default:
		level = PlayerData.utilsDefault;
			break;
		case UpgradeBtnController.UtilityType.Argentina:
		level = PlayerData.utilsArgentina;
			break;
		case UpgradeBtnController.UtilityType.Brazil:
		level = PlayerData.utilsBrazil;
			break;
		case UpgradeBtnController.UtilityType.England:
		level = PlayerData.utilsEngland;
			break;
		case UpgradeBtnController.UtilityType.France:
		level = PlayerData.utilsFrance;
			break;
		case UpgradeBtnController.UtilityType.Germany:
		level = PlayerData.utilsGermany;
			break;
		case UpgradeBtnController.UtilityType.Ghana:
		level = PlayerData.utilsGhana;
			break;
		case UpgradeBtnController.UtilityType.Italy:
		level = PlayerData.utilsItaly;
			break;
		case UpgradeBtnController.UtilityType.IvoryCoast:
		level = PlayerData.utilsIvoryCoast;
			break;
		case UpgradeBtnController.UtilityType.Japan:
		level = PlayerData.utilsJapan;
			break;
		case UpgradeBtnController.UtilityType.Korea:
		level = PlayerData.utilsKorea;
			break;
		case UpgradeBtnController.UtilityType.Mexico:
		level = PlayerData.utilsMexico;
			break;
		case UpgradeBtnController.UtilityType.Netherlands:
		level = PlayerData.utilsNetherland;
			break;
		case UpgradeBtnController.UtilityType.Portugal:
		level = PlayerData.utilsPortugal;
			break;
		case UpgradeBtnController.UtilityType.Russia:
		level = PlayerData.utilsRussia;
			break;
		case UpgradeBtnController.UtilityType.Spain:
		level = PlayerData.utilsSpain;
			break;
		case UpgradeBtnController.UtilityType.US:
		level = PlayerData.utilsUS;
			break;
		}
		if (level >= map.level) {
			Debug.LogError("currentPowerupLvl >= map.level");
			return false;
		}
		
		int currency = map.currency == CurrencyType.Coin? PlayerData.currency : PlayerData.gems;
		if(map.cost > currency)
		{
			switch(map.currency)
			{
			case CurrencyType.Coin:
				if(OnPurchaseUpgradeNotEnoughCoins != null)
				{
					OnPurchaseUpgradeNotEnoughCoins();
				}
                // The shortage is logged with the current character and type_level (map.level
                // minus one).
                FlurryController.LogEvent("Not Enough Coins", "From Character Store Upgrade " + PlayerData.currentCharacter, map.type.ToString() + "_" + (map.level - 1));
				bought = false;
				break;
			case CurrencyType.Gem:
				if(OnPurchaseUpgradeNotEnoughGems != null)
				{
					OnPurchaseUpgradeNotEnoughGems();
				}
                FlurryController.LogEvent("Not Enough Gems", "From Character Store Upgrade " + PlayerData.currentCharacter, map.type.ToString() + "_" + (map.level - 1));
				bought = false;
				break;
			}
		}
		else
		{
			bought = true;
			if(map.currency == CurrencyType.Coin)
			{
				PlayerData.currency -= map.cost;
			}
			else if(map.currency == CurrencyType.Gem)
			{
				PlayerData.gems -= map.cost;
			}
			switch(map.type)
			{
			case UpgradeBtnController.UtilityType.Boots:
				PlayerData.utilsBoots ++;
				break;
			case UpgradeBtnController.UtilityType.Helmet:
				PlayerData.utilsHelmet ++;
				break;
			case UpgradeBtnController.UtilityType.Shield:
				PlayerData.utilsShield ++;
				break;
			case UpgradeBtnController.UtilityType.Argentina:
				PlayerData.utilsArgentina ++;
				break;
			case UpgradeBtnController.UtilityType.Brazil:
				PlayerData.utilsBrazil ++;
				break;
			case UpgradeBtnController.UtilityType.England:
				PlayerData.utilsEngland ++;
				break;
			case UpgradeBtnController.UtilityType.France:
				PlayerData.utilsFrance ++;
				break;
			case UpgradeBtnController.UtilityType.Germany:
				PlayerData.utilsGermany ++;
				break;
			case UpgradeBtnController.UtilityType.Ghana:
				PlayerData.utilsGhana ++;
				break;
			case UpgradeBtnController.UtilityType.Italy:
				PlayerData.utilsItaly ++;
				break;
			case UpgradeBtnController.UtilityType.IvoryCoast:
				PlayerData.utilsIvoryCoast ++;
				break;
			case UpgradeBtnController.UtilityType.Japan:
				PlayerData.utilsJapan ++;
				break;
			case UpgradeBtnController.UtilityType.Korea:
				PlayerData.utilsKorea ++;
				break;
			case UpgradeBtnController.UtilityType.Mexico:
				PlayerData.utilsMexico ++;
				break;
			case UpgradeBtnController.UtilityType.Netherlands:
				PlayerData.utilsNetherland ++;
				break;
			case UpgradeBtnController.UtilityType.Portugal:
				PlayerData.utilsPortugal ++;
				break;
			case UpgradeBtnController.UtilityType.Russia:
				PlayerData.utilsRussia ++;
				break;
			case UpgradeBtnController.UtilityType.Spain:
				PlayerData.utilsSpain ++;
				break;
			case UpgradeBtnController.UtilityType.US:
				PlayerData.utilsUS ++;
				break;
			}
            // This entry records map.level itself, while the shortage entries above use map.level
            // minus one.
            FlurryController.LogEvent("Character Upgrade - " + map.type.ToString() + " (since v1.1.1)", "level", (map.level).ToString());
			if(OnCharUpgraded != null)
			{
				OnCharUpgraded(map.type);
			}
		}
		return bought;
	}

	/// <summary>
	/// A fixed exchange of 10 gems for 5 energy; for example, 12 gems become 2. Below 10 gems it
	/// raises the store's not-enough-gems event, the same one store utilities use, and changes
	/// nothing.
	/// </summary>
	public bool tryBuyEnergy(){
		if (PlayerData.gems < 10) {
			if(OnPurchaseStoreNotEnoughGems != null)
			{
				OnPurchaseStoreNotEnoughGems();
			}
			return false;
		}
		PlayerData.gems -= 10;
		PlayerData.energy += 5;
		return true;
	}
	
	/// <summary>
	/// Instance entry point that forwards to the static PurchaseInAppProduct, for callers that hold
	/// a reference to the instance.
	/// </summary>
	public void c_buy(string package)
	{
		PurchaseInAppProduct(package);
	}

}
