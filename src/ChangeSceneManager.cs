using UnityEngine;
using System.Collections;

/// <summary>
/// Black mask that fades in before a sub-scene change and fades out after it.
/// </summary>
public class ChangeSceneManager : Singleton<ChangeSceneManager>
{
	public UISprite _blackMask;

	private readonly float fadeTime = 0.3f;

	void Awake()
	{
		_blackMask.gameObject.SetActive(false);
	}

	public IEnumerator SetBlackZoomMask(bool bShow)
	{
		if (bShow)
		{
			_blackMask.alpha = 0f;
			_blackMask.gameObject.SetActive(true);
			TweenAlpha.Begin(_blackMask.gameObject, fadeTime, 1f);
			yield return new WaitForSeconds(fadeTime);
		}
		else
		{
			TweenAlpha.Begin(_blackMask.gameObject, fadeTime, 0f);
			yield return new WaitForSeconds(fadeTime);
			_blackMask.gameObject.SetActive(false);
		}
	}
}
