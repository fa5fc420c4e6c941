/*
 * Shows a card pack opening popup. Initialize builds a CardInfo from string fields, fills the card
 * face, loads the card back model and the opening effect, then shakes the UI camera for 0.3
 * seconds. The card flips either when tapped or after 6 seconds, whichever comes first, and
 * _bPress keeps the flip from starting twice. After the flip, the card slides off screen and
 * RemoveObject destroys the popup and its effect and asks ShopUI to close.
 */
using UnityEngine;
using System.Collections;

public class Control_PopupBuyCard : MonoBehaviour
{
    public UISprite _card_attribute;
    public UISprite _card_grade;
    public UILabel _card_name;
    public UILabel _card_type;
    public UILabel _cost;
    public UILabel _attack_point;
    public UILabel _health_point;
    public UIProgressBar CardRare;
    public UITexture MainTexture;

    private CardInfo pCardinfo;

    public GameObject _cardObj;
    GameObject _cardback3Dobj;
    GameObject EffectCardOpen;

    float _shakeTime;
    /// <summary>
    /// Radius of the random camera offset applied each frame while shaking.
    /// </summary>
    float _shakeRange;
    bool _bShake;
    bool _bPress;
    /// <summary>
    /// RemoveObject asks ShopUI to close the popup only while this is false.
    /// </summary>
    bool _nextResult;

    UITweener.Method method;

    void Awake()
    {
        _shakeRange = 5f;
        _bPress = false;
        _nextResult = false;
    }

    public IEnumerator Initialize(string[] _str, string _cardName, int _itemtab)
    {
        pCardinfo = new CardInfo();

        pCardinfo.InitializeCardInfo(_str);

        _card_attribute.spriteName = CardElements.GetCardAttributeText (pCardinfo._attribute);
        _card_grade.spriteName = CardElements.GetCardGradeText (pCardinfo._grade);
        _card_name.text = pCardinfo._cardName;
        _card_type.text = CardElements.GetCardTypeText (pCardinfo._type);
        _cost.text = pCardinfo._mana.ToString ();
        _attack_point.text = pCardinfo._attackPoint.ToString ();
        _health_point.text = pCardinfo._healthPoint.ToString ();

        yield return StartCoroutine(Singleton<AssetManager>.GetInstance.SetCardTexture(pCardinfo._image ,pCardinfo._subSeq, MainTexture));

        string strobjname = "Card_S01_01";
        // The card back asset name is the same for every card.
        yield return StartCoroutine (Singleton<AssetManager>.GetInstance.LoadShopItem3DModelAsset (_itemtab, strobjname, _cardObj.transform, new Vector3(0f, -115f, 4.5f), new Vector3(-90f, 0f, 0f), new Vector3(95f, 95f, 95f), _cardback3Dobj));
        // Searches this popup's hierarchy for the loaded object by name and stores it in
        // _cardback3Dobj, which the next line moves to the dialog layer.
        check3DObj (transform, strobjname);
        GameUtiles.ChangeLayersRecursively (_cardback3Dobj.transform, GameUtiles.en_layer.DialogLayer.ToString ());

        yield return StartCoroutine( LoadCardOpenEffect() );
        _bShake = true;
        Invoke ("StopShake", 0.3f);
        Invoke("SetCardRotate", 6f);
    }

    /// <summary>
    /// Walks children from last to first and recurses into those that do not match; at each level
    /// it stops after the first direct match, and the last match assigned is the one kept.
    /// </summary>
    void check3DObj( Transform trans, string _CompareStr )
    {
        bool _bclear = false;

        for(int i=trans.transform.childCount-1; i>=0; --i)
        {
            if(_bclear == false)
            {
                if(trans.transform.GetChild(i).name != _CompareStr)
                {
                    check3DObj(trans.GetChild(i),_CompareStr);
                }
                else
                {
                    _bclear = true;
                    _cardback3Dobj = trans.GetChild(i).gameObject;
                    break;
                }
            }
        }
    }

    IEnumerator LoadCardOpenEffect()
    {
        // The effect is found by its clone name in the whole scene, then reparented here at unit
        // scale on the dialog layer.
        Singleton<AssetManager>.GetInstance.LoadEffect ("00_Booster_Gold", this.transform, Vector3.zero, false, false, true, GameUtiles.en_layer.none);
        EffectCardOpen = GameObject.Find ("00_Booster_Gold(Clone)");
        EffectCardOpen.transform.parent = this.transform;
        EffectCardOpen.transform.localScale = Vector3.one;
        GameUtiles.ChangeLayersRecursively (EffectCardOpen.transform, GameUtiles.en_layer.DialogLayer.ToString ());

        yield return null;
    }

    public void OnButtonDown_CardOpen()
    {
        if(_bPress)
        {
            return ;
        }

        _bPress = true;

        // Cancels the timed flip so a tap and the timer never both run SetCardRotate.
        CancelInvoke ("SetCardRotate");
        SetCardRotate ();
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Store_CardSelect", 0.001f, 1f));

    }

    /// <summary>
    /// 카드 팩 흔들림 종료
    /// </summary>
    void StopShake()
    {
        _bShake = false;
    }

    void SetCardRotate()
    {
        // Set here too, so a tap after the timed flip is ignored.
        _bPress = true;

        if(EffectCardOpen != null)
        {
            DestroyObject(EffectCardOpen.gameObject);
        }

        _cardObj.SetActive (true);

        // Removes the opening effect first, then rotates the card over 0.2 seconds and chains into
        // SetCardOpen.
        TweenRotation _rot = TweenRotation.Begin (_cardObj, 0.2f, new Quaternion(0f, 0f, 0f, 0f));
        _rot.method = method;
        _rot.eventReceiver = gameObject;
        _rot.callWhenFinished = "SetCardOpen";
    }

    void SetCardOpen()
    {
        // After a 1 second pause, slides the card to x -1000 in 0.1 seconds, then RemoveObject
        // runs.
        TweenPosition _pos = TweenPosition.Begin (_cardObj, 0.1f, new Vector3(-1000f, 0f, 0f));       
        _pos.method = method;
        _pos.eventReceiver = gameObject;
        _pos.callWhenFinished = "RemoveObject";
        _pos.delay=1f;
    }

    /// <summary>
    /// 창과 이펙트를 제거
    /// </summary>
    void RemoveObject()
    {
        if(this != null)
        {
            DestroyObject (gameObject);
        }
        if(EffectCardOpen != null)
        {
            DestroyObject(EffectCardOpen);
        }

        if(_nextResult == false)
        {
            Singleton<ShopUI>.GetInstance.ClosePopup(_nextResult);
        }
    }

    public void Update()
    {
        if(_bShake)
        {   
            // Each frame while shaking, places the object named UICamera at a random point within
            // _shakeRange of its parent's origin.
            GameObject.Find ("UICamera").transform.localPosition = Random.insideUnitSphere * _shakeRange;
        }
    }
}
