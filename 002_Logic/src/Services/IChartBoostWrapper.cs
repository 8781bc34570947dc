/// <summary>
/// Interstitial ads.
/// </summary>
public interface IChartBoostWrapper
{
	void StartChartBoost(ChartBoostConfigImpl config);

	void ShowInterstitialWithLocation(string location);
}
