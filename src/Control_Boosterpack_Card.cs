/*
 * Drives one card in a booster pack opening. RefreshInfo fills the card face from a CardInfo and
 * loads its texture. SetPosition records the resting spot, starts a looping random drift on
 * screens with a rate of at least 1, and enables touch one second later. A press and release, or a
 * drag of more than 100 units, runs ShowAppearEffect: a grade-based effect, scale and rotation
 * tweens and sounds. ShowAppearEffect2 follows, shaking the popup and showing the tamer image.
 * Once the card is open, a tap made without dragging asks the popup for the big card view, and
 * ShowDisappearEffect clears the effects and plays an exit effect chosen by how the pack was paid
 * for.
 */
using UnityEngine;
using System.Collections;

public class Control_Boosterpack_Card : MonoBehaviour {
    /// <summary>
    /// Rotated back to identity when the card opens, and hidden in ShowDisappearEffect.
    /// </summary>
    public GameObject _rotateObj;

    public UISprite TopBar;
    public UISprite CardGrade;
    public UISprite Ap_Hp_BG;
    [HideInInspector]
    public UILabel CardName;
    public UILabel TypeName;
    public UILabel CardCost;
    public UILabel CardAttack;
    public UILabel CardHeart;
    public UIProgressBar CardRare;
    public UITexture MainTexture;
    public UISprite eachTamerimg; //테이머 속성 별 위치(뒷면)
    public CardInfo pCardinfo;

    /// <summary>
    /// Set by a press or by the first drag. A release only opens the card while this is true, and
    /// BackToOrigin clears it.
    /// </summary>
    public bool _bChoose = false; 
	/// <summary>
	/// False until ReadyToTouch runs, one second after SetPosition. OnPress and DragCard ignore all
	/// input until then.
	/// </summary>
	public bool _bReady = false;
    /// <summary>
    /// Set by RefreshInfo. When true, the start and exit effects ignore the shop pay type and use
    /// the silver variants.
    /// </summary>
    bool _bPost = false;
    /// <summary>
    /// Set as soon as the appear effect starts. After that, ShowAppearEffect does nothing and
    /// releases go to the big card view instead.
    /// </summary>
    bool _bOpend = false;
    /// <summary>
    /// True while the opening animation runs, which blocks further open attempts. ShowAppearEffect2
    /// clears it.
    /// </summary>
    bool _bOpenAni = false;
    /// <summary>
    /// Direction of the next vertical drift step. It starts random and flips after every step.
    /// </summary>
    bool _up;
    string _cardName;
    string _image;
    /// <summary>
    /// One-shot clip name picked by grade in ShowAppearEffect, and removed from AudioManager in
    /// ShowDisappearEffect.
    /// </summary>
    string soundString;
    CardElements.en_type _type;
    public CardElements.en_grade _grade = CardElements.en_grade.none;
    CardElements.en_attribute _attribute;
    int _cost;
    int _attackPoint;
    int _healthPoint;
    float _screenRate;
    /// <summary>
    /// Touch position taken on the first drag. Later drags measure their distance from it.
    /// </summary>
    public float _startPosit = 0;
    float _dragDelta;
    GameObject effect_obj;
    GameObject gradeEffect_obj;
    /// <summary>
    /// Resting local position, used as the center of the drift.
    /// </summary>
    Vector3 _position;
    Keyframe[] _keyframe;

    public GameObject EffectObj
    {
        get
        {
            return effect_obj;
        }
    }

    void Awake()
    {
        _keyframe = new Keyframe[2];

        if (Random.Range(0, 2) == 0)
        {
            _up = true;
        }
        else
        {
            _up = false;
        }

        _grade = CardElements.en_grade.none;
        _bReady = false;
        _screenRate = Singleton<GameUtiles>.GetInstance.GetScreenRate();
    }

    /// <summary>
    /// Resets the open state so the same object can show another card. Magic cards get the gray
    /// bottom frame and hide attack and health. Monster cards hide the tamer image; every other
    /// type shows the attribute face, so attribute value 2 gives "character2_face".
    /// </summary>
    public IEnumerator RefreshInfo(CardInfo cardinfo, bool bpost)
    {
        _bPost = bpost;
        _bChoose = false;
        _bOpend = false;
        _bOpenAni = false;
        pCardinfo = cardinfo;
        _attribute = pCardinfo._attribute;
        TopBar.spriteName = CardElements.GetCardAttributeText(_attribute);
        _type = pCardinfo._type;
        TypeName.text = CardElements.GetCardTypeText(_type);
        _grade = pCardinfo._grade;
        CardGrade.spriteName = CardElements.GetCardGradeText(_grade);
        _attackPoint = pCardinfo._attackPoint;
        CardAttack.text = _attackPoint.ToString();
        _healthPoint = pCardinfo._healthPoint;
        CardHeart.text = _healthPoint.ToString();
        _cardName = pCardinfo._cardName;
        CardName.text = _cardName;
        _cost = pCardinfo._mana;
        CardCost.text = _cost.ToString();
        _image = pCardinfo._image;

		if(pCardinfo._type == CardElements.en_type.magic)
        {
            Ap_Hp_BG.spriteName = "card_frame_bottom_gray";
            CardAttack.gameObject.SetActive(false);
            CardHeart.gameObject.SetActive(false);
        }
        else
        {
            Ap_Hp_BG.spriteName = "card_frame_bottom";
            CardAttack.gameObject.SetActive(true);
            CardHeart.gameObject.SetActive(true);
        }

        if (_type == CardElements.en_type.monster)
        {
            eachTamerimg.gameObject.SetActive(false);
        }
        else
        {
            eachTamerimg.gameObject.SetActive(true);
            eachTamerimg.spriteName = "character" + (int)_attribute + "_face";
        }

        // The tamer image starts at zero scale and grows to full size in ShowAppearEffect2.
        eachTamerimg.transform.localScale = Vector3.zero;

        yield return StartCoroutine(Singleton<AssetManager>.GetInstance.SetCardTexture(_image, pCardinfo._subSeq, MainTexture));
    }

    public IEnumerator ShowAppearEffect()
    {
        if (!_bOpend)
        {
            if (effect_obj != null) DestroyObject(effect_obj);
            _bOpend = true;

            string maintexString = string.Empty;

            // Effect by grade: normal → 02_Normal, rare → 02_Power, epic → 02_Super, legendary and
            // above → 02_Hyper. Grade none falls back to 02_Normal.
            if (_grade == CardElements.en_grade.normal)
            {
                maintexString = "02_Normal";
            }
            else if (_grade == CardElements.en_grade.rare)
            {
                maintexString = "02_Power";
            }
            else if (_grade == CardElements.en_grade.epic)
            {
                maintexString = "02_Super";
            }
            else if(_grade >= CardElements.en_grade.legendary)
            {
                maintexString = "02_Hyper";
            }
            else
            {
                //하이퍼효과 없음
                maintexString = "02_Normal";
            }

            float delayTime = 0;
            
            
            if(_grade > CardElements.en_grade.none)
            {
                delayTime = 0.1f;

            }

            gradeEffect_obj = Singleton<AssetManager>.GetInstance.LoadEffect(maintexString,
                base.transform, new Vector3(0, 0, -10), false, false, true,
                GameUtiles.en_layer.DialogLayer);

            Singleton<GameUtiles>.GetInstance.EffectScaler(gradeEffect_obj.transform);

            // The first tween lasts (grade - 1) * 0.3 s and scales toward (6 + grade) / 10. At
            // grade value 3 that is 0.6 s to a scale of 0.9.
            TweenScale tweenGradeScale = TweenScale.Begin(gameObject, ((int)_grade - 1) * 0.3f,
                (Vector3.one * ((6 + (int)_grade) / 10f)));

            tweenGradeScale.method = UITweener.Method.Linear;
            tweenGradeScale.eventReceiver = this.gameObject;

            if (_grade > CardElements.en_grade.none)
            {
                // Waits grade * 0.2 s before the drop, which is 0.6 s at grade value 3. Grade none
                // skips the wait.
                yield return new WaitForSeconds((int)_grade * 0.2f);
            }

            // Drop time shrinks as grade rises: 0.4 s at value 1 and 0.2 s at value 3. The drop
            // ends at 0.7 times _screenRate, and when it finishes it calls ShowAppearEffect2 by
            // name.
            float _dropTime = 0.4f - ((int)_grade - 1) * 0.1f;
            float cardscale = 0.7f * _screenRate;

            TweenScale tweenScale = TweenScale.Begin(gameObject, _dropTime, Vector3.one * 
                cardscale);

            tweenScale.method = UITweener.Method.Linear;
            tweenScale.eventReceiver = this.gameObject;
            tweenScale.callWhenFinished = "ShowAppearEffect2";

            TweenRotation tweenRotate = TweenRotation.Begin(_rotateObj, _dropTime, new Quaternion(0, 0, 0, 0));
            tweenRotate.method = UITweener.Method.Linear;
		    tweenRotate.eventReceiver = this.gameObject;
            if (_grade == CardElements.en_grade.normal)
            {
                StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("CardOpen_Normal&Rare_01", 0.001f, 1.0f));
                soundString = "cardpack_normal";
            }
            else if (_grade == CardElements.en_grade.rare)
            {
                StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("CardOpen_Normal&Rare_02", 0.001f, 1.0f));
                soundString = "cardpack_rare";
            }
            else if (_grade == CardElements.en_grade.epic)
            {
                StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("CardOpen_Epic", 0.001f, 1.0f));
                soundString = "cardpack_epic";
            }
			else if(_grade >= CardElements.en_grade.legendary)
            {
				StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("CardOpen_Legendary", 0.001f, 1.0f));
                soundString = "cardpack_legendary";
			}

			// The grade voice plays for every grade except none.
			if(_grade != CardElements.en_grade.none)
			{
				Singleton<AudioManager>.GetInstance.StartCoroutine(
					Singleton<AudioManager>.GetInstance.SetAudioClipOneShot(soundString, false, true, 0.001f));
			}
			
        }
	}

    /// <summary>
    /// Runs when the drop tween finishes. It finds the popup under its plain or "(Clone)" name and
    /// shakes it with strength grade - 1. It then moves the grade effect to LowDialogLayer, grows
    /// the tamer image to full size in 0.1 s, and clears _bOpenAni.
    /// </summary>
    private void ShowAppearEffect2()
    {
        if (GameObject.Find("Popup_BoosterPackEffectObj") != null)
        {
            GameObject.Find("Popup_BoosterPackEffectObj").GetComponent<Control_Popup_BoosterPackEffect>().ShakeScreen((int)_grade - 1);
        }
        else if (GameObject.Find("Popup_BoosterPackEffectObj(Clone)") != null)
        {
            GameObject.Find("Popup_BoosterPackEffectObj(Clone)").GetComponent<Control_Popup_BoosterPackEffect>().ShakeScreen((int)_grade - 1);
        }

        if (gradeEffect_obj != null)
        {
            GameUtiles.ChangeLayersRecursively(gradeEffect_obj.transform, GameUtiles.en_layer.LowDialogLayer.ToString());
        }

        TweenScale tweenScale = TweenScale.Begin(eachTamerimg.gameObject, 0.1F, (Vector3.one));
        tweenScale.method = UITweener.Method.Linear;
        tweenScale.eventReceiver = this.gameObject;

        _bOpenAni = false;
    }


    /// <summary>
    /// Before the card opens, a press marks it and the release starts the opening. After it opens,
    /// a release shows the big card info only while the popup's bDrag is false, so a swipe that
    /// ends on an open card does not open the detail.
    /// </summary>
    void OnPress(bool bPress)
    {
        if(_bReady == false)            
        {
            return;    
        }

        if (bPress == true)
        {
            _bChoose = true;
        }
        else
        {
            // Releases are ignored while the opening animation runs.
            if (_bOpenAni == true) return;

            if (_bOpend == false)
            {
                if (_bChoose == true)
                {
                    _bOpenAni = true;
                    StartCoroutine(ShowAppearEffect());
                }
            }
            else
            {
                if (GameObject.Find("Popup_BoosterPackEffectObj") != null)
                {
                    if (GameObject.Find("Popup_BoosterPackEffectObj").GetComponent<Control_Popup_BoosterPackEffect>().bDrag == false)
                    {
                        GameObject.Find("Popup_BoosterPackEffectObj").GetComponent<Control_Popup_BoosterPackEffect>().ShowCardBigInfo(
                            pCardinfo._seq, pCardinfo._subSeq);
                    }
                }
                else if (GameObject.Find("Popup_BoosterPackEffectObj(Clone)") != null)
                {
                    if (GameObject.Find("Popup_BoosterPackEffectObj(Clone)").GetComponent<Control_Popup_BoosterPackEffect>().bDrag == false)
                    {
                        GameObject.Find("Popup_BoosterPackEffectObj(Clone)").GetComponent<Control_Popup_BoosterPackEffect>().ShowCardBigInfo(
                            pCardinfo._seq, pCardinfo._subSeq);
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Drops the pending choice on an unopened card, so a later release will not open it. Open
    /// cards are left as they are.
    /// </summary>
    public void BackToOrigin()
    {
        if(_bOpend == true) return;

        if (_bChoose == true)
        {
            _bChoose = false;
        }
    }

    /// <summary>
    /// The first call records the start position. Later calls open the card once the distance
    /// passes 100. The distance compares absolute values: a start of -30 and a current position of
    /// 80 give |30 - 80| = 50, not the 110 travelled.
    /// </summary>
    public void DragCard(float _touchPosition)
    {
        if (_bReady == false)
        {
            return;    
        }

        if (_bOpend == false)
        {
            if (_bOpenAni == true) return;

            if (_bChoose == false)
            {
                _bChoose = true;
                _startPosit = _touchPosition;
            }
            else
            {
                if (Mathf.Abs(Mathf.Abs(_startPosit) - Mathf.Abs(_touchPosition)) > 100f)
                {
                    _bOpenAni = true;
                    StartCoroutine(ShowAppearEffect());
                }
            }
        }

        // Past 10 units the popup's bDrag is set, which OnPress reads to hold back the big card
        // view. This also runs for cards that are already open.
        if (Mathf.Abs(Mathf.Abs(_startPosit) - Mathf.Abs(_touchPosition)) > 10f)
        {
            if (GameObject.Find("Popup_BoosterPackEffectObj") != null)
            {
                GameObject.Find("Popup_BoosterPackEffectObj").GetComponent<Control_Popup_BoosterPackEffect>().bDrag = true;
            }
            else if (GameObject.Find("Popup_BoosterPackEffectObj(Clone)") != null)
            {
                GameObject.Find("Popup_BoosterPackEffectObj(Clone)").GetComponent<Control_Popup_BoosterPackEffect>().bDrag = true;
            }
        }
    }

    /// <summary>
    /// Hides the rotating face, destroys both effects and removes the grade voice. It then loads
    /// the exit effect: silver by default and for gold purchases, 03_Cardeffectdis for diamond
    /// purchases. Post cards always use silver.
    /// </summary>
    public void ShowDisappearEffect()
    {
        _rotateObj.SetActive(false);

        if (gradeEffect_obj != null)
        {
            DestroyObject(gradeEffect_obj);
        }

        if (effect_obj != null)
        {
            DestroyObject(effect_obj);
        }

        if(Singleton<AudioManager>.GetInstance.RemoveVoiceListContain(soundString))
        {
        }

        string disappearEffectName = "03_Cardeffectdis_silver";

        if (!_bPost)
        {
            if (Singleton<ShopUI>.GetInstance.purchaseItemInfo._PayType == en_payType.diamond)
                disappearEffectName = "03_Cardeffectdis";
            else if (Singleton<ShopUI>.GetInstance.purchaseItemInfo._PayType == en_payType.gold)
                disappearEffectName = "03_Cardeffectdis_silver";
        }

        GameObject _gameObj = null;

        if(!_bPost)
        {
            _gameObj = Singleton<AssetManager>.GetInstance.LoadEffect(disappearEffectName, 
                        base.transform, new Vector3(0,0,-0.5f), false, true, true, GameUtiles.en_layer.LowDialogLayer);
        }
        else
        {
            _gameObj = Singleton<AssetManager>.GetInstance.LoadEffect(disappearEffectName, 
                        base.transform, new Vector3(0, 0, -0.5f), false, true, true, GameUtiles.en_layer.LowDialogLayer);
        }

        Singleton<GameUtiles>.GetInstance.EffectScaler(_gameObj.transform);
    }
 	

    /// <summary>
    /// Plays the start effect. For shop cards it depends on the pay type: gold gets silver and
    /// diamond gets 03_Cardeffectdis. Post cards get 01_Cardeffectshow_silver. When
    /// bPostReceiveRewardCard is true they also open at once, with no touch, by setting the flags a
    /// press would set.
    /// </summary>
    public void CheckStartPosition(bool bPostReceiveRewardCard = false)
    {
        GameObject _gameObj = null;

        if (!_bPost)
        {
            if (Singleton<ShopUI>.GetInstance.purchaseItemInfo._PayType == en_payType.gold)
            {
                _gameObj = Singleton<AssetManager>.GetInstance.LoadEffect("03_Cardeffectdis_silver",
                    base.transform, new Vector3(0, 0, -0.5f), false, true, true, GameUtiles.en_layer.LowDialogLayer);
            }
            else if (Singleton<ShopUI>.GetInstance.purchaseItemInfo._PayType == en_payType.diamond)
            {
                _gameObj = Singleton<AssetManager>.GetInstance.LoadEffect("03_Cardeffectdis",
                    base.transform, new Vector3(0, 0, -0.5f), false, true, true, GameUtiles.en_layer.LowDialogLayer);
            }
        }
        else
        {
            _gameObj = Singleton<AssetManager>.GetInstance.LoadEffect("01_Cardeffectshow_silver",
                base.transform, new Vector3(0, 0, -0.5f), false, true, true, GameUtiles.en_layer.LowDialogLayer);

            if(bPostReceiveRewardCard)
            {
                _bOpenAni = true;
                _bChoose = true;
                StartCoroutine(ShowAppearEffect());
            }
        }

        Singleton<GameUtiles>.GetInstance.EffectScaler(_gameObj.transform);
    }
	

    /// <summary>
    /// Stores the current local position as the drift center. Drift only starts when _screenRate is
    /// at least 1, but touch is enabled one second later either way.
    /// </summary>
    public void SetPosition()
    {
        _position = this.transform.localPosition;
        if (_screenRate >= 1.0f)
        {
            RecheckPosition();
        }
        Invoke("ReadyToTouch", 1.0f);
    }

    /// <summary>
    /// One drift step. It restarts itself through callWhenFinished and stops only once _bChoose is
    /// set. x picks 2 to 9 units in either direction, trimmed so the current x plus the offset
    /// stays within 2 of the center; the target is then the center plus that offset. y moves 2 to 4
    /// units in the _up direction, clamped to ±10. The duration is twice the y distance, so moving
    /// up 3 from y 0 takes 6 s.
    /// </summary>
    private void RecheckPosition()
    {
        if (_bChoose == true) return;

        float _positionx = Random.Range(2, 10);
        float _positiony = Random.Range(2, 5);

        if (Random.Range(0, 2) == 0)
        {
            _positionx = -_positionx;
        }

        if (_up == false)
        {
            _positiony = -_positiony;     
        }

        float _leftright = gameObject.transform.localPosition.x + _positionx;

        if (_leftright > _position.x + 2f)
        {
            _positionx = _position.x + 2f - gameObject.transform.localPosition.x;
        }

        if (_leftright < _position.x - 2f)
        {
            _positionx = _position.x - 2f - gameObject.transform.localPosition.x;
        }

        float _basey = transform.localPosition.y + _positiony;

        if (_basey<-10)
        {
            _basey = -10;
        }

        if (_basey>10)
        {
            _basey = 10;
        }

        float _rangey = Mathf.Abs(transform.localPosition.y - _basey);
        float _positionTime = _rangey * 2;

        _keyframe[0] = new Keyframe(0, 0, 0, 0);
        _keyframe[1] = new Keyframe(_positionTime, 1, 0, 0);

        TweenPosition tweenPosition = TweenPosition.Begin(gameObject, _positionTime, new Vector3(
            _position.x + _positionx, _basey, _position.z));

        tweenPosition.eventReceiver = this.gameObject;
        tweenPosition.eventReceiver = this.gameObject;
        tweenPosition.method = UITweener.Method.EaseInOut;
        tweenPosition.callWhenFinished = "RecheckPosition";

        // The next step goes the other way vertically.
        _up = !_up;
    }
	
    /// <summary>
    /// Called by name through Invoke in SetPosition.
    /// </summary>
    public void ReadyToTouch()
    {
        _bReady = true;
    }
}
