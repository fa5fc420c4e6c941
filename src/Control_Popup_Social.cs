/*
 * Runs the lobby's social popup. It switches between friend, recommendation and pending-request
 * tabs, sends the matching JSON command on the lobby connection, and turns each reply into
 * ReceiveInfo entries in MyFriendList, which a pool of at most ten recycled rows under
 * pWrapContent displays. Initialize sets the tab and header, EnterAni's tween calls
 * LoadMessageData, and list replies are parsed by CreatePopupItemList, which starts CreateItem on
 * a first load. Scrolling uses GetItempointer and CheckScrollLocation, removals run
 * Remove_Slot_one then RefreshScrollAfterRemove, and friend battles go through ShowBattleStatus
 * with self-restarting countdowns. The isClick flag and the loading dialog block repeated taps
 * until handlers release them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;

// 로비에 SOCIAL 버튼 클릭시
public class Control_Popup_Social : MonoBehaviour
{
    /// <summary>
    /// Easing curve for the scale tween in EnterAni. It is private and never assigned in this
    /// class, so the tween gets the enum's default member.
    /// </summary>
    private UITweener.Method                    method;

    public UITexture                            image_Picture;              // 유저 이미지
    public UISprite                             userClassimg;               // 유저 클래스 이미지
    public UILabel                              FrontRnak;                  // 유저의 Rank값
    public UILabel                              _userName;                  // 유저 닉네임
    public GameObject                           _socialPanel;               // 켜지고 꺼지는 팝업ui

    /// <summary>
    /// Backing data for the list, one entry per server row in arrival order. Rows show only a
    /// window of up to ten entries, so a data index into this list and a child index under
    /// pWrapContent stop matching once rows have wrapped.
    /// </summary>
    public List<ReceiveInfo>                    MyFriendList = new List<ReceiveInfo>(); // [ReceiveInfo]프렌드창에 필요한 데이터 셋

    /// <summary>
    /// Decides which request LoadMessageData sends, and SetFriendinfo copies it into every entry.
    /// The tab handlers compare against it to ignore a tap on the tab that is already open.
    /// </summary>
    GameElements.en_recievetype                 ms_Type = GameElements.en_recievetype.None;      // 현재 선택된 탭이 무엇인지 / 프랜드 초대 / 최근게임 상대 / 프렌드 매치 / 기타 등등
    /// <summary>
    /// Entry the user last acted on, stored by SendRequestFriend. Later replies for removal, gifts
    /// and battle cancel read its _index or _F_Usn, and several of those paths set it back to null
    /// when they finish.
    /// </summary>
    public ReceiveInfo                          tempMsgInfo;                // 팝업에서 사용하는 정보

    public UILabel                              _newRequestCntTxt;          // 새 요청개수

    public UILabel                              battleComment;              // 배틀 상태창 보이는 글자들 연결
    public UILabel                              battleCommentDot;
    public GameObject                           btn_battleCancel;           // 배틀 신청중일때 취소하는 버튼
    public GameObject                           btn_battleConfirm;          // 배틀 신청 받았을때 수신 버튼들

    public UIScrollView                         pScrollView;    // 데이터가 1000개라도 스크롤 뷰에는 10개의 셀만 만들어져 데이터와 맞춰지는 스크롤 뷰
    public UIWrapContent_Custom                 pWrapContent;

    public GameObject                           EditbtnObj;                 // 편집버튼
    public UISprite                             editbuttonimg;              // 편집버튼 이미지
    public UILabel                              editbuttontxt;              // 편집버튼 글씨  -- 현재는 편집또는 완료 , send , 거절 등등의 버튼으로 사용
    public GameObject                           MyBottomBtnsGroup;          // MyFriend 하단 버튼들
    public GameObject                           SearchBottomBtnsGroup;      // SearchFriend 하단 버튼들
    public GameObject                           WaitBottomBtnsGroup;        // WaitingFriend 하단 버튼들
    public GameObject                           Block;                      // 프렌드 매칭 신청하고 대답 오기 전까지 다른거 못건드리게 하는 막는 부분

    public GameObject                           _btn_FacebookConnect;       // 최상단 왼쪽 상단에 있는 페이스북 연동버튼
    public GameObject                           _btn_GoogleConnect;

    public UISprite                             buttonbg_myfriend;          // MyFriend 클릭될때 하단 부분 이미지
    public UISprite                             buttonbg_facebook;          // FaceBookFriend 클릭될때 하단 부분 이미지

    public UISprite                             button_MyFriend;            // MyFriend 상단 부분 이미지  --> 3:비활성, 4:활성상태
    public UISprite                             button_SearchFriend;        // SearchFriend 상단 부분 이미지
    public UISprite                             button_WaitFriend;          // WaitFriend 상단 부분 이미지

    public UISprite                             _bottombtn_f_WhoWait;        // 프렌드 요청자 탭 하단 버튼
    public UISprite                             _bottombtn_f_MyInvite;        // 요청리스트 탭 하단 버튼
        
    public UIInput                              SearchUser_Input;               // 프렌드 검색차에 받을 닉네임
    public UILabel                              SearchUser_txt;

    Vector3                                     _springTargetVec;                     // 50개 넘어 갔을때 데이터 갱신이 되는데 이때 사용하는 임시 변수

    public bool                                 _bLoadingNow;                   // 스크롤 갱신중인가  --> 갱신중일때는 스크롤 버튼 동작 안하게
    public bool                                 _finishLine;                    // 아래 라인을 넘어 갔는지 중심은 마지막 보이는 책들
    public bool                                 _firstLine;                     // 처음 라인을 넘어 갔는지 중심은 처음 보이는 책들
    /// <summary>
    /// Toggled by EditButtonAniDone, which also relabels the edit button and pushes the new state
    /// to every row. Initialize and LoadMessageData also assign it directly.
    /// </summary>
    bool                                        _bEditMode;                     //편집중인가?
    /// <summary>
    /// Stays true until CreateItem has built the first rows. While it is true, CreatePopupItemList
    /// starts CreateItem and GetItempointer refuses to wrap upward.
    /// </summary>
    bool                                        _bFirst;                        // 최초에 한번만 불리는 함수 처리 판단
    /// <summary>
    /// Set by Initialize. The first empty reply clears it, and on the My_Friend tab that reply
    /// switches once to the recommendation tab.
    /// </summary>
    bool                                        bOpenFirst;                     // 한번만 추천친구 불러오기
    /// <summary>
    /// Each tab or action handler sets this before it starts work and returns at once while it is
    /// set. InitClickValue clears it, and that call comes from CreateItem, error paths,
    /// changeToEditMode and dialog buttons.
    /// </summary>
    bool                                        isClick;                        // 프렌드 팝업 버튼들 중복 방지
        
    bool                                        _firstFacebookLogin;            // 페이스북 첫 로그인이었는지               // 자동 로그인 체크할때만 사용중
    /// <summary>
    /// Set when a battle request has ended, by FailToMatch or a cancel, so that CountDownLeftTime
    /// stops rescheduling itself at its next check.
    /// </summary>
    bool                                        _turnoffRequest;                // 프렌드 매칭 대답이 안왔으면 카운팅해서 시간초과로 바꿔기

    /// <summary>
    /// ShowBattleStatus sets this to 12 when a request starts, and CountDownLeftTime lowers it by
    /// one on each call, about once per second.
    /// </summary>
    int                                         _leftTime;                            // 프렌드매칭요청 할때 유저의 대답을 기다리는 시간   안주면 거절인걸로 처리
    /// <summary>
    /// Lowest data index shown by any row. Remove_Slot_one finds it, and RefreshScrollAfterRemove
    /// advances it as it refills rows.
    /// </summary>
    int                                         _minPointer;                        // 데이터 추가 됬때 추가 된 데이터 픽스하는대 사용하는 포인터
    int                                         _requestCnt;                            // 상대방들이 요청한 대기 숫자
    int                                         _req_LastMsg;                        // 추천 친구 리스트 받을때 마지막 넘버 도달?
    /// <summary>
    /// Data index bound to the bottom row. CreateItem sets it to the last child index, and
    /// GetItempointer moves it by one for each wrap.
    /// </summary>
    int                                         _itemPointer;                        // 현재 선택된 포인터
    /// <summary>
    /// Stays -1 until GetItempointer reaches the end of MyFriendList, then holds the list count at
    /// that moment.
    /// </summary>
    int                                         _linebottom;                        // 마지막 도달한 라인
    /// <summary>
    /// Last battle state, with -1 waiting, 0 accepted and 1 to 3 failures from ShowBattleStatus;
    /// the countdown sets 3 and a user cancel sets 4. CountDownWait keeps running only while it is
    /// -1, and Receive_BattleCanel skips its dialog when it is 4.
    /// </summary>
    int                                         _statusidx;

    string                                      _facebookID;                   // 연동된 페이스북 ID
    string                                      _waitsentence;
    /// <summary>
    /// Row prefab loaded once in Awake. Every row CreateItem builds is a clone of it.
    /// </summary>
    GameObject                                  _social_prefab;                 // 프렌드 팝업 라벨 불러오기
    /// <summary>
    /// Row animated out by Remove_Slot_one. RefreshScrollAfterRemove destroys it only when fewer
    /// than ten entries remain. Otherwise it stays under pWrapContent and can be reactivated when
    /// the refill loop rebinds rows.
    /// </summary>
    GameObject                                  _deleteObj;                     // 삭제될 아이템

    // { Initialize
    private void Awake()
    {
        _facebookID = string.Empty;
        // The path is relative to a Resources folder. The as-cast gives null if the loaded asset
        // is not a GameObject.
        _social_prefab = Resources.Load("Prefabs/Lobby/Messageitem_Social") as GameObject;
        // All three bottom button groups start hidden. LoadMessageData shows only the group for
        // the current tab.
        MyBottomBtnsGroup.SetActive(false);
        SearchBottomBtnsGroup.SetActive(false);
        WaitBottomBtnsGroup.SetActive(false);
        // Requires a scene object named MainLobbyUI carrying a LobbySceneManager. GameObject.Find
        // returns null otherwise, and this line then throws a NullReferenceException.
        _requestCnt = GameObject.Find("MainLobbyUI").GetComponent<LobbySceneManager>()._requestcnt;
        image_Picture.mainTexture = Singleton<GameData>.GetInstance.profileImg;
        battleComment.text = string.Empty;
        // Clears isClick so the first tap in the popup is accepted.
        InitClickValue();
    }



    /// <summary>
    /// Prepares the popup for a tab before EnterAni runs. It stores the tab, resets the scroll,
    /// edit and first-load flags, empties MyFriendList and fills the header with the player's class
    /// sprite, rank and nickname. It sends no request itself, and the loading dialog it turns on
    /// stays up until a later load ends it.
    /// </summary>
    public void Initialize(GameElements.en_recievetype _type)   // 선택한 프렌드 리스트
    {
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog();
        ms_Type = _type;

        // Forced off here without relabelling anything. For My_Friend, LoadMessageData sets it
        // true and then toggles it back off through EditButtonAniDone, which also fixes the label
        // and the rows.
        _bEditMode = false;
        _bLoadingNow = false;
        bOpenFirst = true;

        _bFirst = true;                                         // 최초 생성을 위한 Bool값
        _firstLine = false;                                     // 스크롤에 사용하는 Bool값 
        _finishLine = false;                                    // 스크롤에 사용하는 Bool값 
        _itemPointer = 0;                                       // 스크롤을 사용시 사용하는 데이터 픽스용 포인터
        Block.SetActive(false);
        MyFriendList.Clear();                                   // SC로 부터 얻은 데이터 가 들어갈 리스트초기화

        userClassimg.spriteName = Singleton<GameUtiles>.GetInstance.GetRankSpriteName(Singleton<GameData>.GetInstance.user.userClass);
        // A rank of 0 is shown as a dash instead of a number.
        FrontRnak.text = Singleton<GameData>.GetInstance.user.rank == 0 ? "-" : Singleton<GameData>.GetInstance.user.rank.ToString();
        _userName.text = Singleton<GameData>.GetInstance.user.nickname;
        RefreshRequestCnt();
    }
    // }



    // { 켜짐
    public void EnterAni()                  // 팝업 켜지는 애니메이션 부분
    {
        // Scales the panel to full size over 0.1 s after a 0.1 s delay, so the first list request
        // goes out only after the popup has finished opening.
        TweenScale tws = TweenScale.Begin(_socialPanel, 0.1f, new Vector3(1, 1, 0));
        tws.method = method;
        tws.eventReceiver = gameObject;
        // The tween calls this method by its string name on this object. Renaming LoadMessageData
        // without changing this string silently stops the first load.
        tws.callWhenFinished = "LoadMessageData";
        tws.delay = 0.1f;
    }

    private void RefreshRequestCnt()              // 요청개수 있을때 체크해서 갱신
    {
        // Reads the count from the LobbySceneManager singleton. Any value above zero shows the
        // badge with that number, and zero or less hides it. Callers change that count first and
        // then call this.
        if (Singleton<LobbySceneManager>.GetInstance._requestcnt > 0)
        {
            _newRequestCntTxt.gameObject.SetActive(true);
            _newRequestCntTxt.text = Singleton<LobbySceneManager>.GetInstance._requestcnt.ToString();
        }
        else
        {
            _newRequestCntTxt.gameObject.SetActive(false);
        }
    }
    // }



    // { 연결
    // { LoadMessageData
    protected void LoadMessageData()
    {
        // Shared loader for every tab. It reaches here from EnterAni's tween callback, the tab
        // buttons and GetFacebookFriendList. It destroys the current rows, resets scroll state and
        // tab visuals, then sends the request that belongs to ms_Type.
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog();            // 팝업 호출시 버튼 중복 누르는거 방지 플래그  --> 클릭해서 온게 아니라도 씀

        // { InitValueForLine
        if (pWrapContent.transform.childCount > 0)                                                                   // 갯수 분기 처리
        {
            int _deleteCnt = pWrapContent.transform.childCount;
            // Walks the children from last to first because each one is detached inside the loop,
            // which shifts the indexes of the children after it.
            for (int i = _deleteCnt - 1; i >= 0; --i)
            {
                if (pWrapContent.transform.GetChild(i).gameObject != null)
                {
                    GameObject deleteObj = pWrapContent.transform.GetChild(i).gameObject;
                    // Each row is detached before DestroyObject because Unity destroys objects
                    // only at the end of the frame. A row left attached would still count in
                    // childCount when CreateItem and the wrap content rescan the children.
                    deleteObj.transform.parent = this.transform;
                    deleteObj.SetActive(false);
                    DestroyObject(deleteObj);
                }
            }
            // The list is cleared here only when rows existed. Initialize has already emptied it
            // for a fresh popup.
            MyFriendList.Clear();
        }

        _itemPointer = 0;

        // Every tab header returns to the inactive sprite first. The branch below then switches
        // the chosen tab's header to btn_tab4.
        button_MyFriend.spriteName = "btn_tab3";
        button_SearchFriend.spriteName = "btn_tab3";
        button_WaitFriend.spriteName = "btn_tab3";

        MyBottomBtnsGroup.SetActive(false);
        SearchBottomBtnsGroup.SetActive(false);
        WaitBottomBtnsGroup.SetActive(false);
        _btn_FacebookConnect.SetActive(false);
        _btn_GoogleConnect.SetActive(false);

        SearchUser_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("IconFindFriend");
        SearchUser_Input.value = string.Empty;

        _bFirst = true;
        _firstLine = false;
        _finishLine = false;
        _itemPointer = 0;
        // -1 means the bottom of the list has not been reached yet in this load.
        _linebottom = -1;

        // 스크롤 내용 초기화
        pScrollView.transform.localPosition = new Vector3(0.0f, -100.0f, 0.0f);
        // The scroll view goes back to a resting y of -100 with zero clip offset.
        // CheckScrollLocation treats -100 as the top bound.
        pScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, 0.0f);
        
        // }

        if (ms_Type == GameElements.en_recievetype.My_Friend || ms_Type == GameElements.en_recievetype.My_FaceBookFriend || ms_Type == GameElements.en_recievetype.My_GoogleFriend)
        {
            // { CkickMyFrirnd
            button_MyFriend.spriteName = "btn_tab4";
            // Friend tab, shared by the plain, Facebook and Google variants.
            MyBottomBtnsGroup.SetActive(true);

            if (ms_Type == GameElements.en_recievetype.My_Friend)
            {
                EditbtnObj.SetActive(true);                                                         // 편집 버튼 활성화
                _bEditMode = true;                                                                  // 편집 모드 활성화
                // The flag was just set to true, so this toggle always leaves edit mode off with
                // the Edit label and pushes that state to every row.
                EditButtonAniDone();                                                                // 편집 모드 한번 체크해주면서 편집 모드 픽스
                buttonbg_myfriend.spriteName = "btn_tab5_1";
                buttonbg_facebook.spriteName = "btn_tab5_2";

                // JSON 데이터 송신 부분  →  _type 값에는 My_Friend,My_FaceBookFriend,My_GoogleFriend   / 계산식:GameElements.en_recievetype에서 타입 체크   
                Dictionary<string, object> dataDic = new Dictionary<string, object>();              // 데이터쪽 세부내용 넣는 부분
                // The server type is the enum's integer value minus two. Reordering these enum
                // members changes the number sent.
                dataDic.Add("type", (int)ms_Type - 2);                                              // 타입에 해당하는 정보 요청   

                Dictionary<string, object> jsonData = new Dictionary<string, object>();             // 명령 수행 + 데이터 담기 부분
                jsonData.Add("cmd", "cmfl");                                                        // cmfl/ 접속중인 친구목록 요청 
                jsonData.Add("param", dataDic);
                Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(jsonData).ToString());         /// 데이터를 전송
            }
            else
            {
                // The Facebook and Google variants send nothing here. GetFacebookFriendList sends
                // their cmfl request with the friend list it received.
                EditbtnObj.SetActive(false);                                                        // 편집 버튼 비활성화
                buttonbg_myfriend.spriteName = "btn_tab5_2";
                buttonbg_facebook.spriteName = "btn_tab5_1";
            }
            // }
        }
        else if (ms_Type == GameElements.en_recievetype.Search_Friend)
        {
            // { ClickRef_Friend
            button_SearchFriend.spriteName = "btn_tab4";
            SearchBottomBtnsGroup.SetActive(true);

            // Leaving the friend tab while editing turns edit mode off and resets the rows before
            // the edit button is hidden.
            if (_bEditMode) { EditButtonAniDone(); }
            EditbtnObj.SetActive(false);                                                            // 편집 버튼 끄기

            // JSON 데이터 송신 부분
            Dictionary<string, object> jsonData = new Dictionary<string, object>();             // 명령만 수행할 함수
            // The recommendation request has no param block.
            jsonData.Add("cmd", "rfl");                                                             // rfl / 추천 친구 목록 요청
            Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(jsonData).ToString());         /// 데이터를 전송

            // }
        }
        else if (ms_Type == GameElements.en_recievetype.Friend_WhoWait || ms_Type == GameElements.en_recievetype.Friend_WhoInvite)
        {
            // { Click Wait_Friend
            button_WaitFriend.spriteName = "btn_tab4";
            WaitBottomBtnsGroup.SetActive(true);
            WaitBottomBtnsGroup.SetActive(true);
            // On the request tabs the edit button is reused as the reject-all button, and
            // OnButtonDown_EditMode handles that meaning.
            editbuttontxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Allreject");                 //모두 거절로 버튼 수정
            int type = 0;

            if (ms_Type == GameElements.en_recievetype.Friend_WhoWait)
            {
                _bottombtn_f_WhoWait.spriteName = "btn_tab5_1";                             // 요청 대기중 버튼만 활성화1번으로 변경
                _bottombtn_f_MyInvite.spriteName = "btn_tab5_2";
                EditbtnObj.SetActive(true);                                                         // 편집 버튼 활성화
                // Type 0 is sent for the requests waiting on this player, and only this view shows
                // the reject-all button.
                type = 0;
            }
            else if (ms_Type == GameElements.en_recievetype.Friend_WhoInvite)
            {
                _bottombtn_f_WhoWait.spriteName = "btn_tab5_2";                              // 요청 대기중 버튼만 활성화2번으로 변경
                _bottombtn_f_MyInvite.spriteName = "btn_tab5_1";
                EditbtnObj.SetActive(false);                                                        // 편집 버튼 비활성화
                // Type 1 is sent for the requests this player has sent.
                type = 1;
            }

            // JSON 데이터 송신 부분  →  _type 값에는 Friend_WhoWait,Friend_WhoInvite   
            Dictionary<string, object> dataDic = new Dictionary<string, object>();              // 데이터쪽 세부내용 넣는 부분
            dataDic.Add("type", type);                                                          // 타입에 해당하는 정보 요청   

            Dictionary<string, object> jsonData = new Dictionary<string, object>();             // 명령 수행 + 데이터 담기 부분
            jsonData.Add("cmd", "rec_cfl");                                                     // rec_cfl/ 내가 요청한 대기 목록 정보요청 ,  / 나에게 요청한 등록대기목록 요청 
            jsonData.Add("param", dataDic);
            Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(jsonData).ToString());         /// 데이터를 전송

            if (_bEditMode)     // 편집 모드일때 끄고 픽스 → 지금 버튼 안내리고 그냥 끔
            {
                EditButtonAniDone();
            }
            // }
        }
    }
    // }



    // { CreatePopupData
    // { ListData
    public void CreatePopupItemList(string data)        // 소셜팝업 or 래퍼콘텐츠에서 불려오는 데이터 처리
    {
        // Handles a list reply, where rs 0 means success and param.fr holds the rows.
        // Data["param"] and Data["rs"] are read by direct indexing, so a reply missing either key
        // throws KeyNotFoundException, and a null fr list throws when its Count is read.
        Dictionary<string, object> Data = Json.Deserialize(data) as Dictionary<string, object>;
		Dictionary<string, object> param = Data["param"] as Dictionary<string, object>;
		int _state = int.Parse(Data["rs"].ToString());

		if (_state == 0)                        // 데이터 정상 등록 체크
		{
		    List<object> flist = param["fr"] as List<object>;
			if(ms_Type == GameElements.en_recievetype.My_Friend)
			{
				// The friend count is reported to analytics only for the plain friend tab.
				Toast.Analytics.GameAnalytics.traceFriendCount(flist.Count);
			}

            if (flist.Count == 0)               // 데이터의 갯수가 없을 때 체크
            {
                // { FirstCheckConfirm
                if (bOpenFirst)
                {
                    bOpenFirst = false;
                    if (ms_Type == GameElements.en_recievetype.My_Friend)
                    {
                        OnButtonDown_Recommend();
                        return;
                    }
                }
                // }

                _finishLine = true;
                // An empty page marks the end of the data, so GetItempointer stops asking for more
                // rows.
                Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
            }
            else
		    {
				// Each row is appended through SetFriendinfo. Entries from a later reply go after
				// the existing ones unless a tab change or a search has cleared the list.
				foreach (Dictionary<string, object> item in flist)      // 데이터를 리스트에 다시 정리
		        {
		            SetFriendinfo(item);
		        }
		    }


			// { CreateItemList  
		    if (_bFirst)
		    {
				// Rows are built only while _bFirst is true, so this happens once per load, and
				// CreateItem also ends the loading dialog. It still runs for an empty reply,
				// building no rows. With _bFirst false, new entries are only appended and appear
				// as rows wrap.
				StartCoroutine(CreateItem());                           // 처음 데이터 받을때 데이터수만큼 오브젝트 만드는 부분 이 값은 10미만일 수도 있음
		    }
			// }

		    _bLoadingNow = false;                                       // 프렌드 로딩중지 체크
		}
		else
		{
			string sentence = string.Empty;                         // 네트워크 통신 실패 체크
			// Codes 3 to 6 pick list-limit messages. Code 2 and any other non-zero code fall back
			// to ConnectionFail.
			if (_state == 2)
			{
				sentence = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ConnectionFail");
			}
			else if (_state == 3)
			{
				sentence = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FullFriendList");
			}
			else if (_state == 4)
			{
				sentence = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("UserFriendFull");
			}
			else if (_state == 5)
			{
				sentence = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("RequestListFull");
			}
			else if (_state == 6)
			{
				sentence = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("UserRequestFUll");
			}
			else
			{
				sentence = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ConnectionFail");
			}

			CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), sentence, false);
			// The dialog gets only a confirm button. Taps are re-enabled right away below rather
			// than by that button.
			_dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
			// { InitClickValue
			InitClickValue();
			// }
			Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();               // 제대로 받아오지 못했다면 탈출
		}
    }

    /// <summary>
    /// Converts one server row into a ReceiveInfo and appends it. A field is copied only when its
    /// key is present, so absent keys keep ReceiveInfo's defaults. Present values go through
    /// ToString and Convert, so a non-numeric value throws FormatException. Keys map to fields as
    /// written; for example rank fills _User_WinCount.
    /// </summary>
    public void SetFriendinfo(Dictionary<string, object> item)          // 데이터 처리 후 저장 / 세팅
    {
        ReceiveInfo _msg = new ReceiveInfo();
        if (item.ContainsKey("usn"))      { _msg._F_Usn = System.Convert.ToInt32(item["usn"].ToString()); }     // 고유 번호
		if (item.ContainsKey("nn"))     { _msg._Name = item["nn"].ToString(); }
        if (item.ContainsKey("pu"))     { _msg._Friend_Pic_ID = item["pu"].ToString(); }             // 프로필 사진 ID
        if (item.ContainsKey("rank"))   { _msg._User_WinCount = System.Convert.ToInt32(item["rank"].ToString()); }
        // Converted to a 16-bit integer, so a value outside -32768 to 32767 throws
        // OverflowException.
        if (item.ContainsKey("Class"))  { _msg._Class = System.Convert.ToInt16(item["Class"].ToString()); }
        if (item.ContainsKey("gift"))   { _msg._bSendGift = System.Convert.ToInt32(item["gift"].ToString()); }
        if (item.ContainsKey("conn"))   { _msg._isActive = System.Convert.ToInt32(item["conn"].ToString()); }
        if (item.ContainsKey("isFriend")) { _msg._isFriend = System.Convert.ToInt32(item["isFriend"].ToString()); }
        if (item.ContainsKey("expire")) { _msg._leftTime = System.Convert.ToInt32(item["expire"].ToString()); }
        
        _msg.mstype = this.ms_Type;

        if (ms_Type == GameElements.en_recievetype.Friend_WhoWait || ms_Type == GameElements.en_recievetype.Friend_WhoInvite)
        {
            // Request-tab entries are always marked active whatever conn said.
            _msg._isActive = 1;                 // 프렌드 요청대기 나 리스트 목록에서는 비활성이라는 의미 없기 때문에 활성 처리
        }

        // _index is the usn, so SearchIndex, SearchIndexInGrid and the removal path all match
        // entries by usn. With duplicate usns, the first match wins.
        _msg._index = _msg._F_Usn;
        MyFriendList.Add(_msg);                 // 리스트에 등록
    }
    // }
    
    IEnumerator CreateItem()                    
    {
        // Builds the first rows, at most ten, binding row i to MyFriendList[i]. For example, 23
        // entries give ten rows showing data 0 to 9 and an _itemPointer of 9, and 4 entries give
        // four rows and an _itemPointer of 3.
        int _count = MyFriendList.Count;
        if (_count > 10)
        {
            _count = 10;
        }

        for (int i = 0; i < _count; ++i)        // 처음은 보이는 화면 셀 갯수만큼 객체를 만들어주는데 이 세팅값은 MAX10
        {
			// Checked on every pass because the yield below lets other handlers clear MyFriendList
			// in the meantime.
			if (MyFriendList.Count == 0)
			{
				break;
			}

            GameObject _obj = Instantiate(_social_prefab, Vector3.zero, Quaternion.identity) as GameObject;
            _obj.transform.parent = pWrapContent.transform;
            _obj.transform.localScale = pWrapContent.transform.localScale;

            // Rows sit 100 units apart from y 227 down: row 0 at 227, row 1 at 127, row 9 at -673.
            // RefreshScrollAfterRemove places rows with the same formula using the data index.
            _obj.transform.localPosition = new Vector3(0.0f, (float)(227 - (i * 100)), 0.0f);              // 셀 사이의 간격을 100만큼 넓혀준다
            
            // Waits for each row to finish binding before the next row is created. The row gets
            // its entry, its data index and the panel's visible width.
            yield return StartCoroutine(_obj.GetComponent<Control_MessageBoxSocial>().RefreshUI(MyFriendList[i], i, pScrollView.GetComponent<UIPanel>().GetViewSize().x));    // 셀의 내용물 교체
        }

        // Rescans the children so the wrap content knows the new rows before any scrolling.
        pWrapContent.GetChildItems();                   // 재갱신
        _itemPointer = pWrapContent.transform.childCount-1;
        _bFirst = false;

        // Short pause, then taps are re-enabled and the popup scale flag and loading dialog are
        // cleared.
        yield return new WaitForSeconds(0.1f);
        InitClickValue();
        Singleton<SceneControlManager>.GetInstance.bAniScalePopup = false;
        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
    }
    // }
    // }



    // { Friend_Battle
    // Start Battle

    public void ShowBattleStatus(int idx)
    {
        // Drives the friend-battle overlay from a status code: 0 accepted, 1 to 3 refusals each
        // with its own dialog, -1 waiting. Block is shown first for every code. Refusals hide it
        // again through FailToMatch, and acceptance leaves the popup.
        _statusidx = idx;
        battleCommentDot.gameObject.SetActive(false);
        Block.SetActive(true);
        // Cleared to -1 on every call. Only the accepted branch stores the opponent's usn.
        Singleton<GameUtiles>.GetInstance.friend_usn = -1;      // 접속종료 / -1은 플래그여서 사용함

        if (idx == 0)                           // 신청한 상대가 수락
        {
            Singleton<GameUtiles>.GetInstance.friend_usn = tempMsgInfo._F_Usn;      // 고유 값 넣기
            battleComment.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("MoveToBattleSet");
            btn_battleCancel.SetActive(false);

            // { Send_MatchRequest
            Singleton<GameUtiles>.GetInstance.bMoveFriendBattle = true;

            // Switches chat to the stored tempChannel, then starts OutAni on the
            // LobbySceneManager, so the close keeps running after this object is destroyed. The
            // waiting room is opened last.
            Singleton<ChattingManager>.GetInstance.ChangeChannel(Singleton<ChattingManager>.GetInstance.tempChannel);
            Singleton<LobbySceneManager>.GetInstance.StartCoroutine(OutAni());
            Singleton<LobbySceneManager>.GetInstance.OnButtonDown_WaitingRoom();
            // }
        }
        else if (idx == 1 || idx == 2 || idx == 3)      // 유저가 접속중이 아님 , 유저가 거절 , 만료시간 끝
        {
            if (idx == 1)
            {
                CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FriendBattleBusy"), false);
                _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
            }
            if (idx == 2)
            {
                CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FriendBattleReject"), false);
                _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
            }
            if (idx == 3)
            {
                CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FriendBattleAgain"), false);
                _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
            }
            // Stops both countdowns and hides Block and the battle buttons after the dialog is
            // created.
            FailToMatch();    // 신청한 후 대기중인지 / 아닌지 체크
        }
        else if (idx == -1)     // 신청 해서 기다리는 상태
        {
            
            _waitsentence = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FriendBattleWait");
            battleComment.text = _waitsentence.ToString();
            btn_battleCancel.SetActive(true);
            battleCommentDot.gameObject.SetActive(true);
            btn_battleConfirm.SetActive(false);
            battleCommentDot.text = string.Empty;   /// Wait mark

            // { WaitforUserValue
            StopCoroutine(CountDownWait(0));
            // Starts the dot animation, which adds a dot every half second while _statusidx stays
            // -1.
            StartCoroutine(CountDownWait(0));

            // The request is given 12 seconds before CountDownLeftTime cancels it.
            _leftTime = 12;                         // 프렌드 대전 신청 대기
            _turnoffRequest = false;

            StartCoroutine(CountDownLeftTime());
            // }
        }
    }

    public void FailToMatch()       // 실패했을때 상태 초기화
    {
        // Ends a battle request. It hides Block, and setting _turnoffRequest and zeroing _leftTime
        // make the countdown stop at its next check. Both battle buttons are hidden.
        Block.SetActive(false);

        StopCoroutine(CountDownLeftTime());
        StopCoroutine(CountDownWait(0));
        _turnoffRequest = true;
        _leftTime = 0;
        btn_battleCancel.SetActive(false);
        btn_battleConfirm.SetActive(false);
    }

    IEnumerator CountDownWait(int dot)          // 남은 카운트 보여주는 대기상태 메세지 늘어나게 보여주게
    {
        // Each call waits 0.5 s, updates the dots and starts a new copy of itself with the next
        // count, so the chain ends once _statusidx is no longer -1. Traced from 0, one dot is
        // added per step until five are shown. At count 5 the text clears and the count returns to
        // 0.
        if (_statusidx == -1)                   // 종료 플레그에서만 갱신
        {      
            yield return new WaitForSeconds(0.5f);
            if (dot > 4)
            {
                dot = -1;
                battleCommentDot.text = string.Empty;
            }
            else
            {
                battleCommentDot.text += ".";
            }
            dot++;
            StartCoroutine(CountDownWait(dot));
        }
        else
        {
            StopCoroutine(CountDownWait(0));
        }
    }

    IEnumerator CountDownLeftTime()                              // 매칭 요청에 대한 유효 시간 계산 ( 안내면 거절건)
    {
        // Each call lowers _leftTime once and, after a one-second wait, starts a new copy of
        // itself. From 12 the value reaches -1 on the thirteenth call, about twelve seconds in.
        _leftTime--;

        if (_leftTime < 0)                                       // OK 눌러도 아직 sevrer에서 초대유효 시간이 남아 있는 경우가 있을 수 있기 때문에 체크하기
        {
            // Past the time limit: a request already ended only records state 3, and one still
            // open is cancelled through OnButtonDown_BattelCancel.
            if (_turnoffRequest)                                 // 거절 체크에 끝난거면 별도의 작업 필요없이 끝내기
            {
                StopCoroutine(CountDownLeftTime());
                _statusidx = 3;
            }
            else
            {
                StopCoroutine(CountDownLeftTime());
                OnButtonDown_BattelCancel();
            }
        }
        else
        {
            TimeSpan _span = new TimeSpan(00, 00, _leftTime);
            DateTime _dTime = new DateTime(_span.Ticks);
            
            yield return new WaitForSeconds(1);

            // Checked again after the wait because FailToMatch or a cancel may have run during
            // that second.
            if (_turnoffRequest || _leftTime < 0)               // 거절 체크에 끝난거면 별도의 작업 필요없이 끝내기
            {
                StopCoroutine(CountDownLeftTime());
            }
            else
            {
                StartCoroutine(CountDownLeftTime());
            }
        }
    }

    public void OnButtonDown_BattelCancel()
    {
        // Sends req_fmc with the target's usn. State 4 makes the later Receive_BattleCanel skip
        // its dialog, and _turnoffRequest stops the countdown. The loading dialog stays up until
        // Receive_BattleCanel turns it off.
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog();                // 버튼 중복 클릭 방지

        // JSON 데이터 송신 부분
        Dictionary<string, object> dataDic = new Dictionary<string, object>();      // 데이터쪽 세부내용 넣는 부분
        dataDic.Add("usn", tempMsgInfo._F_Usn);                                     // 갔다 온 고유 값 넣기

        Dictionary<string, object> jsonData = new Dictionary<string, object>();                 // 명령 수행 + 데이터 담기 부분
        jsonData.Add("cmd", "req_fmc");                                                         // req_fmc/ 친구매칭 요청 ← 내가 요청한 친구매칭 요청 취소시 전송
        jsonData.Add("param", dataDic);
        Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(jsonData).ToString());         /// 데이터를 전송

        _statusidx = 4;     // 플래그 처리
        _turnoffRequest = true;
    }

    public void Receive_BattleCanel()
    {
        if (_statusidx != 4)                               // 글자가 연달아 뜨지 않기 위해 거절 처리시에는 네트워크 통신 실패 안뜨게 예외사항 걸기   // 화면의 갱신을 위해 들어가는부분
        {
            CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
                Singleton<LocalizationManager>.GetInstance.GetLanguageValue("B_CancelComment"), false);
            _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
        }

        Singleton<GameUtiles>.GetInstance.friend_usn = -1;                                 // 전역에 해당 마크를 가진포트에 신청중 체크 취소의 경우 다시 -1로 초기화
        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
        // Removes the overlay that blocked the rest of the popup while the request was pending.
        HideBlock();
    }

    public void HideBlock()                                 // 대기중인 배틀 요청을 실패표시 : 실패 or 유효시간 끝 
    {
        Block.SetActive(false);
    }



    public void CheckResultForRemoveSlot(int result)
    {
        // Result 0 removes the row for tempMsgInfo. Result 2 shows a connection error and drops
        // tempMsgInfo. Any other code does nothing.
        switch (result)
        {
            case 0:         // 반송성공→
                {
                    FindRemoveSlot();
                    break;
                }

            case 2:         // 반송실패→
                {
                    CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ConnectionFail"), false);
                    _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
                    tempMsgInfo = null;
                    break;
                }
        }
    }

    public void RejectFriendAll(string data)
    {
        // On rs 0, every row and entry is removed and the lobby's request count is set to zero
        // before the badge refreshes. Any other value shows ConnectionFail. Taps are re-enabled in
        // both cases.
        int _state = System.Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));
        if (_state == 0)
        {
            if (pWrapContent.transform.childCount > 0)                                 // 갯수 분기 처리
            {
                int _deleteCnt = pWrapContent.transform.childCount;
                for (int i = _deleteCnt-1; i >= 0; --i)
                {
                    if (pWrapContent.transform.GetChild(i) != null)
                    {
                        DestroyObject(pWrapContent.transform.GetChild(i).gameObject);
                    }
                }
            }
            MyFriendList.Clear();
            Singleton<LobbySceneManager>.GetInstance._requestcnt = 0;
            RefreshRequestCnt();
        }
        else
        {
            CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ConnectionFail"), false);
            _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);          
        }
        InitClickValue();
    }

    void FindRemoveSlot()
    {
        // Removal starts only when tempMsgInfo's index is found both in MyFriendList and among the
        // current rows. If it is not in MyFriendList, the loading dialog is closed at once. After
        // a successful start, Remove_Slot_one closes the dialog.
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog();
        if (SearchIndex(tempMsgInfo._index) != -1)
        {
            for (int i = 0; i < pWrapContent.transform.childCount; ++i)
            {
                if (pWrapContent.transform.GetChild(i).GetComponent<Control_MessageBoxSocial>().pMessageInfo._index == tempMsgInfo._index)
                {              
                    StartCoroutine(Remove_Slot_one(tempMsgInfo._index));
                    break;
                }
            }
        }
        else
        {
            Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
        }
    }

    public IEnumerator Remove_Slot_one(int _idx)
    {
        // Removes one entry. It finds the entry's list position and its row, slides the row out,
        // records the lowest data index still shown, deletes the entry and rebinds the rows. The
        // SpringPanel is disabled first so the spring does not pull the view while rows move.
        int _removeindex = SearchIndex(_idx);                       // 데이터에 남아 있는 없는 데이터 번호값
        int _removeSlotNum = SearchIndexInGrid(_idx);               // 해당 데이터가 보유하고 있는 오브젝트 배열번호 -- 보통 데이터번호랑 셀 번호가 달라서 서치 함수 사용

        pScrollView.gameObject.GetComponent<SpringPanel>().enabled = false;

        _deleteObj = pWrapContent.transform.GetChild(_removeSlotNum).gameObject;        // 삭제될 셀 번호
        yield return StartCoroutine(RemoveSlotAni(_deleteObj));

 
        // The minimum is taken over all rows, including the one just hidden. For example, rows
        // showing 5 to 14 with 8 removed give 5.
        _minPointer = pWrapContent.transform.GetChild(0).GetComponent<Control_MessageBoxSocial>()._number;

        for (int i = 1; i < pWrapContent.transform.childCount; ++i)
        {
            if (pWrapContent.transform.GetChild(i).GetComponent<Control_MessageBoxSocial>()._number < _minPointer)
            {
                _minPointer = pWrapContent.transform.GetChild(i).GetComponent<Control_MessageBoxSocial>()._number;
            }
        }
         // 최솟값 찾기

        MyFriendList.RemoveAt(_removeindex);
        yield return StartCoroutine(RefreshScrollAfterRemove());                    // 삭제된 값에 대한 셀이이동하게 갱신 
        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
    }

    IEnumerator RefreshScrollAfterRemove()            
    {
        // Rebinds the rows after MyFriendList.RemoveAt, starting from _minPointer. It then nudges
        // the scroll view and updates the request badge.
        pWrapContent.GetChildItems();                                               // 오브젝트 다시 갱신

        if (MyFriendList.Count > 0 && pWrapContent.transform.childCount > 0)        // 리스트의 갯수가 0보다 클때는 리스트에 있는 갯수로 오브젝트 갯수를 맞춘다
        {
            // { CheckLine
            if (MyFriendList.Count < 10 && _deleteObj != null)                 // 책에 있는 오브젝트는 고정된 10개이다. wrap_content를 써서 갯수가 10개보다 이하인 경우 갯수를 맞춰준다
            {
                // With fewer than ten entries there is one row too many, so the hidden row is
                // detached, destroyed and the children rescanned.
                _deleteObj.transform.parent = null;
                DestroyObject(_deleteObj);

                pWrapContent.GetChildItems();
            }
            // }



            // { InitValueForCorrecPointer

			int count = 0;
			int tempminpoint = _minPointer;
			int lastpoint = 0;
			// count is how many rows to rebind, capped at ten. From index 0 it is the whole list,
			// otherwise Count - (_minPointer - 1). For example, 20 entries left with _minPointer 5
			// give 16, capped to 10.
			if (_minPointer == 0)
			{
				count = MyFriendList.Count;
			}
			else
			{
				count = MyFriendList.Count - (_minPointer - 1);
			}

			if (count > 10)
			{
				count = 10;
			}


			for (int i = 0; i < count; ++i)
			{
				// When binding runs past the last entry, it restarts one below the original
				// minimum and lastpoint keeps the last valid index. For example, 6 entries from
				// _minPointer 3 give a count of 4: indexes 3, 4 and 5 are bound, then index 6
				// switches to 2 with lastpoint 5.
				if (_minPointer == MyFriendList.Count)
				{
					lastpoint = _minPointer - 1;
					_minPointer = tempminpoint - 1;
				}

				if (pWrapContent.transform.childCount > 0)
				{

					pWrapContent.transform.GetChild(i).gameObject.SetActive(true);
					// The row is shown again and moved to its data index's slot, 227 - index *
					// 100, before RefreshUI rebinds it.
					pWrapContent.transform.GetChild(i).transform.localPosition = new Vector3(0.0f, (float)(227 - (_minPointer * 100)), 0.0f);
					yield return StartCoroutine(pWrapContent.transform.GetChild(i).gameObject.GetComponent<Control_MessageBoxSocial>().RefreshUI(MyFriendList[_minPointer], _minPointer, pScrollView.GetComponent<UIPanel>().GetViewSize().x));
				}

				if (_bEditMode)
				{
					// Each rebound row receives the current edit state again.
					pWrapContent.transform.GetChild(i).gameObject.GetComponent<Control_MessageBoxSocial>().ChangeEditMode(_bEditMode);
				}

				_minPointer++;
			}

			// Stays 0 unless the loop above ran past the end of the list.
			_itemPointer = lastpoint;




            // }
        }

        // A short simulated press, scroll and release makes the scroll view update itself after
        // the rows have moved.
        pScrollView.Press(true);
        pScrollView.Scroll(0.1f);
        pScrollView.Press(false);

        _bLoadingNow = false;

        // Only the incoming-request tab lowers the lobby's request count, by one per removed
        // entry.
        if (ms_Type == GameElements.en_recievetype.Friend_WhoWait)
            Singleton<LobbySceneManager>.GetInstance._requestcnt--;                 // 수락 거절에 따른 요청 숫자 갱신
        RefreshRequestCnt();                                                    // 창 열어놓고 갱신중일때 숫자 보여주기
    }

    IEnumerator RemoveSlotAni(GameObject _obj)
    {
        // Slides the row 1000 units right over 0.3 s, waits the same time, then hides it. The
        // caller waits for this before rebinding.
        _obj.SetActive(true);
        Vector3 _vec = _obj.transform.localPosition;

        TweenPosition tweenPosit = TweenPosition.Begin(_obj, 0.3f, new Vector3(_vec.x+1000.0f, _vec.y, 0.0f));
        tweenPosit.method = UITweener.Method.Linear;
        tweenPosit.eventReceiver = gameObject;
        yield return new WaitForSeconds(0.3f);              // 보여주는 시간
        _obj.SetActive(false);
    }
    // }



    // { ClickButtonFunction
    public void OnButtonDown_MyFriend()
    {
        if (ms_Type == GameElements.en_recievetype.My_Friend || isClick) { return; }            // 현재 활성화된 스탭이면 갱신 하지 않게  +  버튼 중복 방지
        // Stays set until the load path calls InitClickValue, which happens in CreateItem or on an
        // error reply.
        isClick = true;

        ms_Type = GameElements.en_recievetype.My_Friend;
        LoadMessageData();                                                                      // 리스트 값 갱신


        // { SoundEffect
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
        // }
    }

    public void OnButtonDown_Recommend()
    {
        if (ms_Type == GameElements.en_recievetype.Search_Friend || isClick) { return; }        // 현재 활성화된 스탭이면 갱신 하지 않게 + 버튼 중복 방지
        isClick = true;

        // { SoundEffect
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
        // }

        ms_Type = GameElements.en_recievetype.Search_Friend;
        SearchUser_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("IconFindFriend");
        LoadMessageData();                                                                      // 리스트 값 갱신


    }
    public void OnButtonDown_SearchUser()       // 닉네임 서치로 산단계 취소못함
    {
        // { ButtonClickCheck
        if (isClick) { return; }
        // The search can start even while a tab load is running; only an earlier search or action
        // that is still in progress blocks it.
        isClick = true;
        // }

        // { SoundEffect
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
        // }

        // { Input_Valueinf
        if (Singleton<GameUtiles>.GetInstance.IsValidName(SearchUser_txt.text) == false)
        {
            CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("EnterCorrectNickName"), false);
            _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"),new EventDelegate(new EventDelegate.Callback(InitClickValue)), ButtonColorType.GRAY);
            return;
        }
        else
        {
            // A name that passes IsValidName must still have at least two characters. After either
            // rejection, taps come back only when the dialog's confirm button is pressed.
            if (SearchUser_txt.text.Length < 2)
            {
                CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("EnterCorrectNickName"), false);
                _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"),new EventDelegate(new EventDelegate.Callback(InitClickValue)), ButtonColorType.GRAY);
                return;
            }
        }

        // }



		// { DestroyAndResetWrapContent
		if (pWrapContent.transform.childCount > 0)                                                  // 처리중 다시 작업하다가 검색버튼 눌렀을때 처리
		{
			for (int i = pWrapContent.transform.childCount - 1; i >= 0; --i)
			{
				if (pWrapContent.transform.GetChild(i) != null)
				{
					DestroyObject(pWrapContent.transform.GetChild(i).gameObject);
				}
			}
		}
		// }

		// { SearchFriend_Sending
		string _nickname = SearchUser_txt.text;
		// Set so the next list reply that reaches CreatePopupItemList builds fresh rows through
		// CreateItem.
		_bFirst = true;

		if (pWrapContent.transform.childCount > 0)                                 
		{
			for (int i = 0; i < pWrapContent.transform.childCount; ++i)
			{
				if (pWrapContent.transform.GetChild(i).gameObject != null)
				{
					GameObject deleteObj = pWrapContent.transform.GetChild(i).gameObject;
					DestroyObject(deleteObj);
				}
			}
			// The list is emptied only when rows existed before the search.
			MyFriendList.Clear();
		}
		_itemPointer = 0;
		// }

		// { SendPacket
		SearchUser_Input.value = string.Empty;;
		Dictionary<string, object> dataDic = new Dictionary<string, object>();
		// The nickname is the label text copied before the input field was cleared.
		dataDic.Add("nn", _nickname);
		Dictionary<string, object> jsonData = new Dictionary<string, object>();
		jsonData.Add("cmd", "find_f");
		jsonData.Add("param", dataDic);
		string data = Json.Serialize(jsonData);
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(data);
		// }
    }

    public void OnButtonDown_RequestWaitFriends()           // 요청 했지만 대기 중인 리스트
    {
        if (ms_Type == GameElements.en_recievetype.Friend_WhoWait || isClick) { return; }      // 현재 활성화된 스탭이면 갱신 하지 않게 + 버튼 중복 방지
        isClick = true;

        // { SoundEffect
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
        // }

        ms_Type = GameElements.en_recievetype.Friend_WhoWait;
        LoadMessageData();                                                                      // 리스트 값 갱신

    }

    public void OnButtonDown_RecieveWaitFriends()                                               // 요청 처리 안한 리스트
    {
        if (ms_Type == GameElements.en_recievetype.Friend_WhoInvite || isClick) { return; }      // 현재 활성화된 스탭이면 갱신 하지 않게 + 버튼 중복 방지
        isClick = true;

        ms_Type = GameElements.en_recievetype.Friend_WhoInvite;

        LoadMessageData();                                                                      // 리스트 값 갱신

        // { SoundEffect
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
        // }

    }

    public void OnButtonDown_EditMode()                     // 편집버튼
    {
        // { ButtonClickCheck
        if (isClick) { return; }
        // On My_Friend this toggles edit mode. On the request tabs it asks whether to reject every
        // pending request: Cancel re-enables taps, and Confirm runs RemoveAllWaitFriend. Other
        // tabs only close the loading dialog.
        isClick = true;
        // }

        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog();                // 버튼 중복 클릭 방지

        // { SoundEffect
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
        // }

        // { SelectRemovefunction
        if (ms_Type == GameElements.en_recievetype.My_Friend)                      // myfriend 일때 편집 버튼이라면 친구 삭제 기능(편집)
        {
            EditButtonAniDone();
        }
        else if (ms_Type == GameElements.en_recievetype.Friend_WhoWait || ms_Type == GameElements.en_recievetype.Friend_WhoInvite)    // 모든 요청 또는 모든 거부기능(편집)
        {
            Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
            if (MyFriendList.Count == 0)                                                             // 요청 또는 거절할 요청이 없을 때
            {
                CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoFriendRequest"), false);
                _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"),new EventDelegate(new EventDelegate.Callback(InitClickValue)), ButtonColorType.GRAY);
            }
            else
            {
                // 질문 하나
                CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("DeclineAll"), false);
                _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(new EventDelegate.Callback(InitClickValue)), ButtonColorType.RED);
                // Confirm leaves isClick set. RejectFriendAll clears it when it handles the reply.
                _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"),new EventDelegate(new EventDelegate.Callback(RemoveAllWaitFriend)), ButtonColorType.GREEN);
            }
        }
        else               // 다른 화면에서 편집은 안보여줌
        {
            Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
            return;
        }
        //}
    }

    void EditButtonAniDone()            // 편집버튼 클릭에 대한 반응 → 하단 버튼 반응
    {
        // Flips the flag and labels the button Complete when entering edit mode and Edit when
        // leaving, then pushes the state to every row.
        if (!_bEditMode)
        {
            _bEditMode = true;
            editbuttontxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Complete");
        }
        else
        {
            _bEditMode = false;
            editbuttontxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Edit");
        }
        changeToEditMode();
    }

    void RemoveAllWaitFriend()
    {
        // Collects the usn of every entry, including entries not currently bound to a row, and
        // sends them all in one rej_fa request as t_usns. An empty list shows NoFriendRequest
        // instead.
        if (MyFriendList.Count == 0)
        {
            CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoFriendRequest"), false);
            _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
        }
        else
        {
            List<int> dataAray = new List<int>();
            for (int i = 0; i < MyFriendList.Count; ++i)
            {
                dataAray.Add(MyFriendList[i]._F_Usn);
            }

            Dictionary<string, object> jsonData = new Dictionary<string, object>();
            jsonData.Add("cmd", "rej_fa");

            jsonData.Add("param", new Dictionary<string, object> { { "t_usns", dataAray } });
            Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(jsonData));
        }
    }

    void changeToEditMode()
    {
        // Applies the edit state to each row and re-enables taps. The loading dialog closes here
        // only after the first rows exist; during an initial load, CreateItem closes it.
        for (int i = 0; i < pWrapContent.transform.childCount; ++i)
        {
            pWrapContent.transform.GetChild(i).GetComponent<Control_MessageBoxSocial>().ChangeEditMode(_bEditMode);
        }
        InitClickValue();
        if (_bFirst != true)
        {
            Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
        }
	}
        
	void CheckMyFaceBookInfo()
	{
		// Sends sns_f with the stored _facebookID. over is 0 on the first login, which also clears
		// that flag, and 1 afterwards. Only the later case shows the loading dialog.
		Dictionary<string, object> dataDic = new Dictionary<string, object>();
		if (_firstFacebookLogin)       
		{
			_firstFacebookLogin = false;
			dataDic.Add("id", _facebookID);
			dataDic.Add("over", 0);

		}
		else
		{
			Singleton<DialogManager>.GetInstance.EnabledLoadingDialog();                // 버튼 중복 클릭 방지
			dataDic.Add("id", _facebookID);
			dataDic.Add("over", 1);
		}

		Dictionary<string, object> jsonData = new Dictionary<string, object>();
		jsonData.Add("cmd", "sns_f");                                                   // sns_f  / 소셜 아이디 연동
		jsonData.Add("param", dataDic);
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(jsonData).ToString());         /// 데이터를 전송
	}

	public void CheckFaceBookConnectResult(string data)
	{
	}

	public void GetFacebookFriendList(string data)
	{
		// Turns a friend list under the data key into a cmfl request. Each entry's id and name, or
		// empty strings when missing, go into flist as no and nm, with the same type offset
		// LoadMessageData uses.
		_btn_FacebookConnect.SetActive(false);

		Dictionary<string, object> Data = Json.Deserialize(data) as Dictionary<string, object>;
		List<structUserProfile> _facebookfriends = new List<structUserProfile>();                   // 세팅 용

		if (Data.ContainsKey("data"))
		{
			if (Data["data"] != null)
			{
				List<object> FriendList = Data["data"] as List<object>;

				// Each element is cast to a dictionary, so an element of another type throws
				// InvalidCastException.
				foreach (Dictionary<string, object> item in FriendList)
				{
					string _username = string.Empty;
					string _id = string.Empty;

					if (item.ContainsKey("name") && item["name"] != null)
					{
						_username = item["name"].ToString();
					}
					if (item.ContainsKey("id") && item["id"] != null)
					{
						_id = item["id"].ToString();
					}

					structUserProfile _facebookfriend = new structUserProfile(_username, _id);
					_facebookfriends.Add(_facebookfriend);
				}

				Dictionary<string, object> jsonData = new Dictionary<string, object>();
				jsonData.Add("cmd", "cmfl");

				List<Dictionary<string, object>> dataDLIST = new List<Dictionary<string, object>>();
				foreach (structUserProfile temp in _facebookfriends)
				{
					Dictionary<string, object> UserItemData = new Dictionary<string, object>();
					UserItemData.Add("no", temp._id);
					UserItemData.Add("nm", temp._userName);
					dataDLIST.Add(UserItemData);
				}

				Dictionary<string, object> dataDic = new Dictionary<string, object>();
				dataDic.Add("type", (int)ms_Type - 2);                                      // cmfl
				dataDic.Add("flist", dataDLIST);

				// Called before the send to clear the rows and reset the tab. For the Facebook and
				// Google tabs it sends nothing itself, so this cmfl is the only request.
				LoadMessageData();
				jsonData.Add("param", dataDic);
				Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(jsonData));
			}
			else
			{
				Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
				InitClickValue();
			}
		}
		else
		{
			Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
			InitClickValue();
		}

		// Runs on every path, including after the request is sent, so the loading dialog closes
		// and taps are re-enabled at once.
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
		InitClickValue();
	}
    // }



    // { SendRequestFriend
    // { 전달한 메세지로 배틀 작업 처리
    public void SendRequestFriend(int type, ReceiveInfo _pMsginfo)
    {
        // Types 0 and 1 only remember the entry for the next server reply. Type 2 first starts the
        // waiting battle overlay and then remembers the target. Other types are ignored.
        switch (type)
        {
            case 0:     // 프렌드 리스트지만 ( 포인트의 부드러 운 처리때문에 루틴은 공통)
            case 1:     // 프렌드 등록 대기에 있는 돌려진 메세지
                {
                    tempMsgInfo = _pMsginfo;
                    break;
                }                                                                            
                // 일반 프렌드

            case 2:     // 프렌드 대전
                {
                    // Runs before tempMsgInfo is set. The waiting branch does not read it, but the
                    // cancel the countdown can trigger later does.
                    ShowBattleStatus(-1);
                    tempMsgInfo = _pMsginfo;
                    break;
                }
        }
    }

    public void OpenResultPopup(int result)
    {
        // Maps a friend-request result to a message: 0 success, 2 failure, 3 already sent. Any
        // other code shows nothing, but the button sound still plays.
        switch (result)
        {
            case 0:
                {
                    CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FriendRequestSuccess"), false);
                    _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
                    break;
                }
            case 2:
                {
                    CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FriendRequestFail"), false);
                    _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
                    break;
                }
            case 3:
                {
                    CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AlreadySentFriend"), false);
                    _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
                    break;
                }
        }

        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
    }
    // }

    public int SearchIndex(int _ItemIndex)                  // 데이터 셋에서 데이터 번호 찾기
    {
        // Linear search for the first entry whose _index matches. Returns -1 when none matches or
        // the list is empty.
        int first = -1;

        for (int i = 0; i < MyFriendList.Count; ++i)
        {
            if (MyFriendList[i]._index == _ItemIndex)
            {
                first = i;
                break;
            }
        }
        return first;
    }

    public int SearchIndexInGrid(int _ItemIndex)            // 그리드에서 오브젝트 번호 찾기
    {
        // Same search over the rows' bound entries, returning a child index, which differs from
        // the data index once rows have wrapped. GetComponent returns null for any child without
        // Control_MessageBoxSocial, and the comparison then throws.
        int first = -1;
        for (int i = 0; i < pWrapContent.transform.childCount; ++i)
        {
            if (pWrapContent.transform.GetChild(i).GetComponent<Control_MessageBoxSocial>().pMessageInfo._index == _ItemIndex)
            {
                first = i;
                break;
            }
        }
        return first;
    }
    // }



    // { SendGift
    public void RecieveSendGiftResult(string data)
    {
        // On rs 0, every row bound to tempMsgInfo's entry gets gift status 0 and a success dialog
        // is shown; otherwise a failure dialog is shown. tempMsgInfo is cleared either way and is
        // read first, so it must have been set by SendRequestFriend.
        int _state = System.Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));
        if (_state == 0)
        {
            for (int i = 0; i < pWrapContent.transform.childCount; ++i)
            {
                if (tempMsgInfo._index == pWrapContent.transform.GetChild(i).GetComponent<Control_MessageBoxSocial>().pMessageInfo._index)
                {
                    pWrapContent.transform.GetChild(i).GetComponent<Control_MessageBoxSocial>().SetGiftStatus(0);
                }
            }
            CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SuccessGift"), false);
            _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
        }
        else
        {
            CustomDialog _dlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("failGift"), false);
            _dlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
        }
        tempMsgInfo = null;
    }
    // }
        
    // { ClickButton

    public void OnButtonDown_Close()                        // 닫기 버튼
    {
        // Asks each row to remove itself, last to first, then starts OutAni, which closes the
        // popup and destroys this object.
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

        for (int i = pWrapContent.transform.childCount - 1; i >= 0; --i)
        {
            if (pWrapContent.transform.GetChild(i).gameObject != null)
            {
                pWrapContent.transform.GetChild(i).GetComponent<Control_MessageBoxSocial>().RemoveObj();
            }
        }
        StartCoroutine(OutAni());
    }

    IEnumerator OutAni()                    // 프렌드 팝업 닫기
    {
        // ClosePopup runs on the LobbySceneManager, so it keeps going after RemoveObj destroys
        // this popup.
        StartCoroutine(Singleton<LobbySceneManager>.GetInstance.ClosePopup());
        RemoveObj();
        yield return null;
    }

    public void RemoveObj()                                 // 리소스 낭비를 피하기 위해 겹치면 안되는 BG화면 바로 지워줌
    {
        // The loading dialog is closed so it does not outlive the popup. Unity's overloaded null
        // check is also true for a component that is already destroyed, which skips a second
        // destroy.
        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
        if (this != null)
        {
            DestroyObject(this.gameObject);
        }
    }

    /// <summary>
    /// Called when a row wraps. It returns the data index the row should show, or -1 for no change.
    /// Moving down advances _itemPointer by one and returns it until the data ends. Moving up steps
    /// it back and returns the index of the new top row, nine below the bottom.
    /// </summary>
    public int GetItempointer(bool _isMovetoDown)   // 셀 번호 찾기
    {
        // { isMovetoDownCase
        if (_isMovetoDown)
        {
            if (_finishLine)        // 라인을 벗어나는 쪽에서 여러번 갱신을 할 필요가 없어서 해당 포인트에서 체크
            {
                return -1;
            }

            // { CheckLinebyBool
            if (_firstLine)
            {
                pScrollView.gameObject.GetComponent<SpringPanel>().enabled = false;
            }
            // }
                        
            // { CheckLinebyNumber
            if (_linebottom != -1 && _itemPointer + 1 >= _linebottom)
            {
                _finishLine = true;
            }
            // }

            // { UpdateCheck
            if (MyFriendList.Count <= _itemPointer + 1)                 // 스크롤 도달
            {	
                _linebottom = MyFriendList.Count;
                _itemPointer = _linebottom - 1;
                _finishLine = true;
                return -1;
            }
            // }
                        
            // { ListCountUnder10
            if (MyFriendList.Count == 10)
            {
                return -1;
            }
            // }

            // { Runprocess
            if (_itemPointer < pWrapContent.transform.childCount - 1)
            {
                _itemPointer = pWrapContent.transform.childCount - 1;
            }

            _itemPointer++;
            return _itemPointer;
            // }
        }
        // }



        // { IsNotMovetodown
        if (_finishLine)        // 라인을 벗어나는 쪽에서 여러번 갱신을 할 필요가 없어서 해당 포인트에서 체크
        {
            pScrollView.gameObject.GetComponent<SpringPanel>().enabled = false;
        }

        if (!_bFirst)
        {
            // At the top, the pointer resets to the last child index and nothing wraps.
            if (0 >= _itemPointer)
            {
                _itemPointer = pWrapContent.transform.childCount - 1;
                return -1;
            }

            _finishLine = false;

            _itemPointer--;
            // For example, a bottom pointer of 15 becomes 14 and 5 is returned, the new top row's
            // data index.
            return _itemPointer - 9;
        }

        return -1;
        // }
    }

    /// <summary>
    /// Chooses where the SpringPanel pulls the view from the number of rows: more than ten, fewer
    /// than five, or five to ten. The top rest is y -100, and a list of n entries ends at (n - 5) *
    /// 100 - 40; 12 entries give 660.
    /// </summary>
    public void CheckScrollLocation()   // 스크롤바 설정부
    {
        // { DestroyDummi

        if (pWrapContent.transform.childCount > 10)
        {
            if (_finishLine)            // 아래 라인에 도달했을때
            {
                // At the bottom, a view already below (_itemPointer - 4) * 100 - 40 is left alone,
                // otherwise it springs back there. Pointer 22 gives 1760.
                if (pScrollView.transform.localPosition.y < (_itemPointer - 4) * 100 - 40)  // 임시값을 순간 넘어 버린 부분의 처리
                {
                    pScrollView.gameObject.GetComponent<SpringPanel>().enabled = false;
                }
                else
                {
                    _springTargetVec = new Vector3(0.0f, (_itemPointer - 4) * 100 - 40, 0.0f);
                    // After the target is computed, the pointer is pinned to the last data index.
                    _itemPointer = MyFriendList.Count -1;
                    pScrollView.gameObject.GetComponent<SpringPanel>().enabled = true;
                    pScrollView.gameObject.GetComponent<SpringPanel>().target = _springTargetVec;
                }
            }
            else
            {
                // Pulled past the top, the view springs back to -100. Inside the range, the spring
                // is disabled.
                if (pScrollView.transform.localPosition.y <= -100.0f)
                {
                    _springTargetVec = new Vector3(0.0f, -100.0f, 0.0f);
                    pScrollView.gameObject.GetComponent<SpringPanel>().enabled = true;
                    pScrollView.gameObject.GetComponent<SpringPanel>().target = _springTargetVec;
                }
                else if (pScrollView.transform.localPosition.y > -100.0f)       // 실제 올려진 값보다 올려진 양을 체크해서 끊어부터 리체크( 에러에 따른 데이터 부족에 대한 처리)
                {
                    pScrollView.gameObject.GetComponent<SpringPanel>().enabled = false;
                }
            }
        }
        else if (pWrapContent.transform.childCount < 5)     // 데이터가 부족할때 10개가 아니라도 갱신을 잡아 준다
        {
            // With fewer than five rows, the view always springs back to the top rest.
            _springTargetVec = new Vector3(0.0f, -100.0f, 0.0f);
            pScrollView.gameObject.GetComponent<SpringPanel>().enabled = true;
            pScrollView.gameObject.GetComponent<SpringPanel>().target = _springTargetVec;
        }
        else
        {
            // Inside the band from -100 to the list's end the spring stays off, and outside it the
            // view is clamped to the nearer edge. For example, 8 entries give an end of 260.
            if (pScrollView.transform.localPosition.y >= -100.0f && pScrollView.transform.localPosition.y <= (MyFriendList.Count - 5) * 100 - 40)
            {
                pScrollView.gameObject.GetComponent<SpringPanel>().enabled = false;
            }
            else
            {
                if (pScrollView.transform.localPosition.y < -100.0f)
                {
                    _springTargetVec = new Vector3(0.0f, -100.0f, 0.0f);
                }
                else if (pScrollView.transform.localPosition.y > (MyFriendList.Count - 5) * 100 - 40)
                {
                    _springTargetVec = new Vector3(0.0f, (MyFriendList.Count - 5) * 100 - 40, 0.0f);
                }
                pScrollView.gameObject.GetComponent<SpringPanel>().enabled = true;
                pScrollView.gameObject.GetComponent<SpringPanel>().target = _springTargetVec;
            }
        }
        // }
    }
    // }



    // { InitClickValue
    public void InitClickValue()            // 다음 팝업 바로 열지 못하게 하기 위한 캔슬 버튼
    {
        // Only clears isClick. Callers pair it with DisabledLoadingDialog where the loading dialog
        // must also go.
        isClick = false;            // 버튼 클릭
    }
    // }
}
