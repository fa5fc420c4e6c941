/*
 * Drives the detail popup for one post message. It shows the item, sends the claim request to the
 * lobby server, parses the reply, plays the reward sequence and then closes. InitializeUI fills
 * the view from a ReceiveInfo, and the Open button sends an r_post request. RecieveOpenItemInfo
 * parses the reply into _receiveType, _receiveCnt, _recieveName and the class fields. A Box
 * message first goes through ShowItem and waits for the Receive button; other rewards go through
 * HideDetailBGAndDarkBG into ReceiveItemAndHide, which credits the local wallet and plays effects.
 * Reward paths end in ReceiveDone, either directly, after the money count-up, or after the
 * class-up close button; ReceiveDone chains into HidePopup and HidePopup2, while _isClick blocks
 * repeated presses in between.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System;

public class Control_Popup_MsgDetail : MonoBehaviour {

    /// <summary>
    /// Dimming backdrop behind the popup. It is shown at alpha 0.5 on open, faded to 0.9 while a
    /// reward plays and to 0 on close, then deactivated in HidePopup2.
    /// </summary>
    public GameObject BlockBG;
    /// <summary>
    /// Panel that Awake shrinks to 0.001 scale and InitializeUI tweens up to full size; ReceiveDone
    /// bumps it to 1.1 before hiding.
    /// </summary>
    public GameObject detailPostObj;
    /// <summary>
    /// Reset to scale 1 on each InitializeUI and tweened to zero by HideDetailBGAndDarkBG.
    /// </summary>
    public GameObject ExceptRewardObj;
    public UILabel btn_open_txt;
    public UILabel rObjName;
    public UILabel rObjCnt;
    public UISprite rObjImage;
    public GameObject btn_cancel;
    public GameObject btn_open;
    /// <summary>
    /// The Receive button sits at x 90 after InitializeUI and is centred at x 0 by ShowItem.
    /// btn_ClassUpClose appears only after a medal class-up animation.
    /// </summary>
    public GameObject btn_recieve, btn_ClassUpClose;
    public UISprite classimg;

    /// <summary>
    /// Easing passed to the open and bump tweens; it is never assigned here, so it keeps the enum's
    /// default value.
    /// </summary>
    private UITweener.Method method;
    private ReceiveInfo pMessageInfo;
    /// <summary>
    /// open_effect holds the current reward effect and is destroyed in HidePopup.
    /// _cardBoosterEffectPanel is built from the reply's card list and shown by ReceiveDone.
    /// boosterPackEffect is destroyed by RemoveBoosterPackEffect.
    /// </summary>
    private GameObject open_effect, box_effect,
        _cardBoosterEffectPanel, boosterPackEffect;

    public GameObject obj_LobbyGoldInfo;
    public GameObject obj_LobbyDiaInfo;
    /// <summary>
    /// Found by name in Awake. A medal reward moves it to DialogLayer with panel depth 42, and
    /// HidePopup returns it to the UI layer.
    /// </summary>
    private GameObject obj_UserProfile;
    public UILabel user_dia_txt, user_gold_txt;
    /// <summary>
    /// Click guard. It is set when a button handler runs and cleared again in ReqeustRemoveItem,
    /// ShowItem, HidePopup2 and on an invalid reply, so handlers return early only in between.
    /// </summary>
    private bool _isClick;

    /// <summary>
    /// Set by RecieveOpenItemInfo when a medal reply carries a higher Class than the user's;
    /// consumed and cleared by the class-up branch of ReceiveItemAndHide.
    /// </summary>
    private bool _bClassUp;

    //보상타입 정의. MessageInfo의 타입값을 그래도 사용함.
    public enum en_receiveType
    {
        /// <summary>
        /// Values double as item table keys and as the reply's isn code. RecieveOpenItemInfo
        /// accepts only 1 to 12 and maps TutorialPost to boostCard.
        /// </summary>
        None = -1,
        boostCard = 1,
        boostPack = 2,
        Dia = 3,
        Gold = 4,
        Box = 5,
        fire_spirit = 6,
        water_spirit = 7,
        earth_spirit = 8,
        wind_spirit = 9,
        light_spirit = 10,
        dark_spirit = 11,
        Medal = 12,
        TutorialPost = 13,
    }

    //view
    private string _recieveName;
    /// <summary>
    /// Reply values from RecieveOpenItemInfo: _receiveCnt is the amount credited, _receiveClass is
    /// the rank from the Class key, and _receiveType is the reward kind that picks every later
    /// branch.
    /// </summary>
    private int _receiveCnt;
    private int _receiveClass;
    private en_receiveType _receiveType;
    /// <summary>
    /// True only when the message item is a Box. Combined with a reply type up to Gold, it adds the
    /// two-second gift opening effect.
    /// </summary>
    private bool _openType;

    /// <summary>
    /// Starts the popup collapsed and hidden. InitializeUI must run before any button handler,
    /// since they all read pMessageInfo.
    /// </summary>
    void Awake()
    {
        _bClassUp = false;
        detailPostObj.transform.localScale = Vector3.one * (0.001f);
        obj_UserProfile = GameObject.Find("01_ProfileUI");
        obj_LobbyGoldInfo.SetActive(false);
        obj_LobbyDiaInfo.SetActive(false);
        BlockBG.SetActive(false);
    }

    /**
     * 우편팝업.
     * @param ReceiveInfo _pMessageinfo : 메일 데이터.
     */
    public void InitializeUI(ReceiveInfo _pMessageinfo)
    {
		// Marks the lobby as showing a post detail; HidePopup2 or ReceiveDone set it back to
		// openpost.
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.openpostGet;
        classimg.gameObject.SetActive(false);
        btn_ClassUpClose.SetActive(false);
        _receiveClass = 0;

        Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
        // Tutorial step 206 points an arrow at the Open button; HidePopup continues that step.
        if(Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(206))
        {
            Singleton<TutorialManager>.GetInstance.ShowArrowTutorial(206, 0);
            btn_open.SetActive(true);
        }

        BlockBG.SetActive(true);
        pMessageInfo = _pMessageinfo;

        // The passed ReceiveInfo is flagged as read as soon as the detail opens, before anything
        // is claimed.
        pMessageInfo._IsRead = true;

        ExceptRewardObj.transform.localScale = Vector3.one;
        BlockBG.GetComponent<UISprite>().alpha = 0.5f;
        rObjImage.transform.localScale = Vector3.one;

        // Column 4 of the item table row keyed by the message's item sequence number is the icon
        // sprite name.
        var tableinfo = Singleton<AssetManager>.GetInstance._itemInfoDictionary[pMessageInfo._Item_SeqNum];
        string icon_name = tableinfo[4].ToString().Trim();
        string title_name = pMessageInfo._ItemName;

        rObjImage.spriteName = icon_name;
        rObjName.text = title_name;
        rObjCnt.text = "x" + pMessageInfo._Count.ToString();

        // Reset to x 90 here because ShowItem may have centred it for an earlier message.
        btn_recieve.transform.localPosition = new Vector3(90, btn_recieve.transform.localPosition.y, 0);
        // The item sequence number is read as a reward type only to pick the button setup. Box
        // gets Open with _openType true; card rewards get Open with Receive hidden; the listed
        // currency, medal and spirit types get a Receive label. Unlisted values leave the buttons
        // as they are.
        switch ((en_receiveType)pMessageInfo._Item_SeqNum)
        {
            case en_receiveType.boostCard:
                btn_open_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Open");
                _openType = false;
                btn_open.SetActive(true);
                btn_recieve.SetActive(false);
                break;

            case en_receiveType.boostPack:

                btn_open_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Open");
                _openType = false;
                btn_open.SetActive(true);
                btn_recieve.SetActive(false);
                break;

            case en_receiveType.Dia:
                _openType = false;
                btn_open_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Receive");
                btn_open.SetActive(true);

                break;

            case en_receiveType.Gold:
                _openType = false;
                btn_open_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Receive");
                btn_open.SetActive(true);
                break;

            case en_receiveType.Medal:
                _openType = false;
                btn_open_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Receive");
                btn_open.SetActive(true);
                break;


            case en_receiveType.fire_spirit:
                _openType = false;
                btn_open_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Receive");
                btn_open.SetActive(true);
                break;

            case en_receiveType.water_spirit:
                _openType = false;
                btn_open_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Receive");
                btn_open.SetActive(true);
                break;

            case en_receiveType.earth_spirit:
                _openType = false;
                btn_open_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Receive");
                btn_open.SetActive(true);
                break;

            case en_receiveType.wind_spirit:
                _openType = false;
                btn_open_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Receive");
                btn_open.SetActive(true);
                break;

            case en_receiveType.light_spirit:
                _openType = false;
                btn_open_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Receive");
                btn_open.SetActive(true);
                break;

            case en_receiveType.dark_spirit:
                _openType = false;
                btn_open_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Receive");
                btn_open.SetActive(true);
                break;

            case en_receiveType.Box:
                _openType = true;
                btn_open_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Open");
                btn_open.SetActive(true);
                btn_recieve.SetActive(false);
                break;
        }

        rObjImage.gameObject.SetActive(true);
        rObjName.gameObject.SetActive(true);
        rObjCnt.gameObject.SetActive(true);

        // While the tutorial counter is below 5 the cancel button stays hidden, matching
        // OnButtonDown_PopupClose, which ignores closes in that range.
        if (Singleton<GameData>.GetInstance.user.tutorial < 5)
        {
            btn_cancel.SetActive(false);
        }
        else
        {
            btn_cancel.SetActive(true);
        }

        // Pops the detail panel up from the 0.001 scale set in Awake over 0.2 seconds.
        TweenScale tweenscale = TweenScale.Begin(detailPostObj, 0.2f, new Vector3(1.0f, 1.0f, 1.0f));
        tweenscale.method = this.method;
        tweenscale.eventReceiver = this.gameObject;

        _isClick = false;
    }

    /// <summary>
    /// Open button handler: shows the loading dialog, hides both buttons and sends the claim.
    /// RecieveOpenItemInfo parses the reply and closes the loading dialog.
    /// </summary>
    public void OnButtonDown_ItemOpen()
    {
        if (_isClick)
            return;
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);
        _isClick = true;//onclick markng
        btn_cancel.SetActive(false);
        btn_open.SetActive(false);

        if (Singleton<GameData>.GetInstance.user.tutorial < 5)
        {
            Singleton<TutorialManager>.GetInstance.tutoUICpmpo.ShowArrowPoint(false);
        }

        ReqeustRemoveItem(pMessageInfo._index);
    }

    /// <summary>
    /// Receive button handler. Card and box rewards go straight to ReceiveItemAndHide; other
    /// rewards first fade the panel through HideDetailBGAndDarkBG.
    /// </summary>
    public void OnButtonDown_ItemRecieve()
    {
        if (_isClick)
            return;

        _isClick = true;//onclick markng
        btn_recieve.SetActive(false);
        if (_receiveType == en_receiveType.boostCard || _receiveType == en_receiveType.boostPack|| _receiveType == en_receiveType.Box)
        {
            StartCoroutine(ReceiveItemAndHide());
        }
        else
        {
            StartCoroutine(HideDetailBGAndDarkBG());
        }
    }

    /// <summary>
    /// Plays the reward effect and waits 1.5 seconds. It then credits the local wallet for the
    /// reward type and hands over to ReceiveDone, either directly, after the AddMoneyAni count-up
    /// for Dia and Gold, or after the close button of a medal class change.
    /// </summary>
    private IEnumerator ReceiveItemAndHide()
    {
        switch (_receiveType)
        {
            // Both card rewards use the card gift effect. Box has no case, so it gets no effect
            // and only loses the icon.
            case en_receiveType.boostCard:
                //카드 이펙트
                open_effect = Singleton<AssetManager>.GetInstance.LoadEffect("32_UI_mail_gift_card", null, new Vector3(-0.025f, 0.147f, -2f), false, false, true, GameUtiles.en_layer.LowDialogLayer);
                break;
            case en_receiveType.boostPack:
                open_effect = Singleton<AssetManager>.GetInstance.LoadEffect("32_UI_mail_gift_card", null, new Vector3(-0.025f, 0.147f, -2f), false, false, true, GameUtiles.en_layer.LowDialogLayer);
                break;
            case en_receiveType.Dia:
                //다이아 아이템 이펙트
                open_effect = Singleton<AssetManager>.GetInstance.LoadEffect("32_UI_mail_gift_dia", null, new Vector3(0f, 0f, -2.5f), false, false, true, GameUtiles.en_layer.LowDialogLayer);
                rObjImage.gameObject.SetActive(false);
                obj_LobbyDiaInfo.SetActive(true);
                // The lobby diamond display first shows the balance before crediting, and
                // AddMoneyAni counts up from there.
                user_dia_txt.text = Singleton<GameData>.GetInstance.wallet._dia.ToString();
                GameUtiles.ChangeLayersRecursively(obj_LobbyDiaInfo.transform, GameUtiles.en_layer.DialogLayer.ToString());
                break;
            case en_receiveType.Gold:
                //골드 아이템 이펙트
                open_effect = Singleton<AssetManager>.GetInstance.LoadEffect("32_UI_mail_gift_gold", null, new Vector3(0f, 0f, -2.5f), false, false, true, GameUtiles.en_layer.LowDialogLayer);
                rObjImage.gameObject.SetActive(false);
                obj_LobbyGoldInfo.SetActive(true);
                user_gold_txt.text = Singleton<GameData>.GetInstance.wallet._gold.ToString();
                break;
            case en_receiveType.Medal:
                //메달 아이템 이펙트
                open_effect = Singleton<AssetManager>.GetInstance.LoadEffect("32_UI_mail_gift_medal", null, new Vector3(0, 0.145f, -2.5f), false, false, true, GameUtiles.en_layer.LowDialogLayer);
                rObjImage.gameObject.SetActive(false);
                // Medal rewards lift the profile UI into DialogLayer at depth 42; HidePopup
                // restores the UI layer and depth 1.
                GameUtiles.ChangeLayersRecursively(obj_UserProfile.transform, GameUtiles.en_layer.DialogLayer.ToString());
                if (obj_UserProfile.GetComponent<UIPanel>() != null)
                    obj_UserProfile.GetComponent<UIPanel>().depth = 42;
                break;
            case en_receiveType.fire_spirit:
                open_effect = Singleton<AssetManager>.GetInstance.LoadEffect("32_UI_mail_gift_fire", null, new Vector3(0.0033f, 0.1454f, -2.5f), false, false, true, GameUtiles.en_layer.LowDialogLayer);
                rObjImage.gameObject.SetActive(false);
                break;
            case en_receiveType.water_spirit:
                open_effect = Singleton<AssetManager>.GetInstance.LoadEffect("32_UI_mail_gift_water", null, new Vector3(0.0033f, 0.1454f, -2.5f), false, false, true, GameUtiles.en_layer.LowDialogLayer);
                rObjImage.gameObject.SetActive(false);
                break;
            case en_receiveType.earth_spirit:
                open_effect = Singleton<AssetManager>.GetInstance.LoadEffect("32_UI_mail_gift_earth", null, new Vector3(0.0033f, 0.1454f, -2.5f), false, false, true, GameUtiles.en_layer.LowDialogLayer);
                rObjImage.gameObject.SetActive(false);
                break;
            case en_receiveType.wind_spirit:
                open_effect = Singleton<AssetManager>.GetInstance.LoadEffect("32_UI_mail_gift_wind", null, new Vector3(0.0033f, 0.1454f, -2.5f), false, false, true, GameUtiles.en_layer.LowDialogLayer);
                rObjImage.gameObject.SetActive(false);
                break;
            case en_receiveType.light_spirit:
                // Light and dark rewards reuse the gold effect and take the spawned instance as
                // whichever object named with the clone suffix GameObject.Find returns.
                Singleton<AssetManager>.GetInstance.LoadEffect("32_UI_mail_gift_gold", null, new Vector3(0f, 0f, -2.5f), false, false, true, GameUtiles.en_layer.LowDialogLayer);
                open_effect = GameObject.Find("32_UI_mail_gift_gold(Clone)");
                rObjImage.gameObject.SetActive(false);
                break;
            case en_receiveType.dark_spirit:
                Singleton<AssetManager>.GetInstance.LoadEffect("32_UI_mail_gift_gold", null, new Vector3(0f, 0f, -2.5f), false, false, true, GameUtiles.en_layer.LowDialogLayer);
                open_effect = GameObject.Find("32_UI_mail_gift_gold(Clone)");
                rObjImage.gameObject.SetActive(false);
                break;
        }  
        rObjImage.gameObject.SetActive(false);
        // Lets the effect play before the wallet changes.
        yield return new WaitForSeconds(1.5f);
		if(_receiveType != en_receiveType.Box)
		{
        if (_receiveType == en_receiveType.Dia)
        {
            int total = 0;
            total = Singleton<GameData>.GetInstance.wallet._dia;
            // The wallet is credited at once, and the label is animated from the old total in
            // steps of a tenth of the count; for example, 50 diamonds give steps of 5.
            Singleton<GameData>.GetInstance.wallet._dia += _receiveCnt;
            StartCoroutine(AddMoneyAni(total, _receiveCnt/10));
        }
        else if (_receiveType == en_receiveType.Gold)
        {
            int total = 0;                    
            total = Singleton<GameData>.GetInstance.wallet._gold;
            Singleton<GameData>.GetInstance.wallet._gold += _receiveCnt;
            StartCoroutine(AddMoneyAni(total, _receiveCnt / 10));

        }
        else
        {
            if(_receiveType == en_receiveType.fire_spirit)
            {
                Singleton<GameData>.GetInstance.wallet._spiritFire += _receiveCnt;
            }
            else if(_receiveType == en_receiveType.water_spirit)
            {
                    Singleton<GameData>.GetInstance.wallet._spiritWater += _receiveCnt;
            }
            else if(_receiveType == en_receiveType.earth_spirit)
            {
                    Singleton<GameData>.GetInstance.wallet._spiritEarth += _receiveCnt;
            }
            else if(_receiveType == en_receiveType.wind_spirit)
            {
                        Singleton<GameData>.GetInstance.wallet._spiritWind += _receiveCnt;
            }
            else if(_receiveType == en_receiveType.light_spirit)
            {
                        Singleton<GameData>.GetInstance.wallet._spiritLight += _receiveCnt;
            }
            else if(_receiveType == en_receiveType.dark_spirit)
            {
                        Singleton<GameData>.GetInstance.wallet._spiritDark += _receiveCnt;
            }
            else if(_receiveType == en_receiveType.Medal)
            {
                // Class-up sequence: the old rank sprite shows for 1 second, then the new rank
                // sprite with the class-up effect for 2.8 seconds, then the close button.
                // ReceiveDone is left to OnButtonDown_ClassUpClose.
                if (_bClassUp)
                {
                    
                    classimg.spriteName = Singleton<GameUtiles>.GetInstance.GetRankSpriteName(Singleton<GameData>.GetInstance.user.userClass);
                    classimg.gameObject.SetActive(true);
                    yield return new WaitForSeconds(1f);


                    classimg.spriteName = Singleton<GameUtiles>.GetInstance.GetRankSpriteName(_receiveClass);

                    // The user's class changes only here, after the old rank was shown.
                    Singleton<GameData>.GetInstance.user.userClass = _receiveClass;
                    GameObject classUpeffect = Singleton<AssetManager>.GetInstance.LoadEffect("35_UI_class_Up", this.transform, Vector3.zero, false, false, true, GameUtiles.en_layer.DialogLayer);
                    yield return new WaitForSeconds(2.8f);
                    btn_ClassUpClose.SetActive(true);
                    if (classUpeffect != null)
                        DestroyObject(classUpeffect);
                    _bClassUp = false;
                }
                else
                {
                    ReceiveDone();
                }
            }
            // Spirit and card rewards finish here; medals either finished above or wait for the
            // close button.
            if (_receiveType != en_receiveType.Medal)
                ReceiveDone();
        }
		}
		else
		{
			// Box rewards close without crediting anything locally.
			ReceiveDone();
		}
    }
    /// <summary>
    /// Bumps the panel to 1.1 scale and calls HidePopup when that tween ends. It also asks the post
    /// popup to remove this message's slot. Card rewards then reveal the booster panel prepared in
    /// RecieveOpenItemInfo; other rewards return the lobby status to openpost.
    /// </summary>
    private void ReceiveDone()
    {
        StopCoroutine("AddMoneyAni");
        TweenScale t = TweenScale.Begin(detailPostObj, 0.1f, new Vector3(1.1f, 1.1f, 1.1f));
        t.method = this.method;
        t.eventReceiver = this.gameObject;
        t.callWhenFinished = "HidePopup";
        StartCoroutine(GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>().Remove_Slot_one(pMessageInfo._index));

        Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();

        // _cardBoosterEffectPanel exists only if the reply carried a cards list, so this branch
        // relies on that.
        if (_receiveType == en_receiveType.boostCard || _receiveType == en_receiveType.boostPack)
        {
            _cardBoosterEffectPanel.SetActive(true);
            CreateBoosterObj();
            TweenScale _tween = TweenScale.Begin(_cardBoosterEffectPanel, 0.1f, new Vector3(1.0f, 1.0f, 1.0f));
            _tween.method = this.method;
            _tween.eventReceiver = this.gameObject;
        }
        else
        {
            Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.openpost;

        }
        classimg.gameObject.SetActive(false);

        Singleton<LobbySceneManager>.GetInstance.RefreshUI();
    }

    /// <summary>
    /// Counts the Dia or Gold label up by _addamount per step, each step a new coroutine after a
    /// very short wait. When the next value would pass the wallet, it shows the exact wallet value
    /// and calls ReceiveDone. Example: old 100, credited 50, step 5 shows 105 through 150, then 155
    /// exceeds 150, so 150 is shown. A step of 0, from counts under 10, finishes at once.
    /// </summary>
    IEnumerator AddMoneyAni(float _amount,float _addamount)
    {
        float amount = _amount + _addamount;
        yield return new WaitForSeconds(0.001f);
        if(_addamount == 0)
        {
            ReceiveDone();
        }
        else
        {
            if (_receiveType == en_receiveType.Dia)
            {

                if (Singleton<GameData>.GetInstance.wallet._dia < amount)
                {
                    user_dia_txt.text = Singleton<GameData>.GetInstance.wallet._dia.ToString();
                    ReceiveDone();
                }
                else
                {
                    user_dia_txt.text = ((int)amount).ToString();
                    StartCoroutine(AddMoneyAni(amount, _addamount));
                }

            }
            else if (_receiveType == en_receiveType.Gold)
            {

                if (Singleton<GameData>.GetInstance.wallet._gold < amount)
                {
                    user_gold_txt.text = Singleton<GameData>.GetInstance.wallet._gold.ToString();
                    ReceiveDone();
                }
                else
                {
                    user_gold_txt.text = ((int)amount).ToString();
                    StartCoroutine(AddMoneyAni(amount, _addamount));
                }
            }
            else
            {
                // Any other type only refreshes the lobby gold label and finishes.
                Singleton<LobbySceneManager>.GetInstance.User_Gold_txt.text = Singleton<GameData>.GetInstance.wallet._gold.ToString();
                ReceiveDone();
            }
        }

    }

   

    /// <summary>
    /// Shown after the class-up animation; completes the medal claim through ReceiveDone.
    /// </summary>
    public void OnButtonDown_ClassUpClose()
    {
        if (_isClick)    //onclick markng
        {
            return;
        }

        _isClick = true; //onclick markng
        btn_ClassUpClose.SetActive(false);
        ReceiveDone();
    }

    //모달팝업 닫기
    public void OnButtonDown_PopupClose()
    {
        // This also holds for the failure dialog's confirm button in RecieveOpenItemInfo, which
        // calls this handler.
        if (Singleton<GameData>.GetInstance.user.tutorial < 5)
        {
        return;
        }

        if (_isClick)    //onclick markng
        {
            return;
        }

        _isClick = true; //onclick markng

        HidePopup();
    }

    /// <summary>
    /// Sends the claim for one message as {"cmd":"r_post","param":{"seq":index}} to the lobby
    /// server. It also hides the name and count labels, which ShowItem shows again for boxes.
    /// </summary>
    public void ReqeustRemoveItem(int _seq)
    {
        //패킷을 불러오는 동안 keyevent가 발생하지 않도록 함.
        GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>()._bLoadingNow = true;
        _isClick = false;
        rObjName.gameObject.SetActive(false);
        rObjCnt.gameObject.SetActive(false);

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("seq", _seq);
        Dictionary<string, object> req_msg = new Dictionary<string, object>();
        req_msg.Add("cmd", "r_post");
        req_msg.Add("param", param);
        Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(req_msg).ToString());
    }

    //아이템 받은 결과를 확인.
    public IEnumerator RecieveOpenItemInfo(string data)
    {
        //json 파싱 시작

        Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;
        // Every key inside param is optional; a missing key leaves the matching field with its
        // previous value.
        Dictionary<string, object> dict_param = dict["param"] as Dictionary<string, object>;
        if (dict_param.ContainsKey("cnt"))
        {
            _receiveCnt = Convert.ToInt32(dict_param["cnt"].ToString());
        }

        if (dict_param.ContainsKey("iname") && dict_param["iname"] != null)
        {
            _recieveName = dict_param["iname"].ToString();
        }
        if (dict_param.ContainsKey("isn"))
        {

            // isn is the reward type; TutorialPost is treated as a card reward.
            _receiveType = (en_receiveType)Convert.ToInt32(dict_param["isn"].ToString());
            if (_receiveType == en_receiveType.TutorialPost)
            {
                _receiveType = en_receiveType.boostCard;
            }

            // Only types 1 to 12 continue. Anything else, such as None or an unknown code, shows
            // the failure dialog, clears the click guard and ends the coroutine.
            if (_receiveType >= en_receiveType.boostCard && _receiveType <= en_receiveType.Medal)
            {
            }
            else
            {
                _isClick = false;
                Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
                CustomDialog custom = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
                    Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FailRetireveMail"), false);
                custom.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(
                    delegate
                    {
                        OnButtonDown_PopupClose();
                    }
                ), ButtonColorType.GRAY);
                yield break;
            }
            // Gift opening effect, used only when the message was a Box and the reply type is a
            // card, Dia or Gold reward. It hides the icon by scaling it to zero and waits 2
            // seconds.
            if (_receiveType <= en_receiveType.Gold && _openType)
            {
                Singleton<AssetManager>.GetInstance.LoadEffect("32_UI_mail_gift", null, new Vector3(0f, 0.2f, -1.8f), false, false, true, GameUtiles.en_layer.UI);
                open_effect = GameObject.Find("32_UI_mail_gift(Clone)");
                rObjImage.transform.localScale = Vector3.zero;
                yield return new WaitForSeconds(2f);
            }
        }

        // A higher Class than the user's arms the class-up sequence. The medal count is added to
        // the user now, while the class itself changes later in ReceiveItemAndHide.
        if(dict_param.ContainsKey("Class") && _receiveType == en_receiveType.Medal)
        {
            int _class = Convert.ToInt32(dict_param["Class"].ToString());
            if(Singleton<GameData>.GetInstance.user.userClass < _class)
            {
                _bClassUp = true;
            }
            _receiveClass = _class;

            Singleton<GameData>.GetInstance.user.medal += _receiveCnt;
        }

        //카드 리스트 출력
        if (dict_param.ContainsKey("cards"))
        {
            List<object> dict_card = dict_param["cards"] as List<object>;
            if (dict_card != null)
            {
                // Appends each card id to the comma-separated _allCard string, adding the first id
                // without a leading comma when the string is empty. Example: an empty string with
                // ids 7 and 9 becomes 7,9.
                for (var i = 0; i < dict_card.Count; i++)
                {
                    if (Singleton<GameData>.GetInstance.cards._allCard.Trim().Length == 0)
                    {
                        Singleton<GameData>.GetInstance.cards._allCard += dict_card[0].ToString().Trim();
                    }
                    else
                    {
                        Singleton<GameData>.GetInstance.cards._allCard += "," + dict_card[i].ToString().Trim();
                    }
                }
                //딕셔너리를 파싱처리해서 출력함. 카드 덱 이펙트->카드 열림 이펙트.
                _cardBoosterEffectPanel = Instantiate(Resources.Load("Prefabs/Shop/Popup_BoosterPackEffectObj"), Vector3.zero, Quaternion.identity) as GameObject;
                yield return StartCoroutine(_cardBoosterEffectPanel.GetComponent<Control_Popup_BoosterPackEffect>().InitializeUI(dict_card, true, false));
                _cardBoosterEffectPanel.transform.parent = GameObject.Find("LowDialogParent").transform;
                _cardBoosterEffectPanel.transform.localScale = Vector3.one;
                _cardBoosterEffectPanel.GetComponent<Control_Popup_BoosterPackEffect>().PreparePostEffect();
                GameUtiles.ChangeLayersRecursively(_cardBoosterEffectPanel.transform, GameUtiles.en_layer.LowDialogLayer.ToString());

                _cardBoosterEffectPanel.SetActive(false);

                // At tutorial step 1, a ts request with st 2 is sent and the local counter moves
                // to 2.
                if (Singleton<GameData>.GetInstance.user.tutorial == 1) //우선 튜토리얼쪽 우편확인.
                {
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("st", 2);

                    Dictionary<string, object> req_msg = new Dictionary<string, object>();
                    req_msg.Add("cmd", "ts");
                    req_msg.Add("param", param);
                    Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(req_msg).ToString());
                    Singleton<GameData>.GetInstance.user.tutorial = 2;
                }
            }
        }

        //로딩 다이얼로그를 여기서 비활성화 해주는것으로 최대한 다이얼로그가 켜지지 않은상태에서 팝업을 호출할 수 있도록 해준다.
        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();

        //팝업 후 처리
        if (pMessageInfo._Item_SeqNum == 5)
        {
            // Item sequence 5 is Box: its contents are shown first and wait for Receive.
            // Everything else goes straight into the reward sequence.
            StartCoroutine(ShowItem());
        }
        else
        {
            StartCoroutine(HideDetailBGAndDarkBG());
        }


    }

    //팝업 비활성화
    private void HidePopup()
    {
        // Tutorial step 206 continues as a coroutine on the post popup object rather than this
        // one.
        if (Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(206))
        {
            GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>().StartCoroutine(Singleton<TutorialManager>.GetInstance.ShowMcTutorial(206));
        }
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1.0f));
        // open_effect is cleared before destroying, so a second HidePopup call skips it.
        if (open_effect != null)
        {
            var temp = open_effect;
            open_effect = null;
            DestroyObject(temp.gameObject);
        }

        obj_LobbyGoldInfo.SetActive(false);
        obj_LobbyDiaInfo.SetActive(false);
        GameUtiles.ChangeLayersRecursively(obj_UserProfile.transform, GameUtiles.en_layer.UI.ToString());
        if (_receiveType == en_receiveType.Medal && obj_UserProfile.GetComponent<UIPanel>() != null)
            obj_UserProfile.GetComponent<UIPanel>().depth = 1;

        // The backdrop fades out at once. The whole popup shrinks to 0.001 after a 0.2 second
        // delay, and HidePopup2 runs when that tween ends.
        TweenAlpha t2 = TweenAlpha.Begin(BlockBG, 0.1f, 0);
        t2.eventReceiver = this.gameObject;
        t2.method = UITweener.Method.Linear;

        TweenScale tween = TweenScale.Begin(gameObject, 0.1f, Vector3.one * (0.001f));
        tween.eventReceiver = this.gameObject;
        tween.method = UITweener.Method.Linear;
        tween.callWhenFinished = "HidePopup2";
        tween.delay = 0.2f;
    }

    //팝업 비활성화 후 처리
    private void HidePopup2()
    {

        // Last step of closing: the lobby status goes back to openpost, the backdrop turns off and
        // the click guard is released for the next message.
        Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.openpost;
        BlockBG.SetActive(false);
        _isClick = false;
    }

    /// <summary>
    /// Shows what a box yielded, using the table row of the reply type and the reply's name and
    /// count. The count is hidden when it is 1 or less. Only the centred Receive button is offered.
    /// </summary>
    private IEnumerator ShowItem()
    {
        
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Reward", 0.001f, 1.0f));
        rObjImage.gameObject.SetActive(true);
        rObjName.gameObject.SetActive(true);
        rObjCnt.gameObject.SetActive(true);

        string[] iteminfo = Singleton<AssetManager>.GetInstance._itemInfoDictionary[(int)_receiveType];
        string icon_name = iteminfo[4].ToString().Trim();
        rObjImage.spriteName = icon_name;
        rObjName.text = _recieveName;
        if (_receiveCnt > 1)
        {
            rObjCnt.text = "x" + _receiveCnt;
        }
        else
        {
            rObjCnt.gameObject.SetActive(false);
        }
        TweenScale tweenScale = TweenScale.Begin(rObjImage.gameObject, 0.2f, new Vector3(1f, 1f, 1f));
        tweenScale.method = UITweener.Method.BounceOut;
        tweenScale.eventReceiver = this.gameObject;
        btn_cancel.SetActive(false);
        btn_open.SetActive(false);
        btn_recieve.transform.localPosition = new Vector3(0, btn_recieve.transform.localPosition.y, 0);
        btn_recieve.SetActive(true);
        _isClick = false;
        yield return new WaitForSeconds(0.5f);
        if (box_effect != null)
        {
            DestroyObject(box_effect.gameObject);
        }
    }

    /// <summary>
    /// Shrinks the item panel, darkens the backdrop to 0.9 and hides the Dia or Gold display. After
    /// 0.8 seconds it runs ReceiveItemAndHide.
    /// </summary>
    private IEnumerator HideDetailBGAndDarkBG()
    {
        TweenScale tween = TweenScale.Begin(ExceptRewardObj.gameObject, 0.1f, Vector3.zero);
        tween.method = UITweener.Method.Linear;
        tween.eventReceiver = this.gameObject;

        TweenAlpha tween2 = TweenAlpha.Begin(BlockBG.gameObject, 0.5f, 0.9f);
        tween2.method = UITweener.Method.Linear;
        tween2.eventReceiver = this.gameObject;
        
        
        if (_receiveType == en_receiveType.Dia)
        {
            obj_LobbyDiaInfo.SetActive(false);
        }
        else if (_receiveType == en_receiveType.Gold)
        {
            obj_LobbyGoldInfo.SetActive(false);
        }
        yield return new WaitForSeconds(0.8f);
        StartCoroutine(ReceiveItemAndHide());
    }

    
    /// <summary>
    /// Spawns the silver booster effect and starts the card spread on the post popup's
    /// MonoBehaviour. The myth flag is set for boostCard rewards, except when the message item
    /// itself is sequence 2.
    /// </summary>
    private void CreateBoosterObj()
    {
        Singleton<AssetManager>.GetInstance.LoadEffect("00_Booster_Silver", null, new Vector3(0f, 0f, -0.5f),false,false,true,GameUtiles.en_layer.none );
        if (GameObject.Find("00_Booster_Silver(Clone)") != null)
        {
            boosterPackEffect = GameObject.Find("00_Booster_Silver(Clone)");
        }
        bool _isMythEffect = false;
        if (_receiveType == en_receiveType.boostCard)
        {
            _isMythEffect = true;
        }
		if(pMessageInfo._Item_SeqNum == 2)
		{
			_isMythEffect = false;
		}
        GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>().StartCoroutine(_cardBoosterEffectPanel.GetComponent<Control_Popup_BoosterPackEffect>().SpreadCards(_isMythEffect));
    }
    //부스터 팩 제거 및 메모리 강제 수거
    public IEnumerator RemoveBoosterPackEffect()
    {
        // Waits 2 seconds, destroys the booster effect if one was found, then forces a garbage
        // collection.
        yield return new WaitForSeconds(2.0f);
        if (boosterPackEffect != null)
        {
            DestroyObject(boosterPackEffect);
            
        }
        System.GC.Collect();
    }
}
