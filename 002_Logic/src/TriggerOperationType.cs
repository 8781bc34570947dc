/// <summary>
/// How a registered value changes a trigger's done count.
/// </summary>
public enum TriggerOperationType
{
	Add,
	Increment,
	Set,
	MaxSet
}
