// Stands in for UnityEngine.Input: one scripted touch (Began, then Ended) and key presses from Engine.Touch/Key.
using System;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
	}

	public static class Input
	{
		static GameObject queued;
		static bool touchQueued;
		static KeyCode keyQueued, key;
		static int phase;
		internal static GameObject target;

		internal static void Queue(GameObject t, KeyCode k)
		{
			if (k != KeyCode.None)
				keyQueued = k;
			else
			{
				queued = t;
				touchQueued = true;
			}
		}

		internal static void BeginFrame()
		{
			key = keyQueued;
			keyQueued = KeyCode.None;
			if (phase == 1)
				phase = 2;
			else
			{
				phase = 0;
				target = null;
				if (touchQueued)
				{
					phase = 1;
					target = queued;
					touchQueued = false;
					queued = null;
				}
			}
		}

		internal static void Clear()
		{
			queued = target = null;
			touchQueued = false;
			keyQueued = key = KeyCode.None;
			phase = 0;
		}

		public static int touchCount { get { return phase != 0 ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (phase == 0 || index != 0)
				throw new ArgumentException("Index out of bounds.");
			return new Touch { position = mousePosition, phase = phase == 1 ? TouchPhase.Began : TouchPhase.Ended };
		}

		public static Vector3 mousePosition { get { return new Vector3(Screen.width / 2, Screen.height / 2, 0f); } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && phase == 1; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && phase == 2; }
		public static bool GetKeyDown(KeyCode k) { return k == key; }
	}
}
