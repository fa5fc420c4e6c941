// Stand-in for NGUI's UIPanel: depth, alpha, render queue and a clipping region with its offset.
using UnityEngine;

public class UIPanel : UIRect
{
	public enum RenderQueue { Automatic, StartAt, Explicit }

	public delegate void OnClippingMoved(UIPanel panel);

	[System.NonSerialized] public OnClippingMoved onClipMove;
	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 1280f, 720f);

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset == value) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	/// <summary>
	/// This stub always gives the clip range's size. NGUI gives the screen size when the panel does
	/// not clip.
	/// </summary>
	public Vector2 GetViewSize() { return new Vector2(mClipRange.z, mClipRange.w); }

	public override Vector3[] localCorners
	{
		get
		{
			float x0 = mClipOffset.x + mClipRange.x - 0.5f * mClipRange.z;
			float y0 = mClipOffset.y + mClipRange.y - 0.5f * mClipRange.w;
			float x1 = x0 + mClipRange.z, y1 = y0 + mClipRange.w;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public override Vector3[] worldCorners { get { return ToWorld(localCorners); } }
}
