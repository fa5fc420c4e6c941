/*
 * Shows the ranking popup with a weekly tab and a total tab. Initialize fills the player's own
 * row, and EnterAni scales the panel in and then calls LoadMessageData by name. LoadMessageData
 * clears old rows and sends a "tr" request over the lobby connection. CreatePopupItemList parses
 * the reply into RankingList and, on the first reply after a load, CreateItem builds up to ten row
 * objects under pWrapContent. GetItempointer and CheckScrollLocation then track which data index
 * the rows show and spring the scroll view back at either end. _itemPointer, _linebottom,
 * _finishLine and _bFirst are shared by all of these and are reset on each load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;


public class Control_Popup_Ranking : MonoBehaviour
{
	//-----------------------------------------------------------------------
	// UI Setting.
	//-----------------------------------------------------------------------
	public UITexture image_Picture;

	public UIScrollView pScrollView;

	public UIWrapContent_Custom pWrapContent;
	public GameObject _rankingPanel;

	public UISprite dragArea;


	// 인-아웃 구분.
	UITweener.Method method;

	GameObject rank_prefab ;

	Vector3 _springTargetVec;


	public List<ReceiveInfo> RankingList = new List<ReceiveInfo>();


	GameElements.en_recievetype ms_Type = GameElements.en_recievetype.None;

	/// <summary>
	/// Index into RankingList that GetItempointer moves as the list scrolls; CreateItem sets it to
	/// the last built row.
	/// </summary>
	int  _itemPointer = 0;
	public UILabel _userName;
	public UILabel _userRank;
	public UILabel _userScore;

	public UILabel userLevel;

	public UISprite _userClass;

	string typeName;


	/// <summary>
	/// Rank range sent as sr and er in the request.
	/// </summary>
	int _req_StartRank, _req_LastRank;

	public UISprite buttonbg_weekRank;
	public UISprite buttonbg_totalRank;

	public bool _finishLine;
	public bool _firstLine ;

	private bool bClick;

	private bool _bFirst;


	public void Initialize(GameElements.en_recievetype _type)
	{
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);
		image_Picture.mainTexture = Singleton<GameData> .GetInstance.profileImg;
		ms_Type = _type ;

		// -1 means the end of the list is not known yet; it is set to the entry count once the end
		// is reached.
		_linebottom = -1;
		_addcount = 100;

		_itemPointer = 0;
		_req_StartRank = 1;
		// With _addcount 100, the first request asks for ranks 1 through 100 (100 + 1 - 1).
		_req_LastRank = _addcount + _req_StartRank - 1;

		_userName.text = Singleton<GameData> .GetInstance.user.nickname;
		userLevel.text = Singleton<GameData> .GetInstance.user.level.ToString();
		_userScore.text = "-";
		_userRank.text = "-";
		bClick = false;
		_finishLine		=	false;
		_firstLine		=	true;
		rank_prefab		= Resources.Load("Prefabs/Lobby/Messageitem_Rank") as GameObject;
		RankingList.Clear();

        StartCoroutine(GameObject.Find("AssetManager").GetComponent<AssetProfileImage>().LoadProfileImage(PlayerPrefs.GetString("ProfileImgUrl"), image_Picture));

		_userClass.spriteName = Singleton<GameUtiles>.GetInstance.GetRankSpriteName( Singleton<GameData> .GetInstance.user.userClass );


	}

	void LoadMessageData()
	{
		
		// _bFirst makes the next reply build row objects through CreateItem instead of only
		// re-enabling the list.
		_bFirst = true;
		_finishLine = false;
		_linebottom = -1;
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);

		// Refresh Ritem Lists.
		if (pWrapContent.transform.childCount > 0) {
			// Rows are detached from pWrapContent before Destroy, which only takes effect at frame
			// end, so childCount drops at once. Walking from the last child keeps the remaining
			// indexes valid.
			int childCount = pWrapContent.transform.childCount;
			for(int i = childCount-1; i >= 0; i--) {
				if (pWrapContent.transform.GetChild(i).gameObject != null) {
					GameObject obj = pWrapContent.transform.GetChild(i).gameObject;
					obj.transform.parent = this.transform;
					obj.SetActive(false);
					DestroyObject(obj);
				}
			}
			RankingList.Clear();
		}

		_itemPointer = 0;

		// type is 1 for the weekly tab and 2 for any other type; the selected tab gets the
		// btn_tab4 sprite.
		int Weektype = 1;
		if(ms_Type == GameElements.en_recievetype.Ranking_week) {
			buttonbg_weekRank.spriteName = "btn_tab4";
			buttonbg_totalRank.spriteName = "btn_tab3";
		} else {
			buttonbg_weekRank.spriteName = "btn_tab3";
			buttonbg_totalRank.spriteName = "btn_tab4";
			Weektype = 2;
		}

		// Puts the scroll view back at y -100, the same resting point CheckScrollLocation springs
		// back to.
		pScrollView.transform.localPosition = new Vector3(0,-100,0);
		pScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0,0);


		// tr
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add ("usn", Singleton<GameData>.GetInstance.user.usn);
		param.Add ("type", Weektype);
		param.Add ("sr", _req_StartRank);
		param.Add ("er", _req_LastRank);

		Dictionary<string, object> paran = new Dictionary<string, object>();
		paran.Add ("cmd", "tr");
		paran.Add ("param", param);
		string jsonData = MiniJSON.Json.Serialize( paran ).ToString ();
		
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send (jsonData);

	}



	public void EnterAni()
	{
		// Loading only starts after this tween, which is delayed 0.1 s; LoadMessageData is called
		// by name from callWhenFinished.
		TweenScale tScale = TweenScale.Begin(_rankingPanel, 0.1f, new Vector3(1,1,0));
		tScale.method           = this.method;
		tScale.eventReceiver    = this.gameObject;
		tScale.callWhenFinished = "LoadMessageData";
		tScale.delay = 0.1f;
	}

	public void CreatePopupItemList(string data)
	{

		// rs 0 means success; any other value shows a failure dialog whose confirm button closes
		// the popup.
		int rs = Convert.ToInt32( Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs") );
		
		if(rs == 0) {
			Dictionary<string, object> allMap = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
			Dictionary<string, object> paramMap = allMap["param"] as Dictionary<string, object>;

			int myRank = 0;
			if(paramMap.ContainsKey("user")) {
				myRank = Convert.ToInt32(paramMap["user"].ToString());
			}
			_userRank.text = myRank.ToString();

			// The same variable is reused for the medal count shown in the score label.
			myRank = 0;
			if(paramMap.ContainsKey("userMedal")) {
				myRank = Convert.ToInt32(paramMap["userMedal"].ToString());
			}
			_userScore.text = myRank.ToString();

			List<object> rankList = paramMap["rank"] as List<object>;

			if (rankList.Count != 0) {
				for(int i = 0 ; i < rankList.Count ; i ++ ) {

					// Each rank entry is one ';'-separated string, handed to ReceiveInfo with the
					// current tab type; _index is its position within this reply.
					string[] slinfo =  rankList[i].ToString().Trim().Split(';');
					// 인덱스: 랭크 <- 순서대로 읽자

					ReceiveInfo ri = new ReceiveInfo(slinfo, ms_Type);
					ri._index = i;

					RankingList.Add(ri);
				}
				// After a load, the first reply builds the rows and later replies only re-enable
				// the list.
				if(_bFirst == true) {
                    StartCoroutine(CreateItem());
				} else {
                    SwitchButton();
				}
			} else if(rankList.Count == 0) {
				// An empty rank list marks the end. _linebottom keeps the first count it was
				// given, so a later empty reply does not move it.
				_finishLine = true;

				if(_linebottom == -1)
					_linebottom = RankingList.Count;
				Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
				bClick = false;
			}

		} else {

            CustomDialog newdlg = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle")
                , Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FailRetireveRank"), false);
            newdlg.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(OnButtonDown_Close), ButtonColorType.GRAY);
            Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
			bClick = false;
		}


	}



    /// <summary>
    /// Adds an entry built from a dictionary unless RankingList already holds one with the same
    /// seq. An "isn" holding the text null is stored as -1, and absent keys leave those fields as
    /// the parameterless constructor set them.
    /// </summary>
    public void SetRankinfo(Dictionary<string, object> dict_item)
	{
        if (dict_item == null)
            return;

        ReceiveInfo ri = new ReceiveInfo();

        if (dict_item.ContainsKey("seq"))
        {
            ri._index = Convert.ToInt32(dict_item["seq"].ToString());
        }
        if (SearchIndex(ri._index) == -1)
        {
            if (dict_item.ContainsKey("nn"))
            {
                ri._Name = dict_item["nn"].ToString();
            }
            if (dict_item.ContainsKey("title"))
            {
                ri._Title = dict_item["title"].ToString();
            }
            if (dict_item.ContainsKey("msg"))
            {
                ri._Message = dict_item["msg"].ToString();
            }
            if (dict_item.ContainsKey("cnt"))
            {
                ri._Count = Convert.ToInt32(dict_item["cnt"].ToString());
            }

            if (dict_item.ContainsKey("iname"))
            {
                ri._ItemName = dict_item["iname"].ToString();
            }
            if (dict_item.ContainsKey("isn"))
            {
                if (dict_item["isn"].ToString() == "null")
                    ri._Item_SeqNum = -1;
                else
                    ri._Item_SeqNum = Convert.ToInt32(dict_item["isn"].ToString());
            }

            RankingList.Add(ri);
        }
    }


	IEnumerator CreateItem()
	{
		//Calculation position.
		int cnt = RankingList.Count;
		// At most ten row objects are built, however many entries arrived.
		if (cnt > 10)
			cnt = 10;

		for(int i = _itemPointer; i < cnt; i ++)
		{
			GameObject obj = Instantiate(rank_prefab, Vector3.zero, Quaternion.identity) as GameObject;

			obj.transform.parent = pWrapContent.transform;

            obj.transform.localScale = pWrapContent.transform.localScale;

			// Each row sits 100 units below the previous one, starting at 220: row 0 is at 220 and
			// row 3 at -80.
			obj.transform.localPosition = new Vector3(0, -i*100+220, 0);

			// The "0" + i prefix gives names such as "03..." so that SortAlphabetically keeps
			// creation order; with the cap of ten, i is always one digit.
			obj.name = "0" + i + obj.name;

			// Each row waits for its RefreshUI coroutine and then one more frame before the next
			// row is built.
			yield return StartCoroutine(obj.GetComponent<Control_MessageBoxRank>().RefreshUI(RankingList[i], RankingList.Count, i , pScrollView.GetComponent<UIPanel>().GetViewSize().x ));

			yield return null;
		}

		// With ten rows, the pointer becomes 9, the last built row.
		_itemPointer = pWrapContent.transform.childCount - 1;

		pWrapContent.SortAlphabetically();
		pWrapContent.GetChildItems();

		// Positions are set again after sorting so that each child's place matches its sorted
		// index.
		for(int i = 0; i < pWrapContent.transform.childCount; i ++)
		{
			pWrapContent.transform.GetChild(i).transform.localPosition = new Vector3(0, -i*100+220, 0);
		}

        Singleton<SceneControlManager>.GetInstance.bAniScalePopup = false;
        SwitchButton();

	}
	/// <summary>
	/// Ends a load: enables the wrap content, hides the loading dialog, clears _bFirst and allows
	/// tab presses again.
	/// </summary>
	void SwitchButton()
	{
		pWrapContent.enabled = true;

        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
		_bFirst = false;
		bClick = false;
	}

	public void OnButtonDown_Close()
	{
		// Each row's RemoveObj runs before this popup's own teardown.
		for(int i = pWrapContent.transform.childCount-1; i >= 0; i--) {
			if (pWrapContent.transform.GetChild(i).gameObject != null) {
				pWrapContent.transform.GetChild(i).GetComponent<Control_MessageBoxRank>().RemoveObj();
			}
		}
		
		// Ani ...
		StartCoroutine(OutAni());
	}

	// 닫히는 부분.
	private IEnumerator OutAni()
	{
        StartCoroutine(GameObject.Find("MainLobbyUI").GetComponent<LobbySceneManager>().ClosePopup());

        RemoveObj();

        yield return null;
    }

	void RemoveObj()
	{
		if (this != null) {
            Destroy(this.gameObject);
		}
	}

	int _linebottom;
	int _addcount;
	/// <summary>
	/// Takes the scroll direction and returns the RankingList index a row should now show, or -1
	/// when no index is handed out.
	/// </summary>
	public int GetItempointer(bool isMovetoDown)
	{
		if (isMovetoDown) {

			if(_finishLine) {
				return -1;
			}

			// Once the end count is known, reaching its last index marks the end, but this call
			// still carries on.
			if(_linebottom != -1) {
				if(_itemPointer+1 >= _linebottom)
					_finishLine = true;
			}

			// Running out of entries clamps the pointer to the last one: with 100 entries and the
			// pointer at 99, it stays 99 and the end is marked.
			if(RankingList.Count <= _itemPointer+1) {
				_linebottom = RankingList.Count;
				_itemPointer = _linebottom - 1;
				_finishLine = true;
				return -1;
			}


			// <-- 이미 예약된 구문이다. 넘어감.
			if (_itemPointer < pWrapContent.transform.childCount - 1) {
				_itemPointer = pWrapContent.transform.childCount -1;
				return -1;
			}

			// For example, after CreateItem leaves the pointer at 9 with ten rows, the next
			// downward call returns 10.
			_itemPointer++;


			return _itemPointer;
		} else {
			// 마지막 라인
			if(_finishLine) {
				pScrollView.gameObject.GetComponent<SpringPanel>().enabled = false;
			}

			// Upward moves are ignored until the first reply after a load has built the rows.
			if (_bFirst != true)
			{
				if (0 > _itemPointer)
				{
					_itemPointer = 0;
					return -1;
				}

				_finishLine = false;
				pScrollView.gameObject.GetComponent<SpringPanel>().enabled = false;

				_itemPointer--;

				// <-- 이미 예약된 구문이다. 넘어감.
				if (_itemPointer < pWrapContent.transform.childCount - 1)
				{
					return -1;
				}
				// With ten rows and the pointer at 15, the pointer drops to 14 and 5 is returned,
				// the index nine rows above it. While the pointer is below 9, nothing is returned.
				return _itemPointer - 9;
			}
			return -1;
		}

	}

	/// <summary>
	/// At the end of the list, the view is sprung to y = (pointer - 5) * 100 - 40 unless it already
	/// sits below that; pointer 99 gives 9360. Elsewhere, a pull to -100 or lower springs back to
	/// -100, and any position above that frees the spring.
	/// </summary>
	public void CheckScrollLocation()
	{

		// 마지막 도달
		if (_finishLine) {
			
			if( pScrollView.transform.localPosition.y < (_itemPointer-5) * 100 - 40) {
				pScrollView.gameObject.GetComponent<SpringPanel>().enabled = false;
			}
			else {
				_springTargetVec = new Vector3(0f, ((int)(_itemPointer-5) * 100 - 40), 0);
				
				// The pointer moves to the last entry once the end spring starts.
				_itemPointer = RankingList.Count -1;
				
				pScrollView.gameObject.GetComponent<SpringPanel>().enabled = true;
				pScrollView.gameObject.GetComponent<SpringPanel>().target = _springTargetVec;
			}
			
		} else {
			
			if( pScrollView.transform.localPosition.y <= -100) {
				_springTargetVec = new Vector3(0f, -100, 0);
				
				pScrollView.gameObject.GetComponent<SpringPanel>().enabled = true;
				pScrollView.gameObject.GetComponent<SpringPanel>().target = _springTargetVec;
				
			} else if( pScrollView.transform.localPosition.y > -100 ){
				
				pScrollView.gameObject.GetComponent<SpringPanel>().enabled = false;
			}
		}
		
	}
	
	public int SearchIndex(int _ItemIndex)
	{
		// Linear scan that returns the position of the first entry whose _index matches, or -1.
		int serch = -1;
		
		for(int i = 0 ; i < RankingList.Count ; i ++ ) {
			if( RankingList[i]._index == _ItemIndex ) {
				serch = i;
				break;
			}
		} // 이게 전체 리스트에서 해당 인덱스 값을 포인터 해 준다.
		
		return serch;
	}

	public void  OnButtonDown_RequestWeekRank()
	{
		// Ignored while a load is pending; bClick is cleared in SwitchButton, on an empty reply
		// and on a failed reply.
		if (bClick == true)
			return;
		bClick = true;

		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1.0f));

		ms_Type = GameElements.en_recievetype.Ranking_week;
		LoadMessageData();
	}

	public void  OnButtonDown_RequestTotalRank()
	{
		if (bClick == true)
			return;
		bClick = true;

		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1.0f));

		ms_Type = GameElements.en_recievetype.Ranking_total;
		LoadMessageData();
	}

}
