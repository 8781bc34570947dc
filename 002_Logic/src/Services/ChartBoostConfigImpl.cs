/// <summary>
/// The ad service's app id and signature.
/// </summary>
public class ChartBoostConfigImpl
{
	public string AppId = "YOUR_CHARTBOOST_APP_ID";
	public string AppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
}
