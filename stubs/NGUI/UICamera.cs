// Stand-in for NGUI's UICamera: the touch state the code reads, and Notify, which the player calls to send
// NGUI's events (OnPress, OnClick, OnDrag, OnDrop, ...) to the object a command names.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 delta;
		public GameObject current;
		public GameObject pressed;
	}

	public static MouseOrTouch currentTouch;
	public static GameObject hoveredObject;

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
