/*
 * Both arrays are indexed by enum value: screenOfState by GameController.gameState, with at most
 * one screen active for a state, and objectOfView by UIViewType. Views form a stack where adding a
 * view moves it to the top. OnViewChanged fires only when the top view changes. Entering the
 * dailyBonus state pushes the daily bonus view, and leaving it removes that view.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Values index objectOfView, so its entries must follow this order.
/// </summary>
public enum UIViewType { None, Update, AddEnergy, DailyBonus, IAP, LostLiveNotification, NotEnoughCoins, NotEnoughGems, Referral, askQuestion }

// Shows the screen of the current game state, keeps the stack of dialog views and the pop-up.
public class MenuController : MonoBehaviour {
	public static event System.Action<UIViewType, UIViewType> OnViewChanged;

	public GameObject[] screenOfState;
	public GameObject[] objectOfView;
	public GameObject popUp;
	public UILabel uiLabel_popUp;

	/// <summary>
	/// Mirrors whether the pop-up is shown; Start applies it.
	/// </summary>
	public bool _isPopUp;

	private static MenuController _instance;
	private List<UIViewType> _views = new List<UIViewType>();

	public static MenuController GetInstance()
	{
		return _instance;
	}

	public UIViewType currentView
	{
		get { return GetTopView(); }
	}

	public List<UIViewType> views
	{
		get { return _views; }
	}

	void Awake()
	{
		_instance = this;
		GameController.OnGameStateChanged += onGameStateChanged;
	}

	void OnDestroy()
	{
		GameController.OnGameStateChanged -= onGameStateChanged;
	}

	void Start()
	{
		for(int i = 0; i < objectOfView.Length; i++)
		{
			if(objectOfView[i] != null)
				objectOfView[i].SetActive(_views.Contains((UIViewType)i));
		}
		popUp.SetActive(_isPopUp);
		showScreen(GameController.GetCurrentGameState());
	}

	void onGameStateChanged(GameController.gameState lastState, GameController.gameState newState)
	{
		showScreen(newState);
		if(newState == GameController.gameState.dailyBonus)
			AddView(UIViewType.DailyBonus);
		else if(lastState == GameController.gameState.dailyBonus)
			RemoveView(UIViewType.DailyBonus);
	}

	void showScreen(GameController.gameState state)
	{
		// A state past the end of the array, or a null entry, leaves every screen hidden.
		GameObject shown = (int)state < screenOfState.Length ? screenOfState[(int)state] : null;
		foreach(GameObject screen in screenOfState)
		{
			if(screen != null && screen != shown)
				screen.SetActive(false);
		}
		if(shown != null)
			shown.SetActive(true);
	}

	public void AddView(UIViewType view)
	{
		UIViewType last = GetTopView();
		// Removing first keeps each view in the list once and moves a repeated one to the top.
		_views.Remove(view);
		_views.Add(view);
		setViewObject(view, true);
		viewChanged(last);
	}

	public void RemoveView(UIViewType view)
	{
		UIViewType last = GetTopView();
		_views.Remove(view);
		setViewObject(view, false);
		viewChanged(last);
	}

	public void PopView()
	{
		if(_views.Count > 0)
			RemoveView(GetTopView());
	}

	public UIViewType GetTopView()
	{
		return _views.Count > 0 ? _views[_views.Count - 1] : UIViewType.None;
	}

	void setViewObject(UIViewType view, bool show)
	{
		if((int)view < objectOfView.Length && objectOfView[(int)view] != null)
			objectOfView[(int)view].SetActive(show);
	}

	void viewChanged(UIViewType last)
	{
		// Removing a view below the top, or re-adding the top one, raises no event.
		if(last != GetTopView() && OnViewChanged != null)
			OnViewChanged(last, GetTopView());
	}

	public static void ShowPopUP(string text)
	{
		// Needs an instance whose Awake has run.
		_instance.uiLabel_popUp.text = text;
		_instance.popUp.SetActive(true);
		_instance._isPopUp = true;
	}

	public static void ClosePopUp()
	{
		_instance.popUp.SetActive(false);
		_instance._isPopUp = false;
	}
}
