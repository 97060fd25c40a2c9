/*
 * Reacts to takeover callbacks from the Muneris SDK and shows incoming text messages as pop-ups.
 * MunerisController.isShowingAD becomes true when a takeover loads. Dismiss, fail and request end
 * each set it back to false. The event name selects what else happens. For "continueByVideo",
 * dismiss or fail cancels the video continue through dieNotification, and request end finishes it
 * only if the lost-life notification is the top view. For "dailyVideo", request end sends the game
 * to the main menu if it is still in the daily-bonus state.
 */
using UnityEngine;
using System.Collections;

using Muneris;
using Muneris.AppEvent;
using Muneris.Takeover;



public class MunerisCallback:
	
		//require for showing takeovers
		ITakeoverCallback,
	
		//main muneris import
		IMunerisCallback,
	
		//require for sending and receiving text message
		ITextMessageCallback,
	
		//require to send and receive events
		IAppEventCallback


{
	public void OnTakeoverRequestStart (TakeoverEvent takeoverEvent)
	{
		if(takeoverEvent.Event == "dailyVideo"){
			Debug.Log("OnTakeoverRequestStart: VAds");
		}
		if(takeoverEvent.Event == "continueByVideo"){
			Debug.Log("OnTakeoverRequestStart: Continue");
		}
	}
	
	public void OnTakeoverLoaded (TakeoverEvent takeoverEvent)
	{
		// Set here and cleared in three other callbacks, so any one of dismiss, fail or request
		// end ends the showing state.
		MunerisController.GetInstance().isShowingAD = true;
		if(takeoverEvent.Event == "dailyVideo"){
			Debug.Log("OnTakeoverLoaded: VAds");
		}
		if(takeoverEvent.Event == "continueByVideo"){
			Debug.Log("OnTakeoverLoaded: Continue");
		}
	}
	
	public void OnTakeoverDismiss (TakeoverEvent takeoverEvent)
	{
		MunerisController.GetInstance().isShowingAD = false;

		if(takeoverEvent.Event == "dailyVideo"){
			Debug.Log("OnTakeoverDismiss: VAds");
		}
		if(takeoverEvent.Event == "continueByVideo"){
			Debug.Log("OnTakeoverDismiss: Continue");
			
			// A dismissed continue video is treated as not watched, so the die notification drops
			// its pending continue.
			GameController.GetInstance().dieNotification.CancelWatchVideo();
		}
	}
	
	public void OnTakeoverFail (TakeoverEvent takeoverEvent, TakeoverException exception)
	{
		MunerisController.GetInstance().isShowingAD = false;

		LogController.Log("OnTakeoverFail: \n "+exception.Message+"\n"+exception.Source+"\n"+exception.StackTrace);	

		if(takeoverEvent.Event == "dailyVideo"){
			Debug.Log("OnTakeoverFail: VAds");
		}
		if(takeoverEvent.Event == "continueByVideo"){
			Debug.Log("OnTakeoverFail: Continue");
			
			GameController.GetInstance().dieNotification.CancelWatchVideo();
		}
	}
	
	public void OnTakeoveRequestEnd (TakeoverEvent takeoverEvent)
	{
		MunerisController.GetInstance().isShowingAD = false;
		
		if(takeoverEvent.Event == "dailyVideo")
		{
			// The menu switch happens only while the game is still on the daily bonus, so a state
			// reached in another way is left alone.
			if (GameController.GetCurrentGameState () == GameController.gameState.dailyBonus){ 
				GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.MainMenu);
			}
			Debug.Log("OnTakeoveRequestEnd: VAds");
		}
		
		
		if(takeoverEvent.Event == "continueByVideo"){
			Debug.Log("OnTakeoveRequestEnd: Continue");
			
			// Guarded so the continue is granted only while the lost-life prompt is still on top;
			// if another view replaced it, the end of the video does nothing.
			if(MenuController.GetInstance().GetTopView() == UIViewType.LostLiveNotification)
			{
				GameController.GetInstance().dieNotification.FinishWatchVideo();
			}
		}
	}
	
	/// <summary>
	/// Incoming app events are ignored; the empty body is there only to satisfy IAppEventCallback.
	/// </summary>
	public void OnEvent (string eventName, Hashtable args)
	{
	}
	
	public void OnTextMessageReceive (TextMessage textMessage)
	{
		MenuController.ShowPopUP(textMessage.GetText("<o>→ <o>"));
	}
}

/// <summary>
/// Plain holder pairing an event name with its Hashtable of parameters.
/// </summary>
public class AppEventParams{
	public string name;
	public Hashtable param;
}
