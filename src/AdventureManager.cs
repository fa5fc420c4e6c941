using UnityEngine;

public class AdventureManager : Singleton<AdventureManager>
{
	public class InfoPanel : MonoBehaviour
	{
		public void OnButtonDown_ClosePopup()
		{
		}
	}

	public InfoPanel AdventureInfoPanel;

	public void ReceiveAdventureInfo(string data)
	{
	}

	public void OnButtonDown_BackToLobby()
	{
	}
}
