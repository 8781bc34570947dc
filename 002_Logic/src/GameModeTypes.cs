/// <summary>
/// Normal play or fever mode; StageGameData.ModifyFeverScore switches between them.
/// </summary>
public enum GameModeTypes
{
	Normal,
	Fever
}
