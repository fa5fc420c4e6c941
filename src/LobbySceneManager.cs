/*
 * Drives the lobby screen: Start fills the labels, asks the server for the post and friend request
 * counts, and then begins either the entry popups or the tutorial. The count replies come back
 * through RecievePostCnt and RecieveRequestCnt, and each one redraws the labels. CheckOpenNotice
 * opens at most one entry popup per call and returns, so the next popup appears only when it is
 * called again; the GameData flags it checks keep a popup from showing twice. The buttons share
 * the _bClick lock, which LockClick takes and ClosePopup or EnterAniFinished releases, and most
 * openers record the open popup in SceneControlManager.lobbyStatus.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Lobby screen manager on "MainLobbyUI": user and wallet labels, post and friend request counts,
/// the lobby buttons that open each popup, and the popups shown one after another on entry
/// (season result, notice, daily mission, daily gift).
/// </summary>
public class LobbySceneManager : Singleton<LobbySceneManager>
{
	public GameObject _settingDialog;					// 설정창
	public GameObject _myProfilePopup;					// 내 정보창

	public UILabel PostCnt_txt;
	public UILabel RequestCnt_txt;
	public UILabel User_Gold_txt;
	public UILabel User_Dia_txt;
	public UILabel User_NickName_txt;
	public UILabel User_Level_txt;

	public Control_LobbyTamer pControl_LobbyTamer;
	public SceneChangeManager pSceneChangeManager;

	public List<NoticeInfo> bigImage_NoticeList = new List<NoticeInfo>();

	/// <summary>
	/// In this class it is set by LockClick and OnButtonDown_WaitingRoom, and cleared only by
	/// EnterAniFinished and ClosePopup.
	/// </summary>
	public bool _bClick;								// 팝업 중복 열기 방지
	/// <summary>
	/// CheckOwlAni polls this every frame and shows the mail badge once it is true; ResetOwl is the
	/// only place here that sets it.
	/// </summary>
	public bool _owlClickable;
	/// <summary>
	/// Server counts, clamped to zero or more; RefreshUI hides the matching badge at zero.
	/// </summary>
	public int _requestcnt;
	public int _postcnt;

	void Awake()
	{
		// Registers this scene's component as the shared instance, so calls through
		// Singleton<LobbySceneManager> reach the current lobby.
		instance = this;
		_bClick = false;
		_owlClickable = true;
	}

	void Start()
	{
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.main;
		Singleton<SceneControlManager>.GetInstance.bAniScalePopup = false;

		// The labels are drawn and the counts are requested before any entry popup or tutorial
		// step opens.
		RefreshLobbyInfo();

		// 튜토리얼 중에는 공지/미션/출석 팝업을 띄우지 않음
		if (Singleton<GameData>.GetInstance.user.tutorial >= 5)
			CheckOpenNotice();
		else
			StartTutorialStage();

		if (pControl_LobbyTamer != null)
			pControl_LobbyTamer.Link3DObj();
	}

	#region 로비 정보
	public void RefreshUI()
	{
		GameData gameData = Singleton<GameData>.GetInstance;

		// While the wallet is null, the gold and dia labels keep their previous text.
		if (gameData.wallet != null)
		{
			User_Gold_txt.text = gameData.wallet._gold.ToString();
			User_Dia_txt.text = gameData.wallet._dia.ToString();
		}
		User_NickName_txt.text = gameData.user.nickname;
		User_Level_txt.text = gameData.user.level.ToString();

		PostCnt_txt.text = _postcnt.ToString();
		PostCnt_txt.gameObject.SetActive(_postcnt > 0);
		RequestCnt_txt.text = _requestcnt.ToString();
		RequestCnt_txt.gameObject.SetActive(_requestcnt > 0);
	}

	public void RefreshLobbyInfo()
	{
		RefreshUI();

		// 우편, 친구요청 개수 요청
		Singleton<NetworkManager>.GetInstance.SendPostCount();
		// The replies arrive later, so the badges drawn by RefreshUI just above still hold the old
		// counts until the handlers redraw them.
		Dictionary<string, object> packet = new Dictionary<string, object>();
		packet.Add("cmd", "nrfc");
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(packet).ToString());
	}

	public void RecievePostCnt(string data)
	{
		// A negative count becomes 0, for example "-1" gives 0 and hides the mail badge.
		_postcnt = Math.Max(0, Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "cnt")));
		RefreshUI();
	}

	public void RecieveRequestCnt(string data)
	{
		_requestcnt = Math.Max(0, Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "cnt")));
		RefreshUI();
	}

	/// <summary>
	/// Releases the click lock and marks the lobby idle; this is ClosePopup's reset without the
	/// server refresh.
	/// </summary>
	public void EnterAniFinished()
	{
		_bClick = false;
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.main;
	}
	#endregion

	#region 부엉이(우편함)
	public void ResetOwl()
	{
		ResetOwl(false);
	}

	/// <summary>
	/// With bCheck, CheckOwlAni finds _owlClickable already true on its first check and updates the
	/// badge within this call.
	/// </summary>
	public void ResetOwl(bool bCheck)
	{
		_owlClickable = true;
		// If the owl object is not in the scene, only the flag and the badge are affected.
		GameObject owl = GameObject.Find("robi_buong");
		if (owl != null && owl.GetComponent<Animation>() != null)
			owl.GetComponent<Animation>().Stop();

		if (bCheck)
			StartCoroutine(CheckOwlAni());
	}

	/// <summary>
	/// Once the owl has landed again, the mail badge shows whether letters are waiting.
	/// </summary>
	public IEnumerator CheckOwlAni()
	{
		while (!_owlClickable)
			yield return null;

		PostCnt_txt.gameObject.SetActive(_postcnt > 0);
	}
	#endregion

	#region 입장 팝업 순서 (시즌결과 → 공지 → 일일미션 → 출석보상)
	/// <summary>
	/// The first match wins: the season result while seasonOffJson holds a reward, then the
	/// scrolling notice once per session unless the "DailyScrollNotice" pref is "True", then the
	/// daily missions, then the daily gift. With nothing left, it only redraws the labels.
	/// </summary>
	public void CheckOpenNotice()
	{
		GameData gameData = Singleton<GameData>.GetInstance;
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.main;

		if (gameData.seasonOffJson != null && gameData.seasonOffJson.ContainsKey("reward"))
		{
			GameObject popup = CreatePopup("Popup_RankGameSeasonResult");
			Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.openSeasonOffPopup;
			popup.GetComponent<Control_Popup_RankGameSeasonResult>().InitializeUI(Convert.ToInt32(gameData.seasonOffJson["grade"]), Convert.ToInt32(gameData.seasonOffJson["gradePoint"]));
			// Clearing this lets the next call move past the season result.
			gameData.seasonOffJson = null;
			return;
		}

		if (!gameData._dailyNoticeShow)
		{
			// The flag is set before the pref is read, so the notice is considered once per
			// session even when the pref suppresses it.
			gameData._dailyNoticeShow = true;
			if (PlayerPrefs.GetString("DailyScrollNotice", "False") != "True")
			{
				ReceiveNoticeInfo(true, null);
				return;
			}
		}

		if (!gameData.missionShow && Singleton<MissionManager>.GetInstance.MissionList.Count > 0)
		{
			CheckShowDailyMission();
			return;
		}

		if (!gameData._bGetDailyGift)
		{
			OpenDailyGift();
			return;
		}

		RefreshUI();
	}

	public void ReceiveNoticeInfo(bool bScroll, string url)
	{
		// Each non-scrolling call consumes the first queued big-image notice. The popup is still
		// built when the list is empty.
		if (!bScroll && bigImage_NoticeList.Count > 0)
			bigImage_NoticeList.RemoveAt(0);

		GameObject popup = CreatePopup("Popup_Notice");
		popup.GetComponent<Control_Popup_Notice>().InitializeUI(bScroll, url);
	}

	/// <summary>
	/// The daily mission popup opens once a day, on the first lobby entry; otherwise the entry
	/// popups go on.
	/// </summary>
	public void CheckShowDailyMission()
	{
		GameData gameData = Singleton<GameData>.GetInstance;
		long ticks;
		// The pref holds DateTime ticks. A missing or unparsable value counts as not shown, and
		// local dates are compared, so ticks saved at 23:50 yesterday let the popup open again
		// today.
		bool shownToday = long.TryParse(PlayerPrefs.GetString("DailyMission", string.Empty), out ticks)
			&& new DateTime(ticks).Date == DateTime.Now.Date;

		if (!gameData.missionShow && !shownToday && Singleton<MissionManager>.GetInstance.MissionList.Count > 0)
		{
			OpenMission();
			return;
		}

		// Marking missions as shown makes CheckOpenNotice skip them and go on to the daily gift,
		// so the two methods do not loop. When missions were already shown, it only refreshes.
		if (!gameData.missionShow)
		{
			gameData.missionShow = true;
			CheckOpenNotice();
		}
		else
		{
			RefreshLobbyInfo();
		}
	}

	/// <summary>
	/// Resumes the entry popup chain that Start skipped during the tutorial.
	/// </summary>
	public void TutorialModeFinishinLobby()
	{
		CheckOpenNotice();
	}

	/// <summary>
	/// Each tutorial stage begins in the lobby with its first host step: 101 the battle, 201 the
	/// mail, 301 the card book, 401 the shop, 501 the missions. Steps already shown are skipped.
	/// </summary>
	void StartTutorialStage()
	{
		TutorialManager tuto = Singleton<TutorialManager>.GetInstance;
		tuto.tutoUtilCpmpo.tuto_scene = TutorialUtil.en_tuto_scene.lobby;
		tuto.tutoUICpmpo.InitTutoriaUI();
		tuto.tutoUICpmpo.button_skip.SetActive(true);
		// For example, user.tutorial 2 gives 2 * 100 + 101 = 301, the card book step. Values 0 to
		// 4 give 101 to 501, which is why Start enters here only below 5.
		StartCoroutine(tuto.ShowMcTutorial(Singleton<GameData>.GetInstance.user.tutorial * 100 + 101));
	}
	#endregion

	#region 로비 버튼
	/// <summary>
	/// Only checks the lock and does not take it, so the profile popup leaves the other lobby
	/// buttons usable; MyInfos.HideMyProfile returns lobbyStatus to main.
	/// </summary>
	public void OnButtonDown_MyProfile()
	{
		if (_bClick)
			return;
		PlayButtonSound();
		_myProfilePopup.SetActive(true);
		_myProfilePopup.GetComponent<MyInfos>().ShowMyProfile();
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.myProfile;
	}

	public void OnButtonDown_Friend()
	{
		if (!LockClick())
			return;
		// Each popup opener runs the same order: build the popup under the lobby, record its
		// status, initialize it, then play its entry animation.
		GameObject popup = CreatePopup("PopUp_Social");
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.openFriend;
		popup.GetComponent<Control_Popup_Social>().Initialize(GameElements.en_recievetype.My_Friend);
		popup.GetComponent<Control_Popup_Social>().EnterAni();
	}

	public void OnButtonDown_Rank()
	{
		if (!LockClick())
			return;
		GameObject popup = CreatePopup("PopUp_Ranking");
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.openRank;
		popup.GetComponent<Control_Popup_Ranking>().Initialize(GameElements.en_recievetype.Ranking_week);
		popup.GetComponent<Control_Popup_Ranking>().EnterAni();
	}

	public void OnButtonDown_Post()
	{
		if (!LockClick())
			return;
		GameObject popup = CreatePopup("PopUp_Post");
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.openpost;
		popup.GetComponent<Control_Popup_Post>().Initialize(GameElements.en_recievetype.Post);
		popup.GetComponent<Control_Popup_Post>().EnterAni();
	}

	public void OnButtonDown_Mission()
	{
		if (!LockClick())
			return;
		OpenMission();
	}

	public void OnButtonDown_DailyGift()
	{
		if (!LockClick())
			return;
		OpenDailyGift();
	}

	/// <summary>
	/// Like the profile button, this checks the lock without taking it.
	/// </summary>
	public void OnButtonDown_Setting()
	{
		if (_bClick)
			return;
		Control_PopUp_Setting setting = _settingDialog.GetComponent<Control_PopUp_Setting>();
		setting.OpenSettingPopup();
		setting.ShowAniSetting();
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.opensetting;
	}

	public void OnButtonDown_Chatting()
	{
		if (_bClick || Singleton<ChattingManager>.GetInstance.Chattingobj == null)
			return;
		Singleton<ChattingManager>.GetInstance.Chattingobj.GetComponent<ChattingControl>().OnButtonDown_Appear();
	}

	public void OnButtonDown_Battle()
	{
		LeaveLobby(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_subScene.BattleSet));
	}

	public void OnButtonDown_CardBook()
	{
		LeaveLobby(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.CardDeck));
	}

	public void OnButtonDown_Shop()
	{
		LeaveLobby(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Shop));
	}

	// The click lock and its sound, the tutorial's UI reset, then the scene load (which runs only when started).
	private void LeaveLobby(IEnumerator load)
	{
		if (!LockClick())
			return;
		if (Singleton<TutorialManager>.GetInstance._isTutorialPlay)
			Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
		Singleton<SceneControlManager>.GetInstance.StartCoroutine(load);
	}

	/// <summary>
	/// Friend battle accepted in the lobby: the battle setting opens in friend mode.
	/// </summary>
	public void OnButtonDown_WaitingRoom()
	{
		// Takes the lock directly, skipping LockClick's check and sound, so it runs even while
		// another popup holds the lock.
		_bClick = true;
		Singleton<SceneControlManager>.GetInstance.StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_subScene.BattleSet));
	}

	/// <summary>
	/// Its body runs only when the caller starts it as a coroutine. It requests the counts again so
	/// the badges reflect whatever changed in the closed popup.
	/// </summary>
	public IEnumerator ClosePopup()
	{
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.main;
		Singleton<SceneControlManager>.GetInstance.bAniScalePopup = false;
		_bClick = false;
		RefreshLobbyInfo();
		yield return null;
	}
	#endregion

	private void OpenMission()
	{
		GameObject popup = CreatePopup("Popup_Mission");
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.openMission;
		popup.GetComponent<Control_Popup_Mission>().EnterAni();
	}

	private void OpenDailyGift()
	{
		// The flag is set even when the gift is opened from its button, so the entry chain will
		// not open it again.
		Singleton<GameData>.GetInstance._bGetDailyGift = true;
		GameObject popup = CreatePopup("Popup_DailyGift");
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.openDailyGift;
		popup.GetComponent<Control_Popup_DailyGift>().InitializeUI();
	}

	/// <summary>
	/// Returns false while the lock is held; otherwise it takes the lock and plays the click sound,
	/// and callers return on false.
	/// </summary>
	private bool LockClick()
	{
		if (_bClick)
			return false;
		_bClick = true;
		PlayButtonSound();
		return true;
	}

	private void PlayButtonSound()
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
	}

	private GameObject CreatePopup(string prefabName)
	{
		// Parenting the popup and resetting its local position and scale places it at the centre
		// of the lobby UI at its prefab scale.
		GameObject popup = Instantiate(Resources.Load("Prefabs/Lobby/" + prefabName), Vector3.zero, Quaternion.identity) as GameObject;
		popup.transform.parent = transform;
		popup.transform.localPosition = Vector3.zero;
		popup.transform.localScale = Vector3.one;
		return popup;
	}
}
