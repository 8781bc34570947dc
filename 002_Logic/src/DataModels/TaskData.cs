using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LH.DataModels
{
	/// <summary>
	/// The player's current task: one done count per trigger of its balancing entry.
	/// </summary>
	[DataContract]
	public class TaskData
	{
		[DataMember(Order = 1)]
		public string NameId { get; set; }

		[DataMember(Order = 2)]
		public List<int> TriggerDoneList { get; set; }
	}
}
