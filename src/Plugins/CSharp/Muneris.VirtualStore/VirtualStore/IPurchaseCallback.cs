/*
 * Declares the callback for purchase and restore results, each delivered with a
 * VirtualStoreException; the attribute names the Android, iOS and Unity handler classes tied to
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Muneris.VirtualStore
{
	[MunerisInterface(AndroidProxyClass = "muneris.unity.androidbridge.virtualstore.PurchaseStatusCallbackCallbackProxy",
					  IosProxyClass = "MunerisUnityPurchaseStatusCallbackProxy",
					  UnityHandlerClass = "Muneris.VirtualStore.VirtualStoreUnityMessageHandler")]
	public interface IPurchaseStatusCallback : IMunerisCallback
	{
		void OnProductPackagePurchase(ProductPackage productPackage, VirtualStoreException exception);

		/// <summary>
		/// Restore reports a list of packages, where purchase reports a single one.
		/// </summary>
		void OnProductPackageRestore(List<ProductPackage> productPackages, VirtualStoreException exception);
	}
}
