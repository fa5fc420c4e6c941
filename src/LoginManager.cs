/*
 * Runs the title-scene login flow: on start it clears stored tokens when config flags ask for it
 * and shows the prologue. CheckToken either logs in to the lobby server with a stored or
 * configured token or opens the native sign-in. RequestUniqueToken and OnClickProfileRegister send
 * the "rut" and "rp" packets, sharing the an/sig/at fields, or the isGuset flag, that the first
 * call stores for the second. Login sends the "login" packet while LoginTextAnimation runs.
 * HidePrologue stops that animation by name, plays the outro and then enables touch-to-start,
 * which loads the lobby.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;
using MiniJSON;

public class LoginManager : Singleton<LoginManager>
{
    public enum en_loginType
    {
        highbrow,
        guest
    }

    public enum en_loggedinType
    {
        google = 1,
        gameCenter = 2
    }

    public UIInput Label_NickName;
    public UITexture ProfileImgTexture;

	public GameObject profilePanel;					// 프로필 설정 레이어

	public GameObject labelTouchToStart;			// 게임터치 투 스타트
	public GameObject _bannerSlot;
	public UpdateGame updateGameCompo;				// 업데이트 관리
	public GameObject panel_useguide;				// 사용자 약관
	public GameObject loginButton;					// 플랫폼 로그인버튼

	// ======== 프롤로그 관련
	public GameObject effect_dragon_eyes;			// 프롤로그 드래곤 눈 이펙트
	public GameObject panel_illust_effect;			// 로고,카드 이펙
	public GameObject effect_illust_logo;			// 로고 이펙트
	public GameObject effect_illust_card;			// 카드 이펙
	public GameObject panel_illust_dragon;			// 프롤로그 드래곤
	public GameObject panel_illust_card;			// 프롤로그 카드
	public GameObject panel_illust_dragon_effect;	// 프롤로그 드래곤 이펙트
	public GameObject panel_illust_bg;				// 프롤로그 배경
	public Control_Prologue pControl_Prologue;		// 프롤로그
	public GameObject Popup_Prologue;				// 프롤로그

	// ============================================

	public bool _bLoginForce;
	
	public bool isGuset;
	private string an;
	private string sig;
	private string at;

	/// <summary>
	/// The store type is set first, before anything else in this scene runs.
	/// </summary>
	void Awake()
	{
        //스토어 타입 초기화(해당타입은 버전체크를 위한 요소임)
	    Singleton<NativeManager>.GetInstance.SetStoreType();

        GameObject.Find("buildDate").GetComponent<UILabel>().text = ConfigGame.buildDate;

        // Writing an empty string rather than deleting the key makes CheckToken see no token, so
        // it falls through to the native sign-in.
        if(ConfigGame.REMOVE_TOKEN_WIN)
		{
			PlayerPrefs.SetString("UniqueToken_win", string.Empty);
		}
        if (ConfigGame.REMOVE_TOKEN_EDITOR)
        {
			PlayerPrefs.SetString("UniqueToken", string.Empty);
        }

		// 프롤로그 설정
		Invoke ("ShowPrologue", 0.1f);
	}

    private void ShowPrologue()
    {
		// 프롤로그를 확인하여 이미 봤을경우 보지 않음
		bool bShow = false;
        // Only the exact stored value "TRUE", after trimming, sets bShow; a missing key reads as
        // empty and leaves it false.
        if (PlayerPrefs.GetString("PlayPrologue", string.Empty).Trim() == "TRUE")
        {
            bShow = true;
        }
        pControl_Prologue.SetUI(bShow, true);
    }

	/// <summary>
	/// Waits for the update check coroutine to finish before clearing _bLoginForce, so a forced
	/// login set during the version check is not kept for later logins.
	/// </summary>
	public IEnumerator LoginSequence() 
	{
		yield return StartCoroutine (updateGameCompo.InitUpdateCheck());
        _bLoginForce = false; //게임 버전체크화면 보여줬었으면변시용 . 다시 리셋해줌
    }

    public void CheckToken()
    {
		// With USE_MY_TOKEN set, the configured token is used and PlayerPrefs is never consulted.
		if (ConfigGame.USE_MY_TOKEN) {
			StartLoginLobbyServer ();
        } else {
			// A missing key reads as empty, so first-time users and users whose token was cleared
			// in Awake both go to the platform sign-in.
			if (!PlayerPrefs.GetString(Singleton<GameData>.GetInstance._tokenKey).Equals(string.Empty))
            {
                StartLoginLobbyServer();
            }
            else
            {
                //토큰이 없을경우 플랫폼 로그인 플랫폼은 서버에 전달할 id값을 토큰으로 전달함
                Singleton<NativeManager>.GetInstance.OpenHighbrow("openSignin", "string");
            }
        }
	}

    private string GetUniqueToken()
    {
        if (ConfigGame.USE_MY_TOKEN)
        {
            return ConfigGame.MY_TOKEN;
        }
		return PlayerPrefs.GetString(Singleton<GameData>.GetInstance._tokenKey);
    }

    public void SaveUniqueToken(string token)
    {
		PlayerPrefs.SetString(Singleton<GameData>.GetInstance._tokenKey, token);
    }

    /// <summary>
    /// Builds the "rut" packet. For a platform user it carries an, sig and at and keeps them in
    /// fields so the later "rp" packet can resend them. For a guest the param dictionary stays
    /// empty and isGuset is set, which makes OnClickProfileRegister leave those three fields out.
    /// </summary>
    public void RequestUniqueToken(en_loginType loginType, string _an, string _sig, string _at)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        Dictionary<string, object> packet = new Dictionary<string, object>();

        //플랫폼에 등록한 정식유저
        if (loginType == en_loginType.highbrow)
        {
			param.Add("an", _an);
			param.Add("sig", _sig);
			param.Add("at", _at);
            
            //로그인 완료 갱신 다음팝업을 띄우기 때문에 싱글톤에 매퍼 계정정보를 전송한다
            Singleton<GameData>.GetInstance.user.accountNO = Convert.ToInt32(_an);

            an = _an;
            sig = _sig;
            at = _at;
        }
        else
        {
            isGuset = true;
        }

        packet.Add("cmd", "rut");
        packet.Add("param", param);

        //로비서버로 토큰을 보내는 이유는 플랫폼 로그인용 값이거나 게스트P값을 받기위해서이다(토큰값으로 폰아이디측 이미유저인지 식별함
        StartCoroutine(Singleton<NetworkManager>.GetInstance.compo_Lobby.DirectSendPacketToLobby(Json.Serialize(packet).ToString()));
    }

	/// <summary>
	/// 로그인창
	/// </summary>
	public void ShowProfilePanel(bool vislble)
	{
		// 로그인 창 보여줌
		profilePanel.SetActive(vislble);

        if (vislble)
        {
			// 프로필 이미지 셋팅
			pControl_Prologue.RemoveAni(2.0f);
            StartCoroutine(GameObject.Find("AssetManager").GetComponent<AssetProfileImage>().LoadProfileImage(PlayerPrefs.GetString("ProfileImgUrl"), ProfileImgTexture));
        }
	}

    public bool KoreanCheck(char c)
    {
        bool check = false;

        // The two ranges are the Unicode Hangul Syllables block and the Hangul Compatibility Jamo
        // block, so completed syllables and stand-alone jamo both count.
        if (c >= 0xAC00 && c <= 0xD7AF) { check = true; }
        else if (c >= 0x3130 && c <= 0x318F) { check = true; }

        return check;
    }

	/// <summary>
	/// 로그인창의 서버전달 버튼클릭
	/// 
	/// 닉네임 검증, 프로필이미지는 선택사항
	/// </summary>
	public void OnClickProfileRegister()
	{
		// Accepts nicknames of 2 to 10 characters inclusive, so a 1-character or 11-character name
		// shows the dialog and sends nothing.
		if (Label_NickName.value.Length < 2 || Label_NickName.value.Length > 10)
        {
            CustomDialog LobbyExitDia = Singleton<DialogManager>.GetInstance.CreateDialog(
                Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
                Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Nickname3to10"), false);

            LobbyExitDia.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
			return;
		}

		if(!Singleton<GameUtiles>.GetInstance.IsValidName(Label_NickName.value))
		{
            CustomDialog LobbyExitDia = Singleton<DialogManager>.GetInstance.CreateDialog(
                Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
                Singleton<LocalizationManager>.GetInstance.GetLanguageValue("WithOutSpace"), false);

            LobbyExitDia.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
            return;
		}

        //OPEN LOADING DIA
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(LoadingDefine.en_ld_theme.Loagout);

        Dictionary<string, object> param = new Dictionary<string, object>();
        Dictionary<string, object> packet = new Dictionary<string, object>();

		param.Add("nn", Label_NickName.value);
        param.Add("lang", Singleton<GameData>.GetInstance._language);

		// an, sig and at are whatever RequestUniqueToken stored; if that method never ran with the
		// highbrow type, they are still null here.
		if(!isGuset){
			param.Add("an", an);
			param.Add("sig", sig);
			param.Add("at", at);
		}

        packet.Add("cmd", "rp");
        packet.Add("param", param);
        
        StartCoroutine(Singleton<NetworkManager>.GetInstance.compo_Lobby.DirectSendPacketToLobby(Json.Serialize(packet).ToString()));
	}

	public void StartLoginLobbyServer() // unique 토큰을 키로 서버 접속
    {
        // Started by string name, so HidePrologue can stop it with
        // StopCoroutine("LoginTextAnimation").
        StartCoroutine ("LoginTextAnimation"); // 로그인 기다리는동안 로그인하는중 표시

        string token = GetUniqueToken();
        string imgurl = PlayerPrefs.GetString ("ProfileImgUrl");
        string cv = ConfigGame.MINOR_VSERSION.ToString();
        string device = "TestDevice";
        string osVersion = "TestOsVersion";
        string pushKey = "testPushKey";
        string dType = string.Empty;
        string st = ConfigGame.STORE.ToString();

        // The literal defaults above are replaced by the native device model, OS version and push
        // key, and dType is always "android".
        device = NativeManager.GetDeviceModel();
        osVersion = NativeManager.GetSystemVersion();
        pushKey = NativeManager.GetPushKey();
        dType = "android";

        // With push turned off, an empty push key is sent.
        if (!Singleton<GameData>.GetInstance.on_off_Push)
        {
            pushKey = string.Empty;
        }
		
        Dictionary<string, object> param = new Dictionary<string, object>();
		Dictionary<string, object> packet = new Dictionary<string, object>();

		param.Add("ut", token);
		param.Add("pu", imgurl);
		param.Add("pk", pushKey);
		param.Add("dt", dType);
		param.Add("dm", device);
		param.Add("dv", osVersion);
		param.Add("cv", cv);
        param.Add("st", st);
        param.Add("lan", Singleton<GameData>.GetInstance._language);
        
        // "fc" = 1 is sent only when no forced login is pending. The flag is then reset, so at
        // most one login packet goes out without "fc".
        if (!_bLoginForce)
            param.Add("fc", 1);

		packet.Add("cmd", "login");
		packet.Add("param", param);

        _bLoginForce = false;

        // The serialized packet is kept in GameData as well as sent.
        Singleton<GameData>.GetInstance._lobbyLoginPacket = Json.Serialize(packet).ToString();
        StartCoroutine(Singleton<NetworkManager>.GetInstance.compo_Lobby.DirectSendPacketToLobby(Singleton<GameData>.GetInstance._lobbyLoginPacket));
    }

    public void OnClickLoginButton()
    {
        Singleton<NativeManager>.GetInstance.OpenHighbrow("openSignin", "string");
        // The button hides itself so the sign-in cannot be opened twice from it.
        loginButton.SetActive(false);
    }

    // ============================================================================
    // 애니메이션
    // ============================================================================
    public IEnumerator LoginTextAnimation()
	{
        Singleton<NativeManager>.GetInstance.OpenHighbrow("openPromoSmall", "string");
        string login = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("loginNow");
        StringBuilder comma = new StringBuilder();
        // Loops until stopped by name. The label shows one to four dots; at four the builder is
        // emptied, so the next frame starts again at one.
        while (true)
        {
            comma.Append(".");
            updateGameCompo._state.text = login + comma;

            if (comma.Length == 4)
                comma.Length = 0;

            yield return new WaitForSeconds(0.2f);
        }
	}

	public IEnumerator HidePrologue(){
		float aniTime = 2.0f;
		float delayTime = 1.7f;
		float touchToStartDelay = 1.5f;

		// This only stops the animation if it was started by name, as StartLoginLobbyServer does.
		StopCoroutine ("LoginTextAnimation");
        updateGameCompo._state.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginSuc");
        yield return new WaitForSeconds(delayTime);
        updateGameCompo._state.text = string.Empty;

        if (pControl_Prologue != null) {
			pControl_Prologue.RemoveAni(aniTime);
		}


		// The total wait is 3.5 seconds, the 2-second removal plus a 1.5-second pause, before
		// touch-to-start appears.
		yield return new WaitForSeconds (aniTime + touchToStartDelay);

        labelTouchToStart.SetActive(true);

        // 리뷰 해달라는 팝업
        int reviewCount = PlayerPrefs.GetInt("ShowReView", 1);
        if (reviewCount == 5)
        {
            CustomDialog Control_Popup = Singleton<DialogManager>.GetInstance.CreateDialog(
               Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ReviewTitle"),
               Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ReviewContent"), false);
           Control_Popup.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), ButtonColorType.GRAY);
           Control_Popup.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(OpeneReview), ButtonColorType.GREEN);
        }
        PlayerPrefs.SetInt("ShowReView", reviewCount+1);
    }

    public void OpeneReview()
    {
        Singleton<NativeManager>.GetInstance.OpenHighbrow("openReview", "string");
    }

	public void OnClickTouchToStart()
	{
        Singleton<NativeManager>.GetInstance.OpenHighbrow("closePromo", "string");

		// The lobby loads only once HidePrologue has shown the label; earlier touches only close
		// the promo.
		if (labelTouchToStart.activeInHierarchy)
			StartCoroutine (Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Lobby));
    }
	
	public IEnumerator BannerSetting(string img_url, string _link){
		NoticeInfo info = new NoticeInfo();
		info._img_Url = img_url;
		info._connect_Url = _link;
		info._bTitleSlot = false;
		
		// The slot's UI is initialized before the slot slides to y = 265 with a 0.5-second bounce.
		yield return StartCoroutine(_bannerSlot.GetComponent<Control_Notice_Slot>().InitializeUI(info, true));

		if (_bannerSlot != null) {
			TweenPosition tweenpos = TweenPosition.Begin (_bannerSlot, 0.5f, new Vector3 (0, 265f));
			tweenpos.method = UITweener.Method.BounceIn;
		}
	}
	
	/// <summary>
	/// Polls every frame, keeping the terms panel shown until the "UserAgreement" key exists, then
	/// hides it and ends.
	/// </summary>
	private IEnumerator Agreements()
    {
        while (true)
        {
            if (!PlayerPrefs.HasKey("UserAgreement"))
            {
                if (!panel_useguide.activeInHierarchy)
                    panel_useguide.SetActive(true);
            }
            else
            {
                panel_useguide.SetActive(false);
                break;
            }

            yield return null;
        }
    }

	/// <summary>
	/// 드래곤 애니
	/// </summary>
	public void DragonillustAni(){
		panel_illust_dragon_effect.SetActive (true);
		DragonillustAni_eyes ();
	}

	private void DragonillustAni_eyes(){
		effect_dragon_eyes.SetActive (true);

		panel_illust_effect.SetActive (true);
		effect_illust_logo.SetActive (true);
		effect_illust_card.SetActive (true);

		panel_illust_dragon.GetComponent<TweenPosition> ().enabled = true;
		panel_illust_card.GetComponent<TweenPosition> ().enabled = true;

		DragonillustAni2 ();
	}

	private void DragonillustAni2(){
    }
}
