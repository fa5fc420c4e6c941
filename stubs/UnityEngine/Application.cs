// Stands in for UnityEngine.Application: scene loading through Engine, settings read from the environment.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = Hugarian
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Stored only; Engine.Frame always steps 1/28 s whatever this is set to.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// Settable here, unlike Unity's read-only property; the environment value is matched
		/// case-insensitively.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = Setting("UNITY_PLATFORM", RuntimePlatform.Android);
		public static SystemLanguage systemLanguage { get; set; } = Setting("UNITY_LANGUAGE", SystemLanguage.English);
		public static NetworkReachability internetReachability { get; set; } = Setting("UNITY_REACHABILITY", NetworkReachability.ReachableViaLocalAreaNetwork);

		public static string persistentDataPath { get { return PlayerPrefs.Folder; } }

		static T Setting<T>(string name, T fallback) where T : struct
		{
			T v;
			return Enum.TryParse(Environment.GetEnvironmentVariable(name) ?? "", true, out v) ? v : fallback;
		}

		public static void LoadLevel(string name) { Engine.LoadScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadScene(name); }
		public static void Quit() { Engine.Quit(); }
		/// <summary>
		/// Only logs the address; Unity would open it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		internal static void RaiseLog(string condition, string stack, LogType type)
		{
			LogCallback cb = logMessageReceived;
			if (cb != null)
				cb(condition, stack, type);
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
