using System.Globalization;
using UnityEngine;

/// <summary>
/// Picks the text language and the number culture from the device's language.
/// </summary>
public static class LocaInitializer
{
	public static void InitDefaultLoca()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.German:
				SetLanguage("German", "de-DE");
				break;
			case SystemLanguage.Chinese:
				SetLanguage("Chinese", "zh-CN");
				break;
			default:
				SetLanguage("English", "en-US");
				break;
		}
	}

	private static void SetLanguage(string language, string culture)
	{
		CoreStateMgr.LocaConfig.CurrentLanguage = language;
		ClientInfo.CurrentCulture = new CultureInfo(culture);
		Debug.Log("Language: " + language);
	}
}
