// Stand-in for NGUI's UIRoot: the top of a UI hierarchy, scaling screen pixels to UI units.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public float pixelSizeAdjustment { get { return Screen.height > 0 ? (float)manualHeight / Screen.height : 1f; } }
}
