using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Waiting room: keeps the user picked in the list and shows a duel invitation from another user.
/// </summary>
public class WaitingRoomManager : Singleton<WaitingRoomManager>
{
	public string _selectUser = string.Empty;

	public void OnReceiveDual(string data)
	{
		Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;
		Dictionary<string, object> param = dict != null ? dict["param"] as Dictionary<string, object> : null;
		if (param == null)
			return;

		int f_usn = param.ContainsKey("f_usn") ? Convert.ToInt32(param["f_usn"].ToString()) : 0;
		int op_class = param.ContainsKey("Class") ? Convert.ToInt32(param["Class"].ToString()) : 0;
		string nickname = param.ContainsKey("nn") ? param["nn"].ToString() : string.Empty;

		Singleton<DialogManager>.GetInstance.ShowBattleRequestPopup(f_usn, op_class, nickname);
	}
}
