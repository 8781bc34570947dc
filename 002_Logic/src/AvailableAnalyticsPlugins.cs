/// <summary>
/// Keys for the analytics plug-ins; AnalyticsPluginMgr registers and activates Flurry.
/// </summary>
public enum AvailableAnalyticsPlugins
{
	Flurry
}
