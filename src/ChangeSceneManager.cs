using UnityEngine;
using System.Collections;

public class ChangeSceneManager : Singleton<ChangeSceneManager>
{
	public IEnumerator SetBlackZoomMask(bool bShow)
	{
		yield return null;
	}
}
