/*
 * Passes session start and events straight to AnalyticsPlugin with one fixed API key;
 * AnalyticsPluginMgr starts the session in Init.
 */
using System.Collections.Generic;

/// <summary>
/// Analytics through the analytics plug-in.
/// </summary>
public class FlurryAnalyticsImpl : IAnalyticsSystem
{
	private const string ApiKey = "YOUR_FLURRY_API_KEY";

	public void StartSession()
	{
		AnalyticsPlugin.StartSession(ApiKey);
	}

	public void LogFlurryEventWithParameters(string eventName, Dictionary<string, string> parameters, bool timed)
	{
		AnalyticsPlugin.LogEvent(eventName, parameters, timed);
	}
}
