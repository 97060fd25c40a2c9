using UnityEngine;

// Puts Localization's text for its key on the UILabel beside it (the font follows the language through UIFont.replacement).
public class UILocalizeWithFont : MonoBehaviour {
	public string key;

	public void Localize()
	{
		GetComponent<UILabel>().text = Localization.instance.Get(key);
	}
}
