// Stand-in for NGUI's UIWrapContent: reuses a few rows of a scroll view as it moves; subclasses decide how.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;
	public bool cullContent = true;
	protected Transform mTrans;
	protected UIPanel mPanel;
	protected UIScrollView mScroll;
	protected bool mHorizontal = false;

	protected virtual void Start()
	{
		if (CacheScrollView()) mPanel.onClipMove = OnMove;
		WrapContent();
	}

	protected virtual void OnMove(UIPanel panel) { WrapContent(); }

	protected bool CacheScrollView()
	{
		mTrans = transform;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
		if (mScroll == null) return false;
		mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
		return true;
	}

	public void SortAlphabetically()
	{
		if (!CacheScrollView()) return;
		System.Collections.Generic.List<Transform> list = new System.Collections.Generic.List<Transform>();
		for (int i = 0; i < mTrans.childCount; i++) list.Add(mTrans.GetChild(i));
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++)
		{
			list[i].localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(list[i], i);
		}
	}

	/// <summary>
	/// This does nothing here. NGUI's WrapContent moves rows that leave the panel's view to its
	/// other end and calls UpdateItem for each one.
	/// </summary>
	public virtual void WrapContent() { }

	protected virtual void UpdateItem(Transform item, int index) { }
}
