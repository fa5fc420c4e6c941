/*
 * Exit confirmation popup: only the yes button loads the lobby before closing.
 */
using UnityEngine;

public class Control_Popup_ExitGame : PopupManager
{
	public override void Start()
	{
		base.Start();
	}

	public override void Close()
	{
		base.Close();
	}

	public void OnButtonDown(GameObject obj)
	{
		// Other buttons only close the popup.
		if (obj.name == "03_Btn_Yes")
		{
			StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Lobby));
			Close();            
		}
		else
		{
			Close();
		}
	}

	public void OnYesButtonDown()
	{

	}
	public void OnNoButtonDown()
	{

	}
}
