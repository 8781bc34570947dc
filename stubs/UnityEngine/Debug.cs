// Stand-in for the engine's Debug: log lines to the console (errors prefixed "ERROR: ", warnings "WARNING: "), raising Application.logMessageReceived.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		private static readonly object s_Lock = new object();

		public static void Log(object message) => Write(LogType.Log, message, "");
		public static void LogWarning(object message) => Write(LogType.Warning, message, "");
		public static void LogError(object message) => Write(LogType.Error, message, "");
		public static void LogError(object message, Object context) => Write(LogType.Error, message, "");

		/// <summary>Logged as an error with its stack trace.</summary>
		public static void LogException(Exception exception) =>
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");

		private static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "WARNING: " : "ERROR: ";
			lock (s_Lock)
				Console.Out.WriteLine(prefix + text + (stackTrace.Length > 0 ? Environment.NewLine + stackTrace : ""));
			Application.RaiseLog(text, stackTrace, type);
		}
	}
}
