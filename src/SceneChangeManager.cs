using UnityEngine;

/// <summary>
/// Lobby scene entry: brings the lobby buttons back in place without the entry animation and
/// lets the back key act again.
/// </summary>
public class SceneChangeManager : MonoBehaviour
{
	public GameObject[] _lobbyButtonGroups;

	public void NoneAniEnterSceneAni()
	{
		if (_lobbyButtonGroups != null)
		{
			for (int i = 0; i < _lobbyButtonGroups.Length; i++)
			{
				if (_lobbyButtonGroups[i] != null)
					_lobbyButtonGroups[i].SetActive(true);
			}
		}
		Singleton<SceneControlManager>.GetInstance.bAniScalePopup = false;
	}
}
