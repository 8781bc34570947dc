/*
 * Checks that ShopOperations.BuyObject charges coins and records what was bought, and checks the
 * text LocaConverter builds from the English, German and Chinese tables. Placeables land in the
 * current stage's BoughtPlaceables, and clothes land in the player's BoughtCostumes. The language
 * tests switch CoreStateMgr.LocaConfig.CurrentLanguage, which is shared, and set it back to
 * English afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Bellanor.LittleHop.Localization;
using LH.DataModels;
using Xunit;

public class ShopAndTextTests
{
	[Fact]
	public void BuyingAPlaceableChargesAndPlacesIt()
	{
		TestGame.NewPlayer(coins: 1000);
		// A berrybush takes 1000 down to 700.
		Assert.True(ShopOperations.BuyObject(ClientInfo.Player, CoinShopBalancingDataProvider.GetBalancingData("berrybush")));
		Assert.Equal(700, ClientInfo.Player.BaseData.Coins);
		Assert.Contains("berrybush", ClientInfo.Player.CurrentStage.BoughtPlaceables);
	}

	[Fact]
	public void BuyingClothesAddsTheCostume()
	{
		TestGame.NewPlayer(coins: 1500);
		// costume02 uses up all 1500 coins, so a price equal to the balance is accepted.
		Assert.True(ShopOperations.BuyObject(ClientInfo.Player, CoinShopBalancingDataProvider.GetBalancingData("costume02")));
		Assert.Equal(0, ClientInfo.Player.BaseData.Coins);
		Assert.Equal(new[] { "costume02" }, ClientInfo.Player.BaseData.BoughtCostumes);
	}

	[Fact]
	public void TooFewCoinsBuyNothing()
	{
		// 299 coins are not enough for a coneflower; the call returns false and neither coins nor
		// placeables change.
		TestGame.NewPlayer(coins: 299);
		Assert.False(ShopOperations.BuyObject(ClientInfo.Player, CoinShopBalancingDataProvider.GetBalancingData("coneflower")));
		Assert.Equal(299, ClientInfo.Player.BaseData.Coins);
		Assert.Empty(ClientInfo.Player.CurrentStage.BoughtPlaceables);
	}

	/// <summary>
	/// Yields nine rows per language: Collect with the "note" parameter, then eight trigger types
	/// with no parameter, 27 rows in all.
	/// </summary>
	public static IEnumerable<object[]> TaskLines()
	{
		foreach (string language in new[] { "English", "German", "Chinese" })
		{
			yield return new object[] { language, TriggerTypes.Collect, "note" };
			foreach (TriggerTypes type in new[] { TriggerTypes.NightsCompleted, TriggerTypes.DaysCompleted, TriggerTypes.FeverModeStarted, TriggerTypes.FeverModeDuration, TriggerTypes.ScoreReached, TriggerTypes.JumpDuration, TriggerTypes.OverallJumpDuration, TriggerTypes.RunDuration })
			{
				yield return new object[] { language, type, "" };
			}
		}
	}

	[Theory]
	[MemberData(nameof(TaskLines))]
	public void EachTriggerTypeHasATaskLine(string language, TriggerTypes type, string param)
	{
		CoreStateMgr.LocaConfig.CurrentLanguage = language;
		// The value 12.6 has to appear as 13, so it is rounded, not cut to 12.
		string line = LocaConverter.GetTaskLabelText(type, param, 12.6f);
		CoreStateMgr.LocaConfig.CurrentLanguage = "English";

		Assert.Contains("13", line);
		// No placeholder braces and no raw tsk_ key may be left in the finished line.
		Assert.DoesNotContain("{", line);
		Assert.DoesNotContain("}", line);
		Assert.DoesNotContain("tsk_", line);
		if (param != "")
		{
			// With a parameter, the line must contain that language's tsk_param_ text for it.
			Dictionary<string, string> table = language == "German" ? German.Texts : language == "Chinese" ? Chinese.Texts : English.Texts;
			Assert.Contains(table["tsk_param_" + param], line);
		}
	}

	[Fact]
	public void TaskLinesInEnglish()
	{
		CoreStateMgr.LocaConfig.CurrentLanguage = "English";
		// "note" becomes "golden notes", and the value and noun are wrapped in the [ff0000]…[-]
		// colour tags.
		Assert.Equal("Collect [ff0000]275 golden notes[-] in one run!", LocaConverter.GetTaskLabelText(TriggerTypes.Collect, "note", 275));
		Assert.Equal("Reach [ff0000]6500 points[-] in one run!", LocaConverter.GetTaskLabelText(TriggerTypes.ScoreReached, "", 6500));
		// For ScoreReached, the "daynight" and "day" parameters come back as these bare key names.
		Assert.Equal("tsk_desc_nightscorereached", LocaConverter.GetTaskLabelText(TriggerTypes.ScoreReached, "daynight", 5));
		Assert.Equal("tsk_desc_dayscorereached", LocaConverter.GetTaskLabelText(TriggerTypes.ScoreReached, "day", 5));
		// An empty Collect parameter leaves the literal word "param" in the line.
		Assert.Equal("Collect [ff0000]5 param[-] in one run!", LocaConverter.GetTaskLabelText(TriggerTypes.Collect, "", 5));
		// An enum value with no case gives this fixed message.
		Assert.Equal("Trigger Type is missing!", LocaConverter.GetTaskLabelText((TriggerTypes)99, "", 5));
	}

	[Fact]
	public void PlaceableNameAndDescription()
	{
		TestGame.NewPlayer();
		Assert.Equal("Berry Bush", LocaConverter.GetPlaceableObjectName("berrybush"));
		Assert.StartsWith("The magic berries", LocaConverter.GetPlaceableObjectDesc("berrybush"));
		// An id that is not a placeable, such as the costume02 costume, gives an empty name.
		Assert.Equal(string.Empty, LocaConverter.GetPlaceableObjectName("costume02"));
		CoreStateMgr.LocaConfig.CurrentLanguage = "German";
		Assert.Equal(German.Texts["item_curlystaff_name"], LocaConverter.GetPlaceableObjectName("curlystaff"));
		CoreStateMgr.LocaConfig.CurrentLanguage = "English";
	}

	[Fact]
	public void TheThreeTablesHoldTheSameKeys()
	{
		// Keys are sorted first, so only the key sets are compared, not dictionary order.
		Assert.Equal(English.Texts.Keys.OrderBy(k => k), German.Texts.Keys.OrderBy(k => k));
		Assert.Equal(English.Texts.Keys.OrderBy(k => k), Chinese.Texts.Keys.OrderBy(k => k));
		Assert.Equal("德文", Chinese.Texts["mo_btn_german"]); // the German button names German, not English
	}
}
