/// <summary>
/// The rating prompt through the rating plug-in: each start counts as one use.
/// </summary>
public class AppiraterWrapperAndroidImpl : IAppiraterWrapper
{
	public void Initialize(string appId, AppiraterConfig config, bool debug)
	{
		RatingPlugin.AppLaunched(appId, config.UsesUntilPrompt);
	}
}
