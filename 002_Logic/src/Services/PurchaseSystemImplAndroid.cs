/*
 * Bridges PurchaseSystemManager and BillingPlugin. _Initialize wires the plug-in's events, the
 * other calls start billing operations, and the event handlers report results back. A restore is
 * tracked by a flag so that the next product list also reports each of its purchases as a success.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Billing through the store's billing plug-in; its answers go back to PurchaseSystemManager.
/// </summary>
public class PurchaseSystemImplAndroid : IPurchaseSystemWrapper
{
	private bool m_restoring;

	public void _Initialize(string publicAppKey)
	{
		// Removing each handler before adding it keeps a repeated _Initialize from attaching a
		// handler twice.
		BillingPlugin.ProductsReceived -= ProductsReceived;
		BillingPlugin.ProductsReceived += ProductsReceived;
		BillingPlugin.PurchaseSucceeded -= PurchaseSucceeded;
		BillingPlugin.PurchaseSucceeded += PurchaseSucceeded;
		BillingPlugin.PurchaseFailed -= PurchaseSystemManager.PurchaseFail;
		BillingPlugin.PurchaseFailed += PurchaseSystemManager.PurchaseFail;
		BillingPlugin.Init(publicAppKey);
	}

	public bool _PurchaseItem(string itemName, int quantity)
	{
		BillingPlugin.Purchase(itemName);
		// Returns true as soon as the request is sent; success or failure arrives later through
		// the plug-in's events.
		return true;
	}

	public void _RestoreIAP()
	{
		m_restoring = true;
		BillingPlugin.Restore();
	}

	public void _ReloadProductList()
	{
		BillingPlugin.QueryProducts(IapBalancingDataProvider.GetBalancingDataList().Select(i => i.ITunesId).ToArray());
	}

	private void ProductsReceived(List<GooglePurchase> purchases, List<GoogleSkuInfo> products)
	{
		PurchaseSystemManager._ProductDataReceivedFromGoogle(purchases, products);
		if (m_restoring)
		{
			m_restoring = false;
			Debug.Log("Restored purchases: " + purchases.Count);
			foreach (GooglePurchase purchase in purchases)
			{
				PurchaseSystemManager.ItemPurchasedSuccess(purchase.productId);
			}
		}
	}

	private void PurchaseSucceeded(GooglePurchase purchase)
	{
		PurchaseSystemManager.ItemPurchasedSuccess(purchase.productId, purchase.orderId, 1);
	}
}
