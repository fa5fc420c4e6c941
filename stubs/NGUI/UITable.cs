// Stand-in for NGUI's UITable: stacks its children downward by their widget bounds when asked to reposition.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;

	public bool repositionNow { set { if (value) enabled = true; } }

	public List<Transform> children { get { return GetChildList(); } }

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}

	protected virtual void Start()
	{
		Reposition();
		enabled = false;
	}

	protected virtual void Update()
	{
		Reposition();
		enabled = false;
	}

	public virtual void Reposition()
	{
		RepositionVariableSize(GetChildList());
	}

	protected void RepositionVariableSize(List<Transform> children)
	{
		float y = -padding.y;
		foreach (Transform t in children)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			t.localPosition = new Vector3(padding.x - b.min.x, y - b.max.y, t.localPosition.z);
			y -= b.size.y + padding.y * 2f;
		}
	}
}
