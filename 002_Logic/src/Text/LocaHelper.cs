using System.Collections.Generic;
using Bellanor.LittleHop.Localization;

namespace MeldeTroLib.Text
{
	/// <summary>
	/// Looks texts up in the table of the current language (CoreStateMgr.LocaConfig).
	/// </summary>
	public static class LocaHelper
	{
		/// <summary>
		/// A key missing from the table gives the key itself.
		/// </summary>
		public static string Tr(string key)
		{
			return Tr(key, key);
		}

		public static string Tr(string key, string fallback)
		{
			string text;
			return CurrentTexts().TryGetValue(key, out text) ? text : fallback;
		}

		/// <summary>
		/// Replaces each key of the dictionary in the text by its value.
		/// </summary>
		public static string Tr(string key, Dictionary<string, string> parameters)
		{
			string text = Tr(key);
			foreach (KeyValuePair<string, string> parameter in parameters)
			{
				text = text.Replace(parameter.Key, parameter.Value);
			}
			return text;
		}

		private static Dictionary<string, string> CurrentTexts()
		{
			switch (CoreStateMgr.LocaConfig.CurrentLanguage)
			{
				case "German":
					return German.Texts;
				case "Chinese":
					return Chinese.Texts;
				default:
					return English.Texts;
			}
		}
	}
}
