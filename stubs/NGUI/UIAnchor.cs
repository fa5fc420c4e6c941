// Stand-in for NGUI's UIAnchor: which screen side an object keeps to; no layout is done here.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
	public bool runOnlyOnce = true;
	public Vector2 pixelOffset = Vector2.zero;

	void Update()
	{
		if (runOnlyOnce) enabled = false;
	}
}
