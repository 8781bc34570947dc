using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LH.DataModels;
using LH.GameData;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Puts the game's static state (profile storage, balancing tables, the player) back to a fresh
/// start for each test.
/// </summary>
public static class TestGame
{
	public static PlayerData NewPlayer(int level = 1, int coins = 0)
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "logic-tests-" + Guid.NewGuid() + ".prefs"));
		UnityEngine.Application.internetReachability = UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork;
		CoreStateMgr.LocaConfig.CurrentLanguage = "English";
		TaskBalancingDataProvider.Init();
		CollectableBalancingDataProvider.Init();
		GlobalBalancingDataProvider.Init();
		CoinShopBalancingDataProvider.Init();
		IapBalancingDataProvider.Init();
		DIContainer.GetAnalyticsPluginMgr().Init();

		PlayerOperations.CreateNewPlayer();
		PlayerData player = ProfileMgr<PlayerData>.GetProfileMgr().CurrentProfile;
		player.Level = level;
		player.Coins = coins;
		ClientInfo.Player = new PlayerGameData(player);
		ClientInfo.Player.CurrentStage = new StageGameData();
		StageController.m_currentStage = ClientInfo.Player.CurrentStage;
		return player;
	}

	/// <summary>
	/// Every message logged from now on, until the next call.
	/// </summary>
	public static List<string> Log = new List<string>();

	static TestGame()
	{
		UnityEngine.Application.logMessageReceived += (message, stackTrace, type) => Log.Add(message);
	}

	/// <summary>
	/// Starts the game as the host does, from a new profile, and runs it until the main menu shows.
	/// </summary>
	public static void StartHost()
	{
		UnityEngine.Engine.Reset();
		UnityEngine.Application.systemLanguage = UnityEngine.SystemLanguage.English;
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "logic-tests-" + Guid.NewGuid() + ".prefs"));
		foreach (string scenes in new[] { "Scenes", "StageScenes" })
		{
			typeof(SceneKit).Assembly.GetType(scenes).GetMethod("Register").Invoke(null, null);
		}
		UnityEngine.Application.LoadLevel("Start");
		UnityEngine.Engine.Run(10);
	}

	/// <summary>
	/// Forgets every object of the engine and the two managers' instances.
	/// </summary>
	public static void Reset()
	{
		UnityEngine.Engine.Reset();
		ClientInfo.CoreStateMgr = null;
		ClientInfo.CoreUIMgr = null;
	}

	public static UnityEngine.GameObject Active(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.activeInHierarchy && go.name == name);
	}

	/// <summary>
	/// The active object NAME gets OnClick, as the UI kit sends it, then a frame runs.
	/// </summary>
	public static void Click(string name)
	{
		UnityEngine.GameObject go = Active(name);
		Assert.True(go != null, "no active object named " + name);
		go.SendMessage("OnClick");
		UnityEngine.Engine.Frame();
	}

	public static List<string> CaptureLog()
	{
		Log = new List<string>();
		return Log;
	}
}
