// Stand-in for NGUI's UIScrollView: moves its panel's content on drag and reset.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Horizontal;
	UIProgressBar mVertical;
	bool mPressed, mSaved;
	Vector3 mStartPos;
	Vector2 mStartClip;

	public UIPanel panel
	{
		get
		{
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p : gameObject.AddComponent<UIPanel>();
		}
	}

	public UIProgressBar verticalScrollBar
	{
		get
		{
			// NGUI leaves a missing scroll bar null. This stub makes one on a new child.
			if (mVertical == null)
			{
				GameObject go = NGUITools.AddChild(gameObject);
				go.name = "verticalScrollBar";
				mVertical = go.AddComponent<UIProgressBar>();
			}
			return mVertical;
		}
		set { mVertical = value; }
	}

	void Awake() { Save(); }

	void Save()
	{
		if (mSaved) return;
		mSaved = true;
		mStartPos = transform.localPosition;
		mStartClip = panel.clipOffset;
	}

	public void ResetPosition()
	{
		Save();
		transform.localPosition = mStartPos;
		panel.clipOffset = mStartClip;
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
	}

	public void Press(bool pressed)
	{
		mPressed = pressed;
	}

	public void Drag()
	{
		if (!mPressed || UICamera.currentTouch == null) return;
		Vector2 d = UICamera.currentTouch.delta;
		if (movement == Movement.Horizontal) d.y = 0f;
		else if (movement == Movement.Vertical) d.x = 0f;
		MoveRelative(new Vector3(d.x, d.y, 0f));
	}

	/// <summary>
	/// The wheel delta is ignored. NGUI's Scroll moves the content by it.
	/// </summary>
	public void Scroll(float delta) { }

	public void UpdatePosition() { }
}
