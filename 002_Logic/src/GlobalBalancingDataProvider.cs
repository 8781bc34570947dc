/*
 * Holds game-wide tuning numbers in static fields that Init fills, plus a table of ball-level
 * thresholds and a quadratic day bonus. Every field keeps its default of zero or null until Init
 * runs, so Init must come first. Before it, GetBallLevelBalancingData throws
 * NullReferenceException and DayBonus returns 0.
 */
using System.Collections.Generic;
using UnityEngine;
 
public static class GlobalBalancingDataProvider
{
    public static void Init()
    {
        Debug.Log("GlobalBalancingDataProvider Init");
        GlobalBalancingDataProvider.NightMaxScore = 3;
        GlobalBalancingDataProvider.NightMaxScoreGlobalScoreModifier = 2;
        GlobalBalancingDataProvider.NightScoreReductionPerSecond = 0.2f;
        GlobalBalancingDataProvider.FeverScoreReductionPerSecond = 7f;
        GlobalBalancingDataProvider.FeverModeStartScore = 50;
        GlobalBalancingDataProvider.FeverModeGlobalScoreModifier = 2f;
        GlobalBalancingDataProvider.DayDuration = 40f;
        GlobalBalancingDataProvider.NightDuration = 20f;
        GlobalBalancingDataProvider.dailyReward = 20;
        GlobalBalancingDataProvider.ReviveCost = 300;
        GlobalBalancingDataProvider.FireFlyBonusPoints = 25;
        // Each Init makes a new dictionary rather than clearing the old one, so repeated calls
        // start fresh, and any reference already taken to the old table keeps the old contents.
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds = new Dictionary<int, int>();
        // Keys run from 1 to 26. Thresholds rise by 1 up to key 3, by 2 up to 11 at key 7, by 3 up
        // to 20 at key 10, then by 5 up to 100.
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(1, 1);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(2, 2);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(3, 3);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(4, 5);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(5, 7);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(6, 9);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(7, 11);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(8, 14);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(9, 17);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(10, 20);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(11, 25);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(12, 30);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(13, 35);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(14, 40);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(15, 45);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(16, 50);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(17, 55);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(18, 60);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(19, 65);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(20, 70);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(21, 75);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(22, 80);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(23, 85);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(24, 90);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(25, 95);
        GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.Add(26, 100);
    }
 
    /// <summary>
    /// Returns the threshold for a key from 1 to 26, and -1 for any other key, such as 0 or 27.
    /// </summary>
    public static int GetBallLevelBalancingData(int ball_num)
    {
        if (GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.ContainsKey(ball_num))
        {
            return GlobalBalancingDataProvider.m_ballLevelUnlockTresholds[ball_num];
        }
 
        return -1;
    }
 
    /// <summary>
    /// Squares the day count, then scales it by dailyReward: with the value Init sets, day 3 gives
    /// 3*3*20 = 180. A negative count gives the same result as its positive. From 10363 on, the int
    /// product overflows and wraps in the default unchecked context.
    /// </summary>
    public static int DayBonus(int dayCount)
    {
        int amount = dayCount;
        amount *= dayCount;
        amount *= dailyReward;
 
        return amount;
    }
 
    public static int NightMaxScore;
 
    public static int NightMaxScoreGlobalScoreModifier;
 
    public static float NightScoreReductionPerSecond;
 
    public static float FeverScoreReductionPerSecond;
 
    public static int FeverModeStartScore;
 
    public static float FeverModeGlobalScoreModifier;
 
    public static float DayDuration;
 
    public static float NightDuration;
 
    private static int dailyReward;
 
    public static int ReviveCost;
 
    public static int FireFlyBonusPoints;
 
    /// <summary>
    /// Public and mutable, so outside code can change the thresholds that GetBallLevelBalancingData
    /// returns.
    /// </summary>
    public static Dictionary<int, int> m_ballLevelUnlockTresholds;
}
