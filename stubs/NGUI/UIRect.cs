// Stand-in for NGUI's UIRect: the base of widgets and panels, with its anchor points.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }
	public abstract Vector3[] localCorners { get; }
	public abstract Vector3[] worldCorners { get; }

	public void SetAnchor(Transform t)
	{
		if (leftAnchor == null) leftAnchor = new AnchorPoint();
		if (rightAnchor == null) rightAnchor = new AnchorPoint(1f);
		if (bottomAnchor == null) bottomAnchor = new AnchorPoint();
		if (topAnchor == null) topAnchor = new AnchorPoint(1f);
		// Only the targets are set. NGUI's SetAnchor then resets and updates the anchors so the
		// rect follows its target, but nothing here moves the rect.
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
	}

	public void ResetAnchors() { }

	protected Vector3[] ToWorld(Vector3[] c)
	{
		Vector3[] w = new Vector3[c.Length];
		for (int i = 0; i < c.Length; i++) w[i] = transform.TransformPoint(c[i]);
		return w;
	}
}
