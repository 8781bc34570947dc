/// <summary>
/// What a task trigger counts; the task texts are named after these values.
/// </summary>
public enum TriggerTypes
{
	Collect,
	NightsCompleted,
	DaysCompleted,
	FeverModeStarted,
	FeverModeDuration,
	ScoreReached,
	JumpDuration,
	OverallJumpDuration,
	RunDuration
}
