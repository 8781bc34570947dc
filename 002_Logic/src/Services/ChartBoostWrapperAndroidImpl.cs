/// <summary>
/// Interstitial ads through the ads plug-in.
/// </summary>
public class ChartBoostWrapperAndroidImpl : IChartBoostWrapper
{
	public void StartChartBoost(ChartBoostConfigImpl config)
	{
		AdsPlugin.Start(config.AppId, config.AppSignature);
	}

	public void ShowInterstitialWithLocation(string location)
	{
		AdsPlugin.ShowInterstitial(location);
	}
}
