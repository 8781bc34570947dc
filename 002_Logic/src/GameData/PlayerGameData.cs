using LH.DataModels;

namespace LH.GameData
{
	/// <summary>
	/// The running game's view of the player: the saved profile and the stage being played.
	/// </summary>
	public class PlayerGameData
	{
		public PlayerGameData(PlayerData baseData)
		{
			BaseData = baseData;
		}

		public PlayerData BaseData { get; set; }

		public StageGameData CurrentStage { get; set; }
	}
}
