/*
 * Shows one multiple-choice answer on its label and, when clicked, sends that choice's ID to the
 * question controller.
 */
using UnityEngine;



public class QuestionBtn : MonoBehaviour {
	public QuestionContinueController questionContinueController;
	
	private MultipleChoiceController.Choice currentChoice;
	
	public UILabel uiLabel_ans;
	
	
	void OnClick () {
		clicked();
	}
	
	void clicked () {	
		questionContinueController.clickedAns( currentChoice.ID );
	}
	
	
	public void updateAnsLabel(MultipleChoiceController.Choice choice){
		// Kept so that a later click reports this choice.
		currentChoice = choice;
		updateLabel();
	}
	
	
	private void updateLabel() {
		Debug.Log(currentChoice.text);
		uiLabel_ans.text = currentChoice.text;
	}
}
