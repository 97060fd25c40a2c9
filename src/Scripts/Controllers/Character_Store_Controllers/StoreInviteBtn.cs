using UnityEngine;

// The character store's invite button: shown for a locked character paid in friends, with the number needed.
public class StoreInviteBtn : MonoBehaviour {
	public UILabel uiLabel_price;

	public void updatePriceBtn(string character)
	{
		GameCharSceneSetting setting = GameCharSceneSetting.GetGameCharSceneSetting();
		gameObject.SetActive(!PlayerData.getCharacterUnlocked(character) && setting.getBuyCharCurrencyType(character) == CurrencyType.Friends);
		uiLabel_price.text = setting.getCharPricing(character).ToString();
	}
}
