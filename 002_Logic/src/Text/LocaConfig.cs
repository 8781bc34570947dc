/// <summary>
/// The language the texts are shown in: English, German or Chinese.
/// </summary>
public class LocaConfig
{
	public string CurrentLanguage = "English";
}
