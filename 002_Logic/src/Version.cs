using UnityEngine;

/// <summary>
/// The client's version number, split into its parts.
/// </summary>
public static class Version
{
	public const string VersionNumber = "1.0.0";

	public static int Major;
	public static int Minor;
	public static int Build;

	public static void ParseVersionNumber()
	{
		string[] parts = VersionNumber.Split('.');
		Major = int.Parse(parts[0]);
		Minor = int.Parse(parts[1]);
		Build = int.Parse(parts[2]);
		Debug.Log("Version " + Major + "." + Minor + "." + Build);
	}
}
