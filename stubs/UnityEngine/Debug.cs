// Stands in for UnityEngine.Debug: writes to standard error and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>
		/// Always true here, whatever the build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static bool developerConsoleVisible { get; set; }

		public static void Log(object message) { Write(LogType.Log, message, null); }
		public static void Log(object message, Object context) { Write(LogType.Log, message, null); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, null); }
		public static void LogError(object message) { Write(LogType.Error, message, null); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message, null); }
		public static void LogException(Exception e)
		{
			string stack = string.Join("\n", Array.FindAll((e.StackTrace ?? "").Split('\n'), l => !l.Contains("System.Reflection.") && !l.Contains("(wrapper")));
			Write(LogType.Exception, e.GetType().Name + ": " + e.Message, stack);
		}
		public static void LogException(Exception e, Object context) { LogException(e); }
		/// <summary>
		/// These draw nothing, and Break below does not pause as it does in the Unity editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
		public static void Break() { }
		public static void DebugBreak() { }
		public static void ClearDeveloperConsole() { }

		static void Write(LogType type, object message, string stack)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text + (stack != null ? "\n" + stack : ""));
			Application.RaiseLog(text, stack ?? "", type);
		}
	}
}
