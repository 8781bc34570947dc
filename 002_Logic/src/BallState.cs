/// <summary>
/// Two values for a ball's state: Big and Small.
/// </summary>
public enum BallState
{
	Big,
	Small
}
