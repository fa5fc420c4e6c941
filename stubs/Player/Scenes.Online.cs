// Stands in for the Unity project's scenes and prefabs (see Scenes.cs): the online part (friend battle invitation).
using System;
using UnityEngine;

public static partial class Scenes
{
	static void RegisterOnline()
	{
		Engine.RegisterPrefab("Prefabs/Popup_ReceiveFriendBattle", g =>
		{
			Control_Popup_ReceiveFriendBattle p = g.AddComponent<Control_Popup_ReceiveFriendBattle>();
			foreach (string n in new[] { "Button_Battle", "Button_Wait", "Button_Reject" })
				ArgButton(Child(g, n), p, "OnButtonDown_Status");
		});
	}
}
