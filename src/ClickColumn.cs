/*
 * Records the clicked row's label text as the waiting room's selected user, then greys that row's
 * background after dimming every tagged row.
 */
using UnityEngine;

public class ClickColumn : MonoBehaviour {

	public void ClickUserColumn(UILabel label, UISprite bg)
	{
		GameObject.Find("WaitingRoomManager").GetComponent<WaitingRoomManager>()._selectUser = label.text;
		// All rows are reset first so only the clicked row keeps the highlight.
		setColorEveryColumn();
		bg.color = new Color(0.5f,0.5f,0.5f);
	}

	private void setColorEveryColumn()
	{
		GameObject[] user_column = GameObject.FindGameObjectsWithTag("user_column");
		for(int i = 0; i < user_column.Length; i ++)
		{
			(user_column[i].transform.GetComponentInChildren<UISprite>()).color = new Color(1f,1f,1f,0.4f);
		}
	}
}
