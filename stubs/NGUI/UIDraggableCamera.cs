// Stand-in for NGUI's UIDraggableCamera: only the drag settings and press state that UIDraggableCamera_Custom reads.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
	public bool smoothDragStart = true;
	protected bool mPressed = false;
	protected bool mDragStarted = false;
}
