/*
 * Keeps a static table of coin shop entries keyed by id. Init fills it, and callers read it by
 * looking up one id or by enumerating every entry. Init must run before any read, since the table
 * starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
public static class CoinShopBalancingDataProvider
{
    private static Dictionary<string, CoinShopBalancingData> m_BalancingData = new Dictionary<string, CoinShopBalancingData>();
 
    public static void Init()
    {
        // Clearing first lets Init run again, because Dictionary.Add throws on a key that is
        // already present.
        m_BalancingData.Clear();
        Debug.Log("CoinShopBalancingData Init");
 
        m_BalancingData.Add("berrybush", GenerateNewBalancingEntry("berrybush", 300, CoinShopElementTypes.Placeable));
        m_BalancingData.Add("curlystaff", GenerateNewBalancingEntry("curlystaff", 300, CoinShopElementTypes.Placeable));
        m_BalancingData.Add("coneflower", GenerateNewBalancingEntry("coneflower", 300, CoinShopElementTypes.Placeable));
        m_BalancingData.Add("taskcompletion", GenerateNewBalancingEntry("taskcompletion", 1000, CoinShopElementTypes.Other));
        m_BalancingData.Add("costume02", GenerateNewBalancingEntry("costume02", 1500, CoinShopElementTypes.Clothes));
        m_BalancingData.Add("costume04", GenerateNewBalancingEntry("costume04", 5000, CoinShopElementTypes.Clothes));
        m_BalancingData.Add("costume05", GenerateNewBalancingEntry("costume05", 3000, CoinShopElementTypes.Clothes));
    }
 
    private static CoinShopBalancingData GenerateNewBalancingEntry(string nameId, int coinscosts, CoinShopElementTypes type)
    {
        return new CoinShopBalancingData() { 
            NameId = nameId, 
            CoinsCost = coinscosts, 
            Type = type 
        };
    }
 
    public static CoinShopBalancingData GetBalancingData(string nameId)
    {
        // An unknown id returns null without logging, and a null id makes ContainsKey throw
        // ArgumentNullException.
        if (m_BalancingData.ContainsKey(nameId))
        {
            return m_BalancingData[nameId];
        }
 
        return null;
    }
 
    /// <summary>
    /// Yields lazily from the live dictionary, so if Init runs while a caller is still enumerating,
    /// the next step throws InvalidOperationException.
    /// </summary>
    public static IEnumerable<CoinShopBalancingData> GetBalancingDataList()
    {
        foreach(CoinShopBalancingData current in m_BalancingData.Values)
        {
            yield return current;
        }
    }
}
