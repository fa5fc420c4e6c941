/*
 * Runs a booster-pack opening popup, from building the card objects to closing or rebuying.
 * InitializeUI is a coroutine that destroys any earlier cards, creates one card prefab per card
 * id, records unseen ids in the "NewCardList" PlayerPrefs entry, and waits for each card to
 * refresh. SpreadCards plays an open effect per card and lays the cards out in a row. Touch input
 * opens cards one by one, and Update runs the screen shake set by ShakeScreen; once a shake ends
 * with every card chosen, ShowButtons offers Done or repurchase. Both buttons end in FinishAni,
 * where the shared _bQuit flag picks between fading out (ending in DisableObject) and a wallet
 * check before TryToRepurchase; isClick blocks button and button-panel handling until SpreadCards
 * has finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Control_Popup_BoosterPackEffect : MonoBehaviour
{
	/// <summary>
	/// Camera used for touch raycasts; if none is assigned, Awake looks it up under
	/// "LowDialogUIRoot", and TouchControl does nothing while it is null.
	/// </summary>
	Camera _camera;
	/// <summary>
	/// Shared big-card detail panel, created once by PrepareBigInfo and reused for every card
	/// shown.
	/// </summary>
	GameObject _cardBigInfoObj;
	
	public GameObject _repurchaseButtonGroup;
	public GameObject _repurchaseQuitButton;
	public GameObject _repurchaseButton;
	public GameObject _recieveDone;
	public UILabel _recieveDone_label;
	public GameObject _blockModal;

	public GameObject[] cardObj;
	public UISprite moneyType;

	float _delta_x, _delta_x_Total;
	bool _bPost;
	/// <summary>
	/// True when the popup is closing (Done) and false when it is repurchasing; FinishAni reads it
	/// to choose its branch.
	/// </summary>
	bool _bQuit;
	/// <summary>
	/// Set when the player accepts the not-enough-gems dialog, so that DisableObject opens the
	/// gem/gold tab after the fade-out.
	/// </summary>
	bool _bMoveGemGold;
	public bool bDrag;

	private float _limitWidth;
	
	private Quaternion _rotate_Amount;

	public UILabel _rePurchasePrice;

	/// <summary>
	/// _shakeTime is the shake time left in seconds, _shakeRange is the offset radius, and
	/// _screenRate scales every layout distance in SpreadCards.
	/// </summary>
	float _shakeTime, _shakeRange, _screenRate;
	bool _isShake;
	/// <summary>
	/// Counts ShakeScreen calls since the last InitializeUI.
	/// </summary>
	int _rotateCount;

	/// <summary>
	/// Name of the object under the finger when a press starts; TouchEnd opens a card only if the
	/// release lands on the same name.
	/// </summary>
	private string _hoveredObjName;

	float _startPoint;
	/// <summary>
	/// Input gate: true blocks ShowButtons and both buttons. Awake sets it, SpreadCards clears it
	/// once the cards are in place, and each button press sets it again.
	/// </summary>
	bool isClick;

	private bool bRateSmall;
	
	/// <summary>
	/// When true, a diamond purchase still has cards left to show, so the popup offers a "see the
	/// rest" button instead of repurchase.
	/// </summary>
	private bool bAnySpareCard = false;
	
	/// <summary>
	/// Every card id the player owns, plus the new ids added during InitializeUI, so CheckNewCard
	/// treats a repeated card in the same pack as already known.
	/// </summary>
	private List<int> allCardSeqList;
	
	private bool _mouseState = false;

    //**************************************************************************************************
	// Unity Methods
	//**************************************************************************************************
	void Awake()
	{
		isClick = true;
		_bMoveGemGold = false;
		_limitWidth = 0.6f;
		_shakeTime = 0.1f;
		_startPoint = 0f;
		// The screen rate is read once here, so layout done later in SpreadCards uses the value
		// from when the popup woke.
		_screenRate = Singleton<GameUtiles>.GetInstance.GetScreenRate();
		allCardSeqList = new List<int>();
		
 		if(_camera == null)
		{
			_camera = GameObject.Find("LowDialogUIRoot").transform.Find("Camera").GetComponent<Camera>();
		}
		
		// Must run after allCardSeqList is created above, because it appends to that list.
		GetMyAllCardList();
	}
	
	private void GetMyAllCardList()
	{
		// The owned-card string is comma-separated; for example "12,7," gives [12, 7].
		string[] arrCardList = Singleton<GameData>.GetInstance.cards._allCard.Split(',');
		
		// Empty entries, such as the one after a trailing comma, are skipped. A non-numeric entry
		// makes Convert.ToInt32 throw.
		for(int i=0; i<arrCardList.Length; i++)
		{
			if(!string.IsNullOrEmpty(arrCardList[i]))
			{
				allCardSeqList.Add(Convert.ToInt32(arrCardList[i].ToString()));
			}
		}
	}
	
	//**************************************************************************************************
	// Public Methods
	//**************************************************************************************************
	public IEnumerator InitializeUI(List<object> _cardlist, bool bPost, bool _bAnySpareCard)
	{
		_rotateCount = 0;
		bAnySpareCard = _bAnySpareCard;
		
		// A purchase from the shop (not the post) fades the block modal to 0.9 alpha over 0.3
		// seconds.
		if(!bPost)
		{
			TweenAlpha tAlpha = TweenAlpha.Begin(_blockModal,0.3f,0.9f);
			tAlpha.eventReceiver = this.gameObject;
			tAlpha.method = UITweener.Method.Linear;
		}
		
		gameObject.SetActive(true);
		_bPost = bPost;
		// Resets the close/repurchase choice from any earlier opening of this popup.
		_bQuit = false;
		_hoveredObjName = string.Empty;
		
		_repurchaseButtonGroup.SetActive(false);
		_recieveDone.SetActive(false);
		
		// Removes the cards of the previous pack; each is unparented first so it leaves this
		// transform's children at once rather than at end of frame.
		if(cardObj.Length > 0) {
			for(int i = 0; i < cardObj.Length;i++)
			{
				if(cardObj[i] != null)
				{
					GameObject itemObj = cardObj[i];
					itemObj.transform.parent = null;
					DestroyObject(itemObj);
				}								
			}
		}
		
		cardObj = null;

		cardObj = new GameObject[_cardlist.Count];
		
		
		for(int i = 0; i < _cardlist.Count ; i++) {
			// Each card gets its index appended to the prefab clone name, e.g.
			// "CardBoosterItem(Clone)2", so names stay unique for the hover-name match in
			// TouchEnd.
			GameObject itemObj = Instantiate(Resources.Load("Prefabs/Shop/CardBoosterItem"), Vector3.zero, Quaternion.identity) as GameObject;
			itemObj.name = itemObj.name.ToString() + i.ToString();
	        itemObj.transform.parent = transform;
	        // Cards start at zero scale and stay hidden until SpreadCards scales them to 0.7 times
	        // the screen rate.
	        itemObj.transform.localScale = Vector3.zero;
	        itemObj.transform.localPosition = Vector3.zero;
	        cardObj[i] = itemObj;

			
			CardInfo info = new CardInfo();
			List<string[]> _cardInfo;
			// The card id must exist in _cardDictionary; the first row of its entry feeds
			// InitializeCardInfo.
			Singleton<AssetManager>.GetInstance._cardDictionary.TryGetValue(Convert.ToInt32(_cardlist[i].ToString()), out _cardInfo);
			info.InitializeCardInfo(_cardInfo[0]);
			
			// An unseen card id is appended to the "NewCardList" preference, with a comma only
			// between entries, e.g. "" becomes "15" and "15" becomes "15,22".
			if(CheckNewCard(info._seq))
			{
				string newCardstr = PlayerPrefs.GetString("NewCardList", string.Empty);
					
				if(newCardstr.Trim() == string.Empty || newCardstr.Trim() == null)
				{
					newCardstr += info._seq;
				}
				else
				{
					newCardstr = newCardstr + "," + info._seq;
				}
				
				// Adding the id here makes a second copy of the same card in this pack count as
				// known, so it is written to the preference only once.
				allCardSeqList.Add(info._seq);
				PlayerPrefs.SetString("NewCardList", newCardstr);
			}
			
			// Waiting for each card in turn means the cards refresh one after another, not all at
			// once.
			yield return StartCoroutine(cardObj[i].GetComponent<Control_Boosterpack_Card>().RefreshInfo(info, _bPost));
			
			if(!_bPost)
			{
				GameUtiles.ChangeLayersRecursively(cardObj[i].transform, GameUtiles.en_layer.LowDialogLayer.ToString());
			}
			else
			{
				GameUtiles.ChangeLayersRecursively(cardObj[i].transform, GameUtiles.en_layer.LowDialogLayer.ToString());
			}
		}
		
		// Turns on this popup's collider and turns off the block modal's, so presses now reach the
		// cards; ShowButtons reverses this.
		PrepareBigInfo();
		SetBlockModal(false);
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
	}

	/// <summary>
	/// Creates the big-card panel only on first use, inactive, under "DialogParent";
	/// ShowCardBigInfo relies on it existing.
	/// </summary>
	private void PrepareBigInfo(){
		if(_cardBigInfoObj == null) {
			_cardBigInfoObj = Instantiate(Resources.Load("Prefabs/Battle/CardInfo"),Vector3.zero, Quaternion.identity) as GameObject;
	        _cardBigInfoObj.transform.parent = GameObject.Find("DialogParent").transform;
	        _cardBigInfoObj.transform.localScale = Vector3.one;
	        _cardBigInfoObj.transform.localPosition = new Vector3(0f ,0f,- 280);
			_cardBigInfoObj.SetActive(false);
		}
	}
	
	/// <summary>
	/// Used for the post path: it makes the block modal nearly invisible and fades the popup's own
	/// "ModalBackGround" from 0.1 to 0.5 alpha over 0.3 seconds.
	/// </summary>
	public void PreparePostEffect()
	{
		_blockModal.GetComponent<UISprite>().alpha = 0.01f;
		GameObject modalBG = transform.Find ("ModalBackGround").gameObject;
		modalBG.GetComponent<UISprite>().alpha = 0.1f;
		
		TweenAlpha tAlpha = TweenAlpha.Begin(modalBG.gameObject,0.3f,0.5f);
		tAlpha.eventReceiver = this.gameObject;
		tAlpha.method = UITweener.Method.Linear;
	}
	
	/// <summary>
	/// Waits 1.5 seconds after the open sound, spawns the effects, waits 0.5 seconds, then places
	/// the cards. Example at screen rate 1 with 3 cards: start x = -500 + (5-3)*125 = -250, step
	/// 250, giving -250, 0 and 250; 5 cards span -500 to 500, so any count up to five is centred on
	/// zero.
	/// </summary>
	public IEnumerator SpreadCards(bool bPostReceiveRewardCard = false)
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("CardPack_Open", 0.001f, 1.0f));
		yield return new WaitForSeconds(1.5f);
		int _startpoint_x = -(int)(500f * _screenRate) + (5-cardObj.Length)*((int)(125f * _screenRate));
		for(int i = 0; i < cardObj.Length; i ++)
		{
			GameObject effect_packOpen = null;
			// A shop purchase picks its effect by pay type; any pay type other than diamond or
			// gold leaves the effect null, which is why scaling is skipped for null below.
			if(!_bPost)
			{
				if(Singleton<ShopUI>.GetInstance.purchaseItemInfo._PayType == en_payType.diamond) //다이아전용
					effect_packOpen = Singleton<AssetManager>.GetInstance.LoadEffect("01_Cardeffectshow", transform, new Vector3(_startpoint_x + (i * ((int)(250f * _screenRate))) , 0, -0.5f), false, true, true, GameUtiles.en_layer.DialogLayer);
				else if(Singleton<ShopUI>.GetInstance.purchaseItemInfo._PayType == en_payType.gold)
					effect_packOpen = Singleton<AssetManager>.GetInstance.LoadEffect("01_Cardeffectshow_silver", transform, new Vector3(_startpoint_x + (i * ((int)(250f * _screenRate))) , 0, -0.5f), false, true, true, GameUtiles.en_layer.DialogLayer);
			}
			else
			{
				effect_packOpen = Singleton<AssetManager>.GetInstance.LoadEffect("01_Cardeffectshow_silver", transform, new Vector3(_startpoint_x + (i * ((int)(250f * _screenRate))) , 0, -0.5f), false, true, true, GameUtiles.en_layer.LowDialogLayer);
			}
			
			cardObj[i].GetComponent<Control_Boosterpack_Card>().CheckStartPosition(bPostReceiveRewardCard);
			if(effect_packOpen != null)
				Singleton<GameUtiles>.GetInstance.EffectScaler(effect_packOpen.transform);
		}
		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < cardObj.Length; i ++)
		{
           	// Cards sit at z = -250, in front of the pack effects spawned at z = -0.5.
           	cardObj[i].transform.localPosition = new Vector3(_startpoint_x + (i * ((int)(250f * _screenRate))), 0, -250f);
			cardObj[i].transform.localScale = Vector3.one * 0.7f * _screenRate;
			cardObj[i].GetComponent<Control_Boosterpack_Card>().SetPosition();
		}
		// Opens input only now, after every card has its final position.
		isClick = false;
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("CardPack_Standing", 0.001f, 1.0f));
		if(_bPost)
		{
			Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
			if(Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(207))
				StartCoroutine(Singleton<TutorialManager>.GetInstance.ShowMcTutorial(207));
		}else if(Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.tuto_scene == TutorialUtil.en_tuto_scene.shop){
			if(Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(408)){
				Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
				StartCoroutine(Singleton<TutorialManager>.GetInstance.ShowMcTutorial(408));
			}
		}else
			Singleton<TutorialManager>.GetInstance.TurnOffTutorial();
		
		// Hands control back to whichever screen started the effect, the shop UI if present,
		// otherwise the message detail popup.
		if(GameObject.Find("02_ShopUI") != null)
		{
			StartCoroutine(Singleton<ShopUI>.GetInstance.RemoveBoosterPackEffect());
		}
		else if(GameObject.Find("Popup_MessageDetail"))
		{
			StartCoroutine(GameObject.Find("Popup_MessageDetail").GetComponent<Control_Popup_MsgDetail>().RemoveBoosterPackEffect());
		}
		// The final wait delays callers that yield on this coroutine by another 1.5 seconds.
		yield return new WaitForSeconds(1.5f);
	}
	
	//**************************************************************************************************
	// Private Methods
	//**************************************************************************************************	
	void SetBlockModal(bool bshow)
	{
		gameObject.GetComponent<BoxCollider>().enabled = !bshow;
		_blockModal.GetComponent<BoxCollider>().enabled = bshow;
	}
	
	/// <summary>
	/// On release, a drag ratio above -0.8 of 60% of the screen width sets the rotation target;
	/// both drag totals are then reset for the next press.
	/// </summary>
	void OnPress(bool isPress)
	{
		if(isPress == false)
		{
			if(_delta_x_Total / (Screen.width * _limitWidth) > -0.8f)
			{
				_rotate_Amount = new Quaternion(0, 180, 0, 0);
			}
			_delta_x = 0;
			_delta_x_Total = 0;
		}
	}
	
	/// <summary>
	/// Opens every unopened card one after another, 0.5 seconds apart, marking each as chosen
	/// before its effect starts.
	/// </summary>
	IEnumerator RotateAni()
	{
		for(int i = 0; i < cardObj.Length; i ++)
		{
			if(!cardObj[i].GetComponent<Control_Boosterpack_Card>()._bChoose)
			{
				cardObj[i].GetComponent<Control_Boosterpack_Card>()._bChoose = true;
				StartCoroutine(cardObj[i].GetComponent<Control_Boosterpack_Card>().ShowAppearEffect());
				yield return new WaitForSeconds(0.5f);
			}
		}
	}

	/// <summary>
	/// Called from Update once every card is open. Diamond packs with spare cards get only a
	/// fixed-label Done button; other diamond and all gold packs show the repurchase group, priced
	/// at _Sale_Price when _EventType is 2 and otherwise _Price; any other pay type, and every post
	/// opening, get only Done.
	/// </summary>
	void ShowButtons()
	{
		if(isClick)return;
		if(!_bPost)
		{
			if(Singleton<ShopUI>.GetInstance.purchaseItemInfo._PayType == en_payType.diamond) //다이아전용
			{
				if( bAnySpareCard )
				{
					_recieveDone_label.text = "나머지 카드 확인 하기";
					_recieveDone.SetActive( true );
				}
				else
				{
					_recieveDone_label.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Done");
					_repurchaseButtonGroup.SetActive(true);
					int _price = Singleton<ShopUI>.GetInstance.purchaseItemInfo._EventType == 2 ? Singleton<ShopUI>.GetInstance.purchaseItemInfo._Sale_Price : Singleton<ShopUI>.GetInstance.purchaseItemInfo._Price;
					_rePurchasePrice.text = _price.ToString();
					moneyType.spriteName = "icon_gem";
				}
			}
			else if(Singleton<ShopUI>.GetInstance.purchaseItemInfo._PayType == en_payType.gold)
			{
				_repurchaseButtonGroup.SetActive(true);
				int _price = Singleton<ShopUI>.GetInstance.purchaseItemInfo._EventType == 2 ? Singleton<ShopUI>.GetInstance.purchaseItemInfo._Sale_Price : Singleton<ShopUI>.GetInstance.purchaseItemInfo._Price;
				_rePurchasePrice.text = _price.ToString();
				moneyType.spriteName = "icon_coin";
			}
			else
			{
				_recieveDone.SetActive(true);
			}
		}
		else
		{
			_recieveDone.SetActive(true);
		}	
		
		//다른스텝은 튜토리얼 끔
		if(!_bPost)
		{
			Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
			if(Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.tuto_scene == TutorialUtil.en_tuto_scene.shop)
			{
				if(Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(409))
				{
					_shakeTime = 0f;
					_shakeRange = 0f;
					_isShake = false;
					
					_repurchaseButtonGroup.SetActive(false);
					_recieveDone.SetActive(true);
					
					StartCoroutine(Singleton<TutorialManager>.GetInstance.ShowMcTutorial(409));
				}
			}
			else
				Singleton<TutorialManager>.GetInstance.TurnOffTutorial();
		}	
		
		SetBlockModal(true);
	}
	
	#region Button
	/// <summary>
	/// Sets _bQuit before FinishAni so that it fades out and does not try to repurchase.
	/// </summary>
	public void OnButtonDown_Done()
	{
		if(isClick)return;
		isClick = true;
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button",0.001f,1.0f));
		_bQuit = true;
		StartCoroutine(FinishAni());
	}

	/// <summary>
	/// Both buttons run this: every card plays its disappear effect, then after 1.5 seconds _bQuit
	/// decides between closing and the repurchase check.
	/// </summary>
	IEnumerator FinishAni()
	{
		_repurchaseButtonGroup.SetActive(false);
		_recieveDone.SetActive(false);
		for(int i = 0; i < cardObj.Length; i ++)
		{cardObj[i].GetComponent<Control_Boosterpack_Card>().ShowDisappearEffect();}
		yield return new WaitForSeconds(1.5f);
		if(_bQuit)
		{
			TweenAlpha tAlpha = TweenAlpha.Begin(_blockModal,0.3f,0);
			tAlpha.eventReceiver = this.gameObject;
			tAlpha.method = UITweener.Method.Linear;
			// The tween calls DisableObject by name when the fade ends, so renaming that method
			// breaks closing.
			tAlpha.callWhenFinished = "DisableObject";
			
			//poppack씬은 이상한 짓 하지 않기
			if(Application.loadedLevelName.Equals((int)GameElements.en_scene.Shop + GameElements.en_scene.Shop.ToString()))
			{
				Singleton<SceneControlManager>.GetInstance.shop_status = SceneControlManager.en_shop_status.main;
				if(Singleton<GameData>.GetInstance.user.tutorial < 5)
	 				Singleton<TutorialManager>.GetInstance.tutoUICpmpo.ShowArrowPoint(false);
			}
		}
		else
		{
			// Repurchase: the price rule is the same as in ShowButtons, and it is checked against
			// the matching wallet balance.
			if( Singleton<ShopUI>.GetInstance.purchaseItemInfo._PayType == en_payType.diamond || Singleton<ShopUI>.GetInstance.purchaseItemInfo._PayType == en_payType.gold)
			{
				var _price = 0;
				if( Singleton<ShopUI>.GetInstance.purchaseItemInfo._EventType == 2 )
				{
					_price = Singleton<ShopUI>.GetInstance.purchaseItemInfo._Sale_Price;
				}
				else
				{
					_price = Singleton<ShopUI>.GetInstance.purchaseItemInfo._Price;
				}
				
				if(Singleton<ShopUI>.GetInstance.purchaseItemInfo._PayType == en_payType.diamond)
				{
					if(_price > Singleton<GameData>.GetInstance.wallet._dia)
					{
						// Reopens input before the dialog so that both dialog buttons pass the
						// isClick check in OnButtonDown_Done.
						isClick = false;
						CustomDialog dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NotEnoughDia"), false);
						dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(OnButtonDown_Done), ButtonColorType.RED);
						// Confirm goes through MoveToGemGoldTab, which closes the popup and then
						// opens the gem/gold tab from DisableObject.
						dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(MoveToGemGoldTab), ButtonColorType.GREEN);
					}
					else
					{
						TryToRepurchase();
					}
				}
				else if(Singleton<ShopUI>.GetInstance.purchaseItemInfo._PayType == en_payType.gold)
				{
					if(_price > Singleton<GameData>.GetInstance.wallet._gold)
					{
						isClick = false;
						CustomDialog dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NotEnoughGold"), false);
						dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(OnButtonDown_Done), ButtonColorType.GRAY);
					}
					else
					{
						TryToRepurchase();
					}
				}
			}
			else
			{
				// A pay type without a wallet check just closes, with isClick cleared first so the
				// Done guard lets it through.
				isClick = false;
				OnButtonDown_Done();
			}
		}
	}
	
	/// <summary>
	/// Sends the buy request for the current shop item and logs analytics; the popup itself stays
	/// as it is here, and the fixed amounts in the log calls are passed as they stand.
	/// </summary>
	private void TryToRepurchase()
	{
		//poppack씬은 이상한 짓 하지 않기
		if(Application.loadedLevelName.Equals((int)GameElements.en_scene.Shop + GameElements.en_scene.Shop.ToString()))
		{
			Singleton<SceneControlManager>.GetInstance.shop_status = SceneControlManager.en_shop_status.packOpenNow;
		}

		Singleton<NetworkManager>.GetInstance.SendBuyItem(Singleton<ShopUI>.GetInstance.purchaseItemInfo._SSN, string.Empty, 0, 0);
		
		//Analytics
		if(Singleton<ShopUI>.GetInstance.purchaseItemInfo._SSN == 1001)
		{
			Toast.Analytics.GameAnalytics.traceMoneyConsumption(Singleton<ShopUI>.GetInstance.purchaseItemInfo._SSN.ToString(), "1", 1500, Singleton<GameData>.GetInstance.user.level); //다이아
		}
		else
		{
			Toast.Analytics.GameAnalytics.traceMoneyConsumption(Singleton<ShopUI>.GetInstance.purchaseItemInfo._SSN.ToString(), "0", 15, Singleton<GameData>.GetInstance.user.level); //골드
		}
		
		Toast.Analytics.GameAnalytics.traceMoneyAcquisition("Boosterpack", "2", 1, Singleton<GameData>.GetInstance.user.level);
	}
	
	/// <summary>
	/// Sets the flag before closing, because DisableObject reads it only after the fade-out tween
	/// finishes.
	/// </summary>
	private void MoveToGemGoldTab()
	{
		_bMoveGemGold = true;
		isClick = false;
		OnButtonDown_Done();
	}
	
	/// <summary>
	/// Runs from the fade tween's finish callback. The tutorial steps come first, then the gem/gold
	/// tab jump if requested, and last the teardown: a post popup destroys itself, a pack with
	/// spare cards asks ShopUI for the next booster object, and otherwise the popup is only
	/// deactivated for reuse.
	/// </summary>
	private void DisableObject()
	{
		//카드획득이 아니면 튜토리얼 종료 
		if(_bPost)
		{
			if(Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(208))
			{
				Singleton<TutorialManager>.GetInstance.ShowArrowTutorial(208, 0f);
				GameObject.Find("PopUp_Post(Clone)").GetComponent<Control_Popup_Post>().button_Close.GetComponent<BoxCollider>().enabled = true;
			}
		}
		else if(Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.tuto_scene == TutorialUtil.en_tuto_scene.shop)
		{
			if(Singleton<TutorialManager>.GetInstance._isTutorialPlay || Singleton<GameData>.GetInstance.user.tutorial < 5)
			{
				GameObject.Find("Button_ReturnToLobby").GetComponent<BoxCollider>().enabled = true;
				// While the shop tutorial runs, every item in the shop grid loses its collider, so
				// only the return-to-lobby button stays pressable.
				for(int i = 0; i < Singleton<ShopUI>.GetInstance.pGrid.transform.childCount ;++i)
					Singleton<ShopUI>.GetInstance.pGrid.transform.GetChild(i).GetComponent<BoxCollider>().enabled = false;
				
				Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
				if(Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(412))
				{
					Singleton<TutorialManager>.GetInstance.ShowArrowTutorial(412, 0f);
				}
			}
		}
		else
			Singleton<TutorialManager>.GetInstance.TurnOffTutorial();
		
		if(_bMoveGemGold)
		{
			_bMoveGemGold = false;
			isClick = false;
			Singleton<ShopUI>.GetInstance.GotoGemGoldTab();
		}

		if(_bPost)
		{
			DestroyObject(this.gameObject);
			Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.openpost;
		}
		else if( bAnySpareCard )
		{
			StartCoroutine( Singleton<ShopUI>.GetInstance.CreateBoosterObj() );
			Singleton<ShopUI>.GetInstance.SendCardItemInfo();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// True when every card has _bChoose set, and also when there are no cards at all.
	/// </summary>
	private bool CheckAllOpen()
	{
		for(int i = 0; i < cardObj.Length; i ++)
			if(!cardObj[i].GetComponent<Control_Boosterpack_Card>()._bChoose)
				return false;
		
		return true;
	}
	#endregion
	
	#region Button Repurchase
	/// <summary>
	/// Leaves _bQuit false, so FinishAni takes the repurchase branch.
	/// </summary>
	public void OnButtonDown_RePuchase()
	{
		if(isClick)return;
		isClick = true;
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button",0.001f,1.0f));
		StartCoroutine(FinishAni());
	}
	#endregion CardInfo
	
	/// <summary>
	/// Does nothing while the panel is already showing. Each card's effect object is hidden while
	/// the panel is open, and CloseBigInfo shows them again.
	/// </summary>
	public void ShowCardBigInfo(int _seq, int _subSeq)
    {
    	if(_cardBigInfoObj.activeSelf)
    		return;

		StartCoroutine (Singleton<AudioManager>.GetInstance.SetAudioClip ("Button", 0.001f, 1.0f));

		for(int i = 0 ; i < cardObj.Length; i++) {
			if(cardObj[i].GetComponent<Control_Boosterpack_Card>().EffectObj != null)
				cardObj[i].GetComponent<Control_Boosterpack_Card>().EffectObj.SetActive(false);
		}
        _cardBigInfoObj.SetActive(true);
        _cardBigInfoObj.GetComponent<Control_BigCardInfo>()._bigInfoGroup.transform.localScale = Vector3.zero;
        StartCoroutine(_cardBigInfoObj.GetComponent<Control_BigCardInfo>().Setdata(_seq,_subSeq));
    }
	
	public void CloseBigInfo()
    {
        _cardBigInfoObj.SetActive(false);
        
		for(int i = 0 ; i < cardObj.Length; i++) {
			if(cardObj[i].GetComponent<Control_Boosterpack_Card>().EffectObj != null)
				cardObj[i].GetComponent<Control_Boosterpack_Card>().EffectObj.SetActive(true);
		}	
    }

	/// <summary>
	/// Each call adds 0.3 seconds to the time left and sets the radius to ten times the given
	/// value, e.g. 3 gives a 30-unit radius.
	/// </summary>
	public void ShakeScreen(int _rare)
	{
		_rotateCount++;
		_shakeTime += 0.3f;
		_shakeRange = _rare * 10;
		_isShake = true;
	}

	void Update()
	{
		if(_isShake && _shakeTime > 0f)
		{
			// Each frame the popup jumps to a random point inside a sphere of _shakeRange around
			// its origin.
			transform.localPosition = UnityEngine.Random.insideUnitSphere * _shakeRange;

			_shakeTime -= Time.deltaTime;

			// When time runs out the popup snaps back to zero. If some card is still closed,
			// _isShake stays true with no time left, so the next ShakeScreen adds 0.3 seconds to
			// whatever remains, which may be slightly negative.
			if(_shakeTime <= 0)
			{
				if(CheckAllOpen())
				{
					_shakeTime = 0f;
					_shakeRange = 0f;
					_isShake = false;

					if(Application.loadedLevelName.Equals((int)GameElements.en_scene.Shop + GameElements.en_scene.Shop.ToString()))
						 Singleton<SceneControlManager>.GetInstance.shop_status = SceneControlManager.en_shop_status.packOpenFinish;

					ShowButtons();
				}
				transform.localPosition = Vector3.zero;
			}
		}
		
        // Touch input is checked every frame, whether or not a shake is running.
        TouchControl();
	}
	
	
	void TouchControl()
    {
        if(_camera == null)
        {
            return;
        }

        // Only single-finger touches count, and a phase is handled only if the ray hits a collider
        // within 100 units, including the release.
        if (Input.touchCount == 1) {		
            Ray ray = _camera.ScreenPointToRay(Input.GetTouch(0).position);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100.0f)) {
				if (Input.GetTouch(0).phase == TouchPhase.Began) {	
					_startPoint = Input.mousePosition.x;
					TouchStart(hit);
				}
				else if (Input.GetTouch (0).phase == TouchPhase.Moved) {
					TouchMove(hit);
				}
				else if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					bDrag = false;
					TouchEnd();
				}
			}
		}
    }
	
	/// <summary>
	/// Mouse version of TouchControl: a held button keeps raycasting and sends each hit to
	/// TouchMove.
	/// </summary>
	void ClickControl()
    {
        if(_camera == null)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0)) {
        	_mouseState = true;
            Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100.0f)) {
				_startPoint = Input.mousePosition.x;
				TouchStart(hit);
			}
		}
		else if (Input.GetMouseButtonUp(0)) {
			_mouseState = false;
			bDrag = false;
			TouchEnd();
		}
		
		if(_mouseState)
		{
			Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100.0f)) {
				TouchMove(hit);
			}
		}
    }

	/// <summary>
	/// A card opens only when the object under the release is a card clone with the same name as
	/// the one recorded at press start. Every card is then sent back to its origin, whether or not
	/// one opened.
	/// </summary>
	public void TouchEnd()
	{
		if(UICamera.hoveredObject != null)
		{
			if(UICamera.hoveredObject.name.Contains("CardBoosterItem(Clone)") || UICamera.hoveredObject.name == "Popup_BoosterPackEffectObj")
			{
				if(_hoveredObjName == UICamera.hoveredObject.name && _hoveredObjName.Contains("CardBoosterItem(Clone)"))
				{
					UICamera.hoveredObject.GetComponent<Control_Boosterpack_Card>()._bChoose = true;
					StartCoroutine(UICamera.hoveredObject.GetComponent<Control_Boosterpack_Card>().ShowAppearEffect());
				}
			}
		}
		
		for(int i = 0; i < cardObj.Length; ++i)
		{
			if(cardObj[i] != null)
				cardObj[i].GetComponent<Control_Boosterpack_Card>().BackToOrigin();
		}
	}

	void TouchMove(RaycastHit hit)
	{
		// Only objects with a booster card component are dragged, using the first touch's x
		// position.
		if(UICamera.hoveredObject != null && UICamera.hoveredObject.GetComponent<Control_Boosterpack_Card>() != null)
		{
			UICamera.hoveredObject.GetComponent<Control_Boosterpack_Card>().DragCard(Input.GetTouch (0).position.x);
		}
	}
	
	/// <summary>
	/// Stores the press x on the card for its drag and records the hovered name for the match in
	/// TouchEnd.
	/// </summary>
	void TouchStart(RaycastHit touchHit)
	{
		if(UICamera.hoveredObject != null)
		{
			if(UICamera.hoveredObject.GetComponent<Control_Boosterpack_Card>() != null)
			{
				UICamera.hoveredObject.GetComponent<Control_Boosterpack_Card>()._startPosit = Input.mousePosition.x;
			}
			_hoveredObjName = UICamera.hoveredObject.name;
		}
	}
	
	/// <summary>
	/// Linear search of the owned and already-seen ids; true means the id has not been seen.
	/// </summary>
	private bool CheckNewCard(int _seq)
	{
		for(int i=0; i<allCardSeqList.Count; i++)
		{
			if(allCardSeqList[i] == _seq)
			{
				return false;
			}
		}
		
		return true;
	}
}
