/*
 * Static helpers that create, migrate and update the player profile held by
 * ProfileMgr<PlayerData>. Creating or converting a profile fills in default lists and equipment,
 * gives it a first task through TaskOperations and saves it. CheckForLevelup, AdjustCoins and
 * UpdateHighScore change a profile in place and then save the current profile. Coin and level
 * changes are announced to subscribers of CoinsChanged and LevelChanged. Game Center score reports
 * and analytics spend events go through DIContainer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LH.GameData;
using LH.DataModels;
using MeldeTroLib.Text;


public static class PlayerOperations
{

    /// <summary>
    /// Invoked after every coin change in AdjustCoins, once the profile has been saved.
    /// </summary>
    public static Action CoinsChanged;

    /// <summary>
    /// Invoked by CheckForLevelup right after Level is incremented, before a new ball is equipped
    /// or a new task is generated.
    /// </summary>
    public static Action LevelChanged;

    /// <summary>
    /// Builds a fresh level 1 profile with empty lists, ball 1 and clothes 0, gives it its first
    /// task and saves it. It always returns true.
    /// </summary>
    public static bool CreateNewPlayer()
    {
        PlayerData player = new PlayerData();
        player.Level = 1;
        player.HighscoreNew = new List<int[]>();
        player.BoughtSets = new List<string>();
		player.BoughtLevel = new List<string>();
		player.BoughtCostumes = new List<string>();
		player.EquippedBall = 1;
		player.EquippedClothes = 0;
        InitFirstTask(player);
        ProfileMgr<PlayerData>.GetProfileMgr().SaveProfile(player);
        
        Debug.Log("Created new player");
        return true;

    }

    /// <summary>
    /// Migrates the current profile in place. Each old Highscore entry becomes a [score, 1] pair,
    /// so {300, 120} becomes {[300,1],[120,1]}. Premium is copied into Coins and the purchase lists
    /// are emptied.
    /// </summary>
    public static bool ConvertToNewProfile()
    {
        PlayerData player = ProfileMgr<PlayerData>.GetProfileMgr().CurrentProfile;
        player.HighscoreNew = new List<int[]>();
        foreach (int i in player.Highscore)
        {
            player.HighscoreNew.Add(new int[]{i, 1});
        }
        
		player.Coins = player.Premium;
		
        player.BoughtSets = new List<string>() { };
		player.BoughtLevel = new List<string>();
		player.BoughtCostumes = new List<string>();
		player.EquippedBall = 1;
		player.EquippedClothes = 0;

		//old profile, so skip tutorial
		player.IntroPlayed = true;
		player.PlayedTutorial = true;

        InitFirstTask(player);

        ProfileMgr<PlayerData>.GetProfileMgr().SaveCurrentProfile();

        Debug.Log("Loaded pre update Profile");
        return true;
    }

    /// <summary>
    /// Assigns the task chosen for the player's current level, so Level must already hold its final
    /// value.
    /// </summary>
    private static void InitFirstTask(PlayerData player)
    {
        TaskOperations.GenerateTask(player, TaskBalancingDataProvider.TaskForLevel(player));
    }

    /// <summary>
    /// A profile counts as valid once it has a current task.
    /// </summary>
    internal static bool IsProfileValid()
    {
        return ProfileMgr<PlayerData>.GetProfileMgr().CurrentProfile.CurrentTask != null;
    }

    /// <summary>
    /// CreateNewPlayer and ConvertToNewProfile both set EquippedBall to 1, so this returns false
    /// for a profile that neither has prepared.
    /// </summary>
    internal static bool IsNewProfileValid()
    {
		return ProfileMgr<PlayerData>.GetProfileMgr().CurrentProfile.EquippedBall != 0;
        
    }

    /// <summary>
    /// IsTaskFullfilled also clears progress on unfinished triggers, so calling this discards
    /// partial progress even when no level is gained. On success the level rises by one and a ball
    /// unlocked at exactly the new level is equipped. The next task is then generated and the
    /// profile saved.
    /// </summary>
    internal static void CheckForLevelup(PlayerData player)
    {
        if (TaskOperations.IsTaskFullfilled(player.CurrentTask))
        {

            player.Level++;
            
            if (LevelChanged != null)
			{
				LevelChanged();
			}

            
            // check if the player level unlocked a new ball, if yes equip it
			if (GlobalBalancingDataProvider.m_ballLevelUnlockTresholds.ContainsValue(player.Level))
			{
				// If several balls share the same threshold, the last one enumerated is the one
				// equipped.
				foreach (KeyValuePair<int, int> pair in GlobalBalancingDataProvider.m_ballLevelUnlockTresholds)
				{
					if (pair.Value == player.Level)
					{
						player.EquippedBall = pair.Key;
					}
				}
			}

            // Runs after Level++ so that TaskForLevel picks the task for the new level.
            TaskOperations.GenerateTask(player, TaskBalancingDataProvider.TaskForLevel(player));
            ProfileMgr<PlayerData>.GetProfileMgr().SaveCurrentProfile();
        }
    }

    

    internal static bool HasEnoughCoins(PlayerData player, int valueneeded)
    {
        return (player.Coins >= valueneeded);
    }

    /// <summary>
    /// Saves before notifying, so CoinsChanged handlers see the stored balance. Only negative
    /// amounts are logged, as coins_spend with the absolute value; for example, -150 logs 150. No
    /// lower bound is checked here; ShopOperations.BuyObject checks HasEnoughCoins before it passes
    /// a negative amount.
    /// </summary>
    internal static void AdjustCoins(PlayerData player, int valueadded, string reason)
    {
        player.Coins += valueadded;
        ProfileMgr<PlayerData>.GetProfileMgr().SaveCurrentProfile();

        if (CoinsChanged != null)
        {
            CoinsChanged();
        }
		
		if (valueadded < 0) {
			DIContainer.GetAnalyticsPluginMgr().GetActivePlugin().LogFlurryEventWithParameters(
                "coins_spend",
                new Dictionary<string, string>(){
                    {
                        "reason",
                        reason
                    },
                    {
                        "value",
                        Math.Abs(valueadded).ToString()
                    }
                }, false);
		}		
    }

    
    /// <summary>
    /// Keeps the five best [score, day count] pairs, highest first. The current stage's result is
    /// appended, sorted ascending by score, reversed and trimmed, so scores 90, 70, 50 plus a new
    /// 80 become 90, 80, 70, 50. Returns early with an error log if any link in the chain is null.
    /// </summary>
    internal static void UpdateHighScore(PlayerGameData player)
    {

        if (player == null)
        {
            Debug.LogError("Player is null - WTF");
            return;
        }

        if (player.BaseData == null)
        {
            Debug.LogError("Player.BaseData is null - WTF");
            return;
        }

        if (player.BaseData.HighscoreNew == null)
        {
            Debug.LogError("Player.BaseData.Highscore is null - WTF");
            return;
        }

        if (player.CurrentStage == null)
        {
            Debug.LogError("Player.CurrentStage is null - WTF");
            return;
        }


        player.BaseData.HighscoreNew.Add(new int[] { player.CurrentStage.GlobalScore, player.CurrentStage.CurrentDayCount});

        player.BaseData.HighscoreNew.Sort(delegate(int[] x, int[] y)
        {
            return x[0].CompareTo(y[0]);
        });

        player.BaseData.HighscoreNew.Reverse();

        if (player.BaseData.HighscoreNew.Count > 5)
        {
            player.BaseData.HighscoreNew.RemoveRange(5, player.BaseData.HighscoreNew.Count - 5);
        }

        // Saved before the online steps, so the local list is kept even when reporting is skipped.
        ProfileMgr<PlayerData>.GetProfileMgr().SaveCurrentProfile();
        // update Game Center Best Player Result ..

        if (!DIContainer.GetGameCenterWrapper().GameCenterIsPlayerAuthenticated())
        {
            Debug.Log("Player is not Authenticated!");
        }
        
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            Debug.Log("Network not reachable!");
			CoreStateMgr.Instance.AsynchStatusController.ShowInfoAndIcon(LocaHelper.Tr(
                    "no_network_connection_msg",
                    "There is no network connection!"), "X");
        }
        
        // try to go online and report the best score
        if ((Application.internetReachability != NetworkReachability.NotReachable) && DIContainer.GetGameCenterWrapper().GameCenterIsPlayerAuthenticated()) {
            // Reports only entry 0, which after the reversal holds the best score.
            DIContainer.GetGameCenterWrapper().GameCenterReportScore(
                Convert.ToInt64(player.BaseData.HighscoreNew[0][0]),
                "lh.lh.highscore");
        }

        
        
    }
   
    
}
