// Stand-in for NGUI's UIDraggableCamera: a camera moved by press and drag.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
	public Vector2 scale = Vector2.one;
	public bool smoothDragStart = true;
	protected bool mPressed = false;
	protected bool mDragStarted = false;

	public void Press(bool isPressed)
	{
		if (isPressed) mDragStarted = false;
		mPressed = isPressed;
	}

	public void Drag(Vector2 delta)
	{
		if (smoothDragStart && !mDragStarted)
		{
			mDragStarted = true;
			return;
		}
		transform.localPosition -= new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
	}
}
