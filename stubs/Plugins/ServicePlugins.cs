// Stand-ins for the service plug-ins: sign-in that never signs in, ads and the rating prompt that
// show nothing, and analytics that logs each event with its parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SignInPlugin
{
	public static bool IsSignedIn
	{
		get { return false; }
	}

	public static void SignIn()
	{
		Debug.Log("Sign-in: no sign-in service here, not signed in");
	}

	public static void ReportScore(long score, string board)
	{
	}
}

public static class AdsPlugin
{
	public static string AppId { get; private set; }

	public static void Start(string appId, string appSignature)
	{
		AppId = appId;
	}

	public static void ShowInterstitial(string location)
	{
	}
}

public static class RatingPlugin
{
	public static int Uses { get; private set; }

	public static void AppLaunched(string appId, int usesUntilPrompt)
	{
		Uses++;
	}
}

public static class AnalyticsPlugin
{
	public static void StartSession(string apiKey)
	{
	}

	public static void LogEvent(string name, Dictionary<string, string> parameters, bool timed)
	{
		Debug.Log("Analytics event " + name + ": " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}
