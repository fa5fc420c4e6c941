// Stand-in for NGUI's UIButton: on click it runs its onClick delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider[] c = GetComponents<Collider>();
			return c.Length == 0 || c[0].enabled;
		}
		set
		{
			Collider[] c = GetComponents<Collider>();
			if (c.Length > 0) c[0].enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try { EventDelegate.Execute(onClick); }
			finally { current = null; }
		}
	}
}
