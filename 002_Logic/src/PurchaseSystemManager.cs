/*
 * Static bridge between the game and the platform purchase wrapper obtained from DIContainer.
 * Outgoing requests to initialize, purchase, restore and reload products are forwarded to the
 * wrapper; purchase and reload are refused when there is no network. Incoming callbacks report
 * cancellation, failure or success. On success, the product is looked up in the IAP balancing
 * data, the current player is credited, the profile is saved, analytics are logged and
 * ItemPurchased is raised. Product lists from either store are kept in m_ProductList and announced
 * through ProductListRefreshed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using MeldeTroLib.Text;
using LH.DataModels;
using LH.GameData;


public class PurchaseSystemManager
{
	internal static event System.Action ProductListRefreshed;
	/// <summary>
	/// Raised at the end of a successful purchase, after the reward is saved and analytics are
	/// logged.
	/// </summary>
	internal static event System.Action<PurchaseArgs> ItemPurchased;
	/// <summary>
	/// Raised for both cancellation and failure, with no argument to tell them apart.
	/// </summary>
	internal static event System.Action PurchaseFailed;
	
	/// <summary>
	/// Shared product list: the StoreKit callback replaces it wholesale, and the Google callback
	/// refills it in place.
	/// </summary>
	internal static List<StoreKitProduct> m_ProductList = new List<StoreKitProduct>();
	
	public static void Initialize(string publicAppKey)
	{
		DIContainer.GetPurchaseSystemWrapper()._Initialize(publicAppKey);
	}
	
	/// <summary>
	/// Returns false without contacting the store when the device reports no network; otherwise it
	/// returns the wrapper's result for the purchase call.
	/// </summary>
	public static bool PurchaseItem(string itemName, int quantity)
	{
		Debug.Log("try to purchase: " + itemName + " quant: " + quantity);
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log("Network not reachable!");
			CoreStateMgr.Instance.AsynchStatusController.ShowInfoAndIcon(LocaHelper.Tr(
                    "no_network_connection_msg",
                    "There is no network connection!"), "X");
			return false;
		}
		return DIContainer.GetPurchaseSystemWrapper()._PurchaseItem(itemName, quantity);
	}
	
	public static bool PurchaseItem(string itemName)
	{
		return PurchaseItem(itemName, 1);
	}
	
	internal static void PurchaseCanceled(string obj)
	{
		CoreStateMgr.Instance.AsynchStatusController.ShowInfoAndIcon(LocaHelper.Tr(
                    "gen_txt_purchasecanceled",
                    "Kauf abgebrochen"), "X");
		Debug.Log("Purchase Canceled: " + obj);
		
		if (PurchaseFailed != null) {
			PurchaseFailed();
		}
	}
	
	internal static void PurchaseFail(string obj)
	{
		CoreStateMgr.Instance.AsynchStatusController.ShowInfoAndIcon(LocaHelper.Tr(
                    "gen_txt_purchasefailed",
                    "Kauf fehlgeschlagen"), "X");
		Debug.Log("Purchase Failed: " + obj);
		if (PurchaseFailed != null) {
			PurchaseFailed();
		}
	}
	
	/// <summary>
	/// For callers that pass only the product id; it uses an empty receipt and a quantity of 1.
	/// </summary>
	internal static void ItemPurchasedSuccess(string itemName)
	{
		ItemPurchasedSuccess(itemName, string.Empty, 1);
	}
	
	/// <summary>
	/// itemName must match the ITunesId of an IAP balancing entry, because First throws if none
	/// does. Coins add the entry's Count once, whatever the quantity, and CoinMultiplier sets a
	/// flag. Set acts only on the set named chinaset; other types change nothing but still save and
	/// log.
	/// </summary>
	internal static void ItemPurchasedSuccess(string itemName, string receipt = "", int quantity = 1)
	{
		Debug.Log("purchase successful: " + itemName + " : " + receipt + " quant: " + quantity);
		
		var data = IapBalancingDataProvider.GetBalancingDataList().First(i => i.ITunesId == itemName);
		
		switch (data.Type) {
		case IAPShopElementTypes.Coins:
			ClientInfo.Player.BaseData.Coins += data.Count;
			break;
		case IAPShopElementTypes.CoinMultiplier:
			ClientInfo.Player.BaseData.BoughtCoinMultiplier = true;
			break;
		case IAPShopElementTypes.Set:
			if (data.NameId == "chinaset") {
				var set = new ChinaSet();
				set.Bought();
			}
			break;
		}
		
		ProfileMgr<PlayerData>.GetProfileMgr().SaveCurrentProfile();
		CoreStateMgr.Instance.AsynchStatusController.ShowInfoAndIcon(LocaHelper.Tr(
                    "gen_txt_purchasesuccess",
                    "Einkauf erfolgreich abgeschlossen"), "CheckMark");
		
		// HasBoughtIAP makes user_converted fire only once per profile.
		if (!ProfileMgr<PlayerData>.GetProfileMgr().CurrentProfile.HasBoughtIAP) {
			ProfileMgr<PlayerData>.GetProfileMgr().CurrentProfile.HasBoughtIAP = true;
			DIContainer.GetAnalyticsPluginMgr().GetActivePlugin().LogFlurryEventWithParameters(
				"user_converted",
				new Dictionary<string, string>(){
					{
						"conversion_iap_name",
						itemName
					}
				}, false);
		}
		
		DIContainer.GetAnalyticsPluginMgr().GetActivePlugin().LogFlurryEventWithParameters(
            "bought_iap",
            new Dictionary<string, string>(){
                {
                    "iap_name",
                    itemName
                }
            }, false);
		
		if (ItemPurchased != null) {
			ItemPurchased(new PurchaseArgs(itemName, receipt, quantity));
		}
	}
	
	/// <summary>
	/// Clearing the previous list empties it for anyone still holding that reference. The method
	/// then adopts dataList itself rather than a copy.
	/// </summary>
	public static void _ProductDataReceived(List<StoreKitProduct> dataList)
	{
		Debug.Log("StoreKitProducts recieved: " + dataList.Count);
		m_ProductList.Clear();
		m_ProductList = dataList;
		foreach (StoreKitProduct item in dataList) {
			Debug.Log(item.ToString());
		}
		
		if (ProductListRefreshed != null) {
			ProductListRefreshed();
		}
		
		
	}
	
	/// <summary>
	/// Converts each Google SKU into a StoreKitProduct so the rest of the game reads one product
	/// type. The raw price string fills both price and formattedPrice.
	/// </summary>
	public static void _ProductDataReceivedFromGoogle(List<GooglePurchase> purchases, List<GoogleSkuInfo> dataList)
	{
	Debug.Log("GoogleSkuInfos revieced: " + dataList.Count);
	    m_ProductList.Clear();
	    foreach (GoogleSkuInfo info in dataList) {
	        Debug.Log("got googleIAP from server: " + info.ToString());
	        StoreKitProduct prod = new StoreKitProduct();
	        prod.currencyCode = info.priceCurrencyCode;
	        prod.description = info.description;
	        prod.price = info.price;
	        prod.formattedPrice = info.price;
	        prod.productIdentifier = info.productId;
	        prod.title = info.title;
	        m_ProductList.Add(prod);
	    }
	    
	    if (ProductListRefreshed != null) {
	        ProductListRefreshed();
	    }
	}
	
	internal static void RestoreIAP()
	{
		DIContainer.GetPurchaseSystemWrapper()._RestoreIAP();
	}
	
	/// <summary>
	/// Returns false and shows the no-network message when offline; true only means the reload
	/// request was handed to the wrapper.
	/// </summary>
	internal static bool RefreshProductList()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			CoreStateMgr.Instance.AsynchStatusController.ShowInfoAndIcon(LocaHelper.Tr(
				                                                             "no_network_connection_msg",
                    "There is no network connection!"), "X");
			return false;
		}
		DIContainer.GetPurchaseSystemWrapper()._ReloadProductList();
		return true;
	}


}
