// Stand-in for NGUI's UIViewport: the corners that bound a camera's view.
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	public Transform topLeft { get; set; }
	public Transform bottomRight { get; set; }
}
