using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Table of the lobby list popups: children holds its rows in the order Reposition stacks them,
/// by name once SortByName has been asked.
/// </summary>
public class Table_Custom : UITable {

	public List<Transform> children = new List<Transform>();

	private bool bSortByName;

	public void SortByName()
	{
		bSortByName = true;
	}

	public override void Reposition()
	{
		children.Clear();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf)
				children.Add(t);
		}
		if (bSortByName)
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		float y = -padding.y;
		foreach (Transform t in children)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			t.localPosition = new Vector3(padding.x - b.min.x, y - b.max.y, t.localPosition.z);
			y -= b.size.y + padding.y * 2f;
		}
	}
}
