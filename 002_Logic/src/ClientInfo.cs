using System.Globalization;
using LH.GameData;

/// <summary>
/// The client's shared state: the player and the two managers, reached from everywhere.
/// </summary>
public static class ClientInfo
{
	public static PlayerGameData Player;

	public static CoreStateMgr CoreStateMgr;

	public static CoreUIMgr CoreUIMgr;

	public static CultureInfo CurrentCulture = CultureInfo.InvariantCulture;
}
