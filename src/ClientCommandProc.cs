/*
 * Processes the client's server commands. Each protected CMDF_ coroutine overrides a hook of
 * ClientCommandLib and takes the raw JSON packet text. It reads the result code "rs" with
 * GetValueFromJson, and other fields with GetValueFromJsonParam or a full MiniJSON parse of the
 * "param" object. It then acts on the scene UI, the sockets, the battle board and shared
 * singletons such as GameData, BattleManager, TurnManager and LoginManager. Most handlers yield
 * once and then set the static NetworkManager._nextPacketProc to true. Timer ticks, heartbeats,
 * notifications, emotions, target selection, disconnect and end of turn leave that flag alone, and
 * battle handlers also set BattleManager._validationFlag when their replay is done.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using WebSocketSharp;

using MiniJSON;

/// <summary>
/// The concrete command processor. StartCoroutine and Destroy are called without a qualifier, so
/// they come from the ClientCommandLib base chain.
/// </summary>
internal class ClientCommandProc : ClientCommandLib {

	/// <summary>
	/// Token from the last uniquetoken reply with rs 0. RestartGame writes it under GameData's
	/// token key, and ConfirmGoogleLogin empties it first so that an empty token is stored.
	/// </summary>
	private string user_token;
	/// <summary>
	/// Token of the other account, read from "dut" in uniquetoken case 5. LoadGoogleAccount stores
	/// it as the device token before it reloads the intro scene.
	/// </summary>
	private string different_user_token;
	private int count;

	// Use this for initialization
	public ClientCommandProc()
	{	
	}	

	// game
	protected override IEnumerator CMDF_LoginGame(string data){
		
		// close lobbysocket & login gamesocket
		NetworkManager.GetInstance.StartCoroutine(NetworkManager.GetInstance.socketClose(NetworkManager.en_socket.LobbySocket));
		//---------------------
		BattleData.GetInstance.SetBattleData(data);
		// BattleData is filled from the packet before StartRFD begins, so StartRFD runs with this
		// battle's data. The lobby socket close above is started on NetworkManager and is not
		// awaited.
		StartCoroutine(BattleManager.GetInstance.StartRFD());
		yield return null;

	}
	/// <summary>
	/// Reply to a matchmaking request. The handler marks the battle setting popup as matched and
	/// switches the searching overlay to its found-opponent state. After one second it starts
	/// loading the Battle scene. It then builds the login_game packet and connects the game socket
	/// at the address given in "gs".
	/// </summary>
	protected override IEnumerator CMDF_ParticipateBattle(string data){
		// 매칭 신청 TcpAckRes
		// rs 값을보고 처리해야한다.
		// 408 번 에 deckindex가 있기 때문에
		// 그 index 로 characterlist에 있는 값을 찾아서 보내야함.

		if(GameObject.Find("BattleSettingScene")){
			// The popup is found by name each time, so this block runs only while an active
			// BattleSettingScene object exists.
			GameObject.Find("BattleSettingScene").GetComponent<Control_PopUp_CardBattleSetting>().matchSuc = true;
			GameObject.Find("BattleSettingScene").GetComponent<Control_PopUp_CardBattleSetting>().Button_EnterGame.SetActive(false);
		}
		
		// 서치 중 다른 팝업 나오는거 없게
		// 다른 팝업 다 꺼줌
		if(GameObject.Find("BlockBGObj") != null)
		{
			// The overlay's children are addressed by index. Child 2 is hidden. Child 1 is a label
			// that gets the localized FoundOp text and fades in. Child 0's alpha tween is reset
			// and replayed from 0.5 to 1.0.
			Transform SerchingUI = GameObject.Find("BlockBGObj").transform;
			SerchingUI.GetChild(2).gameObject.SetActive(false);
			SerchingUI.GetChild(1).GetComponent<UILabel>().text = LocalizationManager.GetInstance.GetLanguageValue("FoundOp");
			SerchingUI.GetChild(1).GetComponent<TweenAlpha>().PlayForward();
			SerchingUI.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
			SerchingUI.GetChild(0).GetComponent<TweenAlpha>().from = 0.5f;
			SerchingUI.GetChild(0).GetComponent<TweenAlpha>().to = 1.0f;
			SerchingUI.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
		}

		//이미 대결이 수락된 경우
		yield return new WaitForSeconds(1.0f);

		// The scene load is started but not awaited, so the packet below is built on the next
		// frame while loading continues.
		StartCoroutine (SceneControlManager.GetInstance.LoadSceneLevel(GameData.en_scene.Battle));

		//  매치가 시작되었음을 서버에 알림
		yield return null;
		
		// login game을 패킷을 보내주고
		// 웹에 연동해서 받을 수 있도록 세팅해준다.
		// 그리고 nextpacket true해주는거 하면 끝.
		
		// 받은 곳은 token값이랑 서버 주소
		string rsn = JsonParser.GetInstance.GetValueFromJsonParam(data,"rsn");
		// Deck index of the currently selected tamer. A value of -1 leaves decknumber at -1, and
		// that -1 is sent as "di".
		int deckindex = GameData.GetInstance.characterList[(int)GameData.GetInstance.tamerIndex].GetDeckIndex();
		
		int decknumber = -1;
		
		if(deckindex != -1)
		{
			// The deck's own number is sent, not its position. For deck index 1 this sends
			// deckList[1].deckNo.
			decknumber = GameData.GetInstance.characterList[(int)GameData.GetInstance.tamerIndex].deckList[deckindex].deckNo;
		}
		
		// tamerIndex serves as "csn" and as the skill sequence "si", so both fields always carry
		// the same number.
		int skillSeq = (int)GameData.GetInstance.tamerIndex;
	
		// The param object holds usn from GameData.user, rsn copied from this packet, csn and si
		// from the tamer index, di as the deck number or -1, and pmsn and ptsn fixed at 0.
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add ("usn", GameData.GetInstance.user.usn);
		param.Add ("rsn", rsn);
		param.Add ("csn", (int)GameData.GetInstance.tamerIndex);
		param.Add ("si", skillSeq);
		param.Add ("di", decknumber);
		param.Add ("pmsn", 0);
		param.Add ("ptsn", 0);
		
		Dictionary<string, object> req_msg = new Dictionary<string, object> ();
		req_msg.Add ("cmd", "login_game");
		req_msg.Add ("param", param);
		
		// The serialized request is stored in GameData._gameLoginPacket rather than sent here. The
		// game socket is initialised and connected right after.
		GameData.GetInstance._gameLoginPacket = Json.Serialize(req_msg).ToString ();
		//
		NetworkManager.GetInstance.InitWebSocketGame("ws://"+JsonParser.GetInstance.GetValueFromJsonParam(data,"gs"));
		NetworkManager.GetInstance.StartCoroutine(NetworkManager.GetInstance.SocketConnect(NetworkManager.en_socket.GameSocket));
		
		yield return null;

		// Set one frame after the connect coroutine is started.
		NetworkManager._nextPacketProc = true;

	}
	/// <summary>
	/// An rs of 0 closes the battle setting popup. Any other code keeps the popup and calls
	/// FailToBattleCancel. Both paths need the BattleSettingScene object, since Find's result is
	/// used without a null check.
	/// </summary>
	protected override IEnumerator CMDF_CancelParticipateBattle(string data){
		// 매칭 정지 요청
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data, "rs"));
		
		if(result == 0){

			GameObject.Find("BattleSettingScene").GetComponent<Control_PopUp_CardBattleSetting>().HideModal();
			
		}else{

			GameObject.Find("BattleSettingScene").GetComponent<Control_PopUp_CardBattleSetting>().FailToBattleCancel();

		}

		yield return null;

		NetworkManager._nextPacketProc = true;
	}


	/// <summary>
	/// Lets the server call a method by name on the GameData object. "mn" is the method name and
	/// "si" its single string argument, delivered through Unity's SendMessage, which by default
	/// logs an error when no receiver has that method.
	/// </summary>
	protected override IEnumerator CMDF_CallMethod(string data){

		GameData.GetInstance.gameObject.SendMessage(JsonParser.GetInstance.GetValueFromJsonParam(data,"mn"),JsonParser.GetInstance.GetValueFromJsonParam(data,"si"));

		yield return null;

		NetworkManager._nextPacketProc = true;

	}

	// lobby
	protected override IEnumerator CMDF_Login(string data){
		
		// Lobby login result. Codes -1 and -2 do nothing. Code 0 builds the logged-in objects,
		// removes the loading scene object and marks the lobby as connected. Codes 2 to 8 show
		// dialogs. Any other value falls through the switch.
		switch(System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data, "rs")))
		{
			case -1:
				break;
			case -2:	// 데이터 경고메세지
				break;
			case 0:		// 로비 접속 성공	
				// CreateLoginObjects receives the whole packet text and reads its own fields.
				GameData.GetInstance.CreateLoginObjects(data);
				
				if(GameObject.Find("SceneLoading") != null)
				{
					// Find returns only an active object with that name, so the destroy is skipped
					// when no loading object is showing.
					Destroy(GameObject.Find("SceneLoading"));
				}
				   
				NetworkManager.isConnectLobby = true;

				break;
			case 2:		// 유저ID 없이 접속시도					
				
				// The dialog text is the localized LoginError1, an underscore, then the raw "msg"
				// value from the packet.
				CustomDialog alert1 = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("LoginFail"), LocalizationManager.GetInstance.GetLanguageValue("LoginError1")+"_"
					+JsonParser.GetInstance.GetValueFromJsonParam(data, "msg"), false);
				// Confirming calls TryLogin, which removes the prologue animation and restarts the
				// game.
				alert1.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(TryLogin), ButtonColorType.GRAY);
				
				break;
			case 3:		// 프로필 생성 요청					
				
				// The usn from the reply is stored on GameData.user before the profile panel
				// opens. int.Parse throws if "usn" is missing or not numeric.
				GameData.GetInstance.user.usn = int.Parse(JsonParser.GetInstance.GetValueFromJsonParam(data, "usn"));
				LoginManager.GetInstance.ShowProfilePanel(true);
				
				break;
			case 4:	// 이미 다른 기기에서 로그인하고 접속 할 계정이 있어서 로그인을 미룬 경우
				
				// An empty string is saved as the unique token before the error dialog is shown.
				LoginManager.GetInstance.SaveUniqueToken(string.Empty);
				
				CustomDialog alert2 = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("LoginFail"), LocalizationManager.GetInstance.GetLanguageValue("LoginError1"), false);
				alert2.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(TryLogin), ButtonColorType.GRAY);
				
				break;
			case 5:	// 로그인을 강제할 것인가?
				
				// Handling depends on the loaded scene. On the scene named 3Login the user may
				// cancel, which exits the game, or force a login through TryForceLogin. In any
				// other scene the only button restarts the game.
				if(Application.loadedLevelName.Equals("3Login"))
				{
					CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("LoginFail"), LocalizationManager.GetInstance.GetLanguageValue("LoginError2"), false);
					custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(DisplayControl.self.OnExitGame), ButtonColorType.RED);
					custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(TryForceLogin), ButtonColorType.GREEN);
				}else{
					CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("LoginFail"), LocalizationManager.GetInstance.GetLanguageValue("LoginError3"), false);
					custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(GameUtiles.GetInstance.RestartGame), ButtonColorType.GRAY);
				}
				break;
			case 6:	// 블랙 리스트 사용자 (차단된 사용자)
				CustomDialog badUserAlert = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("LoginFail"), LocalizationManager.GetInstance.GetLanguageValue("LoginError6"), false);
				badUserAlert.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(GameUtiles.GetInstance.RestartGame), ButtonColorType.GRAY);
				break;
				
			case 7:	// 서버에 등록된 버전과 낮을때 (인게임 행동 제한, 마켓으로 이동 유도)
				CustomDialog versionAlert = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("LoginFail"), LocalizationManager.GetInstance.GetLanguageValue("LoginError7"), false);
				// Confirm opens the market through the update component held by LoginManager.
				versionAlert.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(LoginManager.GetInstance.updateGameCompo.OnClickGotoMarket), ButtonColorType.GRAY);
				
				break;
				
			case 8:	// 서버 점검 중 (인트로 이후 행동 제한)
				// The text is LoginError8, the raw "endTime" value and the MinuteLeft text, joined
				// with no spaces between them.
				CustomDialog serverMainAlert = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("LoginFail"), LocalizationManager.GetInstance.GetLanguageValue("LoginError8")+JsonParser.GetInstance.GetValueFromJsonParam(data, "endTime")+LocalizationManager.GetInstance.GetLanguageValue("MinuteLeft"), false);
				serverMainAlert.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(GameUtiles.GetInstance.RestartGame), ButtonColorType.GRAY);
				break;
				
		}
		
		// Runs after every case, including the empty ones and unknown codes.
		DialogManager.GetInstance.DisabledLoadingDialog();
		
		yield return null;

		NetworkManager._nextPacketProc = true;
	}

	/// <summary>
	/// Button callback for failed logins. It calls RemoveAni(2.0f) on the prologue object and then
	/// restarts the game. Prologue(Clone) must be present, since Find's result is used unchecked.
	/// </summary>
	public void TryLogin(){
		GameObject.Find("Prologue(Clone)").GetComponent<Control_Prologue>().RemoveAni(2.0f);
		GameUtiles.GetInstance.RestartGame();
	}

	/// <summary>
	/// The force flag is set on LoginManager before the lobby login is started again, so it is
	/// already set when that login runs.
	/// </summary>
	public void TryForceLogin(){
		LoginManager.GetInstance._bLoginForce = true;
		LoginManager.GetInstance.StartLoginLobbyServer();
	}

	/// <summary>
	/// Returns null for null input. Otherwise it returns the same string, since ToString on a
	/// string returns the string itself.
	/// </summary>
	private string NullCheck(string checkTarget){
		if(checkTarget == null){
			return null;
		}else{
			return checkTarget.ToString();
		}
	}

	
	/// <summary>
	/// Reply to profile registration. The loading dialog is hidden first for every code. On 0 the
	/// returned token "ut" is saved under GameData's token key, the profile panel closes and the
	/// lobby login starts after the token is saved. Codes 2, 3 and 5 each show a failure dialog
	/// with only a confirm button.
	/// </summary>
	protected override IEnumerator CMDF_RegistrationProfile(string data){

		DialogManager.GetInstance.DisabledLoadingDialog();

		switch(System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data, "rs")))
		{
			case -1:
				break;
			case -2:
				break;
			case 0:

				PlayerPrefs.SetString(GameData.GetInstance._tokenKey, JsonParser.GetInstance.GetValueFromJsonParam(data, "ut"));

				LoginManager.GetInstance.ShowProfilePanel(false);
				LoginManager.GetInstance.StartLoginLobbyServer();

				break;
			case 2:	// 프로필 등록 실패
			{
				// Each case has its own braces so that the local name custom can be declared again
				// in the next case.
				CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("Fail"), LocalizationManager.GetInstance.GetLanguageValue("ProfileRegistFail"), false);
				custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
				break;
			}
			case 3: // 유저ID 중복
			{
				CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("Fail"), LocalizationManager.GetInstance.GetLanguageValue("AleradyHasID"), false);
				custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
				break;
			}
			case 5:	// 닉네임 중복
			{
				CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("Fail"), LocalizationManager.GetInstance.GetLanguageValue("AlreadyExistNickName"), false);
				custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
				break;
			}
		}

		yield return null;

		NetworkManager._nextPacketProc = true;

	}

	/// <summary>
	/// Reply carrying the account's unique token. Case 0 compares "ut" with the stored token. Case
	/// 2 shows a fixed failure text, case 3 opens the profile panel, and case 5 offers to log in to
	/// an account that is already connected. Any other code only releases the packet flag.
	/// </summary>
	protected override IEnumerator CMDF_UniqueToken(string data)
	{


		switch(System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data, "rs")))
		{
		case 0:	// 데이터 가져오기 성공
			
            user_token = JsonParser.GetInstance.GetValueFromJsonParam(data, "ut");

            // An empty stored value counts as no token. The new one is then saved without asking,
            // in the else branch below.
            if (!PlayerPrefs.GetString(GameData.GetInstance._tokenKey).Equals(string.Empty))
            {
                if (user_token.Equals(PlayerPrefs.GetString(GameData.GetInstance._tokenKey)))
                {
                    PlayerPrefs.SetString(GameData.GetInstance._tokenKey, user_token); 
 
                 // The scene name is built from the sceneLogin order number followed by the Login
                 // enum name. The lobby login starts only while that scene is loaded.
                 if(Application.loadedLevelName.Equals(((int)GameData.en_sceneOrder.sceneLogin).ToString() + GameData.en_scene.Login.ToString()))
                 {
					 LoginManager.GetInstance.StartLoginLobbyServer();
                 }

                }
                else
                {
                    
                    // The stored token differs from the server's. Cancel has no callback, so the
                    // stored token stays. Confirm runs RestartGame, which saves user_token, the
                    // server's token, and restarts.
                    CustomDialog customDialog = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"),"Google계정의 데이터로 덮어쓰시겠습니까?", false);
                    customDialog.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnCancel"),ButtonColorType.RED);
                    customDialog.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"),new EventDelegate(RestartGame),ButtonColorType.GREEN);

                }
            }
            else
            {   
                PlayerPrefs.SetString(GameData.GetInstance._tokenKey, user_token);

				if(Application.loadedLevelName.Equals(((int)GameData.en_sceneOrder.sceneLogin).ToString() + GameData.en_scene.Login.ToString()))
                 {
					 LoginManager.GetInstance.StartLoginLobbyServer();
                 }
            }
			
			
			break;
		case 2:	// 데이터 가져오기 실패
			{
				CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), "로그인 실패(rs:2)\n죄송합니다.\n고객센터로 문의해주세요.", false);
				custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
				break;
			}

			
		case 3:	// 유저 정보가 없음
			
			LoginManager.GetInstance.ShowProfilePanel(true);
			
			break;
			
		case 5:	// 이미 접속된 아이디가 있음 
				
			string message = string.Empty;
			string nickname = string.Empty;
			
			// When "da" is not the string -1, it is an object. The packet is then fully parsed to
			// read the nickname "nn" from it, "dut" is kept as the other token, and accepting runs
			// LoadGoogleAccount. When "da" is -1 the message starts with Google + and accepting
			// runs ConfirmGoogleLogin.
			if(!JsonParser.GetInstance.GetValueFromJsonParam(data, "da").Equals("-1"))
			{
				Dictionary<String, System.Object> dict = Json.Deserialize(data) as Dictionary<String, System.Object>; 
				Dictionary<String, System.Object> dict_param = dict["param"] as Dictionary<String, System.Object>;
				Dictionary<string, System.Object> dict_da = dict_param["da"] as Dictionary<string, System.Object>;
				
				if(dict_da.ContainsKey("nn"))
				{
					nickname = dict_da["nn"].ToString();
				}


                different_user_token = JsonParser.GetInstance.GetValueFromJsonParam(data, "dut");

				// With "wa" 0 the message is a quote, the nickname and LoginAnotherID. With 1 it
				// is a quote and LoginThisID, without the nickname. Any other value leaves the
				// message empty.
				switch(System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data, "wa")))
				{
					case 0:
					message = "\""+nickname+LocalizationManager.GetInstance.GetLanguageValue("LoginAnotherID");
                        break;
                    case 1:
                        message = message + "\"" + LocalizationManager.GetInstance.GetLanguageValue("LoginThisID");
						break;
				}

				CustomDialog customDialog5 = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"),message, false);
				customDialog5.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnCancel"), ButtonColorType.RED);
				customDialog5.AddButton(LocalizationManager.GetInstance.GetLanguageValue("Login"),new EventDelegate(LoadGoogleAccount),ButtonColorType.GREEN);
				
			}else{
				
                switch(System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data, "wa")))
				{
					case 0:
					message = "Google + "+LocalizationManager.GetInstance.GetLanguageValue("LoginAnotherID");
						break;
				case 1:
						message = "Google + "+LocalizationManager.GetInstance.GetLanguageValue("LoginThisID");
						break;
				}
				
				CustomDialog customDialog5 = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"),message, false);
				customDialog5.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnCancel"), ButtonColorType.RED);
				customDialog5.AddButton(LocalizationManager.GetInstance.GetLanguageValue("Login"),new EventDelegate(ConfirmGoogleLogin),ButtonColorType.GREEN);
				
			}
			
			break;
		}
		
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	
	}


    // 다른 기기에서 접속 종료
    protected override IEnumerator CMDF_Disconnect(string data)
    {
       
        // An rs of -1 selects one fixed text and any other value the other. Either way the only
        // button restarts the game, and _nextPacketProc is not set here.
        int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data,"rs"));
        string _comment = string.Empty;

        if(result == -1)
        {
            _comment = "다른 기기에서 접속하였습니다.";
        }else{
            _comment = "서버 접속이 종료되었습니다.";
        }

        CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), _comment, false);
        custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"),new EventDelegate(GameUtiles.GetInstance.RestartGame),ButtonColorType.GRAY);
      
        yield return null;
    }


    /// <summary>
    /// Switches to the other account. It stores different_user_token as the token and calls
    /// NetworkManager's quit handler. In the Lobby scene it also calls the quit handlers of the
    /// chatting control and ChattingManager. It then destroys ManagerGroup and loads the Intro
    /// scene by its order-plus-name string.
    /// </summary>
    private void LoadGoogleAccount()
    {
        PlayerPrefs.SetString(GameData.GetInstance._tokenKey, different_user_token);
      
        NetworkManager.GetInstance.OnApplicationQuit();
       
        if(Application.loadedLevelName.Equals(((int)GameData.en_sceneOrder.sceneLobby).ToString() + GameData.en_scene.Lobby.ToString()))
        {
            // Chatting is shut down only when the Lobby scene is the one loaded.
            ChattingManager.GetInstance.Chattingobj.GetComponent<ChattingControl>().OnApplicationQuit();
            ChattingManager.GetInstance.OnApplicationQuit();
        }
        
        Destroy(GameObject.Find("ManagerGroup"));  // 매니저 그룹 파기
        Application.LoadLevel(((int)GameData.en_sceneOrder.sceneIntro).ToString() + GameData.en_scene.Intro.ToString());
       
    }

    /// <summary>
    /// user_token is emptied so that RestartGame stores an empty string as the token.
    /// </summary>
    private void ConfirmGoogleLogin()
    {
        
        user_token = string.Empty;
        RestartGame();
    }

    /// <summary>
    /// Writes user_token under the token key and then restarts. The overwrite dialog and
    /// ConfirmGoogleLogin both end here.
    /// </summary>
    public void RestartGame()
    {
        
         PlayerPrefs.SetString(GameData.GetInstance._tokenKey, user_token);

         GameUtiles.GetInstance.RestartGame();
    
    }
    // battle

	
	protected override IEnumerator CMDF_JoinColosseum(string data){
		yield return null; // 콜로세움 제외
		NetworkManager._nextPacketProc = true;
	}


	/// <summary>
	/// The whole packet is passed to WaitingRoomManager.OnReceiveDual.
	/// </summary>
	protected override IEnumerator CMDF_ReceiveApplicationDuel(string param){
		// Player 에게 전달될 패킷어떤 친구한테 대결 요청이 되는지...
		
		WaitingRoomManager.GetInstance.OnReceiveDual(param);
		yield return null;
		NetworkManager._nextPacketProc = true;
		
	}
	
	protected override IEnumerator CMDF_AccomplishedDuel(string data){
		// 대결 응답결과

		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data, "rs"));
		
		// rs is read from the param object here, and codes 0 and 1 have empty cases, so the reply
		// only releases the packet flag.
		switch(result)
		{
		case 0:	
			break;
		case 1:
			break;
		}
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}

	// dungeon
	protected override IEnumerator CMDF_SuccessMakeRoom(string data){
		// 방입장 성공 , 대기실 리스트 받고, 해당 타이밍에서 처리 해줘야함
		
		BattleData.GetInstance.setOpinfos(data);
		// Opponent info is stored in BattleData before the Battle scene load starts. The load is
		// not awaited.
		StartCoroutine (SceneControlManager.GetInstance.LoadSceneLevel(GameData.en_scene.Battle));
		
		yield return null;
		NetworkManager._nextPacketProc = true;
		
	}
	
	protected override IEnumerator CMDF_ExitRoom(string data){
		// 방에서 나오기에 대한 TcpAckRes 

		yield return null;

		NetworkManager._nextPacketProc = true;
	}

	/// <summary>
	/// The phase flow is started but not awaited. The packet flag is released after a fixed
	/// one-second wait.
	/// </summary>
	protected override IEnumerator CMDF_DragonFighting(string data){
		
		StartCoroutine(TurnManager.GetInstance.StartPhaseFlow());
		yield return new WaitForSeconds(1.0f);
		NetworkManager._nextPacketProc = true;

	}

	/// <summary>
	/// Replays a card use. The selected card's zone and index come from "sz" and "sci", and the
	/// target's from "tz" and "tci". Zone names are parsed into en_zoneIndex with ParseEnum.
	/// </summary>
	protected override IEnumerator CMDF_UseCard(string data){
		
		//카드 사용 명령.
		BattleBoard.en_zoneIndex selectCardZone = GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data, "sz")); 
		int selectCardIndex = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data, "sci")); 
		
		BattleBoard.en_zoneIndex targetCardZone = GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data, "tz")); 
		int targetCardIndex = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data, "tci")); 
		
		// Awaited, so the hand highlight, the clearing of BattleData's shared target fields and
		// both flags only happen after the card use has finished.
		yield return StartCoroutine(BattleManager.GetInstance.UseCard(selectCardZone, selectCardIndex, targetCardZone, targetCardIndex));

		// -------- HandZoneHighLigh ---------//
		BattleManager.GetInstance.drawHighlight.HandZoneHighLight();
		// -----------------------------------//
		BattleData.communicationTargetCard = null;
		BattleData.communicationAttackTarget = null;
		
		BattleManager._validationFlag = true;
		NetworkManager._nextPacketProc = true;
		
	}
	
	
	/// <summary>
	/// Replays a tamer skill used by the side named in "who".
	/// </summary>
	protected override IEnumerator CMDF_UseTamerSkill(string data){

		string who = JsonParser.GetInstance.GetValueFromJsonParam(data,"who");
		
		// 타겟 카드
		BattleBoard.en_zoneIndex targetZone = GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data,"tz"));
		
		GameObject targetCard;
		// A target zone of none leaves no target. Otherwise the card at index "tci" of that zone
		// is put in BattleData.communicationTargetCard while UseTamerSkill is awaited, and it is
		// cleared afterwards.
		if(targetZone == BattleBoard.en_zoneIndex.none){
			targetCard = null;
		}else{
			targetCard = BattleBoard.FindZone(targetZone)._zone[System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data,"tci"))];
		}	
		
		BattleData.communicationTargetCard = targetCard;
		
		yield return StartCoroutine(BattleManager.GetInstance.UseTamerSkill(who));
		// ------ HandZoneHighLight ------//
		BattleManager.GetInstance.drawHighlight.HandZoneHighLight();
		// ------------------------------//
		BattleData.communicationTargetCard = null;
		BattleData.communicationAttackTarget = null;
		
		BattleManager._validationFlag = true;
		NetworkManager._nextPacketProc = true;
	}
	
	/// <summary>
	/// Moves a card between zones. "pz" and "idx" give the old zone and index, and "tz" gives the
	/// new zone.
	/// </summary>
	protected override IEnumerator CMDF_MoveCard(string data){
		
		BattleBoard.en_zoneIndex previousZone = GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data, "pz")); 
		int zoneIndex = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data,"idx")); 
		BattleBoard.en_zoneIndex targetCardZone = GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data, "tz")); 
		
		
		// The card object is taken from its old zone and index before the board move, so the
		// reference is read from the position the packet names.
		GameObject card = BattleBoard.FindZone(previousZone)._zone[zoneIndex];
		
		Singleton<BattleBoard>.GetInstance.MoveCard(previousZone, zoneIndex, targetCardZone);
		
		// After the move the card is placed at local position (608.4, 270, 0) and deactivated. The
		// packet flag waits 0.5 seconds.
		card.transform.localPosition = new Vector3(608.4f,270.0f,0.0f);
		card.SetActive(false);
		
		yield return new WaitForSeconds (0.5f);
		NetworkManager._nextPacketProc = true;
	}
	
	// 카드 공격
	protected override IEnumerator CMDF_AttackCard(string data){
		
		// The attacker and the target are taken from their zone lists by index, with the zones and
		// indexes read straight from the packet.
		GameObject selectCard = BattleBoard.FindZone(
			GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data,"sz")))._zone[System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data,"sci"))];
		
		
		GameObject targetCard = BattleBoard.FindZone(
			GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data,"tz")))._zone[System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data,"tci"))];

		
		// 선택한 카드와 타겟 카드가 지정되었을 때만
		if(selectCard != null && targetCard != null){
			
			// The attack itself runs only when both cards exist.
			yield return StartCoroutine(BattleManager.GetInstance.AttackCard(selectCard, targetCard));

		}

		// For an attacker that is present, these steps are awaited in order: an extinction check,
		// then the minionAttack evolution event for its own side (oneself for myTamer, opponent
		// for opponentTamer), then the event for both sides, then another extinction check.
		if(selectCard != null){
		yield return StartCoroutine(BattleManager.GetInstance.ExtinctionProc(selectCard));


		switch (selectCard.GetComponent<Card>()._owner) {
		case BattleManager.en_tamer.myTamer:
			yield return StartCoroutine (BattleManager.GetInstance.GenerateEvolutionEvent (selectCard, EvolutionTable.en_condition.minionAttack, SkillTable.en_owner.oneself));
			break;
		case BattleManager.en_tamer.opponentTamer:
			yield return StartCoroutine (BattleManager.GetInstance.GenerateEvolutionEvent (selectCard, EvolutionTable.en_condition.minionAttack, SkillTable.en_owner.opponent));
			break;
		}


		yield return StartCoroutine(BattleManager.GetInstance.GenerateEvolutionEvent(selectCard, EvolutionTable.en_condition.minionAttack, SkillTable.en_owner.both));
		yield return StartCoroutine(BattleManager.GetInstance.ExtinctionProc(selectCard));
		}

		// IsDoneActive, the hand highlight and both flags run whether or not the attack took
		// place.
		TurnManager.GetInstance.IsDoneActive();

		
		//--------HandZoneHighLight---------// 선택된 카드 취소 + 핸드 하이라이트 갱신
		BattleManager.GetInstance.drawHighlight.HandZoneHighLight();
		
		//----------------------------------//
		BattleManager._validationFlag = true;
		NetworkManager._nextPacketProc = true;
		
	}

	
	
	// 시작 카드패 바꾸기 시작 명령
	protected override IEnumerator CMDF_StartCardReturnDeck(string data){
		
		// "md" and "od" list the hand indexes to return to the deck for each side.
		List<object> my_deck_card_list = JsonParser.GetInstance.GetListFromJsonParam(data,"md");
		List<object> opponent_deck_card_list = JsonParser.GetInstance.GetListFromJsonParam(data,"od");
		
		// Both lists are reversed before any move, so moves run in the opposite of the packet's
		// order. The list [0, 2] is processed as 2, then 0.
		my_deck_card_list.Reverse();
		opponent_deck_card_list.Reverse();
		
		
		
		// The player's card objects are collected before any card moves, so myChangeList holds the
		// cards that sat at those hand indexes. It is later handed to
		// CardSelection.CompleteProcess.
		List<GameObject> myChangeList = new List<GameObject>();
		List<GameObject> opChangeList = new List<GameObject>();
		
		for(int i = 0; i < my_deck_card_list.Count; i++)
		{
			myChangeList.Add(BattleBoard.FindZone(BattleBoard.en_zoneIndex.ZoneMyHand)._zone[System.Convert.ToInt32(my_deck_card_list[i])]);
		}
		
		
		for(int i = 0; i < my_deck_card_list.Count; i++){
			
			BattleBoard.GetInstance.MoveCard(BattleBoard.en_zoneIndex.ZoneMyHand, System.Convert.ToInt32(my_deck_card_list[i]), BattleBoard.en_zoneIndex.ZoneMyDeck);
			
		}
		
		for(int i = 0; i < opponent_deck_card_list.Count; i++){
			
			BattleBoard.GetInstance.MoveCard(BattleBoard.en_zoneIndex.ZoneOpHand, System.Convert.ToInt32(opponent_deck_card_list[i]), BattleBoard.en_zoneIndex.ZoneOpDeck);
			
		}
		
		
		
		// Without a SelectionPanel object, the game socket is closed and a dialog offers only a
		// move to the lobby. Otherwise the selection panel's CompleteProcess is awaited. The
		// validation and packet flags are set on both paths.
		if(GameObject.Find("SelectionPanel") == null)
		{
			NetworkManager.GetInstance.StartCoroutine(NetworkManager.GetInstance.socketClose(NetworkManager.en_socket.GameSocket));


			CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), "서버와 연결이 끊어졌습니다.", false);
			custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(BattleManager.GetInstance.MoveToLobby), ButtonColorType.GRAY);

		}else{
			yield return StartCoroutine(GameObject.Find("SelectionPanel").GetComponent<CardSelection>().CompleteProcess(myChangeList));
		}
		BattleManager._validationFlag = true;
		
		NetworkManager._nextPacketProc = true;
		
	}
	
	// 덱으로 돌아가라!
	protected override IEnumerator CMDF_ReturnDeckCard(string data){
		
		// "sci" goes through int.Parse, which throws on null or non-numeric text. Convert.ToInt32,
		// used elsewhere, returns 0 for null.
		BattleBoard.en_zoneIndex selectZone = GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam(data,"sz")); 		
		int selectCardIndex = int.Parse(JsonParser.GetInstance.GetValueFromJsonParam(data, "sci"));
		
		yield return StartCoroutine(BattleManager.GetInstance.ReturnCard(selectZone, selectCardIndex));


		// -------- HandZoneHighLigh ---------//
		BattleManager.GetInstance.drawHighlight.HandZoneHighLight();
		// -----------------------------------//
		BattleManager.GetInstance.turnManagerCompo.IsDoneActive();
		BattleManager._validationFlag = true;
		
		yield return null;
		NetworkManager._nextPacketProc = true;
	}


	/// <summary>
	/// Battle result. rs 0 sets the user to waiting, reads the optional reward fields, merges the
	/// mission list and starts the result sequence. A non-zero rs shows ErrorRestart. Its button
	/// restarts through BattleManager when user.tutorial is 1 and moves to the lobby otherwise.
	/// </summary>
	protected override IEnumerator CMDF_GameResult(string data) {

		int 	result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data, "rs"));
		
		if(result == 0) {

			GameData.GetInstance.user.status = GameData.en_userStatus.waiting;
			
			Dictionary<String, System.Object> dict = Json.Deserialize(data) as Dictionary<String, System.Object>; 
			Dictionary<String, System.Object> dict_param = dict["param"] as Dictionary<String, System.Object>;
			

			// Stays null when the param object has no "mission" key, and the mission merge below
			// is then skipped.
			List<System.Object> list_mission = null;
			
			if(dict_param.ContainsKey("mission"))
			{
				list_mission = dict_param["mission"] as List<System.Object>;
			}
			//
			
			bool _bgradeup = false;
			int _addexp = 0;
			int _grade = 0;
			int _gradepoint = 0;
			int _cardidx = -1;
			
			
			// When "exp" is present, "level" and the key "addExp" must also be present, since they
			// are indexed without a check. "addExp" may be null, and _addexp then stays 0.
			if(dict_param.ContainsKey("exp"))
			{
				int _exp = int.Parse(dict_param["exp"].ToString());
				int _lv = int.Parse(dict_param["level"].ToString());
				User user = GameData.GetInstance.user;
				
				if(dict_param["addExp"] != null){
					_addexp = int.Parse(dict_param["addExp"].ToString());
				}

				

				// userbeforeLv takes the level still held on GameData.user, before anything in
				// this packet changes it.
				GameData.GetInstance.userAddExp = _addexp;
				GameData.GetInstance.userbeforeLv = GameData.GetInstance.user.level;
			}
			
			if(dict_param.ContainsKey("grade"))
			{
				_grade = System.Convert.ToInt32(dict_param["grade"].ToString());
			}
			
			if(dict_param.ContainsKey("gradePoint"))
			{
				_gradepoint = System.Convert.ToInt32(dict_param["gradePoint"].ToString());
			}
			if(dict_param.ContainsKey("igp")) {
				// Convert.ToBoolean on the string form accepts only True or False, ignoring case,
				// and throws otherwise. Without "igp" the value stays false, "grade" and
				// "gradePoint" stay 0, and "cardidx" stays -1.
				_bgradeup = System.Convert.ToBoolean(dict_param["igp"].ToString());
			}
			
			if(dict_param.ContainsKey("cardidx"))
			{
				_cardidx = int.Parse(dict_param["cardidx"].ToString());
			}
			
			    
			/***** 미션 수정 후 서버에서 보내주는 미션의 정보와 클라이언트가 가지고 있던 정보가 다를 경우 *****/
			List<MissionInfo> msinfo_server = new List<MissionInfo>();
			
			if(list_mission != null){
				// Each entry is cast to a string-keyed dictionary by the foreach. Missing keys
				// leave missionNo at -1, progress at 0 and state at 0.
				foreach(Dictionary<string, System.Object> item in list_mission){
					
					MissionInfo ms = new MissionInfo();
					
					int missionNo = -1;
					int count = 0;
					int state = 0;
					
					if(item.ContainsKey("m_no"))
					{
						missionNo = System.Convert.ToInt32(item["m_no"].ToString());
					}
					
					if(item.ContainsKey("prog"))
					{
						count = System.Convert.ToInt32(item["prog"].ToString());
					}
					
					if(item.ContainsKey("state"))
					{
						state = System.Convert.ToInt32(item["state"].ToString());
					}
					
					bool isnew = false;
					
					// A progress of -1 marks a new mission. It is stored with progress 0 and the
					// new flag set.
					if(count == -1) {
						isnew = true;
						count = 0;
					}
					
					bool isContain = false;
					// Only the first entry for each mission number is kept. Two entries with m_no
					// 5 yield one MissionInfo, built from the first.
					for(int i = 0; i < msinfo_server.Count; i++) {
						
						if(msinfo_server[i].MissionIdx == missionNo) {
							isContain = true;
							break;
						}
					}
					
					if(isContain == false) {
						ms.Set(missionNo, count, state, isnew);
						msinfo_server.Add(ms);
					}

				}
				
				
				// For each local mission with State 0, the first server entry with the same number
				// and a different state replaces it. Its number is added to CompleteMissionSeqList
				// and the entry is removed so it cannot match again, and break ends the inner loop
				// right after the removal. Local missions with a State other than 0 are never
				// replaced.
				for(int i = 0; i < MissionManager.GetInstance.MissionList.Count; i++)
				{
					if(MissionManager.GetInstance.MissionList[i].State == 0)
					{
						for(int j = 0; j < msinfo_server.Count; j++) 
						{
							if(msinfo_server[j].MissionIdx == MissionManager.GetInstance.MissionList[i].MissionIdx && 
							   msinfo_server[j].State != MissionManager.GetInstance.MissionList[i].State)
							{
								MissionManager.GetInstance.CompleteMissionSeqList.Add(msinfo_server[j].MissionIdx);
								MissionManager.GetInstance.MissionList[i] = msinfo_server[j];
								msinfo_server.Remove(msinfo_server[j]);
								
								break;
							}
						}
					}
				}
			}
			
			// "iw" is converted with Convert.ToBoolean. battle_status is switched to resultPopup
			// before the result sequence starts, and that sequence is not awaited.
			bool iswin = System.Convert.ToBoolean(JsonParser.GetInstance.GetValueFromJsonParam(data,"iw"));
			
			SceneControlManager.GetInstance.battle_status = SceneControlManager.en_battle_status.resultPopup;
			StartCoroutine(BattleManager.GetInstance.resultActionCompo.ResultActionSequence(iswin,_addexp, _grade, _gradepoint,_cardidx,false));

		} else if(GameData.GetInstance.user.tutorial == 1)
		{
			CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), LocalizationManager.GetInstance.GetLanguageValue("ErrorRestart"), false);
			custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(BattleManager.GetInstance.ResultErrorRestartGame), ButtonColorType.GRAY);
			
		}else{
			CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), LocalizationManager.GetInstance.GetLanguageValue("ErrorRestart"), false);
			custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(BattleManager.GetInstance.MoveToLobby), ButtonColorType.GRAY);
		}
       
        yield return null;

        NetworkManager._nextPacketProc = true;
    }
	
	/// <summary>
	/// bOpForgive is set before EndGame(myTamer) is awaited.
	/// </summary>
	protected override IEnumerator CMDF_OpAbstentionGame(string data) {
		
		BattleManager.GetInstance.bOpForgive = true;
		yield return StartCoroutine(BattleManager.GetInstance.EndGame(BattleManager.en_tamer.myTamer));
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
	/// <summary>
	/// Stores the chosen target in BattleData, marks the selection done, decrements _isSelectCount
	/// and clears the skill message. It does not set _nextPacketProc.
	/// </summary>
	protected override IEnumerator CMDF_SelectTargetCard(string data) {
		
		GameObject targetCard = BattleBoard.FindZone (GameUtiles.ParseEnum<BattleBoard.en_zoneIndex>(JsonParser.GetInstance.GetValueFromJsonParam (data, "tz"))
		                                              )._zone [System.Convert.ToInt32 (JsonParser.GetInstance.GetValueFromJsonParam (data, "tci"))];
		
		// 타겟 카드의 셋팅
		BattleData.communicationTargetCard = targetCard;

		BattleManager.GetInstance._isSelectDone = true;
		BattleManager.GetInstance._isSelectCount--;
		LabelMessage.GetInstance.ShowSkillMessage(string.Empty);
		
		yield return null;
		
	}
	
	
	protected override IEnumerator CMDF_ShopList(string data) {
		
		ShopUI.GetInstance.ReceiveShopEventInfo(data);
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	/// <summary>
	/// Routed by which UI is open. With 02_ShopUI present the shop reads the packet. Otherwise,
	/// with the battle setting scene present, the item scroll goes to the shop without reading the
	/// packet. With neither open the reply is dropped.
	/// </summary>
	protected override IEnumerator CMDF_BuyItem(string data) {

		if(GameObject.Find("02_ShopUI") != null) {
			ShopUI.GetInstance.ReceiveBuyItemPacket(data);
		}else if(GameObject.Find("BattleSettingScene") != null) {
			GameObject.Find("07_item_scroll").GetComponent<Control_BattleSetSroll>().GotoShop();
		}
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	
	
	/// <summary>
	/// The payload is stored before flag_payload_response is set, so any reader that sees the flag
	/// finds the payload already in place.
	/// </summary>
	protected override IEnumerator CMDF_Payload(string data) {
		ShopUI.GetInstance.payload = JsonParser.GetInstance.GetValueFromJsonParam (data,"payload");
		
		ShopUI.GetInstance.flag_payload_response = true;
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;	
	}
	
	
	protected override IEnumerator CMDF_BuyCash(string data) {
		
		ShopUI.GetInstance.RecieveBuyResult(data);
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	protected override IEnumerator CMDF_TogglePush(string data){
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data, "rs"));
		
		/*****
		 * result 0 : PUSH ON
		 * result 1 : PUSH OFF
		 * result 2 : 잘못된 값 전송. 
		 */
		
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	/// <summary>
	/// The settings dialog parses the coupon reply itself.
	/// </summary>
	protected override IEnumerator CMDF_CouponCode(string data){
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data, "rs"));
		
		LobbySceneManager.GetInstance._settingDialog.GetComponent<Control_PopUp_Setting>().RecieveCouponItem(data);	
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	protected override IEnumerator CMDF_SNSFaceBook(string data) {
		
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	protected override IEnumerator CMDF_TutorialStatus(string data) {
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data, "rs"));
		
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
	/// <summary>
	/// Only the rs code is passed to DeckSaveResult.
	/// </summary>
	protected override IEnumerator CMDF_SaveDeck(string data) {
		
		int arr = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data,"rs"));
		
		CardDeckSetScene.GetInstance.DeckSaveResult(arr);
		
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
	protected override IEnumerator CMDF_BuyDeck(string data) {
		
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
	/// <summary>
	/// The disassemble reply and the manufacture reply below both go to the same pCardDestroy
	/// component.
	/// </summary>
	protected override IEnumerator CMDF_DisassembleCard(string data) {
		
		CardDeckSetScene.GetInstance.pCardDestroy.ReceiveDisassembleCardResult(data);
		
		yield return null;
		NetworkManager._nextPacketProc = true;
		
	}
	
	protected override IEnumerator CMDF_ManufactureCard(string data) {
		
		CardDeckSetScene.GetInstance.pCardDestroy.ReceiveManufactureCardResult(data);
		
		yield return null;
		NetworkManager._nextPacketProc = true;
		
	}
	
	
	
	/// <summary>
	/// rs 0 with "attendance" present passes that count to the popup. rs 0 without it leaves the
	/// popup untouched, and any other rs reports failure. Popup_DailyGift(Clone) must exist when it
	/// is called.
	/// </summary>
	protected override IEnumerator CMDF_ConfirmDailyGift(string data) {
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data, "rs"));
		
		if(result == 0){
			
			Dictionary<string, System.Object> dict = Json.Deserialize(data) as Dictionary<string, System.Object>;
			
			Dictionary<string, System.Object> dict_param = dict["param"] as Dictionary<string, System.Object>;
			
			if(dict_param.ContainsKey("attendance")){
				
				int diaCnt = System.Convert.ToInt32(dict_param["attendance"].ToString());
				
				// 여기를 호출 해주면 됨 
				GameObject.Find("Popup_DailyGift(Clone)").GetComponent<Control_Popup_DailyGift>().ReceiveDailyGift(diaCnt);
				
			}
		}else{
			
			GameObject.Find("Popup_DailyGift(Clone)").GetComponent<Control_Popup_DailyGift>().ReceiveDailyGiftFail();
			
		}
		
		yield return null;
		NetworkManager._nextPacketProc = true;
		
	}
	
	
	
	protected override IEnumerator CMDF_TotalRanking(string data) {
		
		if (GameObject.Find ("PopUp_Ranking(Clone)") != null) {
			
			GameObject.Find ("PopUp_Ranking(Clone)").GetComponent<Control_Popup_Ranking> ().CreatePopupItemList (data);
		}
		
		yield return null;
		NetworkManager._nextPacketProc = true;
		
	}
	
	/// <summary>
	/// "talk_text", "iconName", "voiceName" and "talkconIndex" are all required, since indexing a
	/// missing key throws KeyNotFoundException. This handler does not set _nextPacketProc.
	/// </summary>
	protected override IEnumerator CMDF_Emotion(string data) {
		
		Dictionary<String, System.Object> dict = Json.Deserialize(data) as Dictionary<String, System.Object>; 
		Dictionary<String, System.Object> dict_param = dict["param"] as Dictionary<String, System.Object>;
		
		string talk_text = dict_param["talk_text"].ToString();
		
		string iconName = dict_param["iconName"].ToString();
		
		string voiceName = dict_param["voiceName"].ToString();
		
		int talkconIndex = System.Convert.ToInt32( dict_param["talkconIndex"].ToString() );
		
		Talkcon.GetInstance.ReceivePacket (talk_text, iconName, voiceName, talkconIndex);
		
		yield return null;
	}
	
	
	protected override IEnumerator CMDF_NewPostCount(string data) {
		
		if(GameObject.Find("MainLobbyUI") != null) {
			GameObject.Find("MainLobbyUI").GetComponent<LobbySceneManager>().RecievePostCnt(data);	
		}	
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	
	protected override IEnumerator CMDF_Post(string data) {
		
		GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>().CreatePopupItemList(data);	
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	/// <summary>
	/// rs 0 starts the detail popup's RecieveOpenItemInfo coroutine without awaiting it. Other
	/// codes close the detail popup if it is open, hide the loading dialog and show
	/// FailRetireveMail.
	/// </summary>
	protected override IEnumerator CMDF_RecievePost(string data) {
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data,"rs"));
		
		if (result == 0) {          
			if (GameObject.Find ("PopUp_Post(Clone)") != null) {
				if (GameObject.Find ("PopUp_Post(Clone)").GetComponent<Control_Popup_Post> ()._detailPopup != null) {
					StartCoroutine (GameObject.Find ("PopUp_Post(Clone)").GetComponent<Control_Popup_Post> ()._detailPopup.GetComponent<Control_Popup_MsgDetail> ().RecieveOpenItemInfo (data));
				} 
			}
			
		} else {
			
			if (GameObject.Find ("PopUp_Post(Clone)") != null) {
				if (GameObject.Find ("PopUp_Post(Clone)").GetComponent<Control_Popup_Post> ()._detailPopup != null) {
					GameObject.Find ("PopUp_Post(Clone)").GetComponent<Control_Popup_Post> ()._detailPopup.GetComponent<Control_Popup_MsgDetail> ().OnButtonDown_PopupClose ();
				} 
			}
			
			DialogManager.GetInstance.DisabledLoadingDialog();
			
			CustomDialog custom = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), LocalizationManager.GetInstance.GetLanguageValue("FailRetireveMail"), false);
			custom.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
			
		}
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	protected override IEnumerator CMDF_DailyMissionList(string data) {
		
		MissionManager.GetInstance.ReceiveMission(data);	
		
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
	
	protected override IEnumerator CMDF_DailyMissionAbort(string data) {
		
		MissionManager.GetInstance.ReceiveForgiveMission(data);	
		
		yield return null;
		NetworkManager._nextPacketProc = true;
		
	}
	
	protected override IEnumerator CMDF_DailyMissionRefresh(string data) {
		
		yield return null;
		NetworkManager._nextPacketProc = true;
		
	}
	
	protected override IEnumerator CMDF_AdventureInfo(string data) {
		
		AdventureManager.GetInstance.ReceiveAdventureInfo(data);
		
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	protected override IEnumerator CMDF_NewReceiveFriendCount(string data) {
		
		if(GameObject.Find("MainLobbyUI") != null) {
			GameObject.Find("MainLobbyUI").GetComponent<LobbySceneManager>().RecieveRequestCnt(data);	
		}	
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	/// <summary>
	/// The friend search reply and the friend list reply both rebuild the social popup list from
	/// the packet.
	/// </summary>
	protected override IEnumerator CMDF_FindFriend(string data) {
		
		GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().CreatePopupItemList(data);
		
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
	
	protected override IEnumerator CMDF_CallMyFriendsList(string data) {
		
		GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().CreatePopupItemList(data);
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	/// <summary>
	/// The social popup gets the result only when the lobby status is openFriend. When the status
	/// is openChatting, FriendRequestSuccess is shown instead, whatever rs holds.
	/// </summary>
	protected override IEnumerator CMDF_RequestFriend(string data) {
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson (data,"rs")); 
		
		if(SceneControlManager.GetInstance.lobbyStatus == SceneControlManager.en_Lobby_status.openFriend) {		
			GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().OpenResultPopup(result);	
		}
		
		if(SceneControlManager.GetInstance.lobbyStatus == SceneControlManager.en_Lobby_status.openChatting)
		{
			
			CustomDialog dialog = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), LocalizationManager.GetInstance.GetLanguageValue("FriendRequestSuccess"), false);
			dialog.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);

			
		}
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	/// <summary>
	/// The new-request count label is hidden before the list is rebuilt.
	/// </summary>
	protected override IEnumerator CMDF_ReceiveCallFriendsList(string data) {
		
		if(GameObject.Find ("PopUp_Social(Clone)") != null) {
			
			GameObject.Find ("PopUp_Social(Clone)").GetComponent<Control_Popup_Social> ()._newRequestCntTxt.gameObject.SetActive (false);   
			
			GameObject.Find ("PopUp_Social(Clone)").GetComponent<Control_Popup_Social> ().CreatePopupItemList (data);
		}
	
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
	
	protected override IEnumerator CMDF_DeleteFriend(string data) {
		
		// The delete, accept and reject replies all pass only rs to CheckResultForRemoveSlot.
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data,"rs"));
		
		GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().CheckResultForRemoveSlot(result);	
		
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
	
	protected override IEnumerator CMDF_AcceptFriend(string data) {
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data,"rs"));
		
		GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().CheckResultForRemoveSlot(result);	
		
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
	
	protected override IEnumerator CMDF_RejectedFriend(string data) {
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data,"rs"));

		GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().CheckResultForRemoveSlot(result);	
		
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
	protected override IEnumerator CMDF_RejectedFriendAll(string data) {
		
		GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().RejectFriendAll(data);	
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	protected override IEnumerator CMDF_FriendGift(string data) {
		
		GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().RecieveSendGiftResult(data);
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	/// <summary>
	/// Code 0 does nothing. Codes 2 and 3 both show FriendBattleBusy and call FailToMatch. The
	/// loading dialog is hidden for every code.
	/// </summary>
	protected override IEnumerator CMDF_RequestFriendMatch(string data) {
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data, "rs"));
		
		
		switch(result){
		case 0 :
			break;
		case 2 :
			
			CustomDialog custom_fail = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), LocalizationManager.GetInstance.GetLanguageValue("FriendBattleBusy"), false);
			
			custom_fail.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
			
			GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().FailToMatch();
			
			break;
		case 3 :
			
			CustomDialog custom_fail2 = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), LocalizationManager.GetInstance.GetLanguageValue("FriendBattleBusy"), false);
			
			custom_fail2.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
			
			GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().FailToMatch();
			
			break;
		}
		
		DialogManager.GetInstance.DisabledLoadingDialog();
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	/// <summary>
	/// Incoming friend battle request. usn, class and nickname default to 0, 0 and empty when
	/// absent. In the Battle scene nothing happens. In the Login scene, or any scene other than
	/// Battle, Login and Lobby, the request is rejected at once. In the Lobby with no game mode, it
	/// is rejected while the daily gift, post or setting prologue views are open or before the
	/// daily gift is received, and the request popup is shown otherwise. Other modes reject, except
	/// multiPlay_friend, which is left alone.
	/// </summary>
	protected override IEnumerator CMDF_ReceiveFriendMatch(string data) {
		Dictionary<string, System.Object> dict = Json.Deserialize(data) as Dictionary<string, System.Object>;
		Dictionary<string, System.Object> dict_param = dict["param"] as Dictionary<string, System.Object>;
		
		
		// 상대방 고유번호
		int f_usn = 0;
		// 상대방 클래스
		int op_class = 0;
		
		string nickname = string.Empty;
		
		
		if(dict_param != null){
			if(dict_param.ContainsKey("f_usn")){
				f_usn = System.Convert.ToInt32(dict_param["f_usn"].ToString());
			}
			
			if(dict_param.ContainsKey("Class")){
				op_class = System.Convert.ToInt32(dict_param["Class"].ToString());
			}
			
			if(dict_param.ContainsKey("nn")){
				nickname = dict_param["nn"].ToString();
			}
			
			
			// 배틀중이면 즉시 제안 픽-스!! for 프렌드 매치
			if(Application.loadedLevelName.Equals(((int)GameData.en_sceneOrder.sceneBattle).ToString()+GameData.en_scene.Battle.ToString())){
				
			}else if(Application.loadedLevelName.Equals(((int)GameData.en_sceneOrder.sceneLogin).ToString()+GameData.en_scene.Login.ToString())){
				
				RejectMatchRequest(f_usn);
				
			}else if(Application.loadedLevelName.Equals(((int)GameData.en_sceneOrder.sceneLobby).ToString()+GameData.en_scene.Lobby.ToString())){
				
				if(GameData.GameMode == GameData.en_mode.none){
					if(SceneControlManager.GetInstance.lobbyStatus == SceneControlManager.en_Lobby_status.openDailyGift || 
					   SceneControlManager.GetInstance.lobbyStatus == SceneControlManager.en_Lobby_status.openpostGet || 
					   SceneControlManager.GetInstance.lobbyStatus == SceneControlManager.en_Lobby_status.opensettingPrologue ||
					   !GameData.GetInstance._bGetDailyGift
					   ){	
						
						RejectMatchRequest(f_usn);
						
					}else{
						
						DialogManager.GetInstance.ShowBattleRequestPopup(f_usn, op_class, nickname);
						
					}			
				}else if(GameData.GameMode != GameData.en_mode.multiPlay_friend){
					RejectMatchRequest(f_usn);
				}
				
			}else{
				
				RejectMatchRequest(f_usn);
				
			}

		}
		
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	// 배틀 거절 
	private void RejectMatchRequest(int _friendUSN) {
		
		// si 2 : 거절, 3 : 취소
		// usn : 상대방 usn
		// req_fms
		Dictionary<string, object> param = new Dictionary<string, object> ();
		
		// For a friend usn of 42, this sends the JSON of cmd req_fms with param si 2 and usn 42
		// through NetworkManager.SendPacket.
		param.Add ("si", 2);
		param.Add ("usn", _friendUSN);
		
		Dictionary<string, object> req_msg = new Dictionary<string, object> ();
		
		req_msg.Add ("cmd", "req_fms");
		req_msg.Add ("param", param);
		
		NetworkManager.GetInstance.SendPacket (Json.Serialize(req_msg).ToString ());
	}



	
	// req_fms의 rs (친구에게 대전 신청하기)
	protected override IEnumerator CMDF_RequestFriendMatchStatus(string data) {
		
		// When "fcc" is present it becomes ChattingManager.tempChannel. An open receive-battle
		// popup is told of success whatever rs holds.
		Dictionary<string, System.Object> dict = Json.Deserialize(data) as Dictionary<string, System.Object>;
		Dictionary<string, System.Object> dict_param = dict["param"] as Dictionary<string, System.Object>;
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson (data,"rs")); 
		
		int f_chatchannel = 0;
		
		if(dict_param.ContainsKey("fcc")) {
			f_chatchannel = System.Convert.ToInt32(dict_param["fcc"].ToString());
			ChattingManager.GetInstance.tempChannel = f_chatchannel;
			
		}
		
		
		if(DialogManager.GetInstance.Popup_battle != null) {
			
			DialogManager.GetInstance.Popup_battle.GetComponent<Control_Popup_ReceiveFriendBattle>().ReceiveStatusSuccess();
			
		}
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	
	// req_fms(친구에게 대전 신청 받기)
	protected override IEnumerator CMDF_ReceiveFriendMatchStatus(string data) {
		
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson (data,"rs")); 
		
		Dictionary<string, System.Object> dict = Json.Deserialize(data) as Dictionary<string, System.Object>;
		Dictionary<string, System.Object> dict_param = dict["param"] as Dictionary<string, System.Object>;
		
		
		// On rs 0, "si" defaults to 2 when absent and is shown by the social popup. Any other rs
		// shows status 3.
		if(result == 0) {
			
			int status = 2; // 2 : 거절
			
			if(dict_param.ContainsKey("si")) {
				status = System.Convert.ToInt32(dict_param["si"].ToString());
			}
			
			int f_chatchannel = 0;
			
			if(dict_param.ContainsKey("fcc")) {
				f_chatchannel = System.Convert.ToInt32(dict_param["fcc"].ToString());
				ChattingManager.GetInstance.tempChannel = f_chatchannel;
				
			}
			
			
			if(GameObject.Find("PopUp_Social(Clone)") != null) {
				GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().ShowBattleStatus(status);
			}
			
		}
		
		
		// 거절에 대한 처리
		else {
			
			if(GameObject.Find("PopUp_Social(Clone)") != null) {
				GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().ShowBattleStatus(3);
			}
		}
		
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
	// req_fms(case: si) 대기 취소에 대한 응답
	protected override IEnumerator CMDF_RequestFriendMatchCancel(string data) {
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data, "rs"));
		
		
		if(Application.loadedLevelName.Equals(((int)GameData.en_sceneOrder.sceneBattle).ToString()+GameData.en_scene.Battle.ToString())) {
			
		}
		
		
		
		// GameObject converts to bool, so this is a null and destroyed check on Find's result.
		if(GameObject.Find("PopUp_Social(Clone)")) {
			GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().Receive_BattleCanel();
			
		}
		
		yield return null;

		NetworkManager._nextPacketProc = true;
	}
	
	// 상대가 대기를 취소했을 때 (req_fms)
	protected override IEnumerator CMDF_ReceiveFriendMatchCancel(string data) {
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson(data, "rs"));
		
		if(GameObject.Find("PopUp_Social(Clone)")) {
			GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().Receive_BattleCanel();
		}
		
		if(DialogManager.GetInstance.Popup_battle != null) {
			
			StartCoroutine(DialogManager.GetInstance.Popup_battle.GetComponent<Control_Popup_ReceiveFriendBattle>().ReceiveResult(2));
			
		}
		

		// friend_usn is reset to -1, and FriendBattleReject is always shown, after the social
		// popup and the receive-battle popup have been updated.
		GameUtiles.GetInstance.friend_usn = -1;


		CustomDialog dialogue = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), LocalizationManager.GetInstance.GetLanguageValue("FriendBattleReject"), false);
		dialogue.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"),ButtonColorType.GRAY);
		
		
		yield return null;

		NetworkManager._nextPacketProc = true;
	}
	
	
	
	
	// req_fms(case : 0) 매칭 준비 요청
	protected override IEnumerator CMDF_RequestFriendMatchReady(string data) {
		
		
		Dictionary<string, System.Object> dict = Json.Deserialize(data) as Dictionary<string, System.Object>;
		Dictionary<string, System.Object> dict_param = dict["param"] as Dictionary<string, System.Object>;
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson (data,"rs"));
		
		// On rs 0, while waiting for the enemy the setting popup's clicks are reset with
		// InitClick, and otherwise its modal is hidden. On any other rs the modal is hidden only
		// while waiting.
		if(result == 0) {
			
			if(GameObject.Find("BattleSettingScene") != null) {
				
				if(GameObject.Find("BattleSettingScene").GetComponent<Control_PopUp_CardBattleSetting>().isWaitEnemy()) {
					GameObject.Find("BattleSettingScene").GetComponent<Control_PopUp_CardBattleSetting>().InitClick();
				}else{
					GameObject.Find("BattleSettingScene").GetComponent<Control_PopUp_CardBattleSetting>().HideModal();
				}
				
			}	
		}else{
			if(GameObject.Find("BattleSettingScene") != null) {
				if(GameObject.Find("BattleSettingScene").GetComponent<Control_PopUp_CardBattleSetting>().isWaitEnemy()) {
					GameObject.Find("BattleSettingScene").GetComponent<Control_PopUp_CardBattleSetting>().HideModal();
				}
			}
		}
		
		
		
		
		
		// status defaults to 1, but only an "si" of 3 acts: it resets friend_usn to -1.
		if(dict_param != null) {
			int status = 1;
			
			if(dict_param.ContainsKey("si")) {
				status = System.Convert.ToInt32(dict_param["si"].ToString());
				
				// 상대방이 대기를 취소하였을 때
				if(status == 3) {
					GameUtiles.GetInstance.friend_usn = -1;
					
				}
				
			}
			
			
		}
		
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
	
	// req_fms(case : 3) 매칭의 준비가 마무리되었을 때
	protected override IEnumerator CMDF_ReceiveFriendMatchBattle(string data) {
		
		// On rs 0 this follows the same steps as CMDF_ParticipateBattle. It hides 04_EnterBattle,
		// which must exist, switches the overlay, waits one second, starts the Battle load, stores
		// the login_game packet and connects the game socket.
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson (data,"rs")); 
		
		if(result == 0) {
			
			GameObject.Find("04_EnterBattle").SetActive (false);
			
			
			// 다른 팝업 다 꺼줌
			if(GameObject.Find("BlockBGObj") != null)
			{
				Transform SerchingUI = GameObject.Find("BlockBGObj").transform;
				SerchingUI.GetChild(2).gameObject.SetActive(false);
				SerchingUI.GetChild(1).GetComponent<UILabel>().text = LocalizationManager.GetInstance.GetLanguageValue("FoundOp");
				SerchingUI.GetChild(1).GetComponent<TweenAlpha>().PlayForward();
				SerchingUI.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
				SerchingUI.GetChild(0).GetComponent<TweenAlpha>().from = 0.5f;
				SerchingUI.GetChild(0).GetComponent<TweenAlpha>().to = 1.0f;
				SerchingUI.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
			}
			
			yield return new WaitForSeconds(1.0f);
			
			
		// Not awaited. The packet is built one frame later while the scene loads.
		StartCoroutine (SceneControlManager.GetInstance.LoadSceneLevel(GameData.en_scene.Battle));
			
			
			
			//  매치가 시작되었음을 서버에 알림
			yield return null;
			
			// login game을 패킷을 보내주고
			// 웹에 연동해서 받을 수 있도록 세팅해준다.
			// 그리고 nextpacket true해주는거 하면 끝.
			
			// 받은 곳은 token값이랑 서버 주소
			string rsn = JsonParser.GetInstance.GetValueFromJsonParam(data,"rsn");
			int deckindex = GameData.GetInstance.characterList[(int)GameData.GetInstance.tamerIndex].GetDeckIndex();
			
			int decknumber = -1;
			
			if(deckindex != -1)
			{
				decknumber = GameData.GetInstance.characterList[(int)GameData.GetInstance.tamerIndex].deckList[deckindex].deckNo;
			}
			
			int roomNum = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJsonParam(data, "rsn"));
			int skillSeq = (int)GameData.GetInstance.tamerIndex;
			
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			
			param.Add ("usn", GameData.GetInstance.user.usn);
			param.Add ("rsn", rsn);
			param.Add ("csn", (int)GameData.GetInstance.tamerIndex);
			param.Add ("si", skillSeq);
			param.Add ("di", decknumber);
			param.Add ("pmsn", 0);
			param.Add ("ptsn", 0);
			
			Dictionary<string, object> req_msg = new Dictionary<string, object> ();
			
			req_msg.Add ("cmd", "login_game");
			req_msg.Add ("param", param);
			
			
			GameData.GetInstance._gameLoginPacket = Json.Serialize (req_msg).ToString ();
			
			NetworkManager.GetInstance.InitWebSocketGame("ws://"+JsonParser.GetInstance.GetValueFromJsonParam(data,"gs"));
			NetworkManager.GetInstance.StartCoroutine(NetworkManager.GetInstance.SocketConnect(NetworkManager.en_socket.GameSocket));
			
			
			
			yield return null;
			
			NetworkManager._nextPacketProc = true;
		}
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
	/// <summary>
	/// On rs 0, an "si" of 3 shows FriendBattleReject, whose button calls the setting popup's
	/// MoveToLobby when that popup exists. Any "si" other than 1 hides the setting popup's modal. A
	/// non-zero rs calls FailToBattleCancel when the popup exists.
	/// </summary>
	protected override IEnumerator CMDF_ReceiveFriendStatus(string data) {
		
		// 친구가 게임 상태인지 수신
		
		int result = System.Convert.ToInt32(JsonParser.GetInstance.GetValueFromJson (data,"rs"));
		
		Dictionary<string, System.Object> dict = Json.Deserialize(data) as Dictionary<string, System.Object>;
		Dictionary<string, System.Object> dict_param = dict["param"] as Dictionary<string, System.Object>;
		
		
		if(result == 0) {
			
			int status = 2; // 2 : 거절
			
			if(dict_param.ContainsKey("si")) {
				status = System.Convert.ToInt32(dict_param["si"].ToString());
			}
			
			// 배틀 중
			if(status == 3) {
				
				CustomDialog custom_fail = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), LocalizationManager.GetInstance.GetLanguageValue("FriendBattleReject"), false);
				
				if(GameObject.Find("BattleSettingScene") != null) {
					
					custom_fail.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(GameObject.Find("BattleSettingScene").GetComponent<Control_PopUp_CardBattleSetting>().MoveToLobby), ButtonColorType.GRAY);
				}else{
					
					custom_fail.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
					
				}
				
			}
			
			
			if(status != 1 && GameObject.Find("BattleSettingScene") != null) {
				GameObject.Find("BattleSettingScene").GetComponent<Control_PopUp_CardBattleSetting>().HideModal();
			}
			
		}
		else if(GameObject.Find("BattleSettingScene") != null) {
			
			GameObject.Find("BattleSettingScene").GetComponent<Control_PopUp_CardBattleSetting>().FailToBattleCancel();
		}
		
		yield return null;
		
		NetworkManager._nextPacketProc = true;
	}
	
	
	/// <summary>
	/// The heartbeat and notification replies only yield one frame and leave _nextPacketProc
	/// unchanged.
	/// </summary>
	protected override IEnumerator CMDF_HeartBeat(string data) {

		
		yield return null;
		
	}
	
	protected override IEnumerator CMDF_Notification(string data) {

		yield return null;
	}
	
	/// <summary>
	/// "t" and "l" are required fields and are passed to ServerTimerTick on every tick. This
	/// handler does not set _nextPacketProc.
	/// </summary>
	protected override IEnumerator CMDF_TimerTick(string data) {
		
		
		Dictionary<string, System.Object> dict = Json.Deserialize(data) as Dictionary<string, System.Object>; 
		Dictionary<string, System.Object> dict_param = dict["param"] as Dictionary<string, System.Object>;
		
		int time = System.Convert.ToInt32(dict_param ["t"].ToString ());
		int limit = System.Convert.ToInt32(dict_param ["l"].ToString ());
		
		
		// Running Timer
		TurnManager.GetInstance.ServerTimerTick (time, limit);
		
		yield return null;
	}
	
	/// <summary>
	/// Turn timeout. It blocks touch and the end-turn button, drops any card being dragged, cancels
	/// a pending target selection and sets cancelQueue. In practice mode it also presses the turn
	/// button itself.
	/// </summary>
	protected override IEnumerator CMDF_TimeOver(string data) {

		
		
		BattleManager.GetInstance.SetBlockTouch(true);
		
		// 턴 종료 버튼 블락
		TurnManager.GetInstance.EndTurnButtonLock();
		
		// 만약 카드를 잡고 있었다면 원래 위치로 돌아가고
		if(TurnManager.GetInstance.currentMovingCard != null)
		{
			// A held card is made immovable both on its own CardControl and on the shared creature
			// utils, and the targeting arrow on Spline is hidden.
			TurnManager.GetInstance.currentMovingCard.GetComponent<CardControl>()._cardMovable = false;
			Singleton<BattleManager>.GetInstance.creatureUtilsCompo._cardMovable = false;
			GameObject.Find("Spline").GetComponent<DrawArrowLine>().SetVisibleArrow(false);
			
		}
		
		


		// 타겟 지정중 턴을 넘기는 경우
		if(BattleManager.GetInstance._isSelectDone == false) {

			// A pending target selection is cancelled by marking the card use cancelled and the
			// selection done. Only this path sets _nextPacketProc, two seconds later.
			BattleManager.GetInstance._isUseCardCancel = true;
			BattleManager.GetInstance._isSelectDone = true;
			
			LabelMessage.GetInstance.ShowSkillMessage(string.Empty);

			yield return new WaitForSeconds(2.0f);
			NetworkManager._nextPacketProc = true;


		}
		
		
		// 큐를 비우고
		BattleManager.GetInstance.cancelQueue = true;
		
		
		
		
		
		// 연습 게임인 경우 자동으로 턴을 넘겨줌
		if(GameData.GameMode == GameData.en_mode.practice) {
			TurnManager.GetInstance.OnClickTurnButton();
		}

		yield return null;
		
		
	}
	
	
	/// <summary>
	/// Awaits TurnManager.EndTurn, then sets _isEndPlay and the validation flag. One frame later it
	/// re-enables touch and clears cancelQueue, undoing what CMDF_TimeOver set. It does not set
	/// _nextPacketProc.
	/// </summary>
	protected override IEnumerator CMDF_EndTurn(string data) {
		yield return StartCoroutine(TurnManager.GetInstance.EndTurn());

		TurnManager.GetInstance._isEndPlay = true;
		BattleManager._validationFlag = true;
		
		yield return null;
		
		BattleManager.GetInstance.SetBlockTouch(false);
		BattleManager.GetInstance.cancelQueue = false;
		
		
	}
	
	
	
	/// <summary>
	/// Only marks the opponent as ready.
	/// </summary>
	protected override IEnumerator CMDF_YourTurn(string data) {
		
		// 상대 턴 넘겨줬다는당
		TurnManager.GetInstance._isReadyOpponent = true;
		
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
	/// <summary>
	/// The wallet reply is passed whole to RefreashDia.ResponseDiaGet.
	/// </summary>
	protected override IEnumerator CMDF_Wallet(string data) {
		
		RefreashDia.GetInstance.ResponseDiaGet (data);
		
		yield return null;
		NetworkManager._nextPacketProc = true;
	}
	
}
