/*
 * The player's saved profile as a data contract. The Order numbers fix the element order that the
 * DataContract serializer writes and reads back, so a new field takes the next free number instead
 * of one already in use.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LH.DataModels
{
	/// <summary>
	/// The saved profile. Highscore and Premium are the old format's fields, kept so an old profile
	/// can still be read and converted.
	/// </summary>
	[DataContract]
	public class PlayerData
	{
		[DataMember(Order = 1)]
		public int Level { get; set; }

		[DataMember(Order = 2)]
		public List<int> Highscore { get; set; }

		[DataMember(Order = 3)]
		public List<int[]> HighscoreNew { get; set; }

		[DataMember(Order = 4)]
		public int Premium { get; set; }

		[DataMember(Order = 5)]
		public int Coins { get; set; }

		/// <summary>
		/// Set ids, such as "chinaset" added by ChinaSet.Bought, which does not add an id a second
		/// time.
		/// </summary>
		[DataMember(Order = 6)]
		public List<string> BoughtSets { get; set; }

		[DataMember(Order = 7)]
		public List<string> BoughtLevel { get; set; }

		[DataMember(Order = 8)]
		public List<string> BoughtCostumes { get; set; }

		[DataMember(Order = 9)]
		public int EquippedBall { get; set; }

		[DataMember(Order = 10)]
		public int EquippedClothes { get; set; }

		[DataMember(Order = 11)]
		public bool IntroPlayed { get; set; }

		[DataMember(Order = 12)]
		public bool PlayedTutorial { get; set; }

		/// <summary>
		/// The task in progress; TaskOperations.RegisterTrigger receives this whole profile
		/// whenever a run's stat changes.
		/// </summary>
		[DataMember(Order = 13)]
		public TaskData CurrentTask { get; set; }

		[DataMember(Order = 14)]
		public List<int[]> TaskRands { get; set; }

		[DataMember(Order = 15)]
		public bool HasBoughtIAP { get; set; }

		[DataMember(Order = 16)]
		public bool BoughtCoinMultiplier { get; set; }
	}
}
