/// <summary>
/// The bought china set: unlocks the "china" level and records the set.
/// </summary>
public class ChinaSet
{
	public void Bought()
	{
		LH.DataModels.PlayerData player = ClientInfo.Player.BaseData;
		if (!player.BoughtLevel.Contains("china"))
		{
			player.BoughtLevel.Add("china");
		}
		if (!player.BoughtSets.Contains("chinaset"))
		{
			player.BoughtSets.Add("chinaset");
		}
	}
}
