// Stands in for UnityEngine.PlayerPrefs: kept in a file in $UNITY_PREFS_DIR (default ~/.cardgame-prefs), written on each change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		internal static string Folder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("UNITY_PREFS_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cardgame-prefs");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		static string FilePath { get { return Path.Combine(Folder, "prefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}

		internal static void Unload() { values = null; }

		static void Set(string key, string value)
		{
			Values[key] = value;
			// Unity keeps set values in memory until Save or application quit, while this stub
			// rewrites the whole file on every SetString and SetInt.
			Save();
		}

		static string Get(string key)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : null;
		}

		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Save();
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Values)
				sb.Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(kv.Value)).Append('\n');
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}
	}
}
