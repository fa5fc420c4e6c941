using UnityEngine;

public class SceneChangeManager : MonoBehaviour
{
	public void NoneAniEnterSceneAni()
	{
	}
}
