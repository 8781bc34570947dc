/*
 * Builds a static table of point values for each collectable id on Init and serves lookups by id.
 * An id the table does not hold gets an error log and a null result.
 */
using System.Collections.Generic;
using UnityEngine;
 
public static class CollectableBalancingDataProvider
{
    private static Dictionary<string, CollectableBalancingData> m_BalancingData = new Dictionary<string, CollectableBalancingData>();
 
    public static void Init()
    {
        // Clearing first keeps repeated Init calls from throwing on the duplicate keys that
        // Dictionary.Add rejects.
        m_BalancingData.Clear();
        Debug.Log("CollectableBalancingDataProvider Init");
 
        // Arguments run global, night, fever, so note gets 10 global, 0 night and 4 fever points,
        // while coin gets none.
        m_BalancingData.Add("note", GenerateNewBalancingEntry("note", 10, 0, 4));
        m_BalancingData.Add("double_note", GenerateNewBalancingEntry("double_note", 20, 0, 4));
        m_BalancingData.Add("firefly", GenerateNewBalancingEntry("firefly", 50, 1, 0));
        m_BalancingData.Add("coin", GenerateNewBalancingEntry("coin", 0, 0, 0));
    }
 
    private static CollectableBalancingData GenerateNewBalancingEntry(string nameId, int globalscore, int nightscore, int feverscore)
    {
        return new CollectableBalancingData() { 
            NameId = nameId, 
            GlobalScorePoints = globalscore, 
            FeverScorePoints = feverscore, 
            NightScorePoints = nightscore 
        };
    }
 
    public static CollectableBalancingData GetBalancingData(string nameId)
    {
        if (m_BalancingData.ContainsKey(nameId))
        {
            return m_BalancingData[nameId];
        }
 
        Debug.LogError("CollectableBalancingData not contains: " + nameId);
        return null;
    }
}
