/*
 * The buy button asks PurchaseController to buy the character the shop is showing. When a purchase
 * finishes for that character, it raises OnPurchasedChar. updatePriceBtn shows the button only for
 * a locked character not paid in friends, with an IAP price or a coin or gem price.
 */
using UnityEngine;

// The character store's buy button: shows the price of the character on show and buys it.
public class StoreCharacter : MonoBehaviour {
	public static event System.Action OnPurchasedChar;

	public UILabel uiLabel_price;
	public UISprite uis_currency;
	public string spriteName_coin = "UI_icon_l";
	public string spriteName_gem = "UI_icon_l4";

	void Awake()
	{
		PurchaseController.OnFinishPurchaseChar += onFinishPurchaseChar;
	}

	void OnDestroy()
	{
		PurchaseController.OnFinishPurchaseChar -= onFinishPurchaseChar;
	}

	void OnClick()
	{
		PurchaseController.GetInstance().purchaseCharacter(CharacterShopController.GetInstance().getCurrentPlayerCharacters());
	}

	void onFinishPurchaseChar(string character)
	{
		// Purchases of other characters are ignored.
		if(character == CharacterShopController.GetInstance().getCurrentPlayerCharacters() && OnPurchasedChar != null)
			OnPurchasedChar();
	}

	public void updatePriceBtn(string character)
	{
		CurrencyType currency = GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(character);
		// Characters paid in friends use the invite button instead.
		gameObject.SetActive(!PlayerData.getCharacterUnlocked(character) && currency != CurrencyType.Friends);
		// IAP prices have no currency icon; the label shows the text from
		// getRequiredIAPForPurchase.
		uis_currency.enabled = currency != CurrencyType.IAP;
		if(currency == CurrencyType.IAP)
		{
			uiLabel_price.text = PurchaseController.GetInstance().getRequiredIAPForPurchase(character);
		}
		else
		{
			uiLabel_price.text = PurchaseController.GetInstance().getRequiredPriceForPurchase(character).ToString();
			uis_currency.spriteName = currency == CurrencyType.Gem ? spriteName_gem : spriteName_coin;
		}
	}
}
