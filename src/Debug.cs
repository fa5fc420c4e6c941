using UnityEngine;
using System;

public class Debug  {

	public static bool developerConsoleVisible { get { return UnityEngine.Debug.developerConsoleVisible; } set { UnityEngine.Debug.developerConsoleVisible = value; } }
	public static bool isDebugBuild { get { return UnityEngine.Debug.isDebugBuild; } }



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void Break()
	{
#if ENABLE_LOG
		UnityEngine.Debug.Break();
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void ClearDeveloperConsole()
	{
#if ENABLE_LOG
		UnityEngine.Debug.ClearDeveloperConsole();
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void DebugBreak()
	{
#if ENABLE_LOG
		UnityEngine.Debug.DebugBreak();
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void DrawLine(Vector3 start, Vector3 end)
	{
#if ENABLE_LOG
		UnityEngine.Debug.DrawLine(start, end);
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void DrawLine(Vector3 start, Vector3 end, Color color)
	{
#if ENABLE_LOG
		UnityEngine.Debug.DrawLine(start, end,color);
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
	{
#if ENABLE_LOG
		UnityEngine.Debug.DrawLine(start, end, color, duration);
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
	{
#if ENABLE_LOG
		UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void DrawRay(Vector3 start, Vector3 dir)
	{
#if ENABLE_LOG
		UnityEngine.Debug.DrawRay(start, dir);
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void DrawRay(Vector3 start, Vector3 dir, Color color)
	{
#if ENABLE_LOG
		UnityEngine.Debug.DrawRay(start, dir, color);
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
	{
#if ENABLE_LOG
		UnityEngine.Debug.DrawRay(start, dir, color, duration);
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
	{
#if ENABLE_LOG
		UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
#endif
	}


	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void Log(object message)
	{
#if ENABLE_LOG
		UnityEngine.Debug.Log(message);
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void Log(object message, UnityEngine.Object context)
	{
#if ENABLE_LOG
		UnityEngine.Debug.Log(message, context);
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void LogError(object message)
	{
#if ENABLE_LOG
		UnityEngine.Debug.LogError(message);
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void LogError(object message, UnityEngine.Object context)
	{
#if ENABLE_LOG
		UnityEngine.Debug.LogError(message, context);
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void LogException(Exception exception)
	{
#if ENABLE_LOG
		UnityEngine.Debug.LogException(exception);
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void LogException(Exception exception, UnityEngine.Object context)
	{
#if ENABLE_LOG
		UnityEngine.Debug.LogException(exception, context);
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void LogWarning(object message)
	{
#if ENABLE_LOG
		UnityEngine.Debug.LogWarning(message);
#endif
	}



	[System.Diagnostics.Conditional("ENABLE_LOG")]
	public static void LogWarning(object message, UnityEngine.Object context)
	{
#if ENABLE_LOG
		UnityEngine.Debug.LogWarning(message, context);
#endif
	}
}
