/*
 * Fills a public static table of purchase entries on Init and serves them by key or as a list. An
 * unknown key gets an error log and a null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
 
public static class IapBalancingDataProvider {
    public static Dictionary<string, IapBalancingData> m_BalancingData = new Dictionary<string, IapBalancingData>();
 
    public static IapBalancingData GetBalancingData(string nameId) {
        if (m_BalancingData.ContainsKey(nameId)) {
            return m_BalancingData[nameId];
        }
        Debug.LogError("IapBalancingData not contains: " + nameId);
        return null;
    }
 
    public static void Init() {
        m_BalancingData.Clear();
        Debug.Log("IapBalancingDataProvider Init");
 
        // The dictionary key and NameId differ for the coin packs, so lookups must use keys such
        // as coinpack01, not CoinPackage_1.
        m_BalancingData.Add("coinpack01", GenerateNewBalancingEntry("CoinPackage_1", "lh.lh.coinpack01", IAPShopElementTypes.Coins, 5000));
        m_BalancingData.Add("coinpack02", GenerateNewBalancingEntry("CoinPackage_2", "lh.lh.coinpack02", IAPShopElementTypes.Coins, 13000));
        m_BalancingData.Add("coinpack03", GenerateNewBalancingEntry("CoinPackage_3", "lh.lh.coinpack03", IAPShopElementTypes.Coins, 40000));
        // Count runs from 5000 to 40000 for the Coins entries and is 1 for the multiplier and set
        // entries.
        m_BalancingData.Add("coinmultiplier", GenerateNewBalancingEntry("coinmultiplier", "lh.lh.coinmultiplier", IAPShopElementTypes.CoinMultiplier, 1));
        m_BalancingData.Add("chinaset", GenerateNewBalancingEntry("chinaset", "lh.lh.chinaset", IAPShopElementTypes.Set, 1));
    }
 
    private static IapBalancingData GenerateNewBalancingEntry(string nameId, string iTunesId, IAPShopElementTypes type, int count) {
        return new IapBalancingData() { 
            NameId = nameId, 
            ITunesId = iTunesId, 
            Type = type, 
            Count = count 
        };
    }
 
    /// <summary>
    /// Copies the values into a new list, so callers may change the list without touching the
    /// table. The entries themselves stay shared.
    /// </summary>
    internal static List<IapBalancingData> GetBalancingDataList() {
        return m_BalancingData.Values.ToList();
    }
}
