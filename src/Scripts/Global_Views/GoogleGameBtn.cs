/*
 * Forwards each click to the GoogleGameController singleton, passing this button's configured
 * googleGameBtnType.
 */
using UnityEngine;

public class GoogleGameBtn : MonoBehaviour {
	public GoogleGameBtnType googleGameBtnType;

	void OnClick(){
		clicked();
	}

	void clicked(){
		GoogleGameController.GetInstance().clickedBtn(googleGameBtnType);
	}
}
