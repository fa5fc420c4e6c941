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
		children.AddRange(GetChildList());
		if (bSortByName)
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		RepositionVariableSize(children);
	}
}
