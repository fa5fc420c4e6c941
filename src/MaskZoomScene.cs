/*
 * Empty component: Start and Update do nothing.
 */
using UnityEngine;

public class MaskZoomScene : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}
}
