/*
 * Drives one shop item tile. The coroutine InitializedInfo fills the labels, price, currency icon
 * and event badges from an ItemInfo, and the tab decides between a rotating 3D model and a flat
 * sprite. A release without a drag counts as a tap: on the front side it starts a purchase through
 * the shop singleton, and on the description side it flips the tile back. Flipping rotates the
 * tile with a tween and swaps the description and 3D groups partway through. Update turns the
 * model through the shared _delta angle while the front side shows.
 */
using UnityEngine;
using System.Collections;
public class Control_ItemSlot : MonoBehaviour
{
    public UILabel _name;
    public string _pid;
    public UILabel _descript_name;
    public UILabel _price_txt;
    public UILabel _priceSale_txt;
    public UISprite _gainType;
    public UILabel _amount_txt;
    public UILabel _amountSale_txt;
    public UILabel _comment_txt;
    public UISprite _yellowEvent_BG;
    public UILabel _yellowEvent_txt;
    public UISprite _redBadge_BG;
    public UILabel _redBadge_txt;
    public UISprite _priceSaleImg;
    public UISprite _amountSaleImg;
    public UISprite _moneyType;
    public UISprite _commentbg;
    public GameObject Button_Info;
    public GameObject _img_lock;
    public ItemInfo pItemInfo;
    public UISprite _shopitemimg;
    public GameObject _descriptGroup;
    public GameObject _obj3D_Group;
    public GameObject _obj3D_parent;
    public GameObject _imgSplash;

    /// <summary>
    /// Model loaded for this item and the only object Update rotates; while it stays null, nothing
    /// on the tile turns.
    /// </summary>
    GameObject Obj3D;
    /// <summary>
    /// Particle made once by CreateShineEffect, hidden while the description side shows and
    /// restored by setExplain.
    /// </summary>
    GameObject shine;
    Vector3 rotationsPerSecond;

    /// <summary>
    /// Duration of each flip tween; SetDescription waits a third of it before swapping the
    /// description group. It stays zero until InitializedInfo resumes after its one-frame yield.
    /// </summary>
    float _rotateTime;
    /// <summary>
    /// Current yaw in degrees shared by Update and RotateDiaObj: it grows 0.5 per frame on tabs 0
    /// and 1, and swings between about -40 and 40 in steps of 0.1 on tab 2.
    /// </summary>
    float _delta;
    /// <summary>
    /// Set by OnDrag and cleared at the end of every OnPress, so a release that ends a drag is not
    /// treated as a tap.
    /// </summary>
    bool isDrag;
    bool _rotateRight;
    /// <summary>
    /// Set only when the SSN 3001 item gets a countdown value other than -1; OnPress then ignores
    /// taps on the front side.
    /// </summary>
    bool _CannotBuy;

    /// <summary>
    /// True while the tile shows its description side; OnPress, Update, CreateShineEffect and
    /// setExplain all branch on it.
    /// </summary>
    public bool bshowExplain;

    /// <summary>
    /// Easing used by every tween this tile starts.
    /// </summary>
    UITweener.Method method = UITweener.Method.EaseOut;

    /// <summary>
    /// 앨도라도 아이템 정보 초기화
    /// </summary>
    void Awake()
    {
        _CannotBuy = false;
        _shopitemimg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Must run as a coroutine before the tile is used, because Update reads pItemInfo every frame
    /// and it is set only here.
    /// </summary>
    public IEnumerator InitializedInfo(ItemInfo _item)
    {
        // During the tutorial the info button is hidden, and the SSN 1001 tile also loses its
        // collider so taps never reach it.
        if(Singleton<TutorialManager>.GetInstance._isTutorialPlay)
        {
            if(_item._SSN == 1001)
            {
                this.GetComponent<BoxCollider>().enabled = false;
            }

            Button_Info.SetActive(false);
        }

        pItemInfo = _item;
        // Prefixes the object name with _Aid, e.g. _Aid 7 on an object named Slot gives 7_Slot.
        transform.name = pItemInfo._Aid.ToString()+"_"+transform.name;

        #region 이름 및 구매 가격 설정

        // Underscores in the data become line breaks, so a name like Gold_Pack shows on two lines.
        _name.text = pItemInfo._Name.Replace("_", "\n");

        // The purchase id later sent by ConfirmPurchase depends on the configured store; for any
        // other store _pid keeps its inspector value.
        if(ConfigGame.STORE == ConfigGame.en_store.googleplay)
        {
            _pid = pItemInfo._PID;
        }
        else if(ConfigGame.STORE == ConfigGame.en_store.tstore)
        {
            _pid = pItemInfo._TID;
        }

        _comment_txt.text = pItemInfo._Comment.Replace("_", "\n");

        // Items flagged as used show the lock image and lose the info button.
        if (pItemInfo._bUsed == true)
        {
            Button_Info.SetActive(false);
            _img_lock.SetActive(true);
        }

        #endregion

        #region 오브젝트와 3D 오브젝트 구별

        // Tab 0 puts the model at depth -110 with a 90 degree yaw and picks the splash backdrop by
        // SSN; other SSNs keep the backdrop's current sprite. Without a model, the tile shows a
        // flat sprite named by _Image3D.
        if (pItemInfo._Tab == 0)
        {
            if( pItemInfo._b3DOjb )
            {
                Obj3D = Singleton<AssetManager>.GetInstance.LoadEffect (pItemInfo._Image3D, _obj3D_parent.transform, new Vector3 (0f, 0f, -110f), false, false, true, GameUtiles.en_layer.none);
                Obj3D.transform.localEulerAngles = new Vector3 (0f, 90f, 0f);
                Obj3D.transform.localScale = Vector3.one*80f;

                if(pItemInfo._SSN == 1001)
                {
                    _imgSplash.GetComponent<UISprite>().spriteName = "item_bg3";
                }
                else if(pItemInfo._SSN == 1002)
                {
                    _imgSplash.GetComponent<UISprite>().spriteName = "item_bg1";
                }
                _imgSplash.transform.localPosition = Vector3.up*30f;
                _imgSplash.GetComponent<UISprite>().keepAspectRatio = UIWidget.AspectRatioSource.Free;
                _imgSplash.GetComponent<UISprite>().width = 330;
            }
            else
            {
                // Hides a model left over from an earlier assignment before the flat sprite takes
                // its place.
                if(Obj3D != null)
                {
                    Obj3D.SetActive(false);
                }

                _imgSplash.SetActive(false);
                _shopitemimg.gameObject.SetActive(true);
                _shopitemimg.spriteName = pItemInfo._Image3D;
            }
        }
        else if(pItemInfo._Tab == 2)
        {
            if (pItemInfo._b3DOjb)
            {
                // Tab 2 moves and tilts the model's parent rather than the model, then scales the
                // model to 180.
                _obj3D_parent.transform.localPosition = new Vector3(0f, -70f, -130f);
                _obj3D_parent.transform.localRotation = Quaternion.Euler (20f, -180f, 0f);

                string objName = pItemInfo._Image3D.Trim ();

                Obj3D = Singleton<AssetManager>.GetInstance.LoadEffect (objName, _obj3D_parent.transform, Vector3.zero, false, false, true, GameUtiles.en_layer.none);
                Obj3D.transform.localScale = new Vector3 (180f, 180f, 180f);

                // Puts the model and all its children on the UI layer to match the rest of the
                // tile.
                GameUtiles.ChangeLayersRecursively (Obj3D.transform, GameUtiles.en_layer.UI.ToString());

                // Only the tab 2 model path gets the shine particle.
                CreateShineEffect ();
            }
            else
            {
                if(Obj3D != null)
                {
                    Obj3D.SetActive(false);
                }

                _imgSplash.SetActive(false);
                _shopitemimg.gameObject.SetActive(true);
                _shopitemimg.spriteName = pItemInfo._Image3D;
                // Hidden here, though the tab 2 block further down re-enables the amount label for
                // the countdown item.
                _amount_txt.gameObject.SetActive(false);
                _gainType.gameObject.SetActive(false);
            }
        }

        #endregion

        #region 금액 및 수량 초기화

        // Korean shows _Price times 1100 with thousands separators and the localized currency
        // word, e.g. 5 becomes 5,500. Other languages show dollars less one cent, e.g. 5 becomes $
        // 4.99.
        if(pItemInfo._PayType == en_payType.cash)
        {
            if(Singleton<GameData>.GetInstance._language.Equals(GameElements.en_language.Korean.ToString()))
            {
                _price_txt.text = string.Format ("{0:#,###}", pItemInfo._Price*1100) + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Won");
            }
            else
            {				
                _price_txt.text = "$ " + (pItemInfo._Price-0.01f);
                _price_txt.transform.localPosition = new Vector3(-20f, 0f, -500f);
            }
        }
        else if(pItemInfo._PayType == en_payType.free)
        {
            _price_txt.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FreeItem");
            _price_txt.transform.localPosition = new Vector3(-25f, 0f, -500f);
            _amount_txt.gameObject.SetActive(false);
            _gainType.gameObject.SetActive(false);
        }
        else
        {
            // The sale price is filled in for every non-cash, non-free item but only becomes
            // visible under a price discount event.
            _price_txt.text = string.Format ("{0:#,###}", pItemInfo._Price);
            _priceSale_txt.text = string.Format("{0:#,###}", pItemInfo._Sale_Price);
        }

        // 이벤트 타입에 따른 적용
        // 수량 증가 이벤트
        if(pItemInfo._EventType != 0)
        {
            if(pItemInfo._EventType == 1)
            {   
                _amount_txt.text = pItemInfo._Amount.ToString();
                _amountSaleImg.gameObject.SetActive(true);
                _amountSale_txt.gameObject.SetActive(true);
                _amountSale_txt.text = pItemInfo._Sale_Amount.ToString();
                _redBadge_txt.gameObject.SetActive(true);
                _redBadge_txt.text = "+" + (pItemInfo._Sale_Amount - pItemInfo._Amount);
            }
            // 가격 할인 이벤트
            else if(pItemInfo._EventType == 2)
            {
                // For a price discount, _Sale_Amount is read as the percentage shown on the yellow
                // badge; the glow effect is parented under that badge.
                _yellowEvent_txt.gameObject.SetActive(true);
                _yellowEvent_txt.text = pItemInfo._Sale_Amount +"%\n할인";
                Singleton<AssetManager>.GetInstance.LoadEffect("15_Ui_shop2_50%_glow", _yellowEvent_BG.transform, new Vector3(0f,-0.45f,0.45f), false, false, true, GameUtiles.en_layer.UI);
                _price_txt.fontSize = 25;
                _priceSaleImg.gameObject.SetActive(true);
                _priceSale_txt.gameObject.SetActive(true);
            }
        }

        // The four spirit currencies share one icon and differ only by tint.
        if(pItemInfo._PayType == en_payType.gold)
        {
            _moneyType.spriteName = "icon_coin";
        }
        else if(pItemInfo._PayType == en_payType.diamond)
        {
            _moneyType.spriteName = "icon_gem";
        }
        else if(pItemInfo._PayType == en_payType.cash)
        {
            _moneyType.spriteName = "icon_card";
        }
        else if(pItemInfo._PayType == en_payType.spirite_earth)
        {
            _moneyType.spriteName = "icon_mana3";
            _moneyType.color = new Color32(142, 88, 52, 255);
        }
        else if(pItemInfo._PayType == en_payType.spirite_water)
        {
            _moneyType.spriteName = "icon_mana3";
            _moneyType.color = new Color32(69,118,234, 255);
        }
        else if(pItemInfo._PayType == en_payType.spirite_fire)
        {
            _moneyType.spriteName = "icon_mana3";
            _moneyType.color = new Color32(255, 0, 0, 255);
        }
        else if(pItemInfo._PayType == en_payType.spirite_wind)
        {
            _moneyType.spriteName = "icon_mana3";
            _moneyType.color = new Color32(0, 255, 33, 255);
        }
        else if(pItemInfo._PayType == en_payType.free)
        {
            // Free items hide the currency icon and reuse the yellow event label, overwriting any
            // event text set above.
            _moneyType.gameObject.SetActive(false);
            _yellowEvent_txt.gameObject.SetActive(true);
            _yellowEvent_txt.text = "Free";
        }

        // Tab 2 shows what is gained instead of what is paid: an SSN above 4000 shows a coin, any
        // other a gem, and the currency icon is hidden.
        if(pItemInfo._Tab == 2)
        {
            if( pItemInfo._SSN > 4000)
            {
                _gainType.spriteName = "icon_coin";
            }
            else
            {
                _gainType.spriteName = "icon_gem";
            }

            _moneyType.gameObject.SetActive(false);

            if(pItemInfo._SSN == 3001) // 30일
            {
                // A value of -1 leaves the tile unchanged; otherwise the amount label becomes a
                // countdown, e.g. 12 shows D  -  12 and 0 shows D  -  Day, and the tile stops
                // accepting purchase taps.
                int _value = Singleton<ShopUI>.GetInstance.GetMyThirtiethCardValue();

                if(_value != -1)
                {
                    _CannotBuy = true;

                    _amount_txt.gameObject.SetActive(true);
                    _amount_txt.transform.localPosition = new Vector3(-15f, 0f, -250f);

                    if(_value == 0)
                    {
                        _amount_txt.text = "D  -  Day";
                    }
                    else
                    {
                        _amount_txt.text = "D  -  "+_value;
                    }
                }
            }
            else
            {
                _amount_txt.text = pItemInfo._Amount.ToString();
            }
        }
        else
        {
            // Other tabs show neither gain icon nor amount, which also hides the amount written by
            // event type 1.
            _gainType.gameObject.SetActive(false);
            _amount_txt.gameObject.SetActive(false);
        }

        #endregion

        #region 설명 구매 창 화면 전환 초기화

        // The description side reuses the formatted name, line breaks included.
        _descript_name.text = _name.text;

        // Waits one frame before arming the flip state, so _rotateTime is still zero during that
        // frame.
        yield return null;
        _rotateTime = .3f;
        rotationsPerSecond = new Vector3(-90f, .1f, 0f);
        isDrag = false;
        bshowExplain = false;

        #endregion
    }

    /// <summary>
    /// Rocks _delta back and forth in steps of 0.1 degrees, reversing past -40 or 40; starting at 0
    /// it reaches 40 after about 400 calls and one full 80 degree swing takes about 800.
    /// </summary>
    void RotateDiaObj()
    {
        if(Obj3D != null)
        {
            if(_rotateRight)
            {
                _delta -= 0.1f;

                if(_delta < -40f)
                {
                    _rotateRight = false;
                }
            }
            else
            {
                _delta += 0.1f;

                if(_delta > 40f)
                {
                    _rotateRight = true;
                }
            }
        }
    }

    /// <summary>
    /// A name of -1 means no model. After loading, the model is found by its trimmed name anywhere
    /// in the scene and renamed with the SSN prefix, e.g. SSN 2001 and Gem gives 2001Gem, so a
    /// later search for the bare name does not hit it.
    /// </summary>
    IEnumerator SetItem3DObj(int _tab, string name, Vector3 _position, Vector3 _angle, Vector3 _scale)
    {
        name = name.Trim();

        if(!name.Equals("-1"))
        {
            yield return StartCoroutine(Singleton<AssetManager>.GetInstance.LoadShopItem3DModelAsset(_tab, name, _obj3D_parent.transform, _position, _angle, _scale, Obj3D));

            Obj3D = GameObject.Find(name);
            Obj3D.name = pItemInfo._SSN+name;

            yield return null;

            GameUtiles.ChangeLayersRecursively(Obj3D.transform, GameUtiles.en_layer.UI.ToString());
        }
    }

    /// <summary>
    /// Acts only on a release that ends no drag. On the front side it buys unless _CannotBuy is set
    /// or ShopUI.bPurchase is already true; on the description side any tap flips back to the
    /// front.
    /// </summary>
    void OnPress(bool isPress)
    {
        if(isPress == false && isDrag == false)
        {
            if(bshowExplain == false)
            {
                if(_CannotBuy == true)
                {
                    return;
                }

                if(Singleton<ShopUI>.GetInstance.bPurchase == false)
                {
                    ButtonClickCallBack();
                }
            }
            else
            {
                OnButtonDown_Item();
            }
        }

        // Cleared after every press and release so the next gesture starts fresh.
        isDrag = false;
    }

    /// <summary>
    /// Marks the gesture as a drag and forwards it so the shop list scrolls.
    /// </summary>
    void OnDrag()
    {
        isDrag = true;
        Singleton<ShopUI>.GetInstance.ScrollMove();
    }

    /// <summary>
    /// 앨도라도 아이템 구매 버튼 클릭시 콜백 로직
    /// </summary>
    public void ButtonClickCallBack()
    {
        // Cash items open a confirmation dialog quoting the displayed price text; cancel resets
        // the shop state and confirm calls ConfirmPurchase. Free items call OpenNASWall with the
        // user's usn, and every other currency goes straight to ShopUI.TrytoPurchase.
        if(pItemInfo._PayType == en_payType.cash)
        {
            CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(
                Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
                pItemInfo._Name+Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AreYouPurchaseDia")+_price_txt.text+Singleton<LocalizationManager>.GetInstance.GetLanguageValue("PurchaseConfirm"),
                false);
            
            _dialog.AddButton(
                Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"),
                new EventDelegate(Singleton<ShopUI>.GetInstance.ResetShopStatus),ButtonColorType.BROWN);
            
            _dialog.AddButton(
                Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"),
                new EventDelegate(ConfirmPurchase),ButtonColorType.GREEN);
        }
        else if(pItemInfo._PayType == en_payType.free)
        {
            Singleton<NativeManager>.GetInstance.OpenNASWall(Singleton<GameData>.GetInstance.user.usn.ToString());
        }
        else
        {
            Singleton<ShopUI>.GetInstance.TrytoPurchase( pItemInfo );
        }
    }

    public void ConfirmPurchase()
    {
        // Sends the store-specific _pid chosen during initialization with the raw _Price, not the
        // formatted label.
        StartCoroutine(Singleton<ShopUI>.GetInstance.BuyIDiamond (_pid, pItemInfo._Price, pItemInfo._Amount));
    }

    /// <summary>
    /// Nudges the tile 20 units left over 0.05 seconds; MoveAni2 runs when that tween finishes.
    /// </summary>
    void MoveAni()
    {
        TweenPosition _pos = TweenPosition.Begin(this.gameObject, 0.05f, new Vector3(this.transform.localPosition.x-20f, this.transform.localPosition.y, this.transform.localPosition.z));
        _pos.method = method;
        _pos.eventReceiver = gameObject;
        _pos.callWhenFinished = "MoveAni2";
        _pos.delay = 0f;
    }

    void MoveAni2()
    {
        // Moves 20 units right from where the first tween ended, which brings the tile back to its
        // starting x.
        TweenPosition _pos = TweenPosition.Begin(this.gameObject, 0.1f, new Vector3(this.transform.localPosition.x+20f, this.transform.localPosition.y, this.transform.localPosition.z));
        _pos.method = method;
        _pos.eventReceiver = gameObject;
        _pos.delay = 0.05f;
    }

    /// <summary>
    /// Flips to the description side: the shine and the 3D group hide at once, and SetDescription
    /// shows the description a third of the way into the rotation.
    /// </summary>
    void OnButtonDown_ShowInfo()
    {
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

        if(shine != null)
        {
            shine.SetActive(false);
        }

        Quaternion _angle = new Quaternion(0, 180, 0, 0);
        bshowExplain = true;
        _obj3D_Group.SetActive(!bshowExplain);
        StartCoroutine (SetDescription ());
        TweenRotation _rot = TweenRotation.Begin (this.gameObject, _rotateTime, _angle);
        _rot.method = method;
        _rot.eventReceiver = gameObject;
    }

    /// <summary>
    /// Flips back to the front: the description hides a third of the way in, and setExplain
    /// restores the 3D group and the shine only once the rotation finishes.
    /// </summary>
    public void OnButtonDown_Item()
    {
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
        Quaternion _angle = new Quaternion(0, 0, 0, 0);
        bshowExplain = false;
        StartCoroutine (SetDescription ());
        TweenRotation _rot = TweenRotation.Begin (this.gameObject, _rotateTime, _angle);
        _rot.method = method;		
        _rot.eventReceiver = gameObject;
        _rot.callWhenFinished = "setExplain";
    }

    /// <summary>
    /// With _rotateTime 0.3 the swap happens after 0.1 seconds. It reads bshowExplain when it
    /// fires, so after two quick flips the later state decides what shows.
    /// </summary>
    IEnumerator SetDescription()
    {
        yield return new WaitForSeconds (_rotateTime / 3f);
        _descriptGroup.SetActive (bshowExplain);
    }
    /// <summary>
    /// Checks bshowExplain again because a new ShowInfo press may have come in while the tween ran.
    /// </summary>
    void setExplain()
    {
        if(bshowExplain == false)
        {
            _obj3D_Group.SetActive(!bshowExplain);
            if(shine != null)
            {
                shine.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Switches tabs only while an object named 02_ShopUI exists in the scene.
    /// </summary>
    void OnButtonDown_GotoGemGoldTab()
    {
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

        if (GameObject.Find ("02_ShopUI") != null)
        {
            Singleton<ShopUI>.GetInstance.GotoGemGoldTab();
        }
    }

    /// <summary>
    /// Tabs 0 and 1 spin the model 0.5 degrees per frame, one full turn every 720 frames; tab 2
    /// tilts it back 75 degrees and rocks it through RotateDiaObj.
    /// </summary>
    void Update()
    {
        if(pItemInfo._b3DOjb && bshowExplain == false && Obj3D != null)
        {
            if(pItemInfo._Tab == 0 || pItemInfo._Tab == 1)
            {
                _delta += 0.5f;
                Obj3D.transform.localEulerAngles = new Vector3(0f, _delta, 0f);
            }
            if(pItemInfo._Tab == 2)
            {
                RotateDiaObj();
                Obj3D.transform.localEulerAngles = new Vector3(-75f, _delta, 0f);
            }
        }
    }

    /// <summary>
    /// Creates the particle once, and only while the front side shows; it is then found as a direct
    /// child by its clone name and scaled up to 20.
    /// </summary>
    void CreateShineEffect()
    {
        if(shine == null && bshowExplain == false)
        {
            Singleton<AssetManager>.GetInstance.LoadEffect("ShopItemParticle", this.transform, new Vector3(0f, 0f, -300f), false, false, true, GameUtiles.en_layer.none);
            shine = this.transform.FindChild("ShopItemParticle(Clone)").gameObject;
            shine.transform.localScale = new Vector3(20f, 20f, 20f);
        }
    }
}
