// Stand-in for the store's billing plug-in. It has no store behind it, so it answers unpaid: no
// product, every purchase fails, nothing to restore. Only a test's own call (AddProduct,
// CompletePurchase) makes a product appear or a purchase succeed.
using System;
using System.Collections.Generic;

public static class BillingPlugin
{
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> ProductsReceived;
	public static event Action<GooglePurchase> PurchaseSucceeded;
	public static event Action<string> PurchaseFailed;

	private static readonly List<GoogleSkuInfo> m_products = new List<GoogleSkuInfo>();
	public static string PublicKey { get; private set; }

	public static void Init(string publicKey)
	{
		PublicKey = publicKey;
	}

	public static void QueryProducts(string[] productIds)
	{
		if (ProductsReceived != null)
		{
			ProductsReceived(new List<GooglePurchase>(), m_products.FindAll(p => Array.IndexOf(productIds, p.productId) >= 0));
		}
	}

	public static void Purchase(string productId)
	{
		if (PurchaseFailed != null)
		{
			PurchaseFailed("No billing service: " + productId + " was not bought");
		}
	}

	/// <summary>
	/// Restoring finds no purchases.
	/// </summary>
	public static void Restore()
	{
		if (ProductsReceived != null)
		{
			ProductsReceived(new List<GooglePurchase>(), new List<GoogleSkuInfo>(m_products));
		}
	}

	public static void AddProduct(GoogleSkuInfo product)
	{
		m_products.Add(product);
	}

	public static void CompletePurchase(string productId)
	{
		if (PurchaseSucceeded != null)
		{
			PurchaseSucceeded(new GooglePurchase { productId = productId, orderId = Guid.NewGuid().ToString() });
		}
	}
}
