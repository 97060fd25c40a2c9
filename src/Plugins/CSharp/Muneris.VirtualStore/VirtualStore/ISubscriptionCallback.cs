/*
 * Declares the callback for subscription check results, pairing a list of product packages with a
 * VirtualStoreException.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Muneris.VirtualStore 
{
	/// <summary>
	/// Shares its Unity handler class with the purchase and store callbacks.
	/// </summary>
	[MunerisInterface(AndroidProxyClass = "muneris.unity.androidbridge.virtualstore.SubscriptionStatusCallbackProxy",
					  IosProxyClass = "MunerisUnitySubscriptionStatusCallbackProxy",
					  UnityHandlerClass = "Muneris.VirtualStore.VirtualStoreUnityMessageHandler")]
	public interface ISubscriptionStatusCallback : IMunerisCallback
	{
		void OnSubscriptionCheck(List<ProductPackage> productPackages, VirtualStoreException exception);
	}
}
