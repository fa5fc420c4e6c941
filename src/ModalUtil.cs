/*
 * Fades a modal backdrop sprite in each time its object is enabled, tweening alpha from 0.1 to the
 * shared modalAlphaVal over 0.1 seconds.
 */
using UnityEngine;

/// <summary>
/// modal by styles
/// </summary>
public class ModalUtil : MonoBehaviour
{
	public UISprite _modalSprite;
	UITweener.Method method;

	void Awake()
	{
		_modalSprite.alpha = 0.1f;
	}

	void OnEnable()
	{
		// Resetting alpha here makes every re-enable start from 0.1, even after an earlier fade
		// finished.
		_modalSprite.alpha = 0.1f;
		TweenAlpha alphaTween = TweenAlpha.Begin(_modalSprite.gameObject, 0.1f, Singleton<GameData>.GetInstance.modalAlphaVal);
		alphaTween.method = method;
		alphaTween.eventReceiver = gameObject;
		alphaTween.delay = 0.01f;
	}

	void OnPress(bool bPress)
	{
		GameObject Lobby_parent = GameObject.Find ("MainLobbyUI");
		if(Lobby_parent && Singleton<LobbySceneManager>.GetInstance._bClick) //로비에서 버튼을 연속으로 누르는 경우 방지
		{
			return;
		}
	}
}
