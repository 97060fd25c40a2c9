/*
 * Redraws the choices on enable and on every coin or gem change. A failed continue check swaps the
 * continue button for the package button, which is handed to GameController. WatchVideo keeps the
 * video button hidden until CancelWatchVideo redraws the view. FinishWatchVideo asks
 * GameController to continue.
 */
using UnityEngine;

// The lost-life view: at the last life, continue for coins or gems, a package when short of them, or a video ad.
public class DieNotification : MonoBehaviour {
	public UILabel uiLabel_price;
	public GameObject continueBtn;
	public IAPBtn iapBtn;
	public GameObject videoBtn;

	private bool _isWatchingVideo;

	void OnEnable()
	{
		PlayerData.OnCurrencyChanged += onWalletChanged;
		PlayerData.OnGemChanged += onWalletChanged;
		refresh();
	}

	void OnDisable()
	{
		PlayerData.OnCurrencyChanged -= onWalletChanged;
		PlayerData.OnGemChanged -= onWalletChanged;
	}

	void onWalletChanged(int amount)
	{
		refresh();
	}

	void refresh()
	{
		GameController gameController = GameController.GetInstance();
		// A lifeLeft of 0 or below counts as the last life.
		bool lastLife = gameController.lifeLeft <= 0;
		bool canContinue = gameController.canContinue();
		uiLabel_price.text = lastLife ? gameController.getContinuePrice().ToString() : string.Empty;
		continueBtn.SetActive(lastLife && canContinue);
		iapBtn.gameObject.SetActive(lastLife && !canContinue);
		if(lastLife && !canContinue)
			gameController.setContinueIAPBtn(iapBtn);
		videoBtn.SetActive(lastLife && !_isWatchingVideo && MunerisController.GetInstance().HasVideoAds());
	}

	public void WatchVideo()
	{
		_isWatchingVideo = true;
		videoBtn.SetActive(false);
		Muneris.Muneris.LoadTakeover("continueByVideo");
	}

	public void CancelWatchVideo()
	{
		_isWatchingVideo = false;
		refresh();
	}

	public void FinishWatchVideo()
	{
		_isWatchingVideo = false;
		GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.ContinueByVideo);
	}
}
