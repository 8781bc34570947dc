/*
 * Checks the balancing tables that the game logic reads. These cover task triggers per level,
 * power-plant thresholds that depend on the current stage's bought plants, and fire-fly chances
 * that fall with each adjustment. They also cover ball-level thresholds, the day bonus, and
 * lookups of collectables, shop items and in-app purchases by id. Most tests start from
 * TestGame.NewPlayer, which makes ClientInfo.Player available to providers that read the current
 * player. The asserts pin exact numbers from the tables, so a table change must be matched here.
 */
using System;
using System.Linq;
using System.Reflection;
using LH.DataModels;
using Xunit;

public class BalancingTests
{
	[Fact]
	public void TaskForLevelDrawsThreeDistinctGroups()
	{
		PlayerData player = TestGame.NewPlayer(level: 4);
		// Task drawing is random, so the check repeats 20 times to catch a draw that reuses a
		// group: each pass must name the level task, leave three TaskRands whose first element
		// (the group) differs, and build three triggers.
		for (int i = 0; i < 20; i++)
		{
			Assert.Equal("level_4", TaskBalancingDataProvider.TaskForLevel(player));
			Assert.Equal(3, player.TaskRands.Select(r => r[0]).Distinct().Count());
			Assert.Equal(3, TaskBalancingDataProvider.GetBalancingData("level_4").TriggerList.Count);
		}
	}

	/// <summary>
	/// Each row is a group and slot pair in the task table and the trigger it must yield at level
	/// 4; for example group 0, slot 0 means collecting 275 notes.
	/// </summary>
	[Theory]
	[InlineData(0, 0, TriggerTypes.Collect, "note", 275)]
	[InlineData(0, 1, TriggerTypes.Collect, "firefly", 28)]
	[InlineData(1, 0, TriggerTypes.FeverModeStarted, "", 3)]
	[InlineData(1, 1, TriggerTypes.FeverModeDuration, "", 17)]
	[InlineData(2, 0, TriggerTypes.ScoreReached, "", 6500)]
	[InlineData(3, 0, TriggerTypes.DaysCompleted, "", 4)]
	[InlineData(3, 1, TriggerTypes.NightsCompleted, "", 4)]
	[InlineData(3, 2, TriggerTypes.RunDuration, "", 7)]
	[InlineData(4, 0, TriggerTypes.Collect, "double_note", 28)]
	[InlineData(4, 1, TriggerTypes.Collect, "coin", 18)]
	[InlineData(5, 0, TriggerTypes.OverallJumpDuration, "", 30)]
	[InlineData(5, 1, TriggerTypes.JumpDuration, "", 3)]
	public void TargetsGrowWithTheLevel(int group, int slot, TriggerTypes type, string param, int target)
	{
		PlayerData player = TestGame.NewPlayer(level: 4);
		// All three entries hold the same pair, so the first trigger must come from this row
		// whichever entry it is built from.
		player.TaskRands = Enumerable.Repeat(new[] { group, slot }, 3).ToList();
		// Nulls the provider's private static m_TaskBalancingData by reflection, so
		// GetBalancingData does not reuse data from an earlier call or test.
		typeof(TaskBalancingDataProvider).GetField("m_TaskBalancingData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

		TriggerData trigger = TaskBalancingDataProvider.GetBalancingData("level_4").TriggerList[0];

		Assert.Equal(type, trigger.Type);
		Assert.Equal(param, trigger.ParamId);
		Assert.Equal(target, trigger.Value);
	}

	[Fact]
	public void PowerPlantThresholdsStackOnlyBoughtPlants()
	{
		TestGame.NewPlayer();
		ZoneCreationBalancingData none = ZoneCreationBalancingData.GetDefaultData();
		// With nothing bought, each of the three thresholds is 50.
		Assert.Equal(new[] { 50, 50, 50 }, new[] { none.PowerPlant1, none.PowerPlant2, none.PowerPlant3 });

		ClientInfo.Player.CurrentStage.BoughtPlaceables.AddRange(new[] { "coneflower", "berrybush", "curlystaff" });
		ZoneCreationBalancingData all = ZoneCreationBalancingData.GetDefaultData();
		// Bought plants stack in steps of 5 (55, 60, 65), and ObjectSum equals the last threshold.
		Assert.Equal(new[] { 55, 60, 65 }, new[] { all.PowerPlant1, all.PowerPlant2, all.PowerPlant3 });
		Assert.Equal(65, all.ObjectSum);

		ClientInfo.Player.CurrentStage.BoughtPlaceables.Remove("berrybush");
		ZoneCreationBalancingData some = ZoneCreationBalancingData.GetDefaultData();
		// Without the middle plant only two steps are added, so the second threshold stays at 55
		// and the third reaches only 60.
		Assert.Equal(new[] { 55, 55, 60 }, new[] { some.PowerPlant1, some.PowerPlant2, some.PowerPlant3 });
	}

	[Fact]
	public void AdjustChancesStopsAtTheMinimums()
	{
		TestGame.NewPlayer();
		ZoneCreationBalancingData data = ZoneCreationBalancingData.GetDefaultData();
		data.AdjustChances();
		// One call lowers the power-plant chance to 93 and the hard and easy chances to 90.
		Assert.Equal(new[] { 93, 90, 90 }, new[] { data.FireFlyChancePowerPlant, data.FireFlyChanceHard, data.FireFlyChanceEasy });
		for (int i = 0; i < 9; i++)
		{
			data.AdjustChances();
		}
		// After ten calls in all, the chances rest at 33, 33 and 20 and go no lower.
		Assert.Equal(new[] { 33, 33, 20 }, new[] { data.FireFlyChancePowerPlant, data.FireFlyChanceHard, data.FireFlyChanceEasy });
	}

	[Fact]
	public void BallThresholdsAndDayBonus()
	{
		GlobalBalancingDataProvider.Init();
		Assert.Equal(5, GlobalBalancingDataProvider.GetBallLevelBalancingData(4));
		Assert.Equal(100, GlobalBalancingDataProvider.GetBallLevelBalancingData(26));
		// Level 27 lies past the table and yields -1 instead of a threshold.
		Assert.Equal(-1, GlobalBalancingDataProvider.GetBallLevelBalancingData(27));
		Assert.Equal(180, GlobalBalancingDataProvider.DayBonus(3));
		// A negative day count gives the same bonus as the positive one.
		Assert.Equal(180, GlobalBalancingDataProvider.DayBonus(-3));
	}

	[Fact]
	public void TablesAnswerKnownIdsAndNullForUnknown()
	{
		TestGame.NewPlayer();
		CollectableBalancingData firefly = CollectableBalancingDataProvider.GetBalancingData("firefly");
		Assert.Equal(new[] { 50, 1, 0 }, new[] { firefly.GlobalScorePoints, firefly.NightScorePoints, firefly.FeverScorePoints });
		// An unknown id returns null rather than throwing.
		Assert.Null(CollectableBalancingDataProvider.GetBalancingData("stone"));

		Assert.Equal(CoinShopElementTypes.Clothes, CoinShopBalancingDataProvider.GetBalancingData("costume04").Type);
		Assert.Equal(7, CoinShopBalancingDataProvider.GetBalancingDataList().Count());
		Assert.Null(CoinShopBalancingDataProvider.GetBalancingData("costume03"));

		IapBalancingData pack = IapBalancingDataProvider.GetBalancingData("coinpack02");
		Assert.Equal(("CoinPackage_2", "lh.lh.coinpack02", 13000), (pack.NameId, pack.ITunesId, pack.Count));
		// The IAP lookup keys on the product id such as "coinpack02"; its NameId finds nothing.
		Assert.Null(IapBalancingDataProvider.GetBalancingData("CoinPackage_2"));
		Assert.Equal(5, IapBalancingDataProvider.GetBalancingDataList().Count);
	}
}
