namespace LH.DataModels
{
	/// <summary>
	/// One target of a task: reach Value of Type for ParamId.
	/// </summary>
	public class TriggerData
	{
		public string ParamId { get; set; }

		public TriggerTypes Type { get; set; }

		public float Value { get; set; }
	}
}
