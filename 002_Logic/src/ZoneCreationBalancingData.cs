/*
 * Bundles the tuning numbers for generating a zone: per-kind object values, density and spline
 * ranges, and fire fly, note and coin chances. Both factory methods fill a new instance, then call
 * InitPowerPlantChances. That method reads the player's bought placeables and stacks the three
 * power plant values on top of Empty, so ObjectSum is the running total. The density properties
 * roll a fresh random value on each read. AdjustChances lowers the fire fly chances step by step
 * down to their floors.
 */
using System;
using UnityEngine;
 
public class ZoneCreationBalancingData
{
    private int m_ObjectSum = -1;
 
    public ZoneCreationBalancingData()
    {
    }
 
    public int Grass1 { get; set; }
 
    public int Grass2 { get; set; }
 
    public int Grass3 { get; set; }
 
    public int Mushroom { get; set; }
 
    public int PowerPlant1 { get; set; }
 
    public int PowerPlant2 { get; set; }
 
    public int PowerPlant3 { get; set; }
 
    public int Empty { get; set; }
 
    public int LeafChance { get; set; }
 
    public int LeafChanceWater { get; set; }
 
    public int MinInteractiveObjectDensity { get; set; }
 
    public int MaxInteractiveObjectDensity { get; set; }
 
    public int MinObjectDensity { get; set; }
 
    public int MaxObjectDensity { get; set; }
 
    public int SplineMinHeightDifference { get; set; }
 
    public int SplineMaxHeightDifference { get; set; }
 
    public int SplineMinDistanceDifference { get; set; }
 
    public int SplineMaxDistanceDifference { get; set; }
 
    public int FireFlyChancePowerPlant { get; set; }
 
    public int FireFlyChanceHard { get; set; }
 
    public int FireFlyChanceEasy { get; set; }
 
    public int DoubleNoteChanceEasy { get; set; }
 
    public int CoinChanceNormalEasy { get; set; }
 
    public int CoinChanceFeverEasy { get; set; }
 
    public int FireFlyChancePowerPlantAdjustment { get; set; }
 
    public int FireFlyChanceHardAdjustment { get; set; }
 
    public int FireFlyChanceEasyAdjustment { get; set; }
 
    public int FireFlyMinChancePowerPlant { get; set; }
 
    public int FireFlyMinChanceHard { get; set; }
 
    public int FireFlyMinChanceEasy { get; set; }
 
    public static ZoneCreationBalancingData GetDefaultData()
    {
        ZoneCreationBalancingData data = new ZoneCreationBalancingData();
 
        // Grass1 through Empty rise in steps of 10. The power plant values are only per-plant
        // increments until InitPowerPlantChances turns them into totals.
        data.Grass1 = 10;
        data.Grass2 = 20;
        data.Grass3 = 30;
        data.Mushroom = 40;
        data.Empty = 50;
        data.PowerPlant1 = 5;
        data.PowerPlant2 = 5;
        data.PowerPlant3 = 5;
 
        data.LeafChance = 2;
        data.LeafChanceWater = 33;
 
        data.MinInteractiveObjectDensity = 650;
        data.MaxInteractiveObjectDensity = 1250;
        data.MinObjectDensity = 150;
        data.MaxObjectDensity = 200;
 
        data.SplineMinHeightDifference = 0;
        data.SplineMaxHeightDifference = 48;
        data.SplineMinDistanceDifference = 100;
        data.SplineMaxDistanceDifference = 200;
        // Must come after the Empty and power plant assignments, since it reads them.
        InitPowerPlantChances(data);
 
        data.FireFlyChancePowerPlant = 100;
        data.FireFlyChanceHard = 100;
        data.FireFlyChanceEasy = 100;
 
        data.FireFlyChancePowerPlantAdjustment = 7;
        data.FireFlyChanceHardAdjustment = 10;
        data.FireFlyChanceEasyAdjustment = 10;
 
        data.FireFlyMinChancePowerPlant = 33;
        data.FireFlyMinChanceHard = 33;
        data.FireFlyMinChanceEasy = 20;
 
        data.DoubleNoteChanceEasy = 10;
        data.CoinChanceNormalEasy = 9;
        data.CoinChanceFeverEasy = 15;
 
        return data;
    }
 
    public static ZoneCreationBalancingData GetPowerPlantTestData()
    {
        ZoneCreationBalancingData data = new ZoneCreationBalancingData();
 
        // Zeroing every non-plant value leaves Empty at 0, so with all three plants bought the
        // totals become 5, 10 and 15. The fire fly, note and coin chances stay 0.
        data.Grass1 = 0;
        data.Grass2 = 0;
        data.Grass3 = 0;
        data.Mushroom = 0;
        data.Empty = 0;
        data.PowerPlant1 = 5;
        data.PowerPlant2 = 5;
        data.PowerPlant3 = 5;
 
        data.LeafChance = 10;
        data.LeafChanceWater = 50;
 
        data.MinInteractiveObjectDensity = 650;
        data.MaxInteractiveObjectDensity = 1250;
        data.MinObjectDensity = 150;
        data.MaxObjectDensity = 200;
 
        data.SplineMinHeightDifference = 0;
        data.SplineMaxHeightDifference = 48;
        data.SplineMinDistanceDifference = 100;
        data.SplineMaxDistanceDifference = 200;
 
        InitPowerPlantChances(data);
 
        return data;
    }
 
    /// <summary>
    /// Not idempotent: each call adds onto the current values again. A second call on default data
    /// with coneflower bought lifts PowerPlant1 from 55 to 105.
    /// </summary>
    public static void InitPowerPlantChances(ZoneCreationBalancingData zoneData)
    {
        // With the defaults (Empty 50, each plant 5) and all three plants bought, this gives 55,
        // 60 and 65. A plant not bought just takes the previous total, a zero-width step, so with
        // none bought all three are 50.
        if (ClientInfo.Player.CurrentStage.BoughtPlaceables.Contains("coneflower"))
        {
            zoneData.PowerPlant1 = zoneData.PowerPlant1 + zoneData.Empty;
        }
        else
        {
            zoneData.PowerPlant1 = zoneData.Empty;
        }
 
        if (ClientInfo.Player.CurrentStage.BoughtPlaceables.Contains("berrybush"))
        {
            zoneData.PowerPlant2 = zoneData.PowerPlant2 + zoneData.PowerPlant1;
        }
        else
        {
            zoneData.PowerPlant2 = zoneData.PowerPlant1;
        }
 
        if (ClientInfo.Player.CurrentStage.BoughtPlaceables.Contains("curlystaff"))
        {
            zoneData.PowerPlant3 = zoneData.PowerPlant3 + zoneData.PowerPlant2;
        }
        else
        {
            zoneData.PowerPlant3 = zoneData.PowerPlant2;
        }
    }
 
    /// <summary>
    /// Random.Range with ints excludes the maximum, so the defaults yield 650 to 1249 here and 150
    /// to 199 below. Store the value if it is needed twice.
    /// </summary>
    public int InteractiveObjectDensity { get { return UnityEngine.Random.Range(MinInteractiveObjectDensity, MaxInteractiveObjectDensity); } }
 
    public int ObjectDensity { get { return UnityEngine.Random.Range(MinObjectDensity, MaxObjectDensity); } }
 
    /// <summary>
    /// PowerPlant3 is the highest running total only once InitPowerPlantChances has run; before
    /// that, it is the raw plant value.
    /// </summary>
    public int ObjectSum { get { return PowerPlant3; } }
 
    /// <summary>
    /// Each call lowers the three chances by their adjustments and clamps them at their floors.
    /// From the defaults, power plant reaches 33 on the tenth call (37, then 30 clamped) and hard
    /// on the seventh, while easy lands exactly on 20 after eight.
    /// </summary>
    public void AdjustChances()
    {
        FireFlyChancePowerPlant = FireFlyChancePowerPlant - FireFlyChancePowerPlantAdjustment;
 
        if (FireFlyChancePowerPlant < FireFlyMinChancePowerPlant)
        {
            FireFlyChancePowerPlant = FireFlyMinChancePowerPlant;
        }
 
        FireFlyChanceHard = FireFlyChanceHard - FireFlyChanceHardAdjustment;
 
        if (FireFlyChanceHard < FireFlyMinChanceHard)
        {
            FireFlyChanceHard = FireFlyMinChanceHard;
        }
 
        FireFlyChanceEasy = FireFlyChanceEasy - FireFlyChanceEasyAdjustment;
 
        if (FireFlyChanceEasy < FireFlyMinChanceEasy)
        {
            FireFlyChanceEasy = FireFlyMinChanceEasy;
        }
    }
}
