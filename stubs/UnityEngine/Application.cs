// Stand-in for the engine's Application and its enums: device state set by the host, scene loading, the log event.
using System.Globalization;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Arabic, Chinese, Czech, Danish, Dutch, English, Finnish, French, German, Greek, Italian, Japanese, Korean,
		Norwegian, Polish, Portuguese, Russian, Spanish, Swedish, Turkish, Unknown
	}

	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		/// <summary>Raised by every Debug.Log* call.</summary>
		public static event LogCallback logMessageReceived;

		/// <summary>Host-facing: the device's network (default ReachableViaLocalAreaNetwork).</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Host-facing: the device language (default from the current UI culture: German, Chinese, else English).</summary>
		public static SystemLanguage systemLanguage { get; set; } = LanguageOfCulture();
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		/// <summary>The scene last loaded with LoadLevel.</summary>
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>Destroys every scene object not kept with DontDestroyOnLoad, then builds the scene (see Engine.RegisterScene).</summary>
		public static void LoadLevel(string name) => Engine.LoadScene(name, false);

		/// <summary>Builds the scene beside the objects already there.</summary>
		public static void LoadLevelAdditive(string name) => Engine.LoadScene(name, true);

		/// <summary>The scene is built at the start of the next frame, and the operation is done then.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string name) => Engine.LoadSceneAsync(name);
		internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

		private static SystemLanguage LanguageOfCulture()
		{
			switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
			{
				case "de": return SystemLanguage.German;
				case "zh": return SystemLanguage.Chinese;
				default: return SystemLanguage.English;
			}
		}

		internal static void Reset()
		{
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			systemLanguage = LanguageOfCulture();
			backgroundLoadingPriority = ThreadPriority.Normal;
			loadedLevelName = "";
		}
	}
}
