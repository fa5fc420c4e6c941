/*
 * Drives the lobby settings popup. Awake and Start mirror the GameData option flags and the stored
 * device language into checkmarks and highlights. The button handlers toggle those flags, save
 * them through GameData.SetOption, and send push and coupon packets as MiniJSON strings over the
 * lobby connection. Several handlers set SceneControlManager.lobbyStatus to mark which sub-panel
 * is open, and hiding the code panel or the popup resets it. Start relies on bLanguage_kr from
 * Awake and on bConnectSns from SetUpHighbrowButton. Language changes and logout take effect by
 * restarting the game, not by refreshing the UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.Text.RegularExpressions;
using System.Text;

public class Control_PopUp_Setting : MonoBehaviour
{
    public GameObject _settingPanel;

    #region Setting_Parameta
    public GameObject prologuePopup;
    public GameObject BGM_Checkmark;
    public GameObject SOUND_Checkmark;
    public GameObject VIBRATE_Checkmark;
    public GameObject PUSH_Checkmark;
    public UILabel recordLable;
    /// <summary>
    /// Tween on the recording indicator: it plays forward while recording, and when stopped it is
    /// frozen at value 1 with the component disabled.
    /// </summary>
    public TweenAlpha redrodDot;
    public GameObject buttonShowWatchView;

    public GameObject _lang_eng_BG;
    public GameObject _lang_kor_BG;
    public GameObject _lang_etc_BG;
    #endregion

    #region Highbrow_Parameta
    public GameObject highbrowLoginPanel;
    public UISprite loginButtonBG;
    public UILabel loginButtontxt;
    public UISprite _highbrowbutton;
    public UISprite _googlebutton;
    public UISprite _facebookbutton;
    public UILabel explaintxt;
    /// <summary>
    /// Label that holds the typed coupon code; RecieveCouponItem writes the localized placeholder
    /// back into it in grey.
    /// </summary>
    public UILabel Input_code;
    public UILabel _hjighbrowStatus;
    public UILabel _googleStatus;
    public UILabel _facebookStatus;
    public GameObject CodeInput_Panel;
    public GameObject tipPanel;
    /// <summary>
    /// Becomes true only when SetUpHighbrowButton finds a positive accountNO; Start reads it to
    /// choose the account explanation text.
    /// </summary>
    bool bConnectSns = false;
    /// <summary>
    /// Read once in Awake. SelectLanguage compares against it to ignore taps on the language
    /// already in use, and nothing in this class updates it afterwards.
    /// </summary>
    bool bLanguage_kr;
    #endregion

    void Awake()
    {
        bConnectSns = false;
        // Hides the code panel and sets lobbyStatus to opensetting, so the popup starts on its
        // main view.
        OnButtonDown_HideCodePanel();

        // A missing preference defaults to Korean, so only a stored value other than Korean (after
        // trimming) selects English.
        if (PlayerPrefs.GetString("DeviceLanguage", "Korean").Trim().Equals("Korean"))
        {
            bLanguage_kr = true;
        }
        else
        {
            bLanguage_kr = false;
        }
    }

    void Start()
    {
        // The checkmarks show the current GameData option flags; SetCheckMark repeats this after
        // each toggle.
        BGM_Checkmark.SetActive(Singleton<GameData>.GetInstance.on_off_BGM);
        SOUND_Checkmark.SetActive(Singleton<GameData>.GetInstance.on_off_Snd);
        VIBRATE_Checkmark.SetActive(Singleton<GameData>.GetInstance.on_off_Vib);
        PUSH_Checkmark.SetActive(Singleton<GameData>.GetInstance.on_off_Push);

        // 언어
        _lang_kor_BG.SetActive(false);
        // All three highlights are cleared first, then only the Korean or the English one is
        // turned on; _lang_etc_BG stays hidden.
        _lang_eng_BG.SetActive(false);
        _lang_etc_BG.SetActive(false);
        if (bLanguage_kr)
        {
            _lang_kor_BG.SetActive(true);
        }
        else
        {
            _lang_eng_BG.SetActive(true);
        }

        // This must run before the bConnectSns check below, because it is the only place the flag
        // becomes true.
        SetUpHighbrowButton();
        RefreshRecordUI(Singleton<GameData>.GetInstance.on_off_Record);

        if (bConnectSns)
        {
            explaintxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AccountOK");
            explaintxt.color = new Color32(19, 112, 1, 255);
        }
        else
        {
            explaintxt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AccountSave");
            explaintxt.color = new Color32(158, 37, 37, 255);
        }
    }

    //-------- Sound --------//
    public void OnButtonDown(GameObject obj)
    {
        // Dispatches on the tapped object's name. An unknown name toggles nothing but still
        // refreshes the checkmarks, saves the options and plays the tap sound. Each known toggle
        // also plays its own Button clip, so two clips start.
        switch (obj.name)
        {
            case "01_BGM":
                OnOff_BGM();
                break;
            case "02_SOUND":
                OnOff_Snd();
                break;
            case "03_VIBRATE":
                OnOff_Vib();
                break;
            case "04_PUSH":
                OnOff_Push();
                break;
        }

        SetCheckMark();
        // Saves all option flags after the toggle, so it must follow the OnOff_ call.
        Singleton<GameData>.GetInstance.SetOption();
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Lobby_ButtonTab", .001f, 1f));
    }

    private void SetCheckMark()
    {
        BGM_Checkmark.SetActive(Singleton<GameData>.GetInstance.on_off_BGM);
        SOUND_Checkmark.SetActive(Singleton<GameData>.GetInstance.on_off_Snd);
        VIBRATE_Checkmark.SetActive(Singleton<GameData>.GetInstance.on_off_Vib);
        PUSH_Checkmark.SetActive(Singleton<GameData>.GetInstance.on_off_Push);
    }

    void OnOff_BGM()
    {
        bool Value = Singleton<GameData>.GetInstance.on_off_BGM;
        // Flips the flag; the branch below acts on the new value.
        Singleton<GameData>.GetInstance.on_off_BGM = (Value == false) ? true : false;

        if (Singleton<GameData>.GetInstance.on_off_BGM == false)
        {
            // Pauses rather than stops, so turning music back on resumes the same source.
            if (AudioManager.BGMSnd != null)
                AudioManager.BGMSnd.Pause();
        }
        else
        {
            // If no BGM source exists yet, AudioManager loads and starts the lobby track.
            if (AudioManager.BGMSnd != null)
                AudioManager.BGMSnd.Play();
            else
                StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClipBGM("TCG_LOBBY_low"));
        }
    }

    void OnOff_Snd()
    {
        bool Value = Singleton<GameData>.GetInstance.on_off_Snd;
        Singleton<GameData>.GetInstance.on_off_Snd = (Value == false) ? true : false;

        // Only turning sound off acts on playing clips; turning it on just flips the flag.
        if (Singleton<GameData>.GetInstance.on_off_Snd == false)
        {
            if (AudioManager.SFXList.Count > 0)
            {
                for (int i = 0; i < AudioManager.SFXList.Count; i++)
                {
                    // With music also off, every tracked clip is stopped. With music on, entries
                    // of type BGM are skipped so background music keeps playing.
                    if (Singleton<GameData>.GetInstance.on_off_BGM == false)
                        AudioManager.SFXList[i].Stop();
                    else
                    {
                        if (AudioManager.SFXList[i].type != AudioManager.TYPE.BGM)
                            AudioManager.SFXList[i].Stop();
                    }
                }
                // The list is emptied after the loop, including any BGM entries left playing, so
                // they are no longer tracked there.
                AudioManager.SFXList.Clear();
            }
        }
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));
    }   // 사운드
    void OnOff_Vib()
    {
        bool Value = Singleton<GameData>.GetInstance.on_off_Vib;
        Singleton<GameData>.GetInstance.on_off_Vib = (Value == false) ? true : false;

        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));
    }   // 진동

    void OnOff_Push()
    {
        bool Value = Singleton<GameData>.GetInstance.on_off_Push;
        Singleton<GameData>.GetInstance.on_off_Push = (Value == false) ? true : false;

        // The packet's "on" field carries the new state as 1 or 0.
        int onoff = Singleton<GameData>.GetInstance.on_off_Push == true ? 1 : 0;
        string pushKey = string.Empty;
        string pushType = "android";

        pushType = "android";// AndroidNativeManager 때문에 여기서 string타입이 변경되지 않음.
        pushKey = NativeManager.GetPushKey();

        Dictionary<string, object> param = new Dictionary<string, object>();
        // Turning push on sends the flag with the device push key and the fixed device type, as
        // {"cmd":"tp","param":{"on":1,"pk":key,"dt":"android"}}; turning it off sends only
        // {"on":0}.
        if (onoff == 1)
        {
            param.Add("on", onoff);
            param.Add("pk", pushKey);
            param.Add("dt", pushType);
        }
        else
        {
            param.Add("on", onoff);
        }

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("cmd", "tp");
        data.Add("param", param);

        Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(data).ToString());
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));
    }   // 푸시

    #region Record Setting
    public void OnOff_Record()
    {
        // Branches on the current on_off_Record value and does not change that flag here.
        if (Singleton<GameData>.GetInstance.on_off_Record)
        {
            Singleton<Record>.GetInstance.OnClickRecordStopButton();
            // Stopping freezes the dot and disables its tween; the label text is set by
            // RefreshRecordUI, not here.
            redrodDot.value = 1;
            redrodDot.enabled = false;
        }
        else
        {
            Singleton<Record>.GetInstance.OnClickRecordStartButton();
            // Starting a recording also plays the tap sound and, through OnClickButtonEvent, hides
            // this popup 0.05 seconds later.
            OnClickButtonEvent();
            recordLable.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Recording");
            redrodDot.ResetToBeginning();
            redrodDot.PlayForward();
        }

    }

    public void RefreshRecordUI(bool onOff)
    {
        // When Kamcord is not enabled, the watch button and the whole record button (the label's
        // parent) are hidden and the rest is skipped.
        if (!Kamcord.IsEnabled())
        {
            buttonShowWatchView.SetActive(false);
            recordLable.transform.parent.gameObject.SetActive(false);
            return;
        }


        if (onOff)
        {
            redrodDot.ResetToBeginning();
            redrodDot.PlayForward();
            recordLable.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Recording");
        }
        else
        {
            redrodDot.value = 1;
            redrodDot.enabled = false;
            recordLable.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Record");
        }
    }

    #endregion

    // 튜토리얼 진입
    public void OnButtonDown_Prologue()
    {
        // Marks the prologue as open in lobbyStatus before creating it.
        Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.opensettingPrologue;
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));

        prologuePopup = Instantiate(Resources.Load("Prefabs/Intro/Prologue"), Vector3.zero, Quaternion.identity) as GameObject;
        // DialogParent is looked up by name on each call; if no such object exists, the parenting
        // below throws.
        GameObject light = GameObject.Find("DialogParent");

        prologuePopup.transform.parent = light.transform;
        // The prologue copies the parent's own localScale, unlike the exchange popup, which is
        // reset to Vector3.one.
        prologuePopup.transform.localScale = light.transform.localScale;
        prologuePopup.transform.localPosition = Vector3.zero;

        prologuePopup.GetComponent<Control_Prologue>().SetUI(false, false);
    }

    // 코드 입력 패널 연결
    public void OnButtonDown_ShowCodeInputPanel()
    {
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));
        Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.opensettingCoupon;

        CodeInput_Panel.SetActive(true);
    }

    // 쿠폰 입력
    public void OnButtonDown_InputCode()
    {
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));
        // The code is trimmed, then hyphens and inner spaces are removed before validation, so
        // "AB12-CD34 " becomes "AB12CD34".
        string code = Input_code.text.Trim();
        code = code.Replace("-", string.Empty).Replace(" ", string.Empty);

        // A valid code goes to the server as {"cmd":"cc","param":{"code":code}}; an invalid one
        // only shows the WrongCode notice and nothing is sent.
        if (IsValidCode(code))
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("code", code);

            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("cmd", "cc");
            data.Add("param", param);

            Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(data).ToString());
        }
        else
        {
            CustomDialog alert = Singleton<DialogManager>.GetInstance.CreateDialog(
                Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
                Singleton<LocalizationManager>.GetInstance.GetLanguageValue("WrongCode"),
                false);
            alert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
        }
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));
    }

    // 쿠폰 처리
    public void RecieveCouponItem(string data)
    {
        // Expects a JSON object holding an integer rs. If the text is not an object, or rs is
        // missing or not an integer, the lookups or int.Parse throw.
        var dic = Json.Deserialize(data) as Dictionary<string, object>;
        var param = dic["param"] as Dictionary<string, object>;
        int rs = int.Parse(dic["rs"].ToString());

        // rs selects the dialog: 0 is success, and 2, 3 and 4 each show a localized failure
        // notice. Any other value shows no dialog but still resets the input below.
        if (rs == 0)   // 쿠폰 받기 성공
        {
            CustomDialog alert = Singleton<DialogManager>.GetInstance.CreateDialog(
                Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Success"),
                Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CheckYourMailBox"),
                false);
            // Confirming the success dialog calls NetworkManager.SendPostCount.
            alert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(Singleton<NetworkManager>.GetInstance.SendPostCount), ButtonColorType.GRAY);
        }
        else if (rs == 2)   // 쿠폰 발급중지 or 비활성
        {
            CustomDialog alert = Singleton<DialogManager>.GetInstance.CreateDialog(
                 Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
                 Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FailCoupon"),
                 false);
            alert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
        }
        else if (rs == 3)   // 존재 하지않는 코드
        {
            CustomDialog alert = Singleton<DialogManager>.GetInstance.CreateDialog(
                 Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
                 Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NotVaildCoupon"),
                 false);
            alert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
        }

        else if (rs == 4)   // 이미 받은 쿠폰
        {
            CustomDialog alert = Singleton<DialogManager>.GetInstance.CreateDialog(
                 Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
                 Singleton<LocalizationManager>.GetInstance.GetLanguageValue("UsedCoupon"),
                 false);
            alert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
        }

        // For every handled result, the input label goes back to its grey placeholder and the code
        // panel is hidden, which also returns lobbyStatus to opensetting.
        Input_code.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("EnterCoupon");
        Input_code.color = new Color32(156, 156, 156, 255);
        OnButtonDown_HideCodePanel();
    }

    bool IsValidCode(string name)
    {
        // Allows only letters and digits from start to end; because of *, an empty string also
        // matches.
        string strRegex = @"^[a-zA-Z0-9]*$";
        return Regex.IsMatch(name, strRegex);
    }

    #region highbrow
    /* 계정 로그인 */
    public void OnButtonDown_ConnectHighbrow()
    {
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));

        // A positive accountNO counts as a linked account, and the confirm button then leads to
        // TryToLogoutHighbrow; otherwise it leads to TryToLoginHighbrow.
        if (Singleton<GameData>.GetInstance.user.accountNO > 0)
        {
            CustomDialog alert = Singleton<DialogManager>.GetInstance.CreateDialog(
           Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
           Singleton<LocalizationManager>.GetInstance.GetLanguageValue("YouWantLogout"),
           false);
            alert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), ButtonColorType.RED);
            alert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(TryToLogoutHighbrow), ButtonColorType.GRAY);
        }
        else
        {
            CustomDialog alert = Singleton<DialogManager>.GetInstance.CreateDialog(
                 Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
                 Singleton<LocalizationManager>.GetInstance.GetLanguageValue("YouWantLogout"),
                 false);
            alert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), ButtonColorType.RED);
            alert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(TryToLoginHighbrow), ButtonColorType.GRAY);
        }
    }

    void TryToLogoutHighbrow()
    {
        // The UniqueToken preference is deleted before RestartGame is called, so it is already
        // gone when the restart begins.
        PlayerPrefs.DeleteKey("UniqueToken");
        Singleton<GameUtiles>.GetInstance.RestartGame();
    }
    void TryToLoginHighbrow()
    {
    }
    #endregion

    #region 소셜 로그인
    public void OnButtonDown_ConnectSocial()
    {
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));
    }

    IEnumerator SaveProfileUrl(string userId)
    {
        // Waits on the Google Play profile image coroutine of the AssetProfileImage on the object
        // named AssetManager; if that object is not found, GetComponent throws.
        yield return StartCoroutine(GameObject.Find("AssetManager").GetComponent<AssetProfileImage>().GetGooglePlayProfileImage(userId));
    }
    #endregion

    public void SetUpHighbrowButton()
    {
        // With a linked account, the button switches to the btn1 sprite and a Logout label;
        // without one, the whole account panel is hidden.
        if (Singleton<GameData>.GetInstance.user.accountNO > 0)
        {
            bConnectSns = true;
            _highbrowbutton.spriteName = "btn1";
            _hjighbrowStatus.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Logout");
        }
        else
        {
            highbrowLoginPanel.SetActive(false);
        }
    }   //계정 로그인 셋팅

    public void OnButtonDown_help()
    {
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));
        Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.opensettingHelp;
        tipPanel.SetActive(true);
    }

    public void OnButtonDown_HomePage()
    {
        Singleton<NativeManager>.GetInstance.OpenUrl("http://tcg.game.example/main/");
    }

    IEnumerator RequestConfirmNumber()
    {
        // Posts cmd=version and type=2 as form fields to ConfigGame.URL_VERSION.
        Dictionary<string, string> testPacket = new Dictionary<string, string>();
        testPacket.Add("cmd", "version");
        testPacket.Add("type", "2");

        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in testPacket)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }
        WWW www = new WWW(ConfigGame.URL_VERSION, form);

        // Once the request finishes, the raw response text is appended to the localized
        // CertificationCode text in a notice dialog.
        yield return www;
        CustomDialog custom = Singleton<DialogManager>.GetInstance.CreateDialog(
            Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
            Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CertificationCode") + www.text,
            false);
        custom.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
    }

    public void OnButtonDown_Confirm()
    {
        StartCoroutine(RequestConfirmNumber());
    }

    public void OnButtonDown_ExchangeInstrument()
    {
        // 장비 교환 //
        GameObject popupObject = Instantiate(Resources.Load("Prefabs/Lobby/Popup_exInstrument"), Vector3.zero, Quaternion.identity) as GameObject;
        // Parented under the object named DialogParent and set to unit scale.
        popupObject.transform.parent = GameObject.Find("DialogParent").transform;
        popupObject.transform.localScale = Vector3.one;
    }

    #region Setting Language
    public void SelectLanguage(GameObject obj)
    {
        // The loading dialog is shown first, before any of the branches below.
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));

        if (obj.name.Equals("languageButton_kor"))
        {
            // Tapping the language already in use returns at once.
            if (bLanguage_kr == true)
            {
                return;
            }
            else
            {
                // The preference changes to Korean only when it currently reads English.
                if (PlayerPrefs.GetString("DeviceLanguage", "Korean").Trim().Equals("English"))
                {
                    PlayerPrefs.SetString("DeviceLanguage", "Korean");
                }
            }
        }
        else if (obj.name.Equals("languageButton_eng"))
        {
            if (bLanguage_kr == false)
            {
                return;
            }
            else
            {
                // The preference changes to English only when it currently reads Korean.
                if (PlayerPrefs.GetString("DeviceLanguage", "Korean").Trim().Equals("Korean"))
                {
                    PlayerPrefs.SetString("DeviceLanguage", "English");
                }
            }
        }
        else
        {
            // A button with neither name does nothing more.
            return;
        }
        // Both switch paths end here: RestartGame is invoked on GameUtiles after 0.1 seconds, and
        // bLanguage_kr in this instance is left unchanged.
        Singleton<GameUtiles>.GetInstance.Invoke("RestartGame", 0.1f);
    }
    #endregion


    public void OnClickButtonEvent()
    {            // 버튼 클릭시 사운드 재생
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", .001f, 1f));

        // HidePopup runs 0.05 seconds later; it sets lobbyStatus back to main and deactivates this
        // popup.
        Invoke("HidePopup", 0.05f);
    }

    void HidePopup()
    {
        Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.main;
        gameObject.SetActive(false);
    }

    IEnumerator OutPopup()
    {
        // ClosePopup is started on LobbySceneManager rather than here, because coroutines owned by
        // this component stop when the next line deactivates its GameObject.
        Singleton<LobbySceneManager>.GetInstance.StartCoroutine(Singleton<LobbySceneManager>.GetInstance.ClosePopup());
        // 팝업 닫기 //
        gameObject.SetActive(false);
        yield return null;
    }

    public void OpenSettingPopup()
    {
        gameObject.SetActive(true);
    }
    public void ShowAniSetting()
    {
        // The panel snaps to zero scale, then iTween grows it to full size over 0.2 seconds.
        _settingPanel.transform.localScale = Vector3.zero;
        iTween.ScaleTo(_settingPanel, iTween.Hash("x", 1, "y", 1, "time", 0.2f));
    }

    public void OnButtonDown_HideCodePanel()
    {
        // Also called from Awake and after every coupon reply, so lobbyStatus returns to
        // opensetting each time the code panel closes.
        Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.opensetting;
        CodeInput_Panel.SetActive(false);
    }
}
