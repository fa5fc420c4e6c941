/*
 * Lays out and drives one row of the social list, which shows a friend, a search result or a
 * pending friend request. A caller passes the row's ReceiveInfo to RefreshUI, which stores it in
 * pMessageInfo, sets the row background, size, online state, gift button and win count, and then
 * runs MsgTypeSetting to show the widgets for the row's type. The button handlers build {"cmd",
 * "param"} dictionaries, serialize them with MiniJSON and send them through the lobby connection.
 * Several handlers also pass pMessageInfo to the live "PopUp_Social(Clone)" popup. Pending
 * requests count down _leftTime once per second and grey out the row when the time runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;	//Json형태로 데이타를 주고 받기 위해서 사용

public class Control_MessageBoxSocial : Control_MessageBox 
{
	/// <summary>
	/// Moved horizontally by MsgTypeSetting: x is 0 for friend and request rows and -60 for search
	/// rows.
	/// </summary>
	public GameObject Move_obj;
	public GameObject Button_AddFriend;
	public GameObject WaitAcceptObj;
	public GameObject FriendGift_Group;
	public GameObject Wait_Accept_Reject_Group;
	public GameObject DeleteButton;
	public UIButton Gift_btn;
	public UIButton battle_btn;
	public UIButton chat_btn;
	public UISprite _listbg;
	public UISprite GradeImg;
	public UILabel WaitAcceptObjtxt;
	public UILabel Front_Ranktxt;
	public UILabel _leftTimetxt;

	/// <summary>
	/// Kept across RefreshUI calls, so friend rows that are refreshed again keep the current edit
	/// mode.
	/// </summary>
	bool bEditMode = false;

	/// <summary>
	/// Seconds left on a pending request. It is copied from pMessageInfo and lowered by
	/// CountDownLeftTime.
	/// </summary>
	int _leftTime;
	
	/// <summary>
	/// Must run before any button handler, because every handler reads pMessageInfo. Callers that
	/// yield on this coroutine resume only after MsgTypeSetting has finished.
	/// </summary>
	public IEnumerator RefreshUI(ReceiveInfo _messageInfo, int _itemnumber, float _width)
	{		
		pMessageInfo = _messageInfo;		
		index = pMessageInfo._index;
		_leftTime = pMessageInfo._leftTime;

		_number = _itemnumber;
		// Alternates the background by row number: 0 and 2 give list1, 1 and 3 give list2. For a
		// negative odd number such as -3 the result is -1, so neither branch runs and the sprite
		// is left unchanged.
		if( (_number + 2) % 2 == 0 ) 
		{
			 _listbg.spriteName = "list1";
		}
		else if( (_number + 2) % 2 == 1 ) 
		{
			_listbg.spriteName = "list2";
		}		

		// The sprite and the BoxCollider get the same width and a height of 100, so the touch area
		// matches the visible row.
		_listbg.SetDimensions((int)_width, 100);
		GetComponent<BoxCollider>().size = new Vector3(_width, 100, 0);

		// For these three types _isActive is not treated as an online state, so the online label
		// is hidden and the battle and chat buttons are left untouched. For the two request types
		// _isActive instead marks whether the request is still live.
		if(pMessageInfo.mstype == GameElements.en_recievetype.Friend_WhoInvite ||
		   pMessageInfo.mstype == GameElements.en_recievetype.Friend_WhoWait ||
		   pMessageInfo.mstype == GameElements.en_recievetype.Search_Friend)
		{
			Active_txt.gameObject.SetActive(false);
		}
		else
		{
			// 온라인 상태를 표시한다.
			SetButtonState();
		}

		// 선물대기회수 확인하여 불가 표시.
		if(pMessageInfo._bSendGift == 0)
		{
			// The gift button is disabled and its image tinted grey only when _bSendGift is 0. Any
			// other value enables it again, which matters when a row is reused for a different
			// entry.
			Gift_btn.enabled = false;
			Gift_btn.SetState(UIButtonColor.State.Disabled, true);
			Gift_btn.transform.Find("btn_img").GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);
		}
		else
		{
			Gift_btn.enabled = true;
			Gift_btn.SetState(UIButtonColor.State.Normal, true);
			Gift_btn.transform.Find("btn_img").GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
		}

		// A win count of 0 is shown as "-" instead of a number.
		NickName_txt.text = pMessageInfo._Name;
		
		// 연승횟수
		Front_Ranktxt.text = (pMessageInfo._User_WinCount.ToString() == "0") ? "-" : pMessageInfo._User_WinCount.ToString();

		yield return StartCoroutine(MsgTypeSetting());
	}

	/// <summary>
	/// Picks the visible widgets and layout from mstype. The positions are read before the switch
	/// so that only x or y changes and the other axes are kept.
	/// </summary>
	IEnumerator MsgTypeSetting()
	{
		Vector3 vec = Move_obj.transform.localPosition;
		Vector3 vec2 = NickName_txt.transform.localPosition;

		// The grade sprite is set from _Class for every row type.
		GradeImg.spriteName = Singleton<GameUtiles>.GetInstance.GetRankSpriteName(pMessageInfo._Class);

		switch(pMessageInfo.mstype)	
		{
		// The three friend-list cases do the same thing: they re-apply the current edit mode, put
		// the nickname at y 20 and put Move_obj at x 0.
		case GameElements.en_recievetype.My_Friend:
			ChangeEditMode(bEditMode);					

			Button_AddFriend.SetActive(false);
			Front_Ranktxt.gameObject.SetActive(true);
			WaitAcceptObj.SetActive(false);
			Wait_Accept_Reject_Group.SetActive(false);
			_leftTimetxt.gameObject.SetActive(false);
			NickName_txt.transform.localPosition = new Vector3(vec2.x, 20, vec2.z);
			Move_obj.transform.localPosition = new Vector3(0, vec.y, vec.z);
			break;

		case GameElements.en_recievetype.My_FaceBookFriend:
			ChangeEditMode(bEditMode);					
			
			Button_AddFriend.SetActive(false);
			Front_Ranktxt.gameObject.SetActive(true);
			WaitAcceptObj.SetActive(false);
			Wait_Accept_Reject_Group.SetActive(false);
			_leftTimetxt.gameObject.SetActive(false);
			NickName_txt.transform.localPosition = new Vector3(vec2.x, 20, vec2.z);
			Move_obj.transform.localPosition = new Vector3(0, vec.y, vec.z);
			break;

		case GameElements.en_recievetype.My_GoogleFriend:
			ChangeEditMode(bEditMode);					
			
			Button_AddFriend.SetActive(false);			
			Front_Ranktxt.gameObject.SetActive(true);
			WaitAcceptObj.SetActive(false);
			Wait_Accept_Reject_Group.SetActive(false);
			_leftTimetxt.gameObject.SetActive(false);
			NickName_txt.transform.localPosition = new Vector3(vec2.x, 20, vec2.z);
			Move_obj.transform.localPosition = new Vector3(0, vec.y, vec.z);
			break;			

		// Search rows hide the gift and delete widgets, centre the nickname at y 0 and shift
		// Move_obj to x -60, which leaves room for the add button or the status label.
		case GameElements.en_recievetype.Search_Friend:
			Button_AddFriend.SetActive(false);
			DeleteButton.SetActive(false);
			FriendGift_Group.SetActive(false);
			
			Front_Ranktxt.gameObject.SetActive(false);
			Wait_Accept_Reject_Group.SetActive(false);
			_leftTimetxt.gameObject.SetActive(false);
			NickName_txt.transform.localPosition = new Vector3(vec2.x, 0, vec2.z);
			Move_obj.transform.localPosition = new Vector3(-60, vec.y, vec.z);

			//자신을 찾을 경우. 친구한요청하지않는다.
			if(Singleton<GameData>.GetInstance.user.nickname == pMessageInfo._Name)
			{
				Button_AddFriend.SetActive(false);
			}

			// 0 shows the add-friend button. 1 shows the "F_friend" label. 2 and 3 both show the
			// "F_Wait" label. Any other value leaves WaitAcceptObj as it was.
			switch(pMessageInfo._isFriend)
			{
			case 0:
				// 친구 신청 버튼 활성화
				Button_AddFriend.SetActive(true);				
				WaitAcceptObj.SetActive(false);
				break;
				
			case 1:
				// 친구등록된 상태
				WaitAcceptObj.SetActive(true);
				WaitAcceptObjtxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("F_friend");
				break;
				
			case 2:
				// 친구에게 신청한 사람 등록된 상태.
				WaitAcceptObj.SetActive(true);
				WaitAcceptObjtxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("F_Wait");
				break;
				
			case 3:
				//친구에게 요청받은 사람.
				WaitAcceptObj.SetActive(true);
				WaitAcceptObjtxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("F_Wait");
				break;
			}
			break;			

		// A request row shows the accept/reject group. If _isActive is 1 the request is live and
		// the countdown starts. Otherwise the row is greyed and shows the time-over text straight
		// away.
		case GameElements.en_recievetype.Friend_WhoWait:
			Button_AddFriend.SetActive(false);

			Front_Ranktxt.gameObject.SetActive(true);
			DeleteButton.SetActive(false);
			WaitAcceptObj.SetActive(false);
			FriendGift_Group.SetActive(false);
			Wait_Accept_Reject_Group.SetActive(true);
			_leftTimetxt.gameObject.SetActive(true);
			NickName_txt.transform.localPosition = new Vector3(vec2.x, 20, vec2.z);
			Move_obj.transform.localPosition = new Vector3(0, vec.y, vec.z);

			if(pMessageInfo._isActive == 1) 
			{
				SetSlotState(true);
				StartCoroutine(CountDownLeftTime());
			}
			else
			{
				SetSlotState(false);
			}		

			break;

		// Same handling as above, except that this row type shows WaitAcceptObj instead of the
		// accept/reject group.
		case GameElements.en_recievetype.Friend_WhoInvite:
			Button_AddFriend.SetActive(false);

			Front_Ranktxt.gameObject.SetActive(true);
			DeleteButton.SetActive(false);
			WaitAcceptObj.SetActive(true);
			FriendGift_Group.SetActive(false);
			Wait_Accept_Reject_Group.SetActive(false);
			_leftTimetxt.gameObject.SetActive(true);
			NickName_txt.transform.localPosition = new Vector3(vec2.x, 20, vec2.z);
			Move_obj.transform.localPosition = new Vector3(0, vec.y, vec.z);

			if(pMessageInfo._isActive == 1) 
			{
				SetSlotState(true);
				StartCoroutine(CountDownLeftTime());
			}
			else
			{
				SetSlotState(false);
			}		
			break;
		}
		
		// 이미 요청한 사용자는 버튼이 보이지 않음.
		if(pMessageInfo.bUsed)
		{
			// This check runs after the switch, so a row marked bUsed by OnButtonDown_AddFriend
			// keeps its add button hidden even when _isFriend is 0.
			Button_AddFriend.SetActive(false);
		}

		// Every row gets the shared default picture. The coroutine then yields once, so it
		// finishes one frame later.
		image_Picture.mainTexture = Singleton<GameData>.GetInstance.defaultImg;
		
		yield return null;
	}

	// 온라인 상태
	void SetButtonState()
	{							
		// 1 shows a green online label and enables battle. 2 shows a yellow in-game label. Any
		// other value shows a grey offline label. Both 2 and offline disable and grey out the chat
		// and battle buttons.
		if(pMessageInfo._isActive == 1) // 1=대기방 상태, 2=게임방 상태, 나머지 = 오프라인 상태
		{
			Active_txt.color = new Color32(144, 255, 0, 255);
			Active_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("OnlineStatus");

			//활성
			battle_btn.enabled = true;
			battle_btn.SetState(UIButtonColor.State.Normal, true);
			battle_btn.transform.Find("btn_img").GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
		}
		else if(pMessageInfo._isActive == 2)
		{
			Active_txt.color = new Color32(255, 255, 0, 255);
			Active_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("GameNowStatus");
						
			chat_btn.enabled = false;
			chat_btn.SetState(UIButtonColor.State.Disabled, true);
			chat_btn.transform.Find("btn_img").GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);

			//비활성
			battle_btn.enabled = false;
			battle_btn.SetState(UIButtonColor.State.Disabled, true);
			battle_btn.transform.Find("btn_img").GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);
		}
		else
		{
			Active_txt.color = new Color32(165, 165, 165, 255);
			Active_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("OfflineStatus");

			chat_btn.enabled = false;
			chat_btn.SetState(UIButtonColor.State.Disabled, true);
			chat_btn.transform.Find("btn_img").GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);

			//비활성
			battle_btn.enabled = false;
			battle_btn.SetState(UIButtonColor.State.Disabled, true);
			battle_btn.transform.Find("btn_img").GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);
		}
	}

	/// <summary>
	/// 0 disables the gift button and writes 0 into pMessageInfo._bSendGift, so a later RefreshUI
	/// of the same entry keeps it disabled. 2 and every other value change nothing.
	/// </summary>
	public void SetGiftStatus(int _type)
	{
		if(_type == 0)
		{
			pMessageInfo._bSendGift = 0;
			Gift_btn.enabled = false;
			Gift_btn.SetState(UIButtonColor.State.Disabled, true);
			Gift_btn.transform.Find("btn_img").GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);
		}
		else if(_type == 2)
		{
			// 상대가 보낸 선물확인으로 선물버튼 사용불가.	
		}
	}

	/// <summary>
	/// Edit mode swaps the gift group for the delete button. false shows the gifts and hides
	/// delete.
	/// </summary>
	public void ChangeEditMode(bool _editmode)
	{
		bEditMode = _editmode;
		FriendGift_Group.SetActive(!bEditMode);
		DeleteButton.SetActive(bEditMode);
	}

	// Add Friend Button 
	public void OnButtonDown_AddFriend()
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		
		Dictionary<string, object> dic_param= new Dictionary<string, object>();
		// Concatenating with string.Empty sends t_usn as a string. Example payload:
		// {"cmd":"req_f","param":{"t_usn":"123"}}.
		dic_param.Add("t_usn", string.Empty + pMessageInfo._F_Usn);

		Dictionary<string, object> dic= new Dictionary<string, object>();
		dic.Add("cmd", "req_f");
		dic.Add("param", dic_param);

		// The same build, serialize and Send steps are repeated by the gift, battle, accept and
		// delete handlers. Only the cmd name and the param key differ.
		string _mess = Json.Serialize(dic).ToString();
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(_mess);

		// 버튼 사용불가 처리
		Button_AddFriend.SetActive(false);

		// Remembered on the shared ReceiveInfo so MsgTypeSetting hides the add button on later
		// refreshes.
		pMessageInfo.bUsed = true;
		
		//현재 Popup이 추가한것으로 설정하지 않으면 삭제가 불가능하다.
		GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().tempMsgInfo = pMessageInfo;
	}
	
	//선물보내기
	public void OnButtonDown_Gift()
	{
		// Sends f_gift with the friend's usn and passes the row to the popup with code 1. The
		// button itself stays enabled until SetGiftStatus(0) is called.
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

		Dictionary<string, object> dic_param= new Dictionary<string, object>();
		dic_param.Add("f_usn", pMessageInfo._F_Usn);	//친구 USN
		
		Dictionary<string, object> dic= new Dictionary<string, object>();
		dic.Add("cmd", "f_gift");
		dic.Add("param", dic_param); 
		
		string serialized = Json.Serialize(dic).ToString();
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(serialized);

		//팝업으로 보낸 메시지 값 가지고 가서;
		GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().SendRequestFriend(1,pMessageInfo);
	}
	
	//채팅하기, 현재 채팅기능이 없으니 사용하지 않는다.
	public void OnButtonDown_Chatting()
	{
		// Only the click sound is played. No request is sent.
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
	}
	
	// 대전 요청
	public void OnButtonDown_Battle()
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

		// The loading dialog is shown before the state check, so it appears for offline and
		// in-game friends as well.
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);
		
		// A battle request (req_fm, popup code 2) is sent only for state 1. State 2 and any other
		// value only open a notice dialog with a single confirm button.
		if(pMessageInfo._isActive == 1)
		{
			System.Collections.Generic.Dictionary<string, object> dic_param= new System.Collections.Generic.Dictionary<string, object>();
			dic_param.Add("f_usn", pMessageInfo._F_Usn);	//친구 USN

			System.Collections.Generic.Dictionary<string, object> dic= new System.Collections.Generic.Dictionary<string, object>();
			dic.Add("cmd", "req_fm");
			dic.Add("param", dic_param); 

			string serialized = Json.Serialize(dic).ToString();
			Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(serialized);
			
			GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().SendRequestFriend(2,pMessageInfo);
		}
		else if(pMessageInfo._isActive == 2)
		{
			CustomDialog _box = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Online"), false);
			_box.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
		}
		else
		{
			CustomDialog _box = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Offline"), false);
			_box.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
		}
	}

	// 친구추가 요청 받았을시 수락 처리
	public void OnButtonDown_Accept()
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

		Dictionary<string, object> dic_param= new Dictionary<string, object>();
		// Uses the same string t_usn form as the add request. The popup gets the row through
		// tempMsgInfo instead of a method call.
		dic_param.Add("t_usn", string.Empty + pMessageInfo._F_Usn);

		Dictionary<string, object> dic= new Dictionary<string, object>();
		dic.Add("cmd", "acc_f");
		dic.Add("param", dic_param);

		string _mess = Json.Serialize(dic).ToString();
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(_mess);

		GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().tempMsgInfo = pMessageInfo;
	}
	
	// 친구 삭제 또는 친구추가 요청 거절 처리
	public void OnButtonDown_DeleteFriend()
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

		// Only asks for confirmation. The name is wrapped as "[name]" in front of the localized
		// text, and only the green Delete button triggers RequestDeleteFriend.
		CustomDialog _box = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), "\"[" + pMessageInfo._Name + "]\"" + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("DeleteFirend"), false);
		_box.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), ButtonColorType.RED);
		_box.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Delete"), new EventDelegate(RequestDeleteFriend), ButtonColorType.GREEN);
	}

	// 친구 삭제요청 진행.
	void RequestDeleteFriend()
	{			
		//현재 Popup이 추가한것으로 설정하지 않으면 삭제가 불가능하다.
		GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().tempMsgInfo = pMessageInfo;

		// My_Friend rows send del_f keyed by "usn" and Friend_WhoWait rows send rej_f keyed by
		// "t_usn". Other types, such as the Facebook and Google friend rows, send nothing,
		// although tempMsgInfo is still set.
		if(pMessageInfo.mstype == GameElements.en_recievetype.My_Friend)
		{
			System.Collections.Generic.Dictionary<string, object> dic_param= new System.Collections.Generic.Dictionary<string, object>();
			dic_param.Add("usn", pMessageInfo._F_Usn);
			
			System.Collections.Generic.Dictionary<string, object> dic= new System.Collections.Generic.Dictionary<string, object>();
			dic.Add("cmd", "del_f");
			dic.Add("param", dic_param); 
			
			string serialized = Json.Serialize(dic).ToString();
			Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(serialized);
		}
        else if(pMessageInfo.mstype == GameElements.en_recievetype.Friend_WhoWait)
		{
			System.Collections.Generic.Dictionary<string, object> dic_param= new System.Collections.Generic.Dictionary<string, object>();
			dic_param.Add("t_usn", pMessageInfo._F_Usn);
			
			System.Collections.Generic.Dictionary<string, object> dic= new System.Collections.Generic.Dictionary<string, object>();
			dic.Add("cmd", "rej_f");
			dic.Add("param", dic_param); 
			
			string serialized = Json.Serialize(dic).ToString();
			
			Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(serialized);
		}
	}

	// 프로필 이미지를 가져온다.
	IEnumerator LoadProfileImage(string _picURL)
	{	
		// Hands the download to the AssetProfileImage component on the "AssetManager" object and
		// waits for it to finish drawing into image_Picture.
		yield return StartCoroutine(GameObject.Find("AssetManager").GetComponent<AssetProfileImage>().LoadProfileImage(_picURL, image_Picture));
	}

	/// <summary>
	/// Each run removes one second, shows the time, waits one second and then starts a fresh copy
	/// of itself. The first value shown is therefore one less than the value RefreshUI received.
	/// </summary>
	IEnumerator CountDownLeftTime()
	{
		_leftTime = _leftTime-1;

		// When the count goes below 0 the row is greyed and _isActive is set to 0 on the shared
		// ReceiveInfo, so a later RefreshUI shows the request as expired.
		if(_leftTime < 0)
		{
			SetSlotState(false);
			pMessageInfo._isActive = 0;
		}
		else
		{
			System.TimeSpan span = new System.TimeSpan(0 , 0 , _leftTime);
			// A DateTime built from the span's ticks is used only for "H:mm:ss" formatting. For
			// example, 3725 seconds shows as 1:02:05. H cannot go past 23, so spans of a day or
			// more lose the days.
			System.DateTime dTime = new System.DateTime(span.Ticks); 

			_leftTimetxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("TimeLeft") + " : " + dTime.ToString("H:mm:ss");

			yield return new WaitForSeconds(1.0f);
			StartCoroutine(CountDownLeftTime());
		}
	}

	// 초대 메시지 확인 활성/비활성 상태 
	void SetSlotState(bool _enable)
	{
		// true restores full colour and shows the countdown. false dims the background and grade
		// image to grey 92 and replaces the countdown with red "TimeOver".
		if(_enable)
		{
			if(pMessageInfo.mstype == GameElements.en_recievetype.Friend_WhoWait)
			{
				Wait_Accept_Reject_Group.SetActive(true);
			}
			else if(pMessageInfo.mstype == GameElements.en_recievetype.Friend_WhoInvite)
			{
				WaitAcceptObj.SetActive(true);				
			}

			_listbg.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
			_leftTimetxt.gameObject.SetActive(true);
			_leftTimetxt.color = new Color32(255, 255, 255, 255);
			GradeImg.color = new Color32(255, 255, 255, 255);
		}
		else
		{
			if(pMessageInfo.mstype == GameElements.en_recievetype.Friend_WhoWait)
			{
				Wait_Accept_Reject_Group.SetActive(false);
			}
			else if(pMessageInfo.mstype == GameElements.en_recievetype.Friend_WhoInvite)
			{
				// Friend_WhoInvite rows keep WaitAcceptObj visible in both states. Only the
				// accept/reject group of Friend_WhoWait rows is hidden when the request expires.
				WaitAcceptObj.SetActive(true);
			}
			
			_listbg.GetComponent<UISprite>().color = new Color32(92, 92, 92, 255);
			_leftTimetxt.gameObject.SetActive(true);
			_leftTimetxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("TimeOver");
			_leftTimetxt.color = new Color32(255, 0, 0, 255);
			GradeImg.color = new Color32(92, 92, 92, 255);
		}
	}
}
