/*
 * Forwards game calls to the Muneris SDK from one static instance that survives scene loads: named
 * takeovers for video ads, support and more apps, purchase requests, event reports and the
 * Facebook login check. A callback object is registered in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;

// The game's wrapper of the Muneris SDK: ads, store, support, analytics and the Facebook session.
public class MunerisController : MonoBehaviour
{
	private static MunerisController _instance;

	public bool isShowingAD;

	private MunerisCallback _munerisCallback;

	public static MunerisController GetInstance()
	{
		return _instance;
	}

	void Awake()
	{
		// The most recent Awake sets the instance; GetInstance returns null before any has run.
		_instance = this;
		DontDestroyOnLoad(gameObject);
		_munerisCallback = new MunerisCallback();
		Muneris.Muneris.AddCallback(_munerisCallback);
	}

	void OnDestroy()
	{
		Muneris.Muneris.RemoveCallback(_munerisCallback);
	}

	public bool HasVideoAds()
	{
		return Muneris.Muneris.HasTakeover("dailyVideo");
	}

	public bool IsFacebookLoggedIn()
	{
		return Muneris.Facebook.Facebook.IsLoggedIn();
	}

	public void RequestPurchase(string packageId)
	{
		Muneris.Muneris.RequestPurchase(packageId);
	}

	public void ShowCustomerSupport()
	{
		Muneris.Muneris.LoadTakeover("customerSupport");
	}

	public void ShowMoreApps()
	{
		Muneris.Muneris.LoadTakeover("moreApps");
	}

	public void Report(string eventName)
	{
		Muneris.Muneris.Report(eventName);
	}

	public void Report(string eventName, Hashtable args)
	{
		Muneris.Muneris.Report(eventName, args);
	}
}
