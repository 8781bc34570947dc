/*
 * Covers how the player profile is loaded, checked, converted, saved and changed. Start points
 * PlayerPrefs at a given file, initializes the task and global balancing providers, and runs
 * InitializeData on a CoreStateMgr whose object is inactive, which loads or creates
 * ClientInfo.Player. Store saves a PlayerData through ProfileMgr so the next InitializeData reads
 * it. The other tests call PlayerOperations and TaskOperations directly on a player from
 * TestGame.NewPlayer. They check levels, coins, highscores, trigger progress, and the analytics
 * and toaster lines in the captured log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LH.DataModels;
using LH.GameData;
using UnityEngine;
using Xunit;

public class ProfileTests
{
	private static CoreStateMgr NewCoreStateMgr()
	{
		GameObject go = new GameObject("CoreStateMgr");
		// Inactive, so AddComponent does not run Awake; the tests call InitializeData themselves.
		go.active = false;
		return go.AddComponent<CoreStateMgr>();
	}

	private static void Start(string prefsFile)
	{
		// The variable chooses the PlayerPrefs file, so starting twice with one path acts as a
		// restart.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		TaskBalancingDataProvider.Init();
		GlobalBalancingDataProvider.Init();
		NewCoreStateMgr().InitializeData();
	}

	private static void Store(PlayerData player)
	{
		ProfileMgr<PlayerData>.GetProfileMgr().SaveProfile(player);
	}

	[Fact]
	public void ANewPlayerIsCreatedOnceAndFoundByTheNextStart()
	{
		TestGame.NewPlayer();
		string prefs = Path.Combine(Path.GetTempPath(), "profile-" + Guid.NewGuid() + ".prefs");
		List<string> log = TestGame.CaptureLog();
		Start(prefs);
		Assert.Contains("Created new player", log);
		ClientInfo.Player.BaseData.Coins = 420;
		ProfileMgr<PlayerData>.GetProfileMgr().SaveCurrentProfile();
		// A fingerprint of the task: its done counts joined, followed by its name.
		string task = string.Join(",", ClientInfo.Player.BaseData.CurrentTask.TriggerDoneList) + ClientInfo.Player.BaseData.CurrentTask.NameId;

		log = TestGame.CaptureLog();
		Start(prefs);
		// The second start finds the saved profile and keeps its level, coins and task.
		Assert.DoesNotContain("Created new player", log);
		Assert.Equal(1, ClientInfo.Player.BaseData.Level);
		Assert.Equal(420, ClientInfo.Player.BaseData.Coins);
		Assert.Equal(task, string.Join(",", ClientInfo.Player.BaseData.CurrentTask.TriggerDoneList) + ClientInfo.Player.BaseData.CurrentTask.NameId);
	}

	[Fact]
	public void AnInvalidOrUnreadableProfileIsReplaced()
	{
		PlayerData player = TestGame.NewPlayer(coins: 99);
		player.CurrentTask = null;
		// A profile without a current task is stored, to be found invalid.
		Store(player);
		List<string> log = TestGame.CaptureLog();
		NewCoreStateMgr().InitializeData();
		Assert.Contains("Created new player", log);
		// It is replaced by a new player, so the stored 99 coins are gone.
		Assert.Equal(0, ClientInfo.Player.BaseData.Coins);

		// Unreadable text under the profile key is replaced as well.
		PlayerPrefs.SetString("Profile_PlayerData", "<not a profile");
		log = TestGame.CaptureLog();
		NewCoreStateMgr().InitializeData();
		Assert.Contains("Created new player", log);
		Assert.NotNull(ClientInfo.Player.BaseData.CurrentTask);
	}

	[Fact]
	public void AnOldProfileIsConverted()
	{
		PlayerData player = TestGame.NewPlayer();
		player.EquippedBall = 0;
		player.Highscore = new List<int> { 500, 300 };
		player.Premium = 70;
		player.IntroPlayed = false;
		// EquippedBall 0, Highscore, Premium and IntroPlayed false make this an old-format
		// profile.
		Store(player);

		List<string> log = TestGame.CaptureLog();
		NewCoreStateMgr().InitializeData();

		PlayerData converted = ClientInfo.Player.BaseData;
		Assert.Contains("Loaded pre update Profile", log);
		// Each old score becomes [score, 1], Premium moves to Coins and ball 0 becomes 1.
		Assert.Equal(new[] { new[] { 500, 1 }, new[] { 300, 1 } }, converted.HighscoreNew);
		Assert.Equal(70, converted.Coins);
		Assert.Equal(1, converted.EquippedBall);
		Assert.True(converted.IntroPlayed && converted.PlayedTutorial);
	}

	private static void FinishTask(PlayerData player)
	{
		List<TriggerData> triggers = TaskBalancingDataProvider.GetBalancingData(player.CurrentTask.NameId).TriggerList;
		for (int i = 0; i < triggers.Count; i++)
		{
			// Sets each trigger's done count to its target; TriggerDoneList needs at least as many
			// entries as there are triggers.
			player.CurrentTask.TriggerDoneList[i] = (int)triggers[i].Value;
		}
	}

	[Fact]
	public void AFinishedTaskLevelsUp()
	{
		PlayerData player = TestGame.NewPlayer(level: 1);
		FinishTask(player);
		PlayerOperations.CheckForLevelup(player);

		Assert.Equal(2, player.Level);
		Assert.Equal(2, player.EquippedBall);
		Assert.Equal("level_2", player.CurrentTask.NameId);
		// The next task starts with every count at 0, and the new level is already saved.
		Assert.Equal(new[] { 0, 0, 0 }, player.CurrentTask.TriggerDoneList);
		Assert.True(ProfileMgr<PlayerData>.GetProfileMgr().LoadCurrentProfile());
		Assert.Equal(2, ProfileMgr<PlayerData>.GetProfileMgr().CurrentProfile.Level);

		// The new task is unfinished, so a second check does not level up.
		PlayerOperations.CheckForLevelup(player);
		Assert.Equal(2, player.Level);
	}

	[Fact]
	public void SpendingCoinsIsReported()
	{
		PlayerData player = TestGame.NewPlayer(coins: 100);
		int changes = 0;
		// The callback counts each coin change.
		PlayerOperations.CoinsChanged = () => changes++;
		List<string> log = TestGame.CaptureLog();

		PlayerOperations.AdjustCoins(player, 50, "won");
		PlayerOperations.AdjustCoins(player, -30, "bought seed");
		// The callback is static, so it is cleared before other tests run.
		PlayerOperations.CoinsChanged = null;

		Assert.Equal(120, player.Coins);
		Assert.Equal(2, changes);
		Assert.Single(log, l => l.StartsWith("Analytics event coins_spend"));
		// Only the spending is reported, and its value is given as 30, not -30.
		Assert.Contains("Analytics event coins_spend: reason=bought seed, value=30", log);
	}

	[Fact]
	public void TheHighscoreKeepsTheBestFive()
	{
		TestGame.NewPlayer();
		PlayerGameData player = ClientInfo.Player;
		foreach (int score in new[] { 10, 70, 30, 50, 20, 60 })
		{
			// A fresh stage per score, so each update sees only that score.
			player.CurrentStage = new StageGameData();
			player.CurrentStage.AddGlobalScore(score, true);
			PlayerOperations.UpdateHighScore(player);
		}
		// Of six scores the lowest, 10, drops out, and the rest are kept best first.
		Assert.Equal(new[] { 70, 60, 50, 30, 20 }, player.BaseData.HighscoreNew.ConvertAll(h => h[0]));
		Assert.Equal(1, player.BaseData.HighscoreNew[0][1]);
	}

	[Fact]
	public void TheHighscoreChecksEachPart()
	{
		TestGame.NewPlayer();
		List<string> log = TestGame.CaptureLog();
		PlayerOperations.UpdateHighScore(null);
		PlayerOperations.UpdateHighScore(new PlayerGameData(null));
		PlayerGameData noList = new PlayerGameData(new PlayerData());
		PlayerOperations.UpdateHighScore(noList);
		PlayerGameData noStage = new PlayerGameData(new PlayerData { HighscoreNew = new List<int[]>() });
		PlayerOperations.UpdateHighScore(noStage);

		// Each missing part logs one line and returns; a null player comes first, then its base
		// data, its highscore list and its stage.
		Assert.Equal(new[] { "Player is null - WTF", "Player.BaseData is null - WTF", "Player.BaseData.Highscore is null - WTF", "Player.CurrentStage is null - WTF" }, log);
		// Without a stage, nothing is added to the list.
		Assert.Empty(noStage.BaseData.HighscoreNew);
	}

	[Fact]
	public void AFinishedTriggerIsSavedToastedAndReported()
	{
		// The full host start gives the toaster that the trigger toast needs.
		TestGame.StartHost();
		PlayerData player = ClientInfo.Player.BaseData;
		List<TriggerData> triggers = TaskBalancingDataProvider.GetBalancingData(player.CurrentTask.NameId).TriggerList;
		List<string> log = TestGame.CaptureLog();

		TaskOperations.RegisterTrigger(player, triggers[0].Type, triggers[0].ParamId, TriggerOperationType.Set, (int)triggers[0].Value, "2");
		TaskOperations.RegisterTrigger(player, triggers[1].Type, triggers[1].ParamId, TriggerOperationType.Set, (int)triggers[1].Value, "bought");
		player.Level = 100;
		// Registered after the level changes, the third trigger keeps its count at 0.
		TaskOperations.RegisterTrigger(player, triggers[2].Type, triggers[2].ParamId, TriggerOperationType.Set, (int)triggers[2].Value, "2");
		// Five seconds let queued toasts show.
		UnityEngine.Engine.Run(5);

		Assert.Equal(new[] { (int)triggers[0].Value, (int)triggers[1].Value, 0 }, player.CurrentTask.TriggerDoneList);
		Assert.True(ProfileMgr<PlayerData>.GetProfileMgr().LoadCurrentProfile());
		Assert.Equal((int)triggers[1].Value, ProfileMgr<PlayerData>.GetProfileMgr().CurrentProfile.CurrentTask.TriggerDoneList[1]);
		// Exactly one toaster label line appears, for the first trigger, with its text from
		// LocaConverter.
		Assert.Equal(new[] { "label ToasterText: " + LocaConverter.GetTaskLabelText(triggers[0].Type, triggers[0].ParamId, triggers[0].Value) }, log.Where(l => l.StartsWith("label ToasterText")));
		Assert.Contains("Analytics event task_completed: task=level_1, value=2, param=" + triggers[0].ParamId, log);
		// The last argument of RegisterTrigger is reported as the event's value.
		Assert.Contains("Analytics event task_completed: task=level_1, value=bought, param=" + triggers[1].ParamId, log);
	}
}
