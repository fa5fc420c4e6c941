// Stand-in for NGUI's WindowDragTilt: tilts a window while it is dragged; nothing to draw here.
using UnityEngine;

public class WindowDragTilt : MonoBehaviour
{
	public float degrees = 30f;
}
