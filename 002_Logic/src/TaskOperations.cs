/*
 * Tracks progress on the player's current task. A TaskData keeps a TriggerDoneList that is
 * parallel by index to the balancing TriggerList, and each entry counts toward that trigger's
 * target Value. Game events call RegisterTrigger, which updates the first unfinished matching
 * trigger. When that trigger reaches its target, RegisterTrigger saves the profile and reports
 * completion to CoreStateMgr and analytics. GenerateTask creates the list with one zero per
 * trigger, and IsTaskFullfilled checks all targets after clearing unfinished progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LH.DataModels;

public static class TaskOperations
{
    /// <summary>
    /// Only the first trigger that matches type and parameter and is still below its target gets
    /// updated; later matches are ignored for this event. Returns true only when that update
    /// reaches the target, and then overwrites value with the target. Example: target 10, progress
    /// 8 and Add 5 give 13, returning true with value 10.
    /// </summary>
    private static bool UpdateTriggerDoneRequirements(TaskData task, TriggerTypes type, string triggerName, TriggerOperationType operationType, ref int value)
    {
        TaskBalancingData taskBalancingData = TaskBalancingDataProvider.GetBalancingData(task.NameId);
        List<TriggerData> balancingTriggerList = taskBalancingData.TriggerList;
        List<int> playerTriggerDoneList = task.TriggerDoneList;

        if (balancingTriggerList != null && playerTriggerDoneList != null)
        {
            for (int i = 0; i < balancingTriggerList.Count; i++)
            {
                TriggerData triggerData = balancingTriggerList[i];
                int nessecaryCount = (int)triggerData.Value;
                if (playerTriggerDoneList[i] < nessecaryCount && triggerData.Type.Equals(type) && triggerData.ParamId.Equals(triggerName))
                {
                    UpdateTriggerValue(operationType, value, playerTriggerDoneList, i);

                    if (playerTriggerDoneList[i] >= balancingTriggerList[i].Value)
                    {
                        value = (int)balancingTriggerList[i].Value; //because the value will be published!
                        Debug.Log("trigger done with " + playerTriggerDoneList[i] + "   and trigger value " + balancingTriggerList[i].Value + "   and passed value " + value);
                        return true;
                    }

                    return false;

                }
            }
        }

        return false;
    }

    /// <summary>
    /// Applies one operation to entry i, then clamps it at zero so a negative Add or Set cannot
    /// leave negative progress. Increment ignores value, and MaxSet keeps the larger of the stored
    /// and given numbers.
    /// </summary>
    private static void UpdateTriggerValue(TriggerOperationType operationType, int value, List<int> triggerDone, int i)
    {
        switch (operationType)
        {
            case TriggerOperationType.Add:
                triggerDone[i] += value;
                break;
            case TriggerOperationType.Increment:
                triggerDone[i]++;
                break;
            case TriggerOperationType.Set:
                triggerDone[i] = value;
                break;
            case TriggerOperationType.MaxSet:
                triggerDone[i] = Math.Max(value, triggerDone[i]);
                break;
            default:
                break;
        }

        if (triggerDone[i] < 0)
        {
            triggerDone[i] = 0;
        }
    }


    /// <summary>
    /// Shorthand that adds one to the matching trigger.
    /// </summary>
    public static void RegisterTrigger(PlayerData owner, TriggerTypes type, string triggerName)
    {
        RegisterTrigger(owner, type, triggerName, TriggerOperationType.Increment, 1);
    }

    /// <summary>
    /// Does nothing once ClientInfo's player is at level 100 or above. An empty flurryValue is
    /// replaced by the current stage's night count, so StageController.m_currentStage must be set.
    /// The profile is saved only when a trigger completes.
    /// </summary>
    public static void RegisterTrigger(PlayerData owner, TriggerTypes type, string paramName, TriggerOperationType operationType, int value, string flurryValue = "")
    {
        if(ClientInfo.Player.BaseData.Level >= 100) //no more tasks for us!
            return;
        if(flurryValue == string.Empty)
        {
            flurryValue = StageController.m_currentStage.CurrentNightCount.ToString();
        }

        if (UpdateTriggerDoneRequirements(owner.CurrentTask, type, paramName, operationType, ref value))
        {
            ProfileMgr<PlayerData>.GetProfileMgr().SaveCurrentProfile();
            PublishTriggerCompleted(owner.CurrentTask.NameId, type, paramName, value, flurryValue);
        }
    }


    /// <summary>
    /// Notifies CoreStateMgr first, then logs task_completed with the task, the value string and
    /// the parameter.
    /// </summary>
    private static void PublishTriggerCompleted(string taskName, TriggerTypes type, string paramName, int value, string flurryValue)
    {
        Debug.Log("PublishTriggerCompleted: " + type + " for task " + taskName + "   with value " + value);
        CoreStateMgr.Instance.OnTriggerCompleted(taskName, type, paramName, value, flurryValue);

        DIContainer.GetAnalyticsPluginMgr().GetActivePlugin().LogFlurryEventWithParameters(
            "task_completed",
            new Dictionary<string, string>(){
                {
                    "task",
                    taskName
                },
                {
                    "value",
                    flurryValue
                },
                {
                    "param",
                    paramName
                }
            }, false);
    }


    /// <summary>
    /// taskNameId must exist in the balancing data. Progress starts at zero for every trigger, and
    /// the new task replaces any previous one.
    /// </summary>
    public static void GenerateTask(PlayerData player, string taskNameId)
    {
        TaskBalancingData taskData = TaskBalancingDataProvider.GetBalancingData(taskNameId);
        TaskData taskDataPlayer = new TaskData();
        taskDataPlayer.NameId = taskData.NameId;
        taskDataPlayer.TriggerDoneList = new List<int>();
        foreach (TriggerData data in taskData.TriggerList)
        {
            taskDataPlayer.TriggerDoneList.Add(0);
        }
        player.CurrentTask = taskDataPlayer;
    }


    /// <summary>
    /// Zeroes every trigger that has not reached its target, so partial progress is discarded while
    /// finished triggers keep their counts. For example, progress [10, 3] against targets [10, 5]
    /// becomes [10, 0].
    /// </summary>
    public static void ResetNotCompletedTrigger(TaskData task)
    {
        TaskBalancingData taskData = TaskBalancingDataProvider.GetBalancingData(task.NameId);

        for (int i = 0; i < taskData.TriggerList.Count; i++)
        {

            if (task.TriggerDoneList[i] < taskData.TriggerList[i].Value)
            {
                task.TriggerDoneList[i] = 0;
            }

        }
    }

    /// <summary>
    /// Resets unfinished triggers first, so each check discards partial progress. Returns true only
    /// when every trigger is at or above its target; a task with no triggers counts as fulfilled.
    /// </summary>
    internal static bool IsTaskFullfilled(TaskData task)
    {

        ResetNotCompletedTrigger(task);

        TaskBalancingData taskData = TaskBalancingDataProvider.GetBalancingData(task.NameId);
        for (int i = 0; i < taskData.TriggerList.Count; i++)
        {
            if (task.TriggerDoneList[i] < taskData.TriggerList[i].Value)
            {
                return false;
            }
        }
        return true;
    }
}
