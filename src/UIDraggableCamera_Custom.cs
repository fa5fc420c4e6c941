using UnityEngine;

/// <summary>
/// Add this script to a camera to be able to drag it around in 2D or 3D, or to scroll it with the mouse wheel.
/// </summary>
public class UIDraggableCamera_Custom: UIDraggableCamera
{
	public UIDraggableCamera_Custom(){
	}
	/// <summary>
	/// Exposes the base camera's drag-started state for callers outside the class.
	/// </summary>
	public bool isDragStart()
	{
		return mDragStarted;
	}
	public bool isPress(){
		return mPressed;
}
}
