// Stand-in for NGUI's UIWidget: colour, alpha, size, depth and pivot held as state.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	/// <summary>
	/// Only the pivot is stored. NGUI's setter also moves the transform so the widget's corners
	/// stay where they were.
	/// </summary>
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public virtual int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
	public virtual int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
			float x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public override Vector3[] worldCorners { get { return ToWorld(localCorners); } }
}
