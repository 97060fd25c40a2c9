// Stand-in of the Muneris SDK's virtual store: products, packages and messages as the store would describe them; nothing is ever paid here.
using System;
using System.Collections.Generic;

namespace Muneris.VirtualStore
{
	public class Product
	{
		public string ProductId;

		public Product(string productId)
		{
			ProductId = productId;
		}
	}

	public class ProductPackageBundle
	{
		public Product Product;
		public int Quantity;

		public ProductPackageBundle(Product product, int quantity)
		{
			Product = product;
			Quantity = quantity;
		}
	}

	public class ProductPackage
	{
		public string PackageId;
		public List<ProductPackageBundle> ProductPackageBundles;

		public ProductPackage(string packageId, params ProductPackageBundle[] bundles)
		{
			PackageId = packageId;
			ProductPackageBundles = new List<ProductPackageBundle>(bundles);
		}

		public override string ToString()
		{
			return "ProductPackage " + PackageId;
		}
	}

	public class ProductMessage : TextMessage
	{
		public List<ProductPackageBundle> ProductPackageBundles;

		public ProductMessage(string text, params ProductPackageBundle[] bundles) : base(text)
		{
			ProductPackageBundles = new List<ProductPackageBundle>(bundles);
		}
	}

	public interface IProductMessageCallback : IMunerisCallback
	{
		void OnProductMessageReceive(ProductMessage productMessage);
	}

	public class VirtualStoreException : Exception
	{
		public VirtualStoreException(string message) : base(message)
		{
		}
	}
}
