// Stand-in for the engine's PlayerPrefs: typed key/value pairs kept in one file (PLAYERPREFS_FILE, else ~/.playerprefs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// The file has one entry a line: a type letter (s, i, f), a tab, the key, a tab, the value, with
	/// backslash, tab, CR and LF written as \\, \t, \r, \n. It is read on first use (and again when the
	/// path changes) and written on every change and on Save, so a later process finds the values.
	/// </summary>
	public static class PlayerPrefs
	{
		private static readonly object s_Lock = new object();
		private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		private static string s_LoadedPath;

		public static string GetString(string key, string defaultValue = "") => Get(key) is string s ? s : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key) is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key) is float f ? f : defaultValue;
		public static void SetString(string key, string value) => Change(() => s_Values[key] = value ?? "");
		public static void SetInt(string key, int value) => Change(() => s_Values[key] = value);
		public static void SetFloat(string key, float value) => Change(() => s_Values[key] = value);
		public static bool HasKey(string key) => Get(key) != null;
		public static void DeleteKey(string key) => Change(() => s_Values.Remove(key));
		public static void DeleteAll() => Change(s_Values.Clear);
		public static void Save() => Change(() => { });

		/// <summary>The file in use: the PLAYERPREFS_FILE environment variable, else .playerprefs in the user's home.</summary>
		internal static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return !string.IsNullOrEmpty(path) ? path : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");
			}
		}

		private static object Get(string key)
		{
			lock (s_Lock)
			{
				Load();
				return s_Values.TryGetValue(key, out object v) ? v : null;
			}
		}

		private static void Change(Action change)
		{
			lock (s_Lock)
			{
				Load();
				change();
				Write();
			}
		}

		private static void Load()
		{
			string path = FilePath;
			if (path == s_LoadedPath)
				return;
			s_LoadedPath = path;
			s_Values.Clear();
			if (!File.Exists(path))
				return;
			CultureInfo inv = CultureInfo.InvariantCulture;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				if (parts[0] == "s")
					s_Values[key] = text;
				else if (parts[0] == "i" && int.TryParse(text, NumberStyles.Integer, inv, out int i))
					s_Values[key] = i;
				else if (parts[0] == "f" && float.TryParse(text, NumberStyles.Float, inv, out float f))
					s_Values[key] = f;
			}
		}

		private static void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in s_Values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string text = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(s_LoadedPath));
			if (!string.IsNullOrEmpty(dir))
				Directory.CreateDirectory(dir);
			string temp = s_LoadedPath + ".tmp";
			File.WriteAllText(temp, sb.ToString(), new UTF8Encoding(false));
			File.Move(temp, s_LoadedPath, true);
		}

		private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'r' ? '\r' : c == 'n' ? '\n' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
