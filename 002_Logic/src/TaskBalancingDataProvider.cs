/*
 * Builds the three level tasks shown to the player. Init fills a table of six trigger groups.
 * GenerateTasksForLevel draws three distinct groups and one slot in each, saves those index pairs
 * in PlayerData.TaskRands, and AddTrigger turns each pair into a TriggerData whose target grows
 * with the player's level. LoadTasks rebuilds the same tasks from the saved pairs without drawing
 * again, and the result is cached as one TaskBalancingData until TaskForLevel regenerates it. Init
 * must run first, because the draws divide by the table size.
 */
using System;
using System.Collections.Generic;
using LH.DataModels;
using LH.GameData;
using UnityEngine;

public static class TaskBalancingDataProvider {
    private static string m_TaskLevel = string.Empty;
    private static TaskBalancingData m_TaskBalancingData = null;
    
    /// <summary>
    /// The key is the group index saved in TaskRands; groups 0 and 4 both hold Collect twice, and
    /// AddTrigger tells them apart by group and slot.
    /// </summary>
    private static Dictionary<int, TriggerTypes[]> m_BalancingData = new Dictionary<int, TriggerTypes[]>();

    public static void Init() {
        Debug.Log("TaskBalancingDataProvider Init");
        // Cleared first so a repeated Init does not throw on duplicate keys.
        m_BalancingData.Clear();
        m_BalancingData.Add(0, new TriggerTypes[] {TriggerTypes.Collect, TriggerTypes.Collect});
        m_BalancingData.Add(1, new TriggerTypes[] {TriggerTypes.FeverModeStarted, TriggerTypes.FeverModeDuration});
        m_BalancingData.Add(2, new TriggerTypes[] {TriggerTypes.ScoreReached});
        m_BalancingData.Add(3, new TriggerTypes[] {TriggerTypes.DaysCompleted, TriggerTypes.NightsCompleted, TriggerTypes.RunDuration});
        m_BalancingData.Add(4, new TriggerTypes[] {TriggerTypes.Collect, TriggerTypes.Collect});
        m_BalancingData.Add(5, new TriggerTypes[] {TriggerTypes.OverallJumpDuration, TriggerTypes.JumpDuration});
    }

    private static void GenerateTasksForLevel(PlayerData player) {
        List<TriggerData> triggerList = new List<TriggerData>();
        player.TaskRands = new List<int[]>();
        List<int> selectedBalancingIdxList = new List<int>();

        for (int taskCount = 0; taskCount < 3; taskCount++) {
            // Range's upper bound is exclusive for ints; the modulo maps the draw into 0 to 5 with
            // six groups.
            int balancingDataIdx = UnityEngine.Random.Range(0, Int32.MaxValue) % m_BalancingData.Count;

            // Redraws until the group is unused, so the three tasks come from different groups;
            // this loop ends only if there are at least three groups.
            while (selectedBalancingIdxList.Contains(balancingDataIdx)) {
                balancingDataIdx = UnityEngine.Random.Range(0, Int32.MaxValue) % m_BalancingData.Count;
            }

            selectedBalancingIdxList.Add(balancingDataIdx);

            TriggerTypes[] triggerBalancingGroup = m_BalancingData[balancingDataIdx];
            int triggerValueIdx = UnityEngine.Random.Range(0, Int32.MaxValue) % triggerBalancingGroup.Length;

            // Stored as {group, slot}; AddTrigger and LoadTasks read these pairs back, so the
            // saved order decides the task order.
            player.TaskRands.Add(new int[] {balancingDataIdx, triggerValueIdx});
        }

        AddTrigger(triggerList, player, 0);
        AddTrigger(triggerList, player, 1);
        AddTrigger(triggerList, player, 2);

        m_TaskLevel = "level_" + player.Level;
        m_TaskBalancingData = GenerateNewBalancingEntry("level_" + player.Level, triggerList);
    }

    private static void LoadTasks() {
        // Uses the saved TaskRands, so it needs three entries from an earlier generation; the
        // rebuilt tasks match the generated ones.
        PlayerData player = ClientInfo.Player.BaseData;

        List<TriggerData> triggerList = new List<TriggerData>();
        AddTrigger(triggerList, player, 0);
        AddTrigger(triggerList, player, 1);
        AddTrigger(triggerList, player, 2);

        m_TaskLevel = "level_" + player.Level;
        m_TaskBalancingData = GenerateNewBalancingEntry("level_" + player.Level, triggerList);
    }

    private static void AddTrigger(List<TriggerData> triggerList, PlayerData player, int triggerNum) {
        int balancingDataIdx = player.TaskRands[triggerNum][0];
        TriggerTypes[] triggerGroup = m_BalancingData[balancingDataIdx];
        int triggerValueIdx = player.TaskRands[triggerNum][1];

        TriggerTypes triggerType = triggerGroup[triggerValueIdx];

        // Targets use the next level; Level 5 gives level 6, which means 290 notes, 29 fireflies,
        // a score of 7000 or 4 nights.
        int level = player.Level + 1;

        switch (triggerType) {
            case TriggerTypes.Collect: 
                // Group 0 slot 0 is notes and slot 1 fireflies; group 4 slot 0 is double notes and
                // slot 1 coins.
                if (balancingDataIdx == 0) {
                    if (triggerValueIdx == 0) {
                        triggerList.Add(GenerateNewTriggerEntry(TriggerTypes.Collect, "note", 200 + level * 15));
                    } else {
                        triggerList.Add(GenerateNewTriggerEntry(TriggerTypes.Collect, "firefly", 20 + Mathf.RoundToInt(level * 1.5f)));
                    }
                } else if (balancingDataIdx == 4) {
                    if (triggerValueIdx == 0) {
                        triggerList.Add(GenerateNewTriggerEntry(TriggerTypes.Collect, "double_note", 20 + Mathf.RoundToInt(level * 1.5f)));
                    } else {
                        triggerList.Add(GenerateNewTriggerEntry(TriggerTypes.Collect, "coin", 10 + Mathf.RoundToInt(level * 1.5f)));
                    }
                }
                break;
            case TriggerTypes.NightsCompleted:
                triggerList.Add(GenerateNewTriggerEntry(TriggerTypes.NightsCompleted, string.Empty, 3 + Mathf.RoundToInt(level * 0.2f)));
                break;
            case TriggerTypes.DaysCompleted:
                triggerList.Add(GenerateNewTriggerEntry(TriggerTypes.DaysCompleted, string.Empty, 3 + Mathf.RoundToInt(level * 0.2f)));
                break;
            case TriggerTypes.FeverModeStarted:
                triggerList.Add(GenerateNewTriggerEntry(TriggerTypes.FeverModeStarted, string.Empty, 3 + Mathf.RoundToInt(level * 0.1f)));
                break;
            case TriggerTypes.FeverModeDuration:
                triggerList.Add(GenerateNewTriggerEntry(TriggerTypes.FeverModeDuration, string.Empty, 15 + Mathf.RoundToInt(level * 0.5f)));
                break;
            case TriggerTypes.ScoreReached:
                triggerList.Add(GenerateNewTriggerEntry(TriggerTypes.ScoreReached, string.Empty, 4000 + level * 500));               
                break;
            case TriggerTypes.RunDuration:
                triggerList.Add(GenerateNewTriggerEntry(TriggerTypes.RunDuration, string.Empty, 5 + Mathf.RoundToInt(level * 0.5f)));
                break;
            case TriggerTypes.JumpDuration:
                triggerList.Add(GenerateNewTriggerEntry(TriggerTypes.JumpDuration, string.Empty, 2 + Mathf.RoundToInt(level * 0.2f)));
                break;
            case TriggerTypes.OverallJumpDuration:
                triggerList.Add(GenerateNewTriggerEntry(TriggerTypes.OverallJumpDuration, string.Empty, 20 + level * 2));
                break;
            default:
                break;
        }
    }
    
    private static TriggerData GenerateNewTriggerEntry(TriggerTypes type, string param, int value) {
        TriggerData triggerData = new TriggerData();
        triggerData.ParamId = param;
        triggerData.Type = type;
        triggerData.Value = value;
        return triggerData;
    }

    private static TaskBalancingData GenerateNewBalancingEntry(string nameId, List<TriggerData> triggerList) {
        TaskBalancingData taskBalData = new TaskBalancingData();
        taskBalData.NameId = nameId;
        taskBalData.TriggerList = triggerList;
        return taskBalData;
    }

    /// <summary>
    /// Returns the cached entry; when nothing is cached, it first rebuilds the entry from the
    /// current player's saved pairs.
    /// </summary>
    public static TaskBalancingData GetBalancingData(string nameId) {
        if (m_TaskBalancingData == null) {
            LoadTasks();
        }

        return m_TaskBalancingData;
    }

    internal static string TaskForLevel(PlayerData player) {
        // Draws new pairs and replaces the cached entry; the returned name equals the cached
        // entry's NameId.
        GenerateTasksForLevel(player);
        return "level_" + player.Level;
    }
}
