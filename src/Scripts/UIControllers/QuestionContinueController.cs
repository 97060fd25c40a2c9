using UnityEngine;

// Sends the answer picked on a QuestionBtn to GameController as AnswerQuestionA, B or C.
public class QuestionContinueController : MonoBehaviour {
	public void clickedAns(int id)
	{
		GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.AnswerQuestionA + id);
	}
}
