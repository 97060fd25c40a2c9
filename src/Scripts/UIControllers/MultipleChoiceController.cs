using UnityEngine;

// The three answer buttons of the quiz: puts a choice on each and marks the chosen and the right one.
public class MultipleChoiceController : MonoBehaviour {
	public class Choice
	{
		public int ID;
		public string text;

		public Choice(int id, string text)
		{
			ID = id;
			this.text = text;
		}
	}

	public QuestionBtn[] answerBtns;
	public Color rightColor = Color.green;
	public Color wrongColor = Color.red;

	public void SetChoices(string[] texts)
	{
		for(int i = 0; i < answerBtns.Length; i++)
		{
			answerBtns[i].uiLabel_ans.enabled = true;
			answerBtns[i].uiLabel_ans.color = Color.white;
			answerBtns[i].updateAnsLabel(new Choice(i, texts[i]));
		}
	}

	public void MarkAnswer(int slot, int rightSlot)
	{
		answerBtns[slot].uiLabel_ans.color = wrongColor;
		answerBtns[rightSlot].uiLabel_ans.color = rightColor;
	}

	public void DisableText()
	{
		foreach(QuestionBtn answerBtn in answerBtns)
			answerBtn.uiLabel_ans.enabled = false;
	}
}
