/*
 * Handles each lobby-server reply as a coroutine override of LobbyCommandLib. Each CMDF_ method
 * reads values such as rs or param fields from the JSON text and hands the result to a UI popup, a
 * singleton manager or a scene change. Nearly all handlers end by yielding one frame and setting
 * compo_Lobby.isNextDo to true; the heartbeat and notification handlers only yield. The token
 * handlers keep user_token and different_user_token in fields, so button callbacks that run after
 * the coroutine has ended (RestartGame, ConfirmGoogleLogin, LoadGoogleAccount) can write one of
 * them to PlayerPrefs under GameData._tokenKey. Two match handlers build a login_game packet,
 * store it in GameData and start a websocket connection to the game server named in the reply.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;


/// <summary>
/// Most handlers read rs with GetValueFromJson, while some read values inside param with
/// GetValueFromJsonParam. The two calls are not interchangeable when a new handler is added.
/// </summary>
internal class LobbyCommandProc : LobbyCommandLib
{
    /// <summary>
    /// Holds the ut value from the last rs 0 reply of CMDF_UniqueToken. RestartGame writes this
    /// field to PlayerPrefs, so whatever it holds when a dialog button is pressed becomes the saved
    /// token.
    /// </summary>
    private string user_token;
    /// <summary>
    /// Set from dut only in CMDF_UniqueToken case 5 when da is not "-1". LoadGoogleAccount saves it
    /// as the token before the game goes back to the Intro scene.
    /// </summary>
    private string different_user_token;

    /// <summary>
    /// 게임서버 참여요청에 대한 응답처리
    /// </summary>
    protected override IEnumerator CMDF_ParticipateBattle(string data)
	{
        // When the battle setting popup exists, it is flagged as matched and its enter button is
        // hidden before the transition to battle starts.
        if (Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene) {
            Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().matchSuc = true;
            Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().Button_EnterGame.SetActive(false);
        }
        // The searching overlay is addressed by child index: 0 is the faded visual, 1 the label
        // and 2 the cancel button. Reordering the children of BlockBGObj changes which element
        // each step acts on.
        if (GameObject.Find("BlockBGObj") != null)
        {
            Transform SerchingUI = GameObject.Find("BlockBGObj").transform;

            //Cancel버튼 비활성화
            SerchingUI.GetChild(2).gameObject.SetActive(false);
            //레이블 변경
            SerchingUI.GetChild(1).GetComponent<UILabel>().text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FoundOp");
            // Plays the label's fade-in after the localized FoundOp text has been set.
            SerchingUI.GetChild(1).GetComponent<TweenAlpha>().PlayForward();
            //로티 재생
            SerchingUI.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
            // from and to are set after ResetToBeginning, so the replayed tween fades child 0 from
            // half alpha to full alpha.
            SerchingUI.GetChild(0).GetComponent<TweenAlpha>().from = 0.5f;
            SerchingUI.GetChild(0).GetComponent<TweenAlpha>().to = 1.0f;
            SerchingUI.GetChild(0).GetComponent<TweenAlpha>().PlayForward();

        }
        // Gives the found-opponent animation one second before the Battle scene load is started.
        yield return new WaitForSeconds(1f);

        // The scene load runs as a separate coroutine on this component. This handler resumes on
        // the next frame and builds the game-server login while the load goes on.
        StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Battle));
        yield return null;

        // rsn is kept as the string from param and sent back unchanged in the packet.
        string rsn = Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "rsn");

        // A deck index of -1 leaves di at -1. Otherwise di is the deckNo at that index: with
        // tamerIndex 2 and deck index 1, di is characterList[2].deckList[1].deckNo.
        int deckindex = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].GetDeckIndex();
        int decknumber = -1;
        if (deckindex != -1)
            decknumber = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[deckindex].deckNo;

        // si carries the same value as csn, the tamer index cast to int.
        int skillSeq = (int)Singleton<GameData>.GetInstance.tamerIndex;

        // Packet shape: {cmd: "login_game", param: {usn, rsn, csn, si, di, pmsn: 0, ptsn: 0}},
        // serialized with MiniJSON.
        var param = new Dictionary<string, object>();
        param.Add("usn", Singleton<GameData>.GetInstance.user.usn);
        param.Add("rsn", rsn);
        param.Add("csn", (int)Singleton<GameData>.GetInstance.tamerIndex);
        param.Add("si", skillSeq);
        param.Add("di", decknumber);
        param.Add("pmsn", 0);
        param.Add("ptsn", 0);
        var req_msg = new Dictionary<string, object>();
        req_msg.Add("cmd", "login_game");
        req_msg.Add("param", param);

        // The serialized packet is stored in GameData and is not sent by this handler.
        Singleton<GameData>.GetInstance._gameLoginPacket = Json.Serialize(req_msg).ToString();
        Singleton<NetworkManager>.GetInstance.compo_Game.InitWebSocketGame("ws://" + Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "gs"));
        Singleton<NetworkManager>.GetInstance.StartCoroutine(Singleton<NetworkManager>.GetInstance.compo_Game.SocketConnect());

        yield return null;
        // The lobby flag is set only after the game socket connect has been started and one more
        // frame has passed.
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    /// <summary>
    /// 배틀 참가 요청 취소 패킷 응답
    /// </summary>
    protected override IEnumerator CMDF_CancelParticipateBattle(string data)
    {
        // rs 0 closes the battle setting popup; any other value calls FailToBattleCancel. Both
        // branches expect BattleSettingScene to be set.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));
        if (result == 0)
        {
            Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().HideModal();
        }
        else
        {
            Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().FailToBattleCancel();
        }
        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    /// <summary>
    /// GameData 의 메소드 호출
    /// </summary>
    protected override IEnumerator CMDF_CallMethod(string data)
    {
        // mn names a method and si supplies its single string argument. SendMessage calls that
        // method on every MonoBehaviour of the GameData object, and with its default option Unity
        // logs an error when no component has it.
        string methodName = Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "mn");
        string parameter = Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "si");
        Singleton<GameData>.GetInstance.gameObject.SendMessage(methodName, parameter);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    /// <summary>
    /// 로그인 결과 처리
    /// </summary>
    protected override IEnumerator CMDF_Login(string data)
    {
        // -1, -2 and any unlisted rs do nothing in the switch. They reach only the loading-dialog
        // close after it.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        switch (result)
        {
            case -1:
                break;
            case -2:
                break;
            //SUCCESS
            case 0:
                // On success, GameData builds its login objects from the whole reply. Only then is
                // the SceneLoading object destroyed and the lobby connection marked connected.
                Singleton<GameData>.GetInstance.CreateLoginObjects(data);
                if (GameObject.Find("SceneLoading") != null)
                    GameObject.Destroy(GameObject.Find("SceneLoading"));
                Singleton<NetworkManager>.GetInstance.compo_Lobby.isConnected = true;
                // Scene names are built as the enum's int value followed by its name; if Login
                // were 1, the name would be "1Login". The prologue is hidden only while that scene
                // is loaded.
                if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Login + GameElements.en_scene.Login.ToString()))
                    LoginManager.GetInstance.StartCoroutine(LoginManager.GetInstance.HidePrologue());
                break;
            case 2:
                //로그인 실패
                CustomDialog alert1 =
                    Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginFail"),
                                                                      Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginError1") + "_" + Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "msg"), false);
                // The error text is LoginError1, an underscore and the server's msg. Confirm runs
                // TryLogin, which fades the prologue and restarts.
                alert1.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(TryLogin), ButtonColorType.GRAY);
                break;
            
            case 3:
                // rs 3 stores the usn from param in GameData before the profile panel is shown.
                // int.Parse needs usn to be present and numeric.
                Singleton<GameData>.GetInstance.user.usn = int.Parse(Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "usn"));

                LoginManager.GetInstance.ShowProfilePanel(true);
                break;

            //Login Fail Reason
            case 4:
                // rs 4 passes an empty string to SaveUniqueToken before showing the same
                // LoginError1 dialog as rs 2, this time without the server message.
                LoginManager.GetInstance.SaveUniqueToken(string.Empty);

                CustomDialog alert2 =
                    Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginFail"),
                                                                      Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginError1"), false);
                alert2.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(TryLogin), ButtonColorType.GRAY);
                break;

            case 5:
                // rs 5 on the Login scene offers Cancel, which exits the game, or Confirm, which
                // forces a login through TryForceLogin. From any other scene the only choice is a
                // restart.
                if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Login + GameElements.en_scene.Login.ToString()))
                {
                    CustomDialog custom =
                        Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginFail"),
                                                                          Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginError2"), false);
                    custom.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(DisplayControl.self.OnExitGame), ButtonColorType.RED);
                    custom.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(TryForceLogin), ButtonColorType.GREEN);
                }
                else
                {
                    CustomDialog custom =
                        Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginFail"),
                                                                          Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginError3"), false);
                    custom.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(Singleton<GameUtiles>.GetInstance.RestartGame), ButtonColorType.GRAY); 
                }
                break;

            //6 - 맵핑되는 usn 없음 (Key Error)
            case 6:
                CustomDialog badUserAlert =
                    Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginFail"),
                                                                      Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginError6"), false);
                // The only button restarts the game through GameUtiles.
                badUserAlert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(Singleton<GameUtiles>.GetInstance.RestartGame), ButtonColorType.GRAY);
                break;

            // 7 - 버전오류
            case 7:
                CustomDialog versionAlert =
                    Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginFail"),
                                                                      Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginError7"), false);
                // Here Confirm goes to updateGameCompo.OnClickGotoMarket instead of restarting.
                versionAlert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(LoginManager.GetInstance.updateGameCompo.OnClickGotoMarket), ButtonColorType.GRAY);
                break;

            // 8 - 서버점검중
            case 8:
                CustomDialog serverMainAlert =
                    Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginFail"),
                                                                      Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginError8") + Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "endTime")
                                                                      + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("MinuteLeft"), false);
                serverMainAlert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(Singleton<GameUtiles>.GetInstance.RestartGame), ButtonColorType.GRAY);
                break;
        }

        // Runs after the switch for every rs value, including ones that the switch ignores.
        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    /// <summary>
    /// Confirm callback for rs 2 and 4. It calls RemoveAni(2.0f) on the Control_Prologue of the
    /// active Prologue object, then restarts through GameUtiles, so a Prologue object must be
    /// active when the button is pressed.
    /// </summary>
    public void TryLogin()
    {
        GameObject.Find("Prologue").GetComponent<Control_Prologue>().RemoveAni(2.0f);
        Singleton<GameUtiles>.GetInstance.RestartGame();
    }
    /// <summary>
    /// Confirm callback for rs 5 on the Login scene. The force flag is set before
    /// StartLoginLobbyServer runs, so it is already true when the new login starts.
    /// </summary>
    public void TryForceLogin()
    {
        Singleton<LoginManager>.GetInstance._bLoginForce = true;
        LoginManager.GetInstance.StartLoginLobbyServer();
    }

    /// <summary>
    /// Returns null for null input and otherwise the same string, since ToString on a string
    /// returns that same instance.
    /// </summary>
    private string NullCheck(string checkTarget)
    {
        if (checkTarget == null)
        {
            return null;
        }
        else
        {
            return checkTarget.ToString();
        }
    }

    /// <summary>
    /// 계정발급(기본계정) 최초 1회
    /// </summary>
    protected override IEnumerator CMDF_RegistrationProfile(string data)
    {
        // Unlike CMDF_Login, this handler closes the loading dialog before parsing rather than
        // after the switch.
        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
        //create_account 결과처리
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));
        switch (result)
        {
            case -1:
                break;
            case -2:
                break;
            //SUCCESS
            case 0:
                //유니크 토큰 갱신
                PlayerPrefs.SetString(Singleton<GameData>.GetInstance._tokenKey, Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "ut"));
                // The new ut is written to PlayerPrefs first. The profile panel is then closed and
                // the lobby login restarted, so that login finds the new token already saved.
                LoginManager.GetInstance.ShowProfilePanel(false);
                LoginManager.GetInstance.StartLoginLobbyServer();

                break;
            case 2:
                //프로필 등록 실패
                CustomDialog custom =
                    Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Fail"),
                                                                      Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ProfileRegistFail"), false);
                // The failure dialogs for rs 2, 3 and 5 show only a message and a confirm button
                // with no callback. They do not touch the profile panel.
                custom.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
                break;

            case 3:
                CustomDialog custom3 =
                    Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Fail"),
                                                                      Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AleradyHasID"), false);
                custom3.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
                break;

            case 5:
                //존재하는 닉네임 있을시 

                CustomDialog customDialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Fail"),
                                                                                              Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AlreadyExistNickName"), false);
                customDialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
                break;
        }

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    /// <summary>
    /// Handles the unique-token reply. On rs 0 the returned ut is compared with the token saved
    /// under _tokenKey. rs 2 shows a fixed failure text, rs 3 opens profile creation, and rs 5
    /// offers to log in with another account's data. Any other rs only finishes the handler.
    /// </summary>
    protected override IEnumerator CMDF_UniqueToken(string data)
    {
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        switch (result)
        {
            //유니크 토큰 반환
            case 0:
                // Stored in the field because RestartGame reads it later from a button callback,
                // after this coroutine has finished.
                user_token = Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "ut");

                // PlayerPrefs.GetString returns an empty string for a missing key, so the first
                // run with no saved token takes the else branch below.
                if (!PlayerPrefs.GetString(Singleton<GameData>.GetInstance._tokenKey).Equals(string.Empty))
                {
                    //받은 토큰과 저장된 토큰이 같은경우
                    if (user_token.Equals(PlayerPrefs.GetString(Singleton<GameData>.GetInstance._tokenKey)))
                    {
                        // Writes back the identical token. On the Login scene the lobby login
                        // starts right away.
                        PlayerPrefs.SetString(Singleton<GameData>.GetInstance._tokenKey, user_token);
                        //로그인
                        if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Login + GameElements.en_scene.Login.ToString()))
                            LoginManager.GetInstance.StartLoginLobbyServer();
                    }
                    //다른 토큰의 경우 유저선택
                    else
                    {
                        // Cancel has no callback, so the saved token stays as it is. Confirm runs
                        // RestartGame, which overwrites the saved token with the received
                        // user_token before restarting.
                        CustomDialog custom = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), "Google계정의 데이터로 덮어쓰시겠습니까?", false);
                        custom.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), ButtonColorType.RED);
                        custom.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(RestartGame), ButtonColorType.GREEN);
                    }
                }
                else
                {
                    // No token was saved yet, so the received one is stored before any lobby login
                    // starts.
                    PlayerPrefs.SetString(Singleton<GameData>.GetInstance._tokenKey, user_token);
                    //로그인
                    if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Login + GameElements.en_scene.Login.ToString()))
                        LoginManager.GetInstance.StartLoginLobbyServer();
                }

                break;

            case 2:
                //로그인 실패
                CustomDialog custom1 =
                    Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
                                                                        "로그인 실패(rs:2)\n죄송합니다.\n고객센터로 문의해주세요.", false);
                custom1.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
                break;

            //프로필 생성필요
            case 3:
                //프로필 생성 해 프로필 생성 UI 출력
                LoginManager.GetInstance.ShowProfilePanel(true);

                break;

            case 5:
                // 토큰 중복 구글플레이가 있음!
                string message = string.Empty;
                string nickname = string.Empty;

                // When da is anything but "-1", it is read as a nested object that may hold a nn
                // nickname, and Login loads the other token. When da is "-1", a generic Google +
                // text is shown instead, and Login clears user_token and restarts.
                if (!Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "da").Equals("-1"))
                {
                    // The whole reply is deserialized again to reach param.da as a dictionary.
                    // Both this cast and the indexing expect param and da to be objects.
                    var dict = Json.Deserialize(data) as Dictionary<string, object>;
                    var dict_param = dict["param"] as Dictionary<string, object>;
                    var dict_da = dict_param["da"] as Dictionary<string, object>;

                    if (dict_da.ContainsKey("nn"))
                        nickname = dict_da["nn"].ToString();

                    // dut is the token that LoadGoogleAccount saves if the user presses Login.
                    different_user_token = Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "dut");

                    switch (Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "wa")))
                    {
                        case 0:
                            // wa 0 gives a quote, the nickname and the LoginAnotherID text; nn
                            // "Tiger" yields "\"Tiger" followed by that text. wa 1 appends a quote
                            // and LoginThisID to the still-empty message.
                            message = "\"" + nickname + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginAnotherID");
                            break;
                        case 1:
                            message = message + "\"" + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginThisID");
                            break;
                    }

                    CustomDialog dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), message, false);
                    dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), ButtonColorType.RED);
                    // Login runs LoadGoogleAccount, which replaces the saved token with
                    // different_user_token.
                    dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Login"), new EventDelegate(LoadGoogleAccount), ButtonColorType.GREEN);
                }
                else
                {
                    switch (Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "wa")))
                    {
                        case 0:
                            // Without account data, the text names Google + in place of a
                            // nickname.
                            message = "Google + " + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginAnotherID");
                            break;
                        case 1:
                            message = "Google + " + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginThisID");
                            break;
                    }

                    CustomDialog dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), message, false);
                    dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), ButtonColorType.RED);
                    // Login here runs ConfirmGoogleLogin, which saves an empty token before
                    // restarting.
                    dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Login"), new EventDelegate(ConfirmGoogleLogin), ButtonColorType.GREEN);
                }

                break;
        }

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_Disconnect(string data) {
        // Any disconnect reply shows a dialog whose confirm restarts the game. rs -1 selects the
        // first fixed text and every other rs the second.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        string _comment = string.Empty;
        if (result == -1) // 다른 기기에서 로그인
            _comment = "다른 기기에서 접속하였습니다.";
        else
            _comment = "서버 접속이 종료되었습니다.";

        CustomDialog custom = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), _comment, false);
        custom.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(Singleton<GameUtiles>.GetInstance.RestartGame), ButtonColorType.GRAY);
        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    /// <summary>
    /// Button callback for the other-account choice. It saves different_user_token first, so the
    /// token is in PlayerPrefs before teardown begins. It then calls the OnApplicationQuit methods
    /// of the network manager, and on the Lobby scene also those of the chat control and chat
    /// manager, before reloading Intro.
    /// </summary>
    private void LoadGoogleAccount()
    {
        PlayerPrefs.SetString(Singleton<GameData>.GetInstance._tokenKey, different_user_token);

        Singleton<NetworkManager>.GetInstance.OnApplicationQuit();
        if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Lobby + GameElements.en_scene.Lobby.ToString()))
        {
            Singleton<ChattingManager>.GetInstance.Chattingobj.GetComponent<ChattingControl>().OnApplicationQuit();
            Singleton<ChattingManager>.GetInstance.OnApplicationQuit();
        }

        // ManagerGroup is destroyed before the Intro scene is requested by its built name (int
        // value plus "Intro").
        GameObject.Destroy(GameObject.Find("ManagerGroup"));
        Application.LoadLevel((int)GameElements.en_scene.Intro + GameElements.en_scene.Intro.ToString());
    }

    //Google 계정으로 로그인
    private void ConfirmGoogleLogin()
    {
        // Empties user_token first, so the RestartGame call below stores an empty token under
        // _tokenKey.
        user_token = string.Empty;
        RestartGame();
    }

    /// <summary>
    /// 모든 네트워크 객체 제거 후 로그인 하러 이동
    /// </summary>
    public void RestartGame()
    {
        // Saves whatever user_token currently holds, then hands off to GameUtiles.RestartGame.
        // Callers set the field beforehand, either through CMDF_UniqueToken or ConfirmGoogleLogin.
        PlayerPrefs.SetString(Singleton<GameData>.GetInstance._tokenKey, user_token);
        Singleton<GameUtiles>.GetInstance.RestartGame();
    }

    protected override IEnumerator CMDF_JoinColosseum(string data)
    {
        // Reads nothing from the reply and only yields a frame before setting the flag.
        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    /// <summary>
    /// 대전신청 초대메세지
    /// </summary>
    protected override IEnumerator CMDF_ReceiveApplicationDuel(string param)
    {
        // The raw reply is passed unparsed to WaitingRoomManager.OnReceiveDual.
        Singleton<WaitingRoomManager>.GetInstance.OnReceiveDual(param);
        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_AccomplishedDuel(string data)
    {
        // rs is read from param here, unlike the top-level rs most handlers read. Neither 0 nor 1
        // triggers any action.
        switch (System.Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "rs")))
        {
            case 0:
                break;
            case 1:
                break;
        }

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_SuccessMakeRoom(string data)
    {
        // Opponent data is stored in BattleData before the Battle scene load is started.
        Singleton<BattleData>.GetInstance.setOpinfos(data);

        StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Battle));

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_ShopList(string data)
    {
        // ShopUI receives the raw reply and parses it itself.
        Singleton<ShopUI>.GetInstance.ReceiveShopEventInfo(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_BuyItem(string data)
    {
        // The reply is routed by which UI is present. If 02_ShopUI exists, ShopUI gets the packet.
        // Otherwise, if the battle setting popup exists, the 07_item_scroll object is sent to the
        // shop and the packet itself is not read.
        if (GameObject.Find("02_ShopUI") != null)
            Singleton<ShopUI>.GetInstance.ReceiveBuyItemPacket(data);
        else if (Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene != null)
            GameObject.Find("07_item_scroll").GetComponent<Control_BattleSetSroll>().GotoShop();

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_Payload(string data)
    {
        // The payload is stored before the flag is raised, so anything that checks
        // flag_payload_response finds the payload already set.
        Singleton<ShopUI>.GetInstance.payload = Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "payload");
        Singleton<ShopUI>.GetInstance.flag_payload_response = true;

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_BuyCash(string data)
    {
        // ShopUI gets the whole purchase result and reads its fields itself.
        Singleton<ShopUI>.GetInstance.RecieveBuyResult(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_TogglePush(string data)
    {
        // Only yields a frame before the flag.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    //쿠폰입력
    protected override IEnumerator CMDF_CouponCode(string data)
    {
        // The whole reply, rs included, goes to the setting popup's RecieveCouponItem.
        // _settingDialog must be set when this reply arrives.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        Singleton<LobbySceneManager>.GetInstance._settingDialog.GetComponent<Control_PopUp_Setting>().RecieveCouponItem(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_SNSFaceBook(string data)
    {
        // Reads nothing from the reply.
        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_TutorialStatus(string data)
    {
        // Only yields a frame before the flag.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_SaveDeck(string data)
    {
        // Only the parsed rs number is passed to DeckSaveResult, not the reply text.
        int arr = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        Singleton<CardDeckSetScene>.GetInstance.DeckSaveResult(arr);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_BuyDeck(string data)
    {
        // Reads nothing from the reply.
        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_DisassembleCard(string data)
    {
        // Disassemble and manufacture results both go to the same pCardDestroy component with the
        // raw reply.
        Singleton<CardDeckSetScene>.GetInstance.pCardDestroy.ReceiveDisassembleCardResult(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_ManufactureCard(string data)
    {
        Singleton<CardDeckSetScene>.GetInstance.pCardDestroy.ReceiveManufactureCardResult(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_ConfirmDailyGift(string data)
    {
        // On rs 0, the attendance value from param is passed to the daily gift popup; if
        // attendance is missing, nothing is shown. Any nonzero rs reports failure. Both paths
        // expect an active Popup_DailyGift(Clone) instance.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        if (result == 0)
        {
            var dict = Json.Deserialize(data) as Dictionary<string, object>;
            var dict_param = dict["param"] as Dictionary<string, object>;

            if(dict_param.ContainsKey("attendance"))
            {
                // The value is converted through its string form, so a JSON 5 gives diaCnt 5.
                int diaCnt = Convert.ToInt32(dict_param["attendance"].ToString());
                GameObject.Find("Popup_DailyGift(Clone)").GetComponent<Control_Popup_DailyGift>().ReceiveDailyGift(diaCnt);
            }
        }
        else
        {
            GameObject.Find("Popup_DailyGift(Clone)").GetComponent<Control_Popup_DailyGift>().ReceiveDailyGiftFail();
        }

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_TotalRanking(string data)
    {
        // Rankings that arrive after the popup has closed are dropped by this null check.
        if(GameObject.Find("PopUp_Ranking(Clone)") != null)
            GameObject.Find("PopUp_Ranking(Clone)").GetComponent<Control_Popup_Ranking>().CreatePopupItemList(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    //우편 알림
    protected override IEnumerator CMDF_NewPostCount(string data)
    {
        // The post count is applied only while MainLobbyUI exists in the scene.
        if(GameObject.Find("MainLobbyUI") != null)
            GameObject.Find("MainLobbyUI").GetComponent<LobbySceneManager>().RecievePostCnt(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_Post(string data)
    {
        // Expects an active PopUp_Post(Clone) instance when the list arrives.
        GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>().CreatePopupItemList(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_RecievePost(string data)
    {
        // rs 0 starts the detail popup's RecieveOpenItemInfo coroutine on this component. Any
        // other rs closes the detail popup if it exists, clears the loading dialog and shows
        // FailRetireveMail. Both branches check for the post popup and its _detailPopup before
        // using them.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        if (result == 0)
        {
            if (GameObject.Find("PopUp_Post(Clone)") != null && GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>()._detailPopup != null)
                StartCoroutine(GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>()._detailPopup.GetComponent<Control_Popup_MsgDetail>().RecieveOpenItemInfo(data));
        }
        else
        {
            if (GameObject.Find("PopUp_Post(Clone)") != null && GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>()._detailPopup != null)
                GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>()._detailPopup.GetComponent<Control_Popup_MsgDetail>().OnButtonDown_PopupClose();

            Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();

            CustomDialog custom = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FailRetireveMail"), false);
            custom.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
        }

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_DailyMissionList(string data)
    {
        // MissionManager receives the raw mission list reply.
        Singleton<MissionManager>.GetInstance.ReceiveMission(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_DailyMissionAbort(string data)
    {
        // The abort result is passed unparsed to ReceiveForgiveMission.
        Singleton<MissionManager>.GetInstance.ReceiveForgiveMission(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_DailyMissionRefresh(string data)
    {
        // Reads nothing from the reply.
        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_AdventureInfo(string data)
    {
        // AdventureManager receives and parses the raw reply.
        Singleton<AdventureManager>.GetInstance.ReceiveAdventureInfo(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    //친구요청 알림
    protected override IEnumerator CMDF_NewReceiveFriendCount(string data)
    {
        // The count is applied only while MainLobbyUI exists.
        if(GameObject.Find("MainLobbyUI") != null)
            GameObject.Find("MainLobbyUI").GetComponent<LobbySceneManager>().RecieveRequestCnt(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_FindFriend(string data)
    {
        // The find, my-friends and recommended-list replies all feed the social popup's
        // CreatePopupItemList with the raw reply. That popup must be active.
        GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().CreatePopupItemList(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_CallMyFriendsList(string data)
    {
        GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().CreatePopupItemList(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_RecommendFriendList(string data)
    {
        GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().CreatePopupItemList(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_RequestFriend(string data)
    {
        // rs reaches the social popup only while the lobby status is openFriend. In openChatting,
        // the fixed FriendRequestSuccess text is shown whatever rs is. Other statuses show
        // nothing.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        if (Singleton<SceneControlManager>.GetInstance.lobbyStatus == SceneControlManager.en_Lobby_status.openFriend)
            GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().OpenResultPopup(result);

        //채팅창 추가 버튼-->친구요청 결과 팝업
        if (Singleton<SceneControlManager>.GetInstance.lobbyStatus == SceneControlManager.en_Lobby_status.openChatting)
        {
            CustomDialog dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FriendRequestSuccess"), false);
            dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
        }

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_ReceiveCallFriendsList(string data)
    {
        // The new-request count label is hidden before the list is rebuilt, and only while the
        // social popup exists.
        if (GameObject.Find("PopUp_Social(Clone)") != null)
        {
            GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>()._newRequestCntTxt.gameObject.SetActive(false);
            GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().CreatePopupItemList(data);
        }

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_DeleteFriend(string data)
    {
        // Delete, accept and reject replies all pass rs to CheckResultForRemoveSlot on the active
        // social popup.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().CheckResultForRemoveSlot(result);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_AcceptFriend(string data)
    {
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().CheckResultForRemoveSlot(result);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_RejectedFriend(string data)
    {
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().CheckResultForRemoveSlot(result);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    // 모두 거절
    protected override IEnumerator CMDF_RejectedFriendAll(string data)
    {
        // The raw reply goes to RejectFriendAll, which reads the result itself.
        GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().RejectFriendAll(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_FriendGift(string data)
    {
        // The gift result is passed unparsed to the social popup.
        GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().RecieveSendGiftResult(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_RequestFriendMatch(string data)
    {
        // rs 0 does nothing beyond closing the loading dialog. rs 2 and 3 show the same
        // FriendBattleBusy text and call FailToMatch on the social popup. Any other value only
        // closes the loading dialog.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));
        switch(result)
        {
            case 0:
                break;
            case 2: //잘못된 매칭상태
                CustomDialog custom_fail = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FriendBattleBusy"), false);
                custom_fail.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);

                GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().FailToMatch();
                break;
            case 3: //IR서버 에러
                CustomDialog custom_fail2 = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FriendBattleBusy"), false); // 초대 실패
                custom_fail2.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);

                GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().FailToMatch();
                break;
        }

        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_ReceiveFriendMatch(string data)
    {
        // Handles a friend's battle invitation. f_usn, Class and nn default to 0, 0 and empty when
        // absent. The scene then decides: Battle ignores the invitation, Login and unlisted scenes
        // reject it, Shop and CardDeck show the request popup, and Lobby decides by game mode and
        // lobby status.
        var dict = Json.Deserialize(data) as Dictionary<string, object>;
        var dict_param = dict["param"] as Dictionary<string, object>;

        int f_usn = 0;
        int op_class = 0;
        string nickname = string.Empty;

        // A reply with no param dictionary takes no action apart from setting the flag.
        if(dict_param != null)
        {
            if (dict_param.ContainsKey("f_usn"))
            {
                f_usn = Convert.ToInt32(dict_param["f_usn"].ToString());
            }
            if (dict_param.ContainsKey("Class"))
            {
                op_class = Convert.ToInt32(dict_param["Class"].ToString());
            }
            if (dict_param.ContainsKey("nn"))
            {
                nickname = dict_param["nn"].ToString();
            }
            //경우에 따른 거절패킷 처리
            //1. 배틀 중
            if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Battle + GameElements.en_scene.Battle.ToString()))
            {
            }
            //2. 로그인 중
            else if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Login + GameElements.en_scene.Login.ToString()))
            {
                // Rejects at once, without asking the user.
                RejectMatchRequest(f_usn);
            }
            //3. 로비 || 샵 || 카드
            else if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Lobby + GameElements.en_scene.Lobby.ToString()))
            {
                // With mode none, the invitation is rejected while the daily gift, post-get or
                // setting-prologue screens are open, or while _bGetDailyGift is false. Otherwise
                // the request popup is shown. Any other mode except multiPlay_friend rejects, and
                // multiPlay_friend leaves the invitation without a reply.
                if (GameData.GameMode == GameElements.en_mode.none)
                {
                    if (Singleton<SceneControlManager>.GetInstance.lobbyStatus == SceneControlManager.en_Lobby_status.openDailyGift
                        || Singleton<SceneControlManager>.GetInstance.lobbyStatus == SceneControlManager.en_Lobby_status.openpostGet
                        || Singleton<SceneControlManager>.GetInstance.lobbyStatus == SceneControlManager.en_Lobby_status.opensettingPrologue
                        || !Singleton<GameData>.GetInstance._bGetDailyGift)
                    {
                        RejectMatchRequest(f_usn);
                    }
                    else
                    {
                        Singleton<DialogManager>.GetInstance.ShowBattleRequestPopup(f_usn, op_class, nickname);
                    }
                }
                else if (GameData.GameMode != GameElements.en_mode.multiPlay_friend)
                    RejectMatchRequest(f_usn);
            }
            else if (Application.loadedLevelName.Equals((int)GameElements.en_scene.Shop + GameElements.en_scene.Shop.ToString()))
            {
                Singleton<DialogManager>.GetInstance.ShowBattleRequestPopup(f_usn, op_class, nickname);
            }
            else if (Application.loadedLevelName.Equals((int)GameElements.en_scene.CardDeck + GameElements.en_scene.CardDeck.ToString()))
            {
                Singleton<DialogManager>.GetInstance.ShowBattleRequestPopup(f_usn, op_class, nickname);
            }
            else
            {
                RejectMatchRequest(f_usn);
            }
        }

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    /// <summary>
    /// Sends req_fms right away through compo_Lobby.Send. For inviter 1234 the message is
    /// {"cmd":"req_fms","param":{"si":2,"usn":1234}}.
    /// </summary>
    private void RejectMatchRequest(int _friendUSN)
    {
        var param = new Dictionary<string, object>();

        param.Add("si", 2);
        param.Add("usn", _friendUSN);

        var req_msg = new Dictionary<string, object>();
        req_msg.Add("cmd", "req_fms");
        req_msg.Add("param", param);

        Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(req_msg).ToString());
    }

    protected override IEnumerator CMDF_RequestFriendMatchStatus(string data)
    {
        // When fcc is present, it is saved as ChattingManager.tempChannel. The receive-battle
        // popup, if shown, then gets ReceiveStatusSuccess whatever rs is. Indexing param expects
        // the reply to contain a param object.
        var dict = Json.Deserialize(data) as Dictionary<string, object>;
        var dict_param = dict["param"] as Dictionary<string, object>;

        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        int f_chatchannel = 0;
        if (dict_param.ContainsKey("fcc"))
        {
            f_chatchannel = Convert.ToInt32(dict_param["fcc"].ToString());
            Singleton<ChattingManager>.GetInstance.tempChannel = f_chatchannel; //채팅 복귀채널 임시 저장
        }

        if (Singleton<DialogManager>.GetInstance.Popup_battle != null)
            Singleton<DialogManager>.GetInstance.Popup_battle.GetComponent<Control_Popup_ReceiveFriendBattle>().ReceiveStatusSuccess();

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_ReceiveFriendMatchStatus(string data)
    {
        // On rs 0, si defaults to 2 when absent and goes to ShowBattleStatus, and fcc is saved as
        // tempChannel if present. Any other rs shows status 3. For example, rs 0 with si 1 calls
        // ShowBattleStatus(1), and rs 1 calls ShowBattleStatus(3). Both calls happen only while
        // the social popup exists.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        var dict = Json.Deserialize(data) as Dictionary<string, object>;
        var dict_param = dict["param"] as Dictionary<string, object>;

        //수락 거절 결과처리
        if (result == 0)
        {
            int status = 2;

            if (dict_param.ContainsKey("si"))
            {
                status = Convert.ToInt32(dict_param["si"].ToString());
            }

            int f_chatchannel = 0;
            if (dict_param.ContainsKey("fcc"))
            {
                f_chatchannel = Convert.ToInt32(dict_param["fcc"].ToString());
                Singleton<ChattingManager>.GetInstance.tempChannel = f_chatchannel; //채팅 복귀채널 저장
            }

            if(GameObject.Find("PopUp_Social(Clone)") != null)
                GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().ShowBattleStatus(status);
        }
        else
        {
            if(GameObject.Find("PopUp_Social(Clone)") != null)
                GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().ShowBattleStatus(3);
        }

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_RequestFriendMatchCancel(string data)
    {
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        // A UnityEngine.Object converts to false when null or destroyed, so the cancel is
        // forwarded only while the social popup exists.
        if (GameObject.Find("PopUp_Social(Clone)"))
            GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().Receive_BattleCanel();

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_ReceiveFriendMatchCancel(string data)
    {
        // Cancels the wait on the social popup if present, runs ReceiveResult(2) of the
        // receive-battle popup as a coroutine on this component, resets friend_usn to -1, and then
        // shows FriendBattleReject.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        if (GameObject.Find("PopUp_Social(Clone)"))
            GameObject.Find("PopUp_Social(Clone)").GetComponent<Control_Popup_Social>().Receive_BattleCanel();

        if (Singleton<DialogManager>.GetInstance.Popup_battle != null)
            StartCoroutine(Singleton<DialogManager>.GetInstance.Popup_battle.GetComponent<Control_Popup_ReceiveFriendBattle>().ReceiveResult(2));

        GameUtiles.GetInstance.friend_usn = -1;

        CustomDialog dialogue = Singleton<DialogManager>.GetInstance.CreateDialog
                                    (Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FriendBattleReject"), false); // 초대 거절.
        dialogue.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_RequestFriendMatchReady(string data)
    {
        // On rs 0 with the setting popup open, a popup still waiting for the enemy gets InitClick
        // and is otherwise closed. On other rs values, it is closed only while waiting.
        var dict = Json.Deserialize(data) as Dictionary<string, object>;
        var dict_param = dict["param"] as Dictionary<string, object>;

        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));
        if (result == 0)
        {
            if (Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene != null)
            {
                if (Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().isWaitEnemy())
                    Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().InitClick();
                else
                    Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().HideModal();
            }
        }
        else
        {
            if (Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene != null && Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().isWaitEnemy())
                Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().HideModal();
        }

        // Independently of rs, a si of 3 in param resets friend_usn to -1.
        if (dict_param != null)
        {
            if (dict_param.ContainsKey("si"))
            {
                int status = Convert.ToInt32(dict_param["si"].ToString());
                if (status == 3)
                {
                    GameUtiles.GetInstance.friend_usn = -1;
                }
            }
        }

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_ReceiveFriendMatchBattle(string data)
    {
        // rs 0 repeats the CMDF_ParticipateBattle flow: hide 04_EnterBattle, play the
        // found-opponent overlay, wait one second, start the Battle load, then build and store the
        // login_game packet and connect the game socket.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        if(result == 0)
        {
            // GameObject.Find returns only active objects, so 04_EnterBattle must be active at
            // this point.
            GameObject.Find("04_EnterBattle").SetActive(false);

            if (GameObject.Find("BlockBGObj") != null)
            {
                // Same child layout as in CMDF_ParticipateBattle: 0 visual, 1 label, 2 cancel
                // button.
                Transform SerchingUI = GameObject.Find("BlockBGObj").transform;

                //Cancel버튼 비활성화
                SerchingUI.GetChild(2).gameObject.SetActive(false);
                //레이블 변경
                SerchingUI.GetChild(1).GetComponent<UILabel>().text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FoundOp");
                SerchingUI.GetChild(1).GetComponent<TweenAlpha>().PlayForward();
                //로티 재생
                SerchingUI.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
                SerchingUI.GetChild(0).GetComponent<TweenAlpha>().from = 0.5f;
                SerchingUI.GetChild(0).GetComponent<TweenAlpha>().to = 1.0f;
                SerchingUI.GetChild(0).GetComponent<TweenAlpha>().PlayForward();

            }
            yield return new WaitForSeconds(1f);

            StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Battle));
            yield return null;
            string rsn = Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "rsn");
            // di falls back to -1 when no deck index is returned, as in CMDF_ParticipateBattle.
            int deckindex = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].GetDeckIndex();
            
            int decknumber = -1;
            if (deckindex != -1)
                decknumber = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[deckindex].deckNo;
            
            int roomNum = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "rsn"));
            int skillSeq = (int)Singleton<GameData>.GetInstance.tamerIndex;

            // Same packet fields and fixed zeros as in CMDF_ParticipateBattle.
            var param = new Dictionary<string, object>();
            param.Add("usn", Singleton<GameData>.GetInstance.user.usn);
            param.Add("rsn", rsn);
            param.Add("csn", (int)Singleton<GameData>.GetInstance.tamerIndex);
            param.Add("si", skillSeq);
            param.Add("di", decknumber);
            param.Add("pmsn", 0);
            param.Add("ptsn", 0);
            var req_msg = new Dictionary<string, object>();
            req_msg.Add("cmd", "login_game");
            req_msg.Add("param", param);

            Singleton<GameData>.GetInstance._gameLoginPacket = Json.Serialize(req_msg).ToString();
            Singleton<NetworkManager>.GetInstance.compo_Game.InitWebSocketGame("ws://" + Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "gs"));
            Singleton<NetworkManager>.GetInstance.StartCoroutine(Singleton<NetworkManager>.GetInstance.compo_Game.SocketConnect());
            
            yield return null;
            // Unlike CMDF_ParticipateBattle, the game component's flag is also set here, one frame
            // after its connect coroutine starts.
            Singleton<NetworkManager>.GetInstance.compo_Game.isNextDo = true;
        }

        // Runs for every rs. After rs 0 this is a second yielded frame before the lobby flag.
        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_ReceiveFriendStatus(string data)
    {
        // On rs 0, si defaults to 2. si 3 shows FriendBattleReject, and every si other than 1
        // closes the setting popup. A nonzero rs calls FailToBattleCancel when the popup exists.
        // For example, si 2 closes the popup without a dialog, while si 1 leaves it open.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));

        var dict = Json.Deserialize(data) as Dictionary<string, object>;
        var dict_param = dict["param"] as Dictionary<string, object>;

        if (result == 0)
        {
            int status = 2;

            if (dict_param.ContainsKey("si"))
            {
                status = Convert.ToInt32(dict_param["si"].ToString());
            }

            if(status == 3)
            {
                CustomDialog custom_fail = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FriendBattleReject"), false);
                // With the setting popup open, the confirm button returns to the lobby through its
                // MoveToLobby. Otherwise the button has no callback.
                if (Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene != null)
                {
                    custom_fail.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().MoveToLobby), ButtonColorType.GRAY);
                }
                else
                    custom_fail.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
            }

            if (status != 1 && Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene != null)
            {
                Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().HideModal();
            }
        }
        else if (Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene != null)
        {
            Singleton<BattleSetSceneAniMnager>.GetInstance.BattleSettingScene.GetComponent<Control_PopUp_CardBattleSetting>().FailToBattleCancel();
        }

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    protected override IEnumerator CMDF_HeartBeat(string data)
    {
        // Heartbeat and notification replies only yield a frame and never set isNextDo.
        yield return null;
    }

    protected override IEnumerator CMDF_Notification(string data)
    {
        yield return null;
    }

    protected override IEnumerator CMDF_Wallet(string data)
    {
        // RefreashDia receives the raw wallet reply.
        Singleton<RefreashDia>.GetInstance.ResponseDiaGet(data);

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    /// <summary>
    /// VIDEO AD
    /// </summary>
    protected override IEnumerator CMDF_VideoAdStatus(string data)
    {
        // On rs 0, ADstate from param selects the action: 0 enables video ads, 1 does nothing, and
        // 2 requests the post count and starts the chest ad check. ADstate must be present, and
        // other values are ignored.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));
        if (result == 0)
        {
            var dict = Json.Deserialize(data) as Dictionary<string, object>;
            var dict_param = dict["param"] as Dictionary<string, object>;

            int state = Convert.ToInt32(dict_param["ADstate"].ToString());

            switch (state)
            {
                case 0:
                    //가격보상 + 무료보상 전부 완료
                    Singleton<AdsManager>.GetInstance.VideoAdEnable();
                    break;
                case 1:
                    //조회된 광고가 없음
                    break;
                case 2:
                    //광고팝업 출력
                    Singleton<NetworkManager>.GetInstance.SendPostCount();
                    Singleton<AdsManager>.GetInstance.StartCheckChestAd();
                    break;
            }
        }

        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }

    /// <summary>
    /// 리얼타임매칭 대전결과 패킷
    /// </summary>
    protected override IEnumerator CMDF_GameResult(string data)
    {
        // On rs 0, the user is set to waiting, the optional reward fields and mission progress are
        // read, and the result sequence starts with iw. Otherwise an ErrorRestart dialog leads to
        // ResultErrorRestartGame during the tutorial and to MoveToLobby elsewhere.
        int result = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));
        if (result == 0)
        {
            Singleton<GameData>.GetInstance.user.status = GameElements.en_userStatus.waiting;

            var dict = Json.Deserialize(data) as Dictionary<string, object>;
            var dict_param = dict["param"] as Dictionary<string, object>;

            //유저미션( NULL 일수 있음 )
            List<object> list_mission = null;
            if (dict_param.ContainsKey("mission"))
            {
                list_mission = dict_param["mission"] as List<object>;
            }

            bool _bgradeup = false;
            int _addexp = 0;
            int _grade = 0;
            int _gradepoint = 0;
            // _cardidx stays -1 and the other values stay 0 or false when their keys are absent.
            // These defaults are passed to the result sequence as they are.
            int _cardidx = -1;
            // When exp is present, level and an addExp key must also exist. A null addExp value
            // leaves _addexp at 0. userbeforeLv saves the user's level as it stands before any
            // change.
            if (dict_param.ContainsKey("exp") == true)
            {
                int _exp = int.Parse(dict_param["exp"].ToString());
                int _lv = int.Parse(dict_param["level"].ToString());
                User user = Singleton<GameData>.GetInstance.user;
                if (dict_param["addExp"] != null)
                {
                    _addexp = int.Parse(dict_param["addExp"].ToString());
                }
                Singleton<GameData>.GetInstance.userAddExp = _addexp;
                Singleton<GameData>.GetInstance.userbeforeLv = Singleton<GameData>.GetInstance.user.level;
            }
            if (dict_param.ContainsKey("grade") == true)
            {
                _grade = Convert.ToInt32(dict_param["grade"].ToString());
            }
            if (dict_param.ContainsKey("gradePoint") == true)
            {
                _gradepoint = Convert.ToInt32(dict_param["gradePoint"].ToString());
            }
            if (dict_param.ContainsKey("igp") == true)
            {
                // Convert.ToBoolean accepts "True" or "true" in any case, and a JSON true becomes
                // "True" through ToString.
                _bgradeup = Convert.ToBoolean(dict_param["igp"].ToString());
            }
            if (dict_param.ContainsKey("cardidx") == true)
            {
                _cardidx = int.Parse(dict_param["cardidx"].ToString());
            }

            // The first pass builds one MissionInfo per distinct m_no and keeps the first entry
            // when an m_no repeats. A prog of -1 becomes count 0 with isnew set. For example, two
            // entries for m_no 3 with prog -1 and 2 give a single mission 3 with count 0 marked
            // new.
            List<MissionInfo> msinfo_server = new List<MissionInfo>();
            if (list_mission != null)
            {
                // Each list item must be a dictionary, or the cast in the foreach throws.
                foreach (Dictionary<string, object> _mission in list_mission)
                {
                    MissionInfo ms = new MissionInfo();
                    int missionNo = -1;
                    int count = 0;
                    int state = 0;
                    if (_mission.ContainsKey("m_no") == true)
                    {
                        missionNo = Convert.ToInt32(_mission["m_no"].ToString());
                    }
                    if (_mission.ContainsKey("prog") == true)
                    {
                        count = Convert.ToInt32(_mission["prog"].ToString());
                    }
                    if (_mission.ContainsKey("state") == true)
                    {
                        state = Convert.ToInt32(_mission["state"].ToString());
                    }
                    bool isnew = false;
                    //미션을 받지 않은 경우
                    if (count == -1)
                    {
                        isnew = true;
                        count = 0;
                    }
                    bool isContain = false;
                    for (int i = 0; i < msinfo_server.Count; i++)
                    {
                        if (msinfo_server[i].MissionIdx == missionNo)
                        {
                            isContain = true;
                            break;
                        }
                    }

                    if (isContain == false)
                    {
                        ms.Set(missionNo, count, state, isnew);
                        msinfo_server.Add(ms);
                    }
                        
                }

                // The second pass checks each local mission whose State is 0. The first server
                // entry with the same index and a different state is added to
                // CompleteMissionSeqList and replaces the local entry. For example, local mission
                // 7 with state 0 and server mission 7 with state 1 adds 7 to the list.
                for (int i = 0; i < Singleton<MissionManager>.GetInstance.MissionList.Count; ++i)
                {
                    if (Singleton<MissionManager>.GetInstance.MissionList[i].State == 0)
                    {
                        for (int j = 0; j < msinfo_server.Count; ++j)
                        {
                            if (msinfo_server[j].MissionIdx == Singleton<MissionManager>.GetInstance.MissionList[i].MissionIdx
                                && msinfo_server[j].State != Singleton<MissionManager>.GetInstance.MissionList[i].State)
                            {
                                Singleton<MissionManager>.GetInstance.CompleteMissionSeqList.Add(msinfo_server[j].MissionIdx);
                                Singleton<MissionManager>.GetInstance.MissionList[i] = msinfo_server[j];
                                // The matched server entry is removed so it cannot match another
                                // local mission. The break that follows stops the inner loop from
                                // indexing the shortened list.
                                msinfo_server.Remove(msinfo_server[j]);
                                break;
                            }
                        }
                    }
                }

            }
            // iw must be a true/false string that Convert.ToBoolean can read.
            bool iswin = Convert.ToBoolean(Singleton<JsonParser>.GetInstance.GetValueFromJsonParam(data, "iw"));
            // battle_status is set to resultPopup before the result sequence is started on this
            // component with the parsed reward values.
            Singleton<SceneControlManager>.GetInstance.battle_status = SceneControlManager.en_battle_status.resultPopup;
            StartCoroutine(Singleton<BattleManager>.GetInstance.resultActionCompo.ResultActionSequence(iswin, _addexp, _grade, _gradepoint, _cardidx, false));
        }
        else
        {
            // Both failure branches show the same ErrorRestart text and differ only in the confirm
            // action, chosen by whether tutorial is 1.
            if (Singleton<GameData>.GetInstance.user.tutorial == 1)
            {
                CustomDialog custom = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ErrorRestart"), false);
                custom.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(Singleton<BattleManager>.GetInstance.ResultErrorRestartGame), ButtonColorType.GRAY);
            }
            else
            {
                CustomDialog custom = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ErrorRestart"), false);
                custom.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(Singleton<BattleManager>.GetInstance.MoveToLobby), ButtonColorType.GRAY);
            }
        }
        yield return null;
        Singleton<NetworkManager>.GetInstance.compo_Lobby.isNextDo = true;
    }
}
