/// <summary>
/// The prompt that asks the player to rate the app.
/// </summary>
public interface IAppiraterWrapper
{
	void Initialize(string appId, AppiraterConfig config, bool debug);
}
