// Stands in for UnityEngine.Input: scripted touches (see Engine.Touch: Began on one object, a few Moved frames and
// Ended on another, one phase a frame, the ray hitting the object under the finger).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly Queue<Touch> touches = new Queue<Touch>();
		static readonly Queue<GameObject> targets = new Queue<GameObject>();
		static Touch? touch;
		internal static GameObject target;

		internal static void Queue(GameObject from, GameObject to)
		{
			Vector2 start = new Vector2(Screen.width / 2, Screen.height / 2), end = from == to ? start : start + new Vector2(0f, Screen.height / 4);
			Step(from, start, TouchPhase.Began);
			for (int i = 0; i < 3 && from != to; i++)
				Step(to, end, TouchPhase.Moved);
			Step(to, end, TouchPhase.Ended);
		}

		static void Step(GameObject t, Vector2 at, TouchPhase phase)
		{
			targets.Enqueue(t);
			touches.Enqueue(new Touch { position = at, phase = phase });
		}

		internal static void BeginFrame()
		{
			touch = touches.Count > 0 ? touches.Dequeue() : (Touch?)null;
			target = targets.Count > 0 ? targets.Dequeue() : null;
		}

		internal static void Clear()
		{
			touches.Clear();
			targets.Clear();
			touch = null;
			target = null;
		}

		/// <summary>
		/// At most one touch exists per frame in this stub, unlike Unity, which reports every
		/// finger on the screen.
		/// </summary>
		public static int touchCount { get { return touch != null ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (touch == null || index != 0)
				throw new ArgumentException("Index out of bounds.");
			return touch.Value;
		}

		/// <summary>
		/// With no scripted touch this gives the screen centre, unlike Unity, which keeps reporting
		/// the last pointer position.
		/// </summary>
		public static Vector3 mousePosition { get { return touch != null ? (Vector3)touch.Value.position : new Vector3(Screen.width / 2, Screen.height / 2, 0f); } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && touch != null && touch.Value.phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && touch != null && touch.Value.phase == TouchPhase.Ended; }
	}
}
