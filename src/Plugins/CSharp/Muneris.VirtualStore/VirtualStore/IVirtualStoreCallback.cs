/*
 * Declares the callback for product and product package queries, each giving a list alongside a
 * VirtualStoreException.
 */
using System.Collections.Generic;

namespace Muneris.VirtualStore
{
	/// <summary>
	/// Only the proxy class names set this callback apart; its Unity handler class matches the
	/// other two.
	/// </summary>
	[MunerisInterface(AndroidProxyClass = "muneris.unity.androidbridge.virtualstore.VirtualStoreCallbackProxy",
					  IosProxyClass = "MunerisUnityVirtualStoreCallbackProxy",
					  UnityHandlerClass = "Muneris.VirtualStore.VirtualStoreUnityMessageHandler")]
	public interface IVirtualStoreCallback : IMunerisCallback
	{
		void OnProductsQuery(List<Product> products, VirtualStoreException exception);

		void OnProductPackagesQuery(List<ProductPackage> productPackages, VirtualStoreException exception);
	}
}
