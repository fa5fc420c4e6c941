// Stand-in for NGUI's UIInput: a text field holding its value, shown on its label, with onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected string mValue = "";
	UILabel mLabel;

	public UILabel label
	{
		get
		{
			// NGUI's label is a plain field that stays null until it is set. This stub takes the
			// first child label, inactive ones included, or makes one.
			if (mLabel == null)
			{
				UILabel[] l = GetComponentsInChildren<UILabel>(true);
				mLabel = l.Length > 0 ? l[0] : NGUITools.AddChild(gameObject).AddComponent<UILabel>();
				mLabel.name = "Label";
			}
			return mLabel;
		}
		set { mLabel = value; }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			ExecuteOnChange();
		}
	}

	public string text { get { return value; } set { this.value = value; } }

	protected virtual void Insert(string text) { value = mValue + text; }

	protected void UpdateLabel() { label.text = mValue; }

	protected void ExecuteOnChange()
	{
		UIInput prev = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = prev; }
	}
}
