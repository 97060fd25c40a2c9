using UnityEngine;

// A dialog's button: its click tells the listeners the option pressed (the text of its label).
public class DialogController : MonoBehaviour {
	public static event System.Action<string> OnDialogClicked;

	public UILabel uiLabel_option;

	void OnClick()
	{
		if(OnDialogClicked != null)
			OnDialogClicked(uiLabel_option.text);
	}
}
