/*
 * One enum of every menu action, sent by buttons and by scripts that call guiEvent directly.
 */
using UnityEngine;

// A menu button: its click sends its event type to GameController.guiEvent.
public class GuiEvents : MonoBehaviour {
	/// <summary>
	/// QuestionContinueController adds the answer index to AnswerQuestionA, so AnswerQuestionA, B
	/// and C must stay adjacent and in this order.
	/// </summary>
	public enum GuiEventType {
		TapToStart, MainMenu, Pause, Resume, Unpause, Restart, GameOver, MissionReport,
		Options, Mission, Stats, Store, IAP, IAPPopup, IAPPop, CharacterStore, CharStoreToStart,
		BackMenuFromCharacterStore, BackMenuFromGameOver, ToPreviousState, GameToMainMenu,
		DailyBonus, AddEnergy, Referral, RemoveView, Privacy, LikeFacebook, PostScoreFB,
		LeaderBoard, Ranking, FBRanking, CompleteTournament, LeftCamera, Poke,
		ShowDieNotification, CloseDieNotification, Continue, ContinueGame, ContinueVideo, ContinueByVideo,
		AskQuestion, AnswerQuestionA, AnswerQuestionB, AnswerQuestionC
	}

	public GuiEventType guiEventType;

	void OnClick()
	{
		GameController.GetInstance().guiEvent(guiEventType);
	}
}
