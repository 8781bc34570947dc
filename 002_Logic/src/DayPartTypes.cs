/// <summary>
/// The two halves of a run's day; StageGameData counts a day on each switch to AM and a night on
/// each switch to PM.
/// </summary>
public enum DayPartTypes
{
	AM,
	PM
}
