/*
 * Awake keeps only lines with exactly four |-separated parts and starts at a random one. Each
 * RefreshQuestion then shows the next in a cycle. The right answer goes to a random slot, and the
 * two wrong ones follow it in order. RefreshAfterAnswer marks the pick and the right slot, waits
 * markTime and then calls back, with isRefreshing set meanwhile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The quiz view: a question of the shipped list (Questions.txt: question|right|wrong|wrong) with its three answers.
public class UIAskQuestion : MonoBehaviour {
	public static UIAskQuestion Instance { get; private set; }

	public TextAsset questionList;
	public UILabel uiLabel_question;
	public MultipleChoiceController multipleChoice;
	public float markTime = 1f;

	public int answerSlot;
	public bool isRefreshing;

	private List<string[]> _questions = new List<string[]>();
	private int _nextQuestion;

	void Awake()
	{
		Instance = this;
		foreach(string line in questionList.text.Split('\n'))
		{
			string[] parts = line.Trim().Split('|');
			if(parts.Length == 4)
				_questions.Add(parts);
		}
		_nextQuestion = Random.Range(0, _questions.Count);
	}

	void OnEnable()
	{
		// an answer being marked when the view was hidden is dropped with it
		isRefreshing = false;
		RefreshQuestion();
	}

	public void RefreshQuestion()
	{
		string[] question = _questions[_nextQuestion];
		_nextQuestion = (_nextQuestion + 1) % _questions.Count;

		answerSlot = Random.Range(0, 3);
		string[] choices = new string[3];
		choices[answerSlot] = question[1];
		// Example: the right answer in slot 2 puts the first wrong one in slot 0 and the second in
		// slot 1.
		choices[(answerSlot + 1) % 3] = question[2];
		choices[(answerSlot + 2) % 3] = question[3];

		uiLabel_question.enabled = true;
		uiLabel_question.text = question[0];
		multipleChoice.SetChoices(choices);
	}

	public IEnumerator RefreshAfterAnswer(int slot, System.Action callback)
	{
		isRefreshing = true;
		multipleChoice.MarkAnswer(slot, answerSlot);
		yield return new WaitForSeconds(markTime);
		isRefreshing = false;
		callback();
	}

	public void DisableText()
	{
		uiLabel_question.enabled = false;
		multipleChoice.DisableText();
	}
}
