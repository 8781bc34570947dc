/// <summary>
/// The analytics plug-ins; Flurry is the active one.
/// </summary>
public class AnalyticsPluginMgr : ExchangeablePluginMgr<AvailableAnalyticsPlugins, IAnalyticsSystem>
{
	public override void Init()
	{
		Register(AvailableAnalyticsPlugins.Flurry, new FlurryAnalyticsImpl());
		SetActivePlugin(AvailableAnalyticsPlugins.Flurry);
		GetActivePlugin().StartSession();
	}
}
