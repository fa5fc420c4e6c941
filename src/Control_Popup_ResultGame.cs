/*
 * Runs the end-of-match result popup as a chain of NGUI tweens, timed Invoke calls and coroutines.
 * Awake collapses or hides every piece. SetData stores the match result, fills the labels and
 * starts a background fade. Each tween's callWhenFinished or an Invoke then names the next step:
 * the window slides in, the portrait settles, the background, ribbon and tamer groups bounce in,
 * and ReadyToCount arms Update to add the awarded experience tick by tick. Next comes a card
 * reveal, then the commit button. OnButtonDown_Yes then returns to the lobby, or hides the panel
 * for the class result or a completed mission. Every step is reached through a method name in a
 * string, so renaming any of these methods breaks the chain without a compile error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Control_Popup_ResultGame : MonoBehaviour {

    public GameObject _blockBG;

	//// 전체 컨트롤
	public GameObject _dialogWindow;
	public GameObject _title_ribbonImg;
	public GameObject _title_backImg;
	public GameObject _portrait;
	/// <summary>
	/// Found in Awake and re-parented under the local tamer so it frames the tamer's head for the
	/// portrait.
	/// </summary>
	GameObject _protrait_camera;

    public GameObject resultPanel;
    public GameObject popupBG;
	public GameObject postImage;

    public GameObject tamerInfoGroup;

    public GameObject tamerLvGroup;
    public GameObject tamerExpGroup;
    public GameObject tamerNeedExpGroup;

	public GameObject _opForgiveObj;
	public UILabel _opForgiveComment;

    public UILabel tamerLv_txt;
    public UILabel tamerCurExp_txt;
	public UILabel tamerExp_AddAmount_txt;
	public UILabel tamerNeedExpAmount_txt;
    public UISprite tamerFilledExp_img;

    public GameObject rankinfoGroup;
    public GameObject myMedalGroup;
    public GameObject advanceMedalGroup;
	public UISprite rankimg;
    public GameObject myMedalBG;
    public GameObject advanceMedalBG;
    public GameObject addMedalpointObj;
	public GameObject subMedalpointObj;
	public GameObject classResultObj;
    public GameObject GetCard;
	public GameObject GetCard_effect;
	
    public GameObject missionItem;

	public GameObject quitButton;

	public UILabel myMedalValue;
	public UILabel advanceMedalValue;
	public GameObject _commitButton;

	// 흔들기
    bool isShake;
    /// <summary>
    /// Seconds of shaking left; Update counts it down and ShakeScene sets it.
    /// </summary>
    float ShakeTime;
    /// <summary>
    /// Radius of the random offset applied to popupBG on each frame of shaking.
    /// </summary>
    float ShakeRange;

    /// <summary>
    /// Used only by the CountType 1 branch, which spreads this time over awardExp ticks.
    /// </summary>
    private float CountTime = 0.5f;
    /// <summary>
    /// Starts at -1 so the first ReadyToCount call moves it to 0, the experience-counting phase.
    /// </summary>
    private int CountType = -1 ;
    /// <summary>
    /// Never assigned in this class, so every tween given this method uses the enum's default
    /// value.
    /// </summary>
    private  UITweener.Method method;
    private  UITweener.Method bouncemethod = UITweener.Method.BounceIn;
    bool isWin = false;
    bool isCount = false;
    bool bforgive = false;
    /// <summary>
    /// Gates the class-up branches in CheckRankUp, ScaleAniNextuserClass, ShowCompleteEffect and
    /// StopPostAni3; StopPostAni3 clears it so they run once.
    /// </summary>
    bool buserClassUp = false;

    /// <summary>
    /// Medals still needed for the next class: the threshold in rank[3] minus the user's current
    /// medal count.
    /// </summary>
    int nextWin;

	/// <summary>
	/// Experience counted so far in the current counting run; counting stops once it reaches
	/// awardExp.
	/// </summary>
	float accountNum;
    /// <summary>
    /// Experience added on each counting tick, set in ReadyToCount and clamped in Update on the
    /// final tick.
    /// </summary>
    float addcnt;
    /// <summary>
    /// Accumulates ten times the frame time and is compared with deltaCountTime to decide when a
    /// tick happens.
    /// </summary>
    private float elapsedTime = 0f;
    private float deltaCountTime = 0f;

    int awardExp = 0;
    int awardCardIdx = 0;

	private int _userClass;
    private int grade;
    private int gradepoint;

    void Awake()
    {
        // The portrait camera is set up only when the board has a TamerCamera child; otherwise the
        // portrait has no live camera feed.
        if (GameObject.Find("3D_GameBoard").transform.FindChild("TamerCamera") != null)
        {
            _protrait_camera = GameObject.Find("3D_GameBoard").transform.FindChild("TamerCamera").gameObject;
            _protrait_camera.SetActive(true);

            // The neck bone is the anchor for the camera offset below, so the camera follows the
            // tamer model's proportions.
            Transform _tamer_head = GameObject.Find("Tamer_my").transform.Find("04_Card_Creature/Tamer/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck");
            _protrait_camera.transform.parent = GameObject.Find("Tamer_my").transform;
            _protrait_camera.transform.localPosition = _tamer_head.localPosition + new Vector3(-10f, 30f, -265);
            _protrait_camera.transform.localEulerAngles = new Vector3(0f,2f,0f);
        }
        else { }
		// Hides the selection panel so it does not show through the result popup.
		if(GameObject.Find("SelectionPanel"))
		{
			GameObject.Find("SelectionPanel").SetActive(false);
		}

        // Starts the window off to the side; MoveAniHoleObj slides it in to x = -20 and
        // MoveAniHoleObj2 settles it at 0.
        _dialogWindow.transform.localPosition = new Vector3(1200f, 0f, 0f);
        _dialogWindow.transform.localScale = Vector3.one;

        // Zero y scale keeps the background flat until ScaleAniBG bounces it to full size.
        popupBG.transform.localScale = new Vector3(1f, 0f, 0f);

        // Starts large and low; ScaleAniTamerBG shrinks it to scale 1 at the origin.
        _portrait.transform.localScale = new Vector3(2f, 2f, 2f);
        _portrait.transform.localPosition = new Vector3(0f, -410f, 0f);

        // Zero x scale hides both title images until ScaleAniRibbon grows them.
        _title_ribbonImg.transform.localScale = new Vector3(0f, 1f, 0f);
		_title_backImg.transform.localScale = new Vector3(0f, 1f, 0f);
		
		_opForgiveObj.SetActive(false);

        GetCard.SetActive(false);
        postImage.SetActive(false);

        // Each group zeroed here is grown back to Vector3.one by a later bounce tween, so its
        // later appearance depends on this starting state.
        missionItem.transform.localScale = Vector3.zero;

        tamerExpGroup.transform.localScale = Vector3.zero;
        tamerLvGroup.transform.localScale = Vector3.zero;
        tamerNeedExpGroup.transform.localScale = Vector3.zero;

        rankimg.transform.localScale = Vector3.zero;
        myMedalBG.transform.localScale = Vector3.zero;
        advanceMedalBG.transform.localScale = Vector3.zero;
        rankinfoGroup.transform.localScale = Vector3.zero;

        // The +1 and -1 medal markers stay hidden until ScaleEXPGroup or CheckRankUp shows and
        // slides them.
        addMedalpointObj.SetActive(false);
		subMedalpointObj.SetActive(false);

        _commitButton.SetActive(false);
		quitButton.SetActive(false);
    }

    /// <summary>
    /// Entry point that starts the whole sequence; it depends on Awake having already collapsed the
    /// widgets it later grows.
    /// </summary>
    public void SetData(bool _isWin, int _addexp, int _grade, int _gradepoint, int _cardidx, bool _bforgive)    
    {
		isWin = _isWin;
        bforgive = _bforgive;
		awardExp = _addexp;
        awardCardIdx = _cardidx;
        grade = _grade;
        gradepoint = _gradepoint;

		// A snapshot of the class, used for the rank lookup here and replaced in
		// ScaleAniNextuserClass after a class-up.
		_userClass = Singleton<GameData>.GetInstance.user.userClass;

		if (isWin)
		{
			StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Result_ResultWin", 0.001f, 1.0f));

            // Only Korean and English pick a ribbon sprite; for any other language the ribbon
            // keeps the sprite set in the scene.
            if (Singleton<GameData>.GetInstance._languageEnum == GameElements.en_language.Korean)
            {
                _title_ribbonImg.GetComponent<UISprite>().spriteName = "banner_victory_kr";
            }
            else if (Singleton<GameData>.GetInstance._languageEnum == GameElements.en_language.English)
            {
                _title_ribbonImg.GetComponent<UISprite>().spriteName = "banner_victory";
            }

            _title_backImg.GetComponent<UISprite>().spriteName = "banner_victory_bg";
		}
		else
		{
			StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Result_ResultDefeat", 0.001f, 1.0f));

            if (Singleton<GameData>.GetInstance._languageEnum == GameElements.en_language.Korean)
            {
                _title_ribbonImg.GetComponent<UISprite>().spriteName = "banner_defeat_kr";
            }
            else if (Singleton<GameData>.GetInstance._languageEnum == GameElements.en_language.English)
            {
                _title_ribbonImg.GetComponent<UISprite>().spriteName = "banner_defeat";
            }
            
			_title_backImg.GetComponent<UISprite>().spriteName = "banner_defeat_bg";
		}

        // With no experience awarded, the "+N" label is hidden rather than showing "+ 0".
        if (awardExp == 0)
        {
			tamerExp_AddAmount_txt.gameObject.SetActive(false);
        }
        else
        {
			tamerExp_AddAmount_txt.text = "+ " + awardExp.ToString();
        }
		
        myMedalValue.text = Singleton<GameData>.GetInstance.user.medal.ToString();
        
        string[] rank;
        // The class table is keyed by class plus two and column 3 holds the medal threshold.
        // Example: class 1 reads key 3; a threshold of 30 with 22 medals gives nextWin = 8.
        Singleton<AssetManager>.GetInstance._userClassDictionary.TryGetValue(_userClass + 2, out rank);

        nextWin = System.Convert.ToInt32(rank[3]) - Singleton<GameData>.GetInstance.user.medal;

        advanceMedalValue.text = nextWin.ToString();
        
        CountTime = 0.5f;

        tamerLv_txt.text = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].level.ToString();
        tamerCurExp_txt.text = ((int)Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].exp).ToString();
        // Experience needed for the next level is level * 2 + 4. Example: level 5 needs 14, so 7
        // experience fills the bar to 0.5.
        tamerNeedExpAmount_txt.text = ((Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].level * 2) + 4).ToString();
        int tamerin_NeedexpAmount = (Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].level * 2) + 4; // 총 필요 경험치 값
        tamerLv_txt.text = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].level.ToString();
        tamerFilledExp_img.fillAmount = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].exp / (float)tamerin_NeedexpAmount;
        rankimg.spriteName = Singleton<GameUtiles>.GetInstance.GetRankSpriteName(Singleton<GameData>.GetInstance.user.userClass);

		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("result_popup_3", 0.001f, 1.0f));
		
		// Fading the blocker to 0.7 alpha is the first link; its finish callback starts
		// MoveAniHoleObj.
		TweenAlpha alphaTween = TweenAlpha.Begin(_blockBG.gameObject, 0.1f, 0.7f);
		alphaTween.method = method;
		alphaTween.eventReceiver = this.gameObject;
		alphaTween.callWhenFinished = "MoveAniHoleObj";
		alphaTween.delay = 0.01f;
    }

	void MoveAniHoleObj()
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Result_BackGround_1", 0.001f, 1.0f));

		// Sliding to x = -20 and then to 0 in MoveAniHoleObj2 gives a small overshoot before the
		// window settles.
		TweenPosition posTween = TweenPosition.Begin(_dialogWindow, 0.2f, new Vector3(-20f, 0f, 0f));
		posTween.method = method;
		posTween.eventReceiver = this.gameObject;
		posTween.callWhenFinished = "MoveAniHoleObj2";
		posTween.delay = 0.1f;
	}
	void MoveAniHoleObj2()
	{
		TweenPosition posTween = TweenPosition.Begin(_dialogWindow, 0.1f, new Vector3(0f, 0f, 0f));
		posTween.method = method;
		posTween.eventReceiver = this.gameObject;

		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Result_BackGround_2", 0.001f, 1.0f));

		// A short pulse to 2.2; ScaleAniTamerBG then shrinks the portrait to 1.
		TweenScale scaleTween = TweenScale.Begin(_portrait, 0.1f, new Vector3(2.2f, 2.2f, 1.0f));
		scaleTween.method = method;
		scaleTween.eventReceiver = this.gameObject;
		scaleTween.delay = 0.2f;

        // Timed with Invoke rather than a tween callback, so the next step starts 0.4 s later
        // whatever the tweens are doing.
        Invoke("ScaleAniTamerBG", 0.4f);
	}

    void ScaleAniTamerBG()
    {
        // Both portrait tweens wait 0.05 s, then shrink it to scale 1 and move it to the origin
        // together.
        TweenScale scaleTween = TweenScale.Begin(_portrait, 0.05f, new Vector3(1.0f, 1.0f, 1.0f));
        scaleTween.method = method;
        scaleTween.eventReceiver = this.gameObject;
        scaleTween.delay = 0.05f;
		
		TweenPosition posTween = TweenPosition.Begin(_portrait, 0.1f, new Vector3(0f, 0f, 0f));
		posTween.method = method;
		posTween.eventReceiver = this.gameObject;
		posTween.delay = 0.05f;
		
		// 강퇴시 대사 변경
		if(Singleton<BattleManager>.GetInstance.bOpForgive == true)
		{
			// Random.Range with integer bounds excludes the upper bound, so this picks 1 or 2. The
			// line key combines the tamer's csn with that number.
			int _getrandomess = Random.Range(1,3);
			string keycaster = string.Empty;
			_opForgiveComment.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Forgive" + Singleton<BattleManager>.GetInstance.myTamerCompo.csn.ToString() + "_" + _getrandomess.ToString());
			_opForgiveObj.SetActive(true);
		}
        // The background only bounces in 0.8 s later, which leaves time to read the forfeit line.
        Invoke("ScaleAniBG", 0.8f);
    }

	void ScaleAniBG()
	{
		// Bouncing the background to full size triggers ScaleAniRibbon when it finishes.
		TweenScale scaleTween = TweenScale.Begin(popupBG, 0.2f, new Vector3(1.0f, 1.0f, 1.0f));
		scaleTween.method = bouncemethod;
		scaleTween.eventReceiver = this.gameObject;
		scaleTween.callWhenFinished = "ScaleAniRibbon";
	}

	void ScaleAniRibbon()
	{
		if (isWin)
		{
			StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("result_popup_3", 0.001f, 1.0f));
			// The victory and defeat effects differ only in asset name and vertical offset, 0
			// versus 20.
			Singleton<AssetManager>.GetInstance.LoadEffect(
				"00_Ui_results_victory", transform, new Vector3(0f, 0f, 0f),
				false, false, true, GameUtiles.en_layer.DialogLayer);
		}
		else
		{
			StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("result_popup_3", 0.001f, 1.0f));
			Singleton<AssetManager>.GetInstance.LoadEffect(
				"01_Ui_results_defeat", transform, new Vector3(0f, 20f, 0f),
				false, false, true, GameUtiles.en_layer.DialogLayer);
		}
		
		TweenScale backScaleTween = TweenScale.Begin(_title_backImg, 0.4f, new Vector3(1f, 1f, 1f));
		backScaleTween.method = bouncemethod;
		backScaleTween.eventReceiver = this.gameObject;
		backScaleTween.delay = 0.1f;
		
		// Started as a coroutine, so the tamer groups animate while the ribbon tween below is
		// still playing.
		StartCoroutine(ScaleTamerInfoGroup());
		
		TweenScale scaleTween = TweenScale.Begin(_title_ribbonImg, 0.2f, new Vector3(1f, 1f, 1f));
		scaleTween.method = bouncemethod;
		scaleTween.eventReceiver = this.gameObject;
	}

    IEnumerator ScaleTamerInfoGroup()
    {
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("result_popup_3", 0.001f, 1.0f));
		// Level appears after 0.1 s; the current and needed experience groups appear together
		// after 0.3 s.
		TweenScale lvScaleTween = TweenScale.Begin(tamerLvGroup.gameObject, 0.1f, Vector3.one);
		lvScaleTween.method = bouncemethod;
		lvScaleTween.eventReceiver = this.gameObject;
		lvScaleTween.delay = 0.1f;
		
		TweenScale expScaleTween = TweenScale.Begin(tamerExpGroup.gameObject, 0.1f, Vector3.one);
		expScaleTween.method = bouncemethod;
		expScaleTween.eventReceiver = this.gameObject;
		expScaleTween.delay = 0.3f;

		TweenScale needexpScaleTween = TweenScale.Begin(tamerNeedExpGroup.gameObject, 0.1f, Vector3.one);
		needexpScaleTween.method = bouncemethod;
		needexpScaleTween.eventReceiver = this.gameObject;
		needexpScaleTween.delay = 0.3f;
        
        yield return new WaitForSeconds(0.3f);
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("result_popup_3", 0.001f, 1.0f));

        // ReadyToCount runs about 0.5 s after this coroutine starts and arms the experience count
        // in Update.
        Invoke("ReadyToCount", 0.2f);
    }
	
	/// <summary>
	/// Started by Update when counting ends with a card award. It shows the card, hides it after 2
	/// s, and pulses postImage, whose tween finish leads to ShowGiveToCardPack2.
	/// </summary>
	IEnumerator ShowGiveToCardPack()
	{
		yield return new WaitForSeconds(1.5f);
		
		GetCard.SetActive(true);
		GetCard.transform.localScale = Vector3.zero;
		List<string[]> _cardInfo;
		// The card entry holds a list of rows; only the first row builds the displayed card.
		Singleton<AssetManager>.GetInstance._cardDictionary.TryGetValue(awardCardIdx, out _cardInfo);
		CardInfo cardinfo = new CardInfo();
		cardinfo.InitializeCardInfo(_cardInfo[0]);
        cardinfo.Cnt = 1;
		StartCoroutine(GetCard.GetComponent<Control_CardItem>().RefreshInfo(cardinfo, false));
		GetCard.transform.localScale = Vector3.one * 0.95f;
        
		// Stored so ShowGiveToCardPack2 can destroy the effect when the reveal ends.
		GetCard_effect =  Singleton<AssetManager>.GetInstance.LoadEffect(
    				"28_UI_Cardget", GameObject.Find("DialogParent").transform, new Vector3(0f, 15f, -200f), false, false, true, GameUtiles.en_layer.DialogLayer);

        postImage.SetActive(true);

		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("result_popup_3", 0.001f, 1.0f));

        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("28_UI_cardget", 0.001f, 1.0f));

		// Counts from this point, so the card disappears 0.5 s after the postImage pulse below
		// starts.
		Invoke("HideCardObject", 2.0f);
		
		yield return new WaitForSeconds(1.5f);
		
		postImage.gameObject.transform.localScale = Vector3.one;

		TweenScale postScale = TweenScale.Begin(postImage, 0.2f, Vector3.one * 1.4f);
        postScale.eventReceiver = this.gameObject;
        postScale.style = UITweener.Style.Once;
		postScale.callWhenFinished = "ShowGiveToCardPack2" ;
	}

	void HideCardObject()
	{
		GetCard.SetActive(false);
	}
	void ShowGiveToCardPack2()
	{
		// Shrinks postImage to nothing, then calls Disappear_TamerInfoGroup a second later.
		TweenScale postScale = TweenScale.Begin(postImage, 0.1f, Vector3.zero);
		postScale.eventReceiver = this.gameObject;
		postScale.style = UITweener.Style.Once;
		postScale.delay = 0.1f;
		Invoke("Disappear_TamerInfoGroup", 1f);
		
		// Relies on ShowGiveToCardPack having stored the effect object, since that coroutine is
		// the only caller of this method.
		DestroyObject(GetCard_effect.gameObject);
	}
	
	void Disappear_TamerInfoGroup()
	{
		// Practice and friend matches only enable the commit button; other modes go through
		// ShowCommitButton, which also shrinks postImage and hides the -1 marker.
		if (GameData.GameMode == GameElements.en_mode.practice
                || GameData.GameMode == GameElements.en_mode.multiPlay_friend)
		{
			_commitButton.SetActive(true);
		}
		else
		{
			ShowCommitButton();
		}
	}

	/// <summary>
	/// Grows the rank group and rank image, then chains to ScaleGoldGroup and ScaleEXPGroup at 0.5
	/// s intervals.
	/// </summary>
	void ScaleRankInfoGroup()
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("result_popup_3", 0.001f, 1.0f));
		rankinfoGroup.SetActive(true);
		
		TweenScale scaleTween = TweenScale.Begin(rankinfoGroup.gameObject, 0.2f, Vector3.one);
		scaleTween.method = bouncemethod;
		scaleTween.eventReceiver = this.gameObject;
		
		TweenScale rankscaleTween = TweenScale.Begin(rankimg.gameObject, 0.1f, Vector3.one);
		rankscaleTween.method = bouncemethod;
		rankscaleTween.eventReceiver = this.gameObject;
		rankscaleTween.delay = 0.2f;

		Invoke("ScaleGoldGroup", 0.5f);
	}

	/// <summary>
	/// A win adds one medal to the user data here. On a class-up the rank image shrinks and is
	/// replaced in ScaleAniNextuserClass; otherwise the -1 marker slides and the commit button
	/// shows.
	/// </summary>
	void CheckRankUp()
	{
		addMedalpointObj.SetActive(false);
		if (isWin)
		{
			Singleton<GameData>.GetInstance.user.medal += 1;
			if (buserClassUp)
			{
				Singleton<GameData>.GetInstance.user.userClass += 1;
				// Shrinking the rank image to zero first lets ScaleAniNextuserClass swap the
				// sprite while it is hidden.
				TweenScale rankscaleTween = TweenScale.Begin(rankimg.gameObject, 0.1f, Vector3.zero);
				rankscaleTween.method = bouncemethod;
				rankscaleTween.eventReceiver = this.gameObject;
				rankscaleTween.callWhenFinished = "ScaleAniNextuserClass";
				rankscaleTween.delay = 0.1f;

				StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_LevelUp", 0.001f, 1.0f));
                string effectname = "26_UI_ClassUp";
			    if (Singleton<GameData>.GetInstance._languageEnum == GameElements.en_language.Korean)
                {
                    effectname = "26_UI_ClassUp_kr";
                }
				Singleton<AssetManager>.GetInstance.LoadEffect(
    				effectname, transform, new Vector3(0f, 150f, 0f),
					false, true, true, GameUtiles.en_layer.none);
			}
			else
			{
				subMedalpointObj.SetActive(true);
				TweenPosition posTween = TweenPosition.Begin(subMedalpointObj, 0.5f, new Vector3(60f, -40f, 0f));
				posTween.method = UITweener.Method.EaseInOut;
				posTween.eventReceiver = this.gameObject;
				posTween.callWhenFinished = "ShowCommitButton";

				// 승강전 특별 케이스.
				_commitButton.SetActive(true);
			}
		}
        else
        {
            _commitButton.SetActive(true);
		}

    }
	
	/// <summary>
	/// After a class-up, ShowCompleteEffect runs next instead of ShowCommitButton.
	/// </summary>
	void ScaleAniNextuserClass()
	{
		string callWhenFinishedMethodName = "ShowCommitButton";
		if (buserClassUp)
		{
            callWhenFinishedMethodName = "ShowCompleteEffect";
			subMedalpointObj.SetActive(false);
		}

		TweenScale rankscaleTween = TweenScale.Begin(rankimg.gameObject, 0.1f, Vector3.one);
		rankscaleTween.method = bouncemethod;
		rankscaleTween.eventReceiver = this.gameObject;
		rankscaleTween.callWhenFinished = callWhenFinishedMethodName;

		// Rereads the class raised in CheckRankUp so the sprite and the next threshold match the
		// new class.
		_userClass = Singleton<GameData>.GetInstance.user.userClass;
		rankimg.spriteName = Singleton<GameUtiles>.GetInstance.GetRankSpriteName(_userClass);

		string[] rank;
		Singleton<AssetManager>.GetInstance._userClassDictionary.TryGetValue(_userClass + 2, out rank);

		// Computes from the medal count already raised in CheckRankUp, with one more medal
		// subtracted.
		nextWin = System.Convert.ToInt32(rank[3]) - Singleton<GameData>.GetInstance.user.medal - 1;
		advanceMedalValue.text = nextWin.ToString();
	}

	void ShowCommitButton()
	{
		// Also used as a tween callback, so it shrinks any visible postImage along with showing
		// the commit button.
		TweenScale scaleTween = TweenScale.Begin(postImage.gameObject, 0.1f, Vector3.zero);
		scaleTween.method = bouncemethod;
		scaleTween.eventReceiver = this.gameObject;

        subMedalpointObj.SetActive(false);
		_commitButton.SetActive(true);
	}

	void ScaleGoldGroup()
    {
        myMedalGroup.SetActive(true);

		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("result_popup_3", 0.001f, 1.0f));
		
		// Tweens the rank group to the scale it already has, then bounces in the medal count and
		// its background.
		TweenScale scaleTween = TweenScale.Begin(rankinfoGroup.gameObject, 0.1f , Vector3.one);
        scaleTween.method = method;
        scaleTween.eventReceiver = this.gameObject;
        scaleTween.delay = 0.1f;
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("result_popup_3", 0.001f, 1.0f));

        TweenScale goldScaleTween = TweenScale.Begin(myMedalGroup.gameObject, 0.2f , Vector3.one);
        goldScaleTween.method = bouncemethod;
        goldScaleTween.eventReceiver = this.gameObject;
        goldScaleTween.delay = 0.1f;
        
        TweenScale goldBGScaleTween = TweenScale.Begin(myMedalBG, 0.1f, Vector3.one);
        goldBGScaleTween.method = bouncemethod;
        goldBGScaleTween.eventReceiver = this.gameObject;
        goldBGScaleTween.delay = 0.2f;

        Invoke("ScaleEXPGroup", 0.5f);
    }

    void ScaleEXPGroup()
    {
        advanceMedalGroup.SetActive(true);
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("result_popup_3", 0.001f, 1.0f));

        TweenScale goldScaleTween = TweenScale.Begin(advanceMedalGroup.gameObject, 0.2f, Vector3.one);
        goldScaleTween.method = bouncemethod;
        goldScaleTween.eventReceiver = this.gameObject;
        goldScaleTween.delay = 0.1f;

		TweenScale goldBGScaleTween = TweenScale.Begin(advanceMedalBG, 0.1f, Vector3.one);
		goldBGScaleTween.method = bouncemethod;
		goldBGScaleTween.eventReceiver = this.gameObject;
		goldBGScaleTween.delay = 0.2f;

		// On a win the label shows the medal count plus one while the +1 marker slides in; the
		// stored count rises only in CheckRankUp.
		if (isWin)
		{
			addMedalpointObj.SetActive(true);
			TweenPosition posTween = TweenPosition.Begin(addMedalpointObj, 1, new Vector3(60f, 20f, 0f));
			posTween.method = UITweener.Method.EaseInOut;
			posTween.eventReceiver = this.gameObject;

			myMedalValue.text = (Singleton<GameData>.GetInstance.user.medal + 1).ToString();
		}
    }

    /// <summary>
    /// Each call moves to the next counting phase, resets the running total and lets Update count
    /// again.
    /// </summary>
    void ReadyToCount()
    {
        CountType += 1;
        accountNum = 0;
        if (CountType == 0)
        {
            // Update adds ten times the frame time to elapsedTime, so a 0.1 threshold gives one
            // tick per 0.01 s of game time. At 60 fps that is one tick per frame.
            deltaCountTime = 0.1f;

            // Above 10 experience, each tick adds awardExp / 20, so the counting takes about 20
            // ticks. Example: 40 experience adds 2 per tick.
            if (awardExp > 10)
			{	
    			addcnt = awardExp / 20f;
            }
			else
			{
                // Both branches divide by 20, so small awards also count in about 20 ticks; for
                // example, 5 experience adds 0.25 per tick. Zero stops counting on the first tick.
                if (awardExp == 0)
				{
                    addcnt = 0;	
                }
				else
				{
		    		addcnt = (awardExp / 20f);		
                }
            }

            StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Result_BackGround_7", 0.001f, 1.0f));
        }
        else if (CountType == 1)
        {
            StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Result_BackGround_8", 0.001f, 1.0f));

			// Spreads CountTime over the award. Example: 0.5 / 10 experience gives a 0.05
			// threshold.
			deltaCountTime = CountTime / awardExp;
        }
        isCount = true;
    }

    /// <summary>
    /// Bounces the whole panel up to 1.1 before HideResultPanelAniEnd shrinks it to zero.
    /// </summary>
    public void HideResultPanelAni()
    {
		TweenScale scaleTween = TweenScale.Begin(resultPanel, 0.1f, Vector3.one * 1.1f);
		scaleTween.method = bouncemethod;
		scaleTween.eventReceiver = this.gameObject; 
		scaleTween.callWhenFinished = "HideResultPanelAniEnd";
        scaleTween.delay = 0.1f;
    }

	void HideResultPanelAniEnd()
	{
		TweenScale scaleTween = TweenScale.Begin(resultPanel, 0.1f, Vector3.zero);
		scaleTween.method = bouncemethod;
		scaleTween.delay = 0.1f;

        // Ranked matches hand over to the class result screen with the stored grade values. Other
        // modes receive CheckCompleteMission as the shrink tween's finish callback.
        if(GameData.GameMode == GameElements.en_mode.multiPlay_rank)
        {
            StartCoroutine(classResultObj.GetComponent<Control_ClassResult>().InitializeUI(grade, gradepoint));
        }
        else
        {
		    scaleTween.eventReceiver = this.gameObject;
		    scaleTween.callWhenFinished = "CheckCompleteMission";
        }
	}

    /// <summary>
    /// Shows only the first completed mission per call. The quit button appears when none is queued
    /// or when the first index has no matching mission.
    /// </summary>
    public void CheckCompleteMission()
    {
        if (Singleton<MissionManager>.GetInstance.CompleteMissionSeqList.Count > 0)
        {

            MissionInfo _mis = Singleton<MissionManager>.GetInstance.CheckContain_IDX_Mission(Singleton<MissionManager>.GetInstance.CompleteMissionSeqList[0]);

            if(_mis != null)
            {
                StartCoroutine(HideAniCompleteMission(_mis));
            }
            else
            {
                quitButton.SetActive(true);
            }
        }
        else
        {
            quitButton.SetActive(true);
        }

    }

    IEnumerator HideAniCompleteMission(MissionInfo msinfo)
    {
        // Shrinks the mission box, waits for that to finish, then re-centres and refills it with
        // the mission.
        TweenScale scaleTween = TweenScale.Begin(missionItem, 0.1f, Vector3.zero);
        scaleTween.method = bouncemethod;
		scaleTween.eventReceiver = this.gameObject;
		scaleTween.delay = 0.1f;

		yield return new WaitForSeconds(0.3f);
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("result_popup_3", 0.001f, 1.0f));

		missionItem.transform.localPosition = Vector2.zero;

        StartCoroutine(missionItem.GetComponent<Control_MissionboxItem>().initialize(msinfo, true));

        // Removing the shown index lets a later call show the next completed mission.
        Singleton<MissionManager>.GetInstance.CompleteMissionSeqList.Remove(msinfo.MissionIdx);
    }
    
	/// <summary>
	/// Starts a ping-pong pulse of postImage between 1 and 1.4 after 1 s. StopPostAni ends it 3 s
	/// later.
	/// </summary>
	public void ShowCompleteEffect()
	{
		if (buserClassUp)
		{
			Singleton<AssetManager>.GetInstance.LoadEffect(
				"25_UI_Goldget", transform, new Vector3(0f, 0f, 0f), false, true, true, GameUtiles.en_layer.none);
		}
		
		postImage.transform.localScale = Vector3.one;
		postImage.SetActive(true);
		
		TweenScale scaleTween = TweenScale.Begin(postImage, 0.2f, Vector3.one * 1.4f);
        scaleTween.eventReceiver = gameObject;
        scaleTween.style = UITweener.Style.PingPong;
		scaleTween.delay = 1f;
		scaleTween.from = Vector3.one;
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("25_UI_goldget", 0.001f, 1.0f));

		Invoke("StopPostAni", 3f);
	}
	
	void StopPostAni()
	{
		// Changes the TweenScale that TweenScale.Begin left on postImage so it plays once to scale
		// 1 instead of repeating.
		postImage.GetComponent<TweenScale>().to = Vector3.one;
        postImage.GetComponent<TweenScale>().style = UITweener.Style.Once;
        postImage.GetComponent<TweenScale>().delay = 0;
        postImage.GetComponent<TweenScale>().enabled = true;
		
		Invoke("StopPostAni2", 0.2f);
	}
	
	void StopPostAni2()
	{
		// Restarts the same tween so it grows linearly to 1.2, and calls StopPostAni3 when done.
		postImage.GetComponent<TweenScale>().ResetToBeginning();
		
		postImage.GetComponent<TweenScale>().to = Vector3.one * 1.2f;
        postImage.GetComponent<TweenScale>().enabled = true;
		postImage.GetComponent<TweenScale>().method = UITweener.Method.Linear;
		postImage.GetComponent<TweenScale>().eventReceiver = gameObject;
		postImage.GetComponent<TweenScale>().callWhenFinished = "StopPostAni3";
	}
	
	void StopPostAni3()
	{
		// The empty callback name when there is no class-up leaves the shrink tween with no
		// follow-up step.
		string callFuncForFinishAni = string.Empty;
		
		if (buserClassUp)
		{
			callFuncForFinishAni = "ShowCommitButton";
		}
		
		postImage.GetComponent<TweenScale>().ResetToBeginning();
		postImage.GetComponent<TweenScale>().from = Vector3.one * 1.2f;
        postImage.GetComponent<TweenScale>().to = Vector3.zero;
		postImage.GetComponent<TweenScale>().method = UITweener.Method.Linear;
		postImage.GetComponent<TweenScale>().eventReceiver = gameObject;
		postImage.GetComponent<TweenScale>().callWhenFinished = callFuncForFinishAni;
        postImage.GetComponent<TweenScale>().enabled = true;

		// Without a class-up the mission check runs at once. With one, postImage is hidden and the
		// commit button shown instead.
		if (buserClassUp == false)
		{
			CheckCompleteMission();
		}
		else
		{
			postImage.SetActive(false);
			ShowCommitButton();
		}
		buserClassUp = false;
	}

	public void Update()
	{
        // Shakes popupBG to a random point within ShakeRange of the origin each frame until
        // ShakeTime runs out.
        if (isShake && ShakeTime > 0)
		{
            popupBG.transform.localPosition = Random.insideUnitSphere * ShakeRange;
            ShakeTime -= Time.deltaTime / 1f;
            
			if (ShakeTime <= 0)
			{
				ShakeTime = 0f;
				ShakeRange = 0f;
				isShake = false;
			}
        }

        if (isCount)
        {
            // The factor of ten makes a 0.1 threshold equal 0.01 s of game time per tick.
            elapsedTime += (Time.deltaTime / 1f) * 10f;
            if (elapsedTime >= deltaCountTime)
            {
                elapsedTime = 0f;
				if (CountType == 0)
				{
					// The top level (20) or a zero step ends counting without adding experience.
					if (Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].level == 20 || addcnt == 0)
					{
						isCount = false;
						Invoke("Disappear_TamerInfoGroup", 1.5f);
					}
					else
					{
						// Recomputed on each tick from the current level, so the bar's range
						// tracks any level gained earlier in the count.
						int _tamerin_NeedexpAmount = (Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].level * 2) + 4; // 총 필요 경험치 값

						// Clamps the last step to what is left. Example: after 19.5 of 20 with a
						// 1.0 step, only 0.5 is added.
						addcnt = Mathf.Min(addcnt, awardExp - accountNum);
						accountNum += addcnt;
						// The bar shows the experience after this tick, but the number label is
						// set before AddExp, so it shows the value before this tick.
						tamerFilledExp_img.fillAmount = (Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].exp + addcnt) / (float)_tamerin_NeedexpAmount;
						tamerCurExp_txt.text = ((int)Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].exp).ToString();

						// Checks whether this tick reaches the level threshold before the
						// experience is added. If it does, the level and needed labels show the
						// next level and the bar restarts from empty.
						if (Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].exp + addcnt >= _tamerin_NeedexpAmount)
                        {
							string effectname = "27_UI_LevelUp";
							if(Singleton<GameData>.GetInstance._languageEnum == GameElements.en_language.Korean)
                            {
                                effectname = "27_UI_LevelUp_kr";
                            }

							Singleton<AssetManager>.GetInstance.LoadEffect(
    							effectname,
								transform, new Vector3(0f, 150f, 0f),
								false, true, true, GameUtiles.en_layer.none);

							StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_LevelUp", 0.001f, 1.0f));

							// Example: level 5 crossing its 14 threshold shows level 6 needing (6
							// * 2) + 4 = 16.
							tamerNeedExpAmount_txt.text = ((Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].level + 1) * 2 + 4).ToString();

							tamerLv_txt.text = (Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].level + 1).ToString();
							tamerFilledExp_img.fillAmount = 0;
						}

						// The experience is written into the character data tick by tick, so the
						// stored total grows along with the count.
						Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].AddExp(addcnt);

						// Counting ends on the tick that reaches awardExp, whose step was cut to
						// what was left; then the card reveal or the closing step follows.
						if (accountNum >= awardExp)
						{
							accountNum = awardExp;
							isCount = false;

							tamerCurExp_txt.text = ((int)Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].exp).ToString();

							// A card index of 0 means no card reward, so the flow goes straight to
							// the closing step after 1.5 s.
							if (awardCardIdx != 0)
    						{
								StartCoroutine(ShowGiveToCardPack());
    						}
    						else
    						{
    							Invoke("Disappear_TamerInfoGroup", 1.5f);
    						}
            			}

						StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("result_popup_2", 0.001f, 1.0f));
					}
				}
				else if (CountType == 1)
				{
					if (accountNum >= awardExp)
					{
						accountNum = awardExp;
						isCount = false;
					}
				}
            }
        }
    }

    /// <summary>
    /// Ignored while a shake is running, so repeated calls do not restart or extend it.
    /// </summary>
    public void ShakeScene()
    {
        if (isShake == false)
		{
        	ShakeTime = 0.3f;
        	ShakeRange = 5f;
			isShake = true;
			StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Result_BackGround_3", 0.001f, 1.0f));
		}
    }    

    /// <summary>
    /// The commit button is hidden at once, so a second press cannot repeat the transition.
    /// </summary>
    public void OnButtonDown_Yes()
	{
		_commitButton.SetActive(false);
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1.0f));

        // Pending mission rewards and ranked matches keep the popup open for the hide animation;
        // other cases go straight to the lobby.
        if (Singleton<MissionManager>.GetInstance.CompleteMissionSeqList.Count > 0)
        {
            Invoke("HideResultPanelAni", 0.2f);
        }
        else
        {
            if (GameData.GameMode != GameElements.en_mode.multiPlay_rank)
            {
                MoveToLobboy();
            }
            else
            {
                Invoke("HideResultPanelAni", 0.2f);
            }
        }
	}

    public void MoveToLobboy()
    {
		// Only non-practice modes close the game socket before returning to the lobby.
		if(GameData.GameMode == GameElements.en_mode.practice)
		{
			Singleton<BattleManager>.GetInstance.MoveToLobby();
		}
		else
		{
            Singleton<NetworkManager>.GetInstance.StartCoroutine(Singleton<NetworkManager>.GetInstance.compo_Game.SocketClose());
            Singleton<BattleManager>.GetInstance.MoveToLobby();
		}
    }
}
