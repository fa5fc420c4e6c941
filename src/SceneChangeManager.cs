using UnityEngine;

/// <summary>
/// Lobby scene entry without the entry animation: lets the back key act again.
/// </summary>
public class SceneChangeManager : MonoBehaviour
{
	public void NoneAniEnterSceneAni()
	{
		Singleton<SceneControlManager>.GetInstance.bAniScalePopup = false;
	}
}
