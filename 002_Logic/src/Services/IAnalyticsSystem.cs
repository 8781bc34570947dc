using System.Collections.Generic;

/// <summary>
/// An analytics service that takes named events with parameters.
/// </summary>
public interface IAnalyticsSystem
{
	void StartSession();

	void LogFlurryEventWithParameters(string eventName, Dictionary<string, string> parameters, bool timed);
}
