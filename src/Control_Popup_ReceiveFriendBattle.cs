/*
 * Runs the popup shown when a friend invites the player to battle. InitializeUI fills in the rank
 * sprite and name, takes the friend's usn from GameUtiles, and plays a two-stage scale tween; the
 * second stage starts a ten-second countdown. A button press, or the countdown running out, stores
 * a status index (0 battle, 1 wait, 2 reject) and sends it to the lobby server as a "req_fms"
 * command. ReceiveStatusSuccess then runs ReceiveResult with that index, which for battle moves
 * the player toward the friend battle and for 0, 1 or 2 destroys the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Control_Popup_ReceiveFriendBattle : MonoBehaviour 
{
	public UISprite	userRank;
	public UILabel	userName;
	public UILabel time_left;
	
	//state class
	int _friendUSN;
	/// <summary>
	/// -1 until a choice is made (set in InitializeUI); then 0, 1 or 2. Sent as "si" and later
	/// passed to ReceiveResult.
	/// </summary>
	int _statusidx;
	int _leftTime;
	/// <summary>
	/// Set by the first button press and cleared at the end of ReceiveResult; it also stops an
	/// expired countdown from sending a second status.
	/// </summary>
	bool bClick;
	
	void Awake()
	{
		bClick = false;;
		// Keeps the popup alive across scene loads, so only RemoveObject ends it.
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// 해당 팝업 UI 초기화하기
	/// </summary>
	public void InitializeUI( string _name, int _userClass )
	{
		_leftTime = 10;

		userRank.spriteName = Singleton<GameUtiles>.GetInstance.GetRankSpriteName(_userClass);
		userName.text = _name.ToString();
		_statusidx = -1;

		// Copied now, so the usn sent stays the same even after the wait/reject paths reset the
		// singleton's value to -1.
		_friendUSN = Singleton<GameUtiles>.GetInstance.friend_usn;
		
		ScaleOut();
	}
	#region Bounce
	/// <summary>
	/// 팝업창 보이게 하는 연출 콘트롤 부분
	/// </summary>
	void ScaleOut()
	{
		// The first stage grows to 0.00285 × screen rate in 0.2s, then ScaleOut2 settles at the
		// slightly smaller 0.002777778 × rate, which gives a bounce.
		TweenScale ts = TweenScale.Begin( this.gameObject, 0.2f, Vector3.one*0.00285f*Singleton<GameUtiles>.GetInstance.GetScreenRate() );
		
		ts.eventReceiver = this.gameObject;
		ts.method = UITweener.Method.Linear;
		ts.callWhenFinished = "ScaleOut2";
	}
			
	/// <summary>
	/// 팝업창 보이게 하는 연출 콘트롤 부분2
	/// </summary>
	void ScaleOut2()
	{
		TweenScale ts = TweenScale.Begin( this.gameObject, 0.1f, Vector3.one*0.002777778f*Singleton<GameUtiles>.GetInstance.GetScreenRate() );
		
		ts.eventReceiver = this.gameObject;
		ts.method = UITweener.Method.Linear;
		ts.delay = 0.1f;
		
		// The countdown starts when the second stage begins, not when it finishes.
		StartCoroutine( CountDownLeftTime() );
	}
	#endregion
	/// <summary>
	/// 버튼 클릭시 이벤트 
	/// </summary>
	public void OnButtonDown_Status( GameObject obj)
	{
		if( bClick )
			return;
		
		bClick = true;
		// The loading dialog stays up until the end of ReceiveResult.
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);
		// 상태 빌려오기
		switch(obj.name)
		{
		case "Button_Battle":

			// Any other button name leaves _statusidx at -1, and -1 is sent.
			_statusidx= 0;
			break;
		case "Button_Wait":
			_statusidx = 1;
			break;
		case "Button_Reject":
			_statusidx = 2;	
			break;
		}
		
		SendStatus();
	}
	
	/// <summary>
	/// 상태값 서버에 보내기
	/// </summary>
	void SendStatus()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add( "si", _statusidx );
		param.Add( "usn", _friendUSN );


		// Message shape: {"cmd":"req_fms","param":{"si":status,"usn":friend}}.
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add( "cmd", "req_fms" );
		data.Add( "param", param );
		
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(MiniJSON.Json.Serialize(data).ToString());
	}
	
	/// <summary>
	/// 상태 보내기 완료시
	/// </summary>
	public void ReceiveStatusSuccess()
	{
		// Uses the field's value at call time, so it is the last choice stored, by a button or by
		// the timeout.
		StartCoroutine( ReceiveResult( _statusidx ) );
	}

	/// <summary>
	/// 서버에 상태값이 완료 되면 오는 result
	/// </summary>
	/// <param name="_op_status">사용자가 선택한 상태 값</param>
	public IEnumerator ReceiveResult(int _op_status)
	{
		if( _op_status == 0 )	//배틀일 경우
		{
			GameData.GameMode = GameElements.en_mode.multiPlay_friend;
			Singleton<GameUtiles>.GetInstance.bMoveFriendBattle = true;
			
			Singleton<ChattingManager>.GetInstance.ChangeChannel( Singleton<ChattingManager>.GetInstance.tempChannel );
			
			//로비에서 넘어 갈 경우
			if(Application.loadedLevelName.Equals((int)GameElements.en_scene.Lobby + GameElements.en_scene.Lobby.ToString()))
			{
				//팝업창 닫으시오
				if( GameObject.Find( "PopUp_Social(Clone)" ) != null )
				   GameObject.Find( "PopUp_Social(Clone)" ).GetComponent<Control_Popup_Social>().OnButtonDown_Close();
				
				if(GameObject.Find("PopUp_Ranking(Clone)") != null)
					GameObject.Find("PopUp_Ranking(Clone)").GetComponent<Control_Popup_Ranking>().OnButtonDown_Close();
				
				if(GameObject.Find("Popup_Mission(Clone)") != null)
					GameObject.Find("Popup_Mission(Clone)").GetComponent<Control_Popup_Mission>().OnButtonDown_Close();
				
				if( GameObject.Find("PopUp_Post(Clone)") != null )
					GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>().OnButtonDown_Close();
				
				if( Singleton<LobbySceneManager>.GetInstance._myProfilePopup.activeInHierarchy )
					Singleton<LobbySceneManager>.GetInstance._myProfilePopup.GetComponent<MyInfos>().HideMyProfile();
				
				if( Singleton<LobbySceneManager>.GetInstance._settingDialog.activeInHierarchy )
					Singleton<LobbySceneManager>.GetInstance._settingDialog.GetComponent<Control_PopUp_Setting>().OnClickButtonEvent();
				
				// Gives the closed popups 0.2s before the waiting room opens.
				yield return new WaitForSeconds(0.2f);
				Singleton<LobbySceneManager>.GetInstance.OnButtonDown_WaitingRoom();
			}
			//카드덱 편집창에서 넘어 갈 경우
			else if( Application.loadedLevelName.Equals((int)GameElements.en_scene.CardDeck + GameElements.en_scene.CardDeck.ToString()))
			{
				Singleton<GameUtiles>.GetInstance.beforeScene = GameElements.en_subScene.CardDeck;
				//카드 원본 되돌리기
				Singleton<CardDeckSetScene>.GetInstance.UnLink3DObj();
				
				// These coroutines run on SceneControlManager because this object is destroyed by
				// RemoveObject right afterwards, and coroutines on it would stop.
				Singleton<SceneControlManager>.GetInstance.StartCoroutine( Singleton<CardDeckSetScene>.GetInstance.MovetoLobby( 0.8f ) );
				Singleton<SceneControlManager>.GetInstance.StartCoroutine(Singleton<ChangeSceneManager>.GetInstance.SetBlackZoomMask(true) );
			}
			//상점에서 넘어 갈 경우
			else if( Application.loadedLevelName.Equals((int)GameElements.en_scene.Shop + GameElements.en_scene.Shop.ToString()))
			{
				Singleton<GameUtiles>.GetInstance.beforeScene = GameElements.en_subScene.Shop;
				Singleton<ShopUI>.GetInstance.OnButtonDown_Close();
				Singleton<SceneControlManager>.GetInstance.StartCoroutine(Singleton<ChangeSceneManager>.GetInstance.SetBlackZoomMask(true) );
			}
			//모험에서 넘어 갈 경우
			else
			{
				// Any scene other than Lobby, CardDeck or Shop loads the Lobby scene.
				Singleton<SceneControlManager>.GetInstance.StartCoroutine( Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Lobby) );	
			}
			// Destroy is deferred to the end of the frame, so the two lines after this branch
			// still run.
			RemoveObject();
		}
		else if( _op_status == 1 )	//기다리기
		{
			// Wait and reject both clear the stored friend usn and close the popup.
			Singleton<GameUtiles>.GetInstance.friend_usn = -1;
			RemoveObject();
		}
		else if( _op_status == 2 )
		{
			Singleton<GameUtiles>.GetInstance.friend_usn = -1;
			RemoveObject();
		}
		
		bClick = false;
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
	}
	
	/// <summary>
	/// 현재의 오브젝트 삭제
	/// </summary>
	void RemoveObject()
	{
		DestroyObject(gameObject);
	}
	
	IEnumerator CountDownLeftTime()
	{
		// Decrements before showing, so the first text is 9 and the last is 0. The next step
		// reaches -1 and times out.
		_leftTime--;

		if( _leftTime < 0  )
		{
			// A choice already sent by a button stands; the timeout does not replace it.
			if( bClick )
				yield break;
			// On timeout the popup sends reject without a button press and without the loading
			// dialog.
			_statusidx = 2;
			SendStatus();
		}else
		{
			System.TimeSpan span = new System.TimeSpan(0,0,_leftTime);
			// A DateTime built from the span's ticks formats as a clock, e.g. 9 seconds gives
			// "0:00:09".
			System.DateTime dTime = new System.DateTime(span.Ticks);
			
			time_left.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue( "TimeLeft" ) + " : " + dTime.ToString("H:mm:ss") ;
			yield return new WaitForSeconds(1);
			// Restarts itself once a second instead of looping.
			StartCoroutine( CountDownLeftTime() );
		}
		
	}
}
