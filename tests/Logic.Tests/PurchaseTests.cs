/*
 * Drives purchases through PurchaseSystemManager and BillingPlugin in a TestGame host, and checks
 * the results in three places: captured log lines, the reloaded profile, and the static
 * ItemPurchased and PurchaseFailed events. Each test subscribes its handler and unsubscribes it
 * before asserting, because the events outlive the test. Dispose clears BillingPlugin's static
 * product list by reflection and then resets TestGame. This keeps products added in one test out
 * of the next test's list, which TheStoresProductListShowsTheChinaSetPrice relies on when it
 * expects a single product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LH.DataModels;
using UnityEngine;
using Xunit;

/// <summary>
/// In-app purchases through PurchaseSystemManager, the billing wrapper and its plug-in stand-in.
/// </summary>
public class PurchaseTests : IDisposable
{
	/// <summary>
	/// m_products is private and static, so reflection is the only way to empty it between tests.
	/// </summary>
	public void Dispose()
	{
		((List<GoogleSkuInfo>)typeof(BillingPlugin).GetField("m_products", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		TestGame.Reset();
	}

	[Fact]
	public void WithoutNetworkNothingReachesTheStore()
	{
		TestGame.StartHost();
		// Reachability is dropped only after StartHost, so only the two calls below run offline.
		Application.internetReachability = NetworkReachability.NotReachable;
		List<string> log = TestGame.CaptureLog();

		Assert.False(PurchaseSystemManager.PurchaseItem("lh.lh.coinpack01"));
		Assert.False(PurchaseSystemManager.RefreshProductList());

		// Each offline call logs the no-network line once and never goes on to a "Purchase Failed"
		// line.
		Assert.Equal(2, log.Count(l => l == "There is no network connection!"));
		Assert.DoesNotContain(log, l => l.StartsWith("Purchase Failed"));
	}

	[Fact]
	public void EachKindOfPurchaseIsGrantedSavedAndReported()
	{
		TestGame.StartHost();
		List<string> bought = new List<string>();
		Action<PurchaseArgs> onPurchased = args => bought.Add(args.ItemName);
		PurchaseSystemManager.ItemPurchased += onPurchased;
		List<string> log = TestGame.CaptureLog();

		// Three kinds of product complete in turn: a coin pack, the coin multiplier and a level
		// set.
		BillingPlugin.CompletePurchase("lh.lh.coinpack01");
		BillingPlugin.CompletePurchase("lh.lh.coinmultiplier");
		BillingPlugin.CompletePurchase("lh.lh.chinaset");
		PurchaseSystemManager.ItemPurchased -= onPurchased;

		Assert.Equal(new[] { "lh.lh.coinpack01", "lh.lh.coinmultiplier", "lh.lh.chinaset" }, bought);
		// Reloading the current profile makes the asserts check what was saved, not just the live
		// object.
		Assert.True(ProfileMgr<PlayerData>.GetProfileMgr().LoadCurrentProfile());
		PlayerData saved = ProfileMgr<PlayerData>.GetProfileMgr().CurrentProfile;
		Assert.Equal(5000, saved.Coins);
		Assert.True(saved.BoughtCoinMultiplier && saved.HasBoughtIAP);
		Assert.Contains("china", saved.BoughtLevel);
		// Only the first completed purchase logs user_converted, while each of the three logs
		// bought_iap.
		Assert.Equal(new[] { "Analytics event user_converted: conversion_iap_name=lh.lh.coinpack01" }, log.Where(l => l.Contains("user_converted")));
		Assert.Equal(3, log.Count(l => l.StartsWith("Analytics event bought_iap: iap_name=")));
		Assert.Contains("Purchase successful", log);

		// The bought china set lets the player select level 2 from the level menu.
		TestGame.Click("PlayButton");
		Engine.Run(2);
		TestGame.Click("Level2");
		Assert.Equal(2, CoreStateMgr.Instance.m_LevelSelected);
	}

	[Fact]
	public void CancelAndFailRaisePurchaseFailed()
	{
		TestGame.StartHost();
		int failed = 0;
		Action onFailed = () => failed++;
		PurchaseSystemManager.PurchaseFailed += onFailed;
		List<string> log = TestGame.CaptureLog();

		// The request is accepted online, yet it is logged as failed, and the cancel then raises
		// PurchaseFailed a second time.
		Assert.True(PurchaseSystemManager.PurchaseItem("lh.lh.coinpack02"));
		PurchaseSystemManager.PurchaseCanceled("lh.lh.coinpack02");
		PurchaseSystemManager.PurchaseFailed -= onFailed;

		Assert.Equal(2, failed);
		// Only bare "Purchase ..." lines without a colon are kept, so the order checked is failed,
		// then canceled.
		Assert.Equal(new[] { "Purchase failed", "Purchase canceled" }, log.Where(l => l.StartsWith("Purchase ") && !l.Contains(":")));
		Assert.Equal(0, ClientInfo.Player.BaseData.Coins);
	}

	[Fact]
	public void TheStoresProductListShowsTheChinaSetPrice()
	{
		// The product is added before StartHost so the product list the host builds contains it.
		// The price keeps its HTML entity there, while the Level2 label shows it decoded.
		BillingPlugin.AddProduct(new GoogleSkuInfo { productId = "lh.lh.chinaset", title = "China set", price = "1,79&#8364;", priceCurrencyCode = "EUR" });
		List<string> log = TestGame.CaptureLog();
		TestGame.StartHost();

		StoreKitProduct product = Assert.Single(PurchaseSystemManager.m_ProductList);
		Assert.Equal("1,79&#8364;", product.formattedPrice);
		Assert.Contains("label Level2PriceLabel: 1,79€", log);
	}

	[Fact]
	public void TheBestScoreIsReportedOnlyWhenSignedInAndOnline()
	{
		TestGame.NewPlayer();
		GameObject core = new GameObject("CoreStateMgr");
		core.active = false;
		ClientInfo.CoreStateMgr = core.AddComponent<CoreStateMgr>();
		ClientInfo.CoreStateMgr.AsynchStatusController = core.AddComponent<AsynchStatusController>();
		List<string> log = TestGame.CaptureLog();

		// No host is started, so the player is not authenticated. The first call is online and the
		// second offline; both log the authentication line and only the second logs the network
		// line.
		PlayerOperations.UpdateHighScore(ClientInfo.Player);
		Application.internetReachability = NetworkReachability.NotReachable;
		PlayerOperations.UpdateHighScore(ClientInfo.Player);
		// ClientInfo.CoreStateMgr is shared static state and is cleared once the two calls are
		// done.
		ClientInfo.CoreStateMgr = null;

		Assert.Equal(2, log.Count(l => l == "Player is not Authenticated!"));
		Assert.Equal(new[] { "Network not reachable!" }, log.Where(l => l.StartsWith("Network")));
		// Both calls still add an entry to HighscoreNew, whatever was reported.
		Assert.Equal(2, ClientInfo.Player.BaseData.HighscoreNew.Count);
	}
}
