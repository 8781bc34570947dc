/// <summary>
/// The store's public key for this app.
/// </summary>
public static class GoogleAppKeyConfig
{
	private const string AppKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	public static string GetAppKey()
	{
		return AppKey;
	}
}
