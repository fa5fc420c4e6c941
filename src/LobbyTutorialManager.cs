/*
 * Turns the colliders of the lobby buttons and the mailbox off, and back on, while a tutorial
 * runs, and clears the tutorial's scene state when they are turned back on.
 */
using UnityEngine;

public class LobbyTutorialManager : Singleton<LobbyTutorialManager> {

	// 강제로 로비에서 눌러지는 버튼들 담아놓는 곳. 
	// LobbySceneManager 에서 로비버튼들 모두 세팅
	// 실제 로비에서는 DisableAllButtons, EableAllButtons 함수 사용

	public GameObject[] lobbyButtons;
	/// <summary>
	/// Cached in Awake only if the mailbox exists at that moment; EableAllButtons re-enables it
	/// through this reference.
	/// </summary>
	private GameObject obj_post; // Tuto 때 Post Collider 이것 뿐임

	void Awake() {
		if (GameObject.Find("robi_mailbox") != null) {
			obj_post = GameObject.Find("robi_mailbox");
		}
	}

	/// <summary>
	/// 모든 버튼들 막기
	/// </summary>
	public void DisableAllButtons() {
		for (int i = 0; i < lobbyButtons.Length; i++) {
			if (lobbyButtons[i] != null) {
				// Both branches disable the BoxCollider; a button with neither a UIButton nor a
				// BoxCollider is skipped.
				if (lobbyButtons[i].GetComponent<UIButton>() != null) {
					lobbyButtons[i].GetComponent<UIButton>().GetComponent<BoxCollider>().enabled = false;
				} else if (lobbyButtons[i].GetComponent<BoxCollider>() != null) {
					lobbyButtons[i].GetComponent<BoxCollider>().enabled = false;
				}
			}
		}
		if (TutorialManager.GetInstance.tutoUtilCpmpo.tuto_scene == TutorialUtil.en_tuto_scene.lobby && GameObject.Find("robi_mailbox") != null) {
			GameObject.Find("robi_mailbox").GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// 모든 버튼들 켜기
	/// </summary>
	public void EableAllButtons() {
		for (int i = 0; i < lobbyButtons.Length; i++) {
			if (lobbyButtons[i] != null) {
				lobbyButtons[i].GetComponent<BoxCollider>().enabled = true;
				if (lobbyButtons[i].GetComponent<UIButton>() != null) {
					// Resets each button to its Normal state immediately.
					lobbyButtons[i].GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
				}
			}
		}
		if (obj_post != null) {
			obj_post.GetComponent<BoxCollider>().enabled = true;
		}


		if (TutorialManager.GetInstance.tutoUtilCpmpo.tuto_scene == TutorialUtil.en_tuto_scene.lobby) {
			LobbySceneManager.GetInstance.pSceneChangeManager.NoneAniEnterSceneAni();
		} else if (TutorialManager.GetInstance.tutoUtilCpmpo.tuto_scene == TutorialUtil.en_tuto_scene.shop) {
		}
		// Once tuto_scene is none, a later call no longer runs the lobby scene animation branch.
		TutorialManager.GetInstance.tutoUtilCpmpo.tuto_scene = TutorialUtil.en_tuto_scene.none;
	}
}
