// Stand-in of the Muneris SDK: callbacks, cargo prices from cargo.txt, a kept install id, logged app events; no ads, no store, no messages.
// Calls a wrapper can make:
//   Muneris.Muneris.AddCallback(cb) / RemoveCallback(cb)       answers go to the registered callbacks of the right interface
//   Muneris.Muneris.GetCargo()                                 Hashtable "character"/"shirt" -> name -> {"currency", "price"}
//   Muneris.Muneris.GetDeviceId().InstallId                    made once, kept in PlayerPrefs
//   Muneris.Muneris.Report(eventName[, Hashtable args])        logged
//   Muneris.Muneris.HasTakeover(eventName)                     false: no video ad
//   Muneris.Muneris.LoadTakeover(eventName)                    ITakeoverCallback.OnTakeoverFail (e.g. "continueByVideo", "dailyVideo", "customerSupport", "moreApps")
//   Muneris.Muneris.RequestPurchase(packageId)                 IPurchaseStatusCallback.OnProductPackagePurchase(package, VirtualStoreException): not paid
//   Muneris.Facebook.Facebook.IsLoggedIn() / Login() / Logout() never logged in; Login ends in OnFacebookLogin(FacebookSessionException)
//   Muneris.ReferenceManager.INSTANCE.CurrentActivity
// A test's own deliveries: DeliverProductMessage(ProductMessage), DeliverTextMessage(TextMessage),
//   DeliverNewAppVersion(NewAppVersion).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Muneris.AppVersionCheck;
using Muneris.Takeover;
using Muneris.Unity;
using Muneris.VirtualStore;

namespace Muneris
{
	public interface IMunerisCallback
	{
	}

	public class MunerisInterfaceAttribute : Attribute
	{
		public string AndroidProxyClass;
		public string IosProxyClass;
		public string UnityHandlerClass;
	}

	public interface ITextMessageCallback : IMunerisCallback
	{
		void OnTextMessageReceive(TextMessage textMessage);
	}

	public class TextMessage
	{
		string _text;

		public TextMessage(string text)
		{
			_text = text;
		}

		public string GetText(string fallback)
		{
			return string.IsNullOrEmpty(_text) ? fallback : _text;
		}
	}

	public class DeviceId
	{
		public string InstallId;
	}

	public class ReferenceManager
	{
		public static readonly ReferenceManager INSTANCE = new ReferenceManager();
		public object CurrentActivity = new object();
	}

	public static class Muneris
	{
		const string InstallIdKey = "munerisInstallId";

		public static void AddCallback(IMunerisCallback callback)
		{
			Callbacks.Add(callback);
		}

		public static void AddCallback(IMunerisCallback callback, string[] tags)
		{
			Callbacks.Add(callback);
		}

		public static void RemoveCallback(IMunerisCallback callback)
		{
			Callbacks.Remove(callback);
		}

		public static DeviceId GetDeviceId()
		{
			if (!PlayerPrefs.HasKey(InstallIdKey))
			{
				PlayerPrefs.SetString(InstallIdKey, Guid.NewGuid().ToString());
				PlayerPrefs.Save();
			}
			return new DeviceId { InstallId = PlayerPrefs.GetString(InstallIdKey) };
		}

		// cargo.txt lines: group name currency price
		public static Hashtable GetCargo()
		{
			Hashtable cargo = new Hashtable();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "cargo.txt")))
			{
				string[] f = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (f.Length < 4 || f[0].StartsWith("#"))
					continue;
				if (!cargo.ContainsKey(f[0]))
					cargo[f[0]] = new Hashtable();
				Hashtable item = new Hashtable();
				item["currency"] = f[2];
				item["price"] = int.Parse(f[3]);
				((Hashtable)cargo[f[0]])[f[1]] = item;
			}
			return cargo;
		}

		public static void Report(string eventName, Hashtable args = null)
		{
			string text = "Muneris app event: " + eventName;
			if (args != null)
				foreach (DictionaryEntry e in args)
					text += " " + e.Key + "=" + e.Value;
			Debug.Log(text);
		}

		public static bool HasTakeover(string eventName)
		{
			return false;
		}

		public static void LoadTakeover(string eventName)
		{
			TakeoverEvent ev = new TakeoverEvent(eventName);
			TakeoverException ex = new TakeoverException("no takeover available for " + eventName);
			Callbacks.Deliver<ITakeoverCallback>(c => c.OnTakeoverFail(ev, ex));
		}

		public static void RequestPurchase(string packageId)
		{
			ProductPackage package = new ProductPackage(packageId);
			VirtualStoreException ex = new VirtualStoreException("package " + packageId + " was not paid: no store here");
			Callbacks.Deliver<IPurchaseStatusCallback>(c => c.OnProductPackagePurchase(package, ex));
		}

		public static void DeliverProductMessage(ProductMessage message)
		{
			Callbacks.Deliver<IProductMessageCallback>(c => c.OnProductMessageReceive(message));
		}

		public static void DeliverTextMessage(TextMessage message)
		{
			Callbacks.Deliver<ITextMessageCallback>(c => c.OnTextMessageReceive(message));
		}

		public static void DeliverNewAppVersion(NewAppVersion version)
		{
			Callbacks.Deliver<IAppVersionCheckCallback>(c => c.OnNewVersionAvailable(version));
		}
	}
}

namespace Muneris.AppEvent
{
	public interface IAppEventCallback : IMunerisCallback
	{
		void OnEvent(string eventName, Hashtable args);
	}
}

namespace Muneris.Unity
{
	// The registered callbacks; a destroyed behaviour is dropped, as Unity would no longer reach it.
	static class Callbacks
	{
		static List<IMunerisCallback> _list = new List<IMunerisCallback>();

		public static void Add(IMunerisCallback callback)
		{
			if (!_list.Contains(callback))
				_list.Add(callback);
		}

		public static void Remove(IMunerisCallback callback)
		{
			_list.Remove(callback);
		}

		public static void Deliver<T>(Action<T> answer)
		{
			_list.RemoveAll(c => c is UnityEngine.Object o && o == null);
			foreach (IMunerisCallback c in _list.ToArray())
				if (c is T t)
					answer(t);
		}
	}
}
