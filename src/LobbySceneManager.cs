using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbySceneManager : Singleton<LobbySceneManager>
{
	public GameObject _settingDialog;
	public GameObject _myProfilePopup;
	public bool _bClick;
	public int _requestcnt;
	public UILabel PostCnt_txt;
	public UILabel User_Gold_txt;
	public Control_LobbyTamer pControl_LobbyTamer;
	public SceneChangeManager pSceneChangeManager;
	public bool _owlClickable = true;
	public List<NoticeInfo> bigImage_NoticeList = new List<NoticeInfo>();

	public void ResetOwl() { ResetOwl(false); }
	public void ResetOwl(bool b) { }
	public IEnumerator CheckOwlAni() { yield return null; }
	public void RecievePostCnt(string data) { }
	public void RecieveRequestCnt(string data) { }
	public IEnumerator ClosePopup() { yield return null; }
	public void RefreshUI() { }
	public void RefreshLobbyInfo() { }
	public void CheckOpenNotice() { }
	public void CheckShowDailyMission() { }
	public void ReceiveNoticeInfo(bool b, string url) { }
	public void EnterAniFinished() { }
	public void TutorialModeFinishinLobby() { }
	public void OnButtonDown_Post() { }
	public void OnButtonDown_WaitingRoom() { }
}
