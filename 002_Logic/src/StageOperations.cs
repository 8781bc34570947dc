/*
 * Applies in-stage events to a StageGameData: collected items update counters and scores, and
 * switching day part can start a new landscape day. Bought placeables are recorded.
 */
using UnityEngine;
using LH.GameData;
using LH.DataModels;

public static class StageOperations
{
    /// <summary>
    /// Only the four known ids increment a counter, but every id receives the score points from its
    /// balancing entry. The global score is flagged when the item is a firefly.
    /// </summary>
    internal static void CollectItem(StageGameData stage, string nameId)
    {
        CollectableBalancingData collectableBalancingData = CollectableBalancingDataProvider.GetBalancingData(nameId);
		if (nameId == "note") {
            stage.NotesCollected++;
        }
		else if (nameId == "double_note")
        {
            stage.DoubleNotesCollected++;
        }
        else if (nameId == "firefly")
        {
            stage.FireFliesCollected++;
        }
        else if (nameId == "coin")
        {
            stage.CoinsCollected++;
        }

        stage.ModifyFeverScore(collectableBalancingData.FeverScorePoints);
        stage.ModifyNightScore(collectableBalancingData.NightScorePoints);
        stage.AddGlobalScore(collectableBalancingData.GlobalScorePoints, nameId == "firefly");
    }

    internal static void SwitchDayTime(StageGameData stage, DayPartTypes dayPart)
    {
        stage.SwitchDayPart(dayPart);
        // A new day starts only on a switch to AM, and only when a landscape manager exists.
        if (dayPart == DayPartTypes.AM && CreateLandscapeManager.Instance != null) CreateLandscapeManager.Instance.NewDay();
    }
    

    internal static void AddBoughtPlaceable(StageGameData stage, string placeable)
    {
        stage.BoughtPlaceables.Add(placeable);
    }

}
