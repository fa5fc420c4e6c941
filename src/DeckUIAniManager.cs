/*
 * Drives the card-deck scene's UI motion with NGUI tweens: scene entry, swapping the card book
 * with the deck-slot case, opening the deck case, and entering or leaving the
 * disassemble/manufacture view. Each step starts tweens, and one of them names the next private
 * step in callWhenFinished, so a sequence runs as a chain like EnterSceneAni → EnterSceneAni2 →
 * EnterSceneAni3. Panel x positions are computed once in Awake from the screen rate and reused by
 * every step. bBookEditMode and the outobject/inobject pair are set at the start of a chain and
 * read by its later steps, so these values must not change while a chain is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class DeckUIAniManager : Singleton<DeckUIAniManager> {


	/// <summary>
	/// Cached in Awake and used by every step; many buttons and objects toggled here belong to this
	/// scene.
	/// </summary>
	private CardDeckSetScene		pCardDeckSetScene;
	/// <summary>
	/// Copied from the scene's util in Awake, so a value set in the inspector is replaced.
	/// </summary>
	public	UITweener.Method		linear_method;

	public GameObject TopUIGroup;
	public GameObject RightUIGroup;
	public GameObject MybookCardCase;
	public GameObject CardBookObjGroup;
	public GameObject BookBottomBtnGroup;
	public GameObject DeckTitleObj;
	public GameObject MyDeckSlotCase;

	public GameObject deckCaseObj;
	public GameObject disassembleCardObj;
	public GameObject disassembleCardObjTitle;
	public GameObject button_DisassembleMode;
	public GameObject button_AssembleMode;

	/// <summary>
	/// Recomputed in Awake; a target x shared by the right panel, card case, deck title, deck case
	/// and open effect.
	/// </summary>
	public	float		rightPanel_x;
	/// <summary>
	/// Target x for the tamer-select panel and the disassemble card panel.
	/// </summary>
	private float		tamerPanel_x;

	/// <summary>
	/// Mode read by the shuffle and break-mode chains; SuffleCase and SuffleCase2 change it, and
	/// OutBreakCardMode3 resets it.
	/// </summary>
	public BookMode bBookEditMode;
	
	/// <summary>
	/// Panel slid away by the SuffleCase chain; SuffleCase picks it and SuffleCase2 moves it.
	/// </summary>
	private GameObject outobject;
	/// <summary>
	/// Panel slid in by SuffleCase2 and SuffleCase3.
	/// </summary>
	private GameObject inobject;


	/// <summary>
	/// Needs CardDeckSetScene and its pCardDeckSetUtil to exist when this runs, since both are read
	/// without a null check.
	/// </summary>
	void Awake () {
		bBookEditMode = BookMode.BOOK;

		pCardDeckSetScene = Singleton<CardDeckSetScene>.GetInstance;

		linear_method = pCardDeckSetScene.pCardDeckSetUtil.linear_method;

		float _screenRate = 1f;
		float _offSetRate = 0.1f;

		// Narrower screens get a negative offset so the panels sit further left; rates of 0.99 or
		// more use the rate as is.
		if(Singleton<GameUtiles>.GetInstance.GetScreenRate() >= 0.99f) {
			_screenRate = Singleton<GameUtiles>.GetInstance.GetScreenRate();
			_offSetRate = 0f;
		} 
		else {
			_screenRate = Singleton<GameUtiles>.GetInstance.GetScreenRate();

			if(Singleton<GameUtiles>.GetInstance.GetScreenRate() > 0.85f) {
				_offSetRate = -0.05f;
			}
			else if(Singleton<GameUtiles>.GetInstance.GetScreenRate() > 0.75f) {
				_offSetRate = -0.025f;
			}
			else {
				_offSetRate = -0.1f;
			}
		}

		// Worked example: rate 0.8 picks offset -0.025, so rightPanel_x = 470 × 0.775 = 364.25 and
		// tamerPanel_x = 450 × 0.775 = 348.75; rate 1.0 gives 470 and 450.
		rightPanel_x = 470f * (_screenRate + _offSetRate);
		tamerPanel_x = 450f * (_screenRate + _offSetRate);

		// Sets the disassemble button's state before any entry animation runs.
		DisassembleCheck();
	}


	/// <breif>
	/// 씬 처음 킬때 인 애니로 시작함.
	/// (우측 패널 > 카드케이스 > 케릭선택 UI > 덱 타이틀 UI 순으로 튀어나옴)
	/// </breif>
	public void EnterSceneAni() {
		float _anitime = 0.2f;

		// The three tweens start together; only the card case tween continues the chain.
		TweenPosition rightUIGroup = TweenPosition.Begin(RightUIGroup, _anitime, new Vector3(rightPanel_x, -40, 0));
		rightUIGroup.method = linear_method;
		rightUIGroup.eventReceiver = gameObject;
		rightUIGroup.delay = 0.1f;

		TweenPosition mybookCardCaseTween = TweenPosition.Begin(MybookCardCase, _anitime, new Vector3(rightPanel_x, -25, 0));
		mybookCardCaseTween.method = linear_method;
		mybookCardCaseTween.eventReceiver = gameObject;
		// NGUI calls this method by name on eventReceiver, so renaming EnterSceneAni2 silently
		// ends the chain.
		mybookCardCaseTween.callWhenFinished = "EnterSceneAni2";
		mybookCardCaseTween.delay = 0.1f;

		TweenPosition tamerSelectObjTween = TweenPosition.Begin(pCardDeckSetScene._tamerSelectObj, _anitime/2, new Vector3(tamerPanel_x, 180, 0));
		tamerSelectObjTween.method = linear_method;
		tamerSelectObjTween.eventReceiver = gameObject;
		tamerSelectObjTween.delay = 0.1f;
	}

	/// <summary>
	/// Tweens the same panels to the same targets again, at 0.1s, and drops the title in with a
	/// bounce to y 150.
	/// </summary>
	private void EnterSceneAni2() {
		float _anitime = 0.1f;

		TweenPosition rightUIGroup = TweenPosition.Begin(RightUIGroup, _anitime, new Vector3(rightPanel_x, -40, 0));
		rightUIGroup.method = linear_method;
		rightUIGroup.eventReceiver = gameObject;
		rightUIGroup.delay = 0.1f;

		TweenPosition mybookCardCaseTween = TweenPosition.Begin(MybookCardCase, _anitime, new Vector3(rightPanel_x, -25, 0));
		mybookCardCaseTween.method = linear_method;
		mybookCardCaseTween.eventReceiver = gameObject;
		// Continues the entry chain into EnterSceneAni3 once the card case tween ends.
		mybookCardCaseTween.callWhenFinished = "EnterSceneAni3";
		mybookCardCaseTween.delay = 0.1f;

		TweenPosition tamerSelectObjTween = TweenPosition.Begin(pCardDeckSetScene._tamerSelectObj, _anitime, new Vector3(tamerPanel_x, 180, 0));
		tamerSelectObjTween.method = linear_method;
		tamerSelectObjTween.eventReceiver = gameObject;
		tamerSelectObjTween.delay = 0.05f;

		TweenPosition bookTitleObjTween = TweenPosition.Begin(DeckTitleObj, 0.1f, new Vector3(rightPanel_x, 150, 0));
		bookTitleObjTween.method = UITweener.Method.BounceOut;
		bookTitleObjTween.eventReceiver = gameObject;
		bookTitleObjTween.delay = 0.01f;
	}

	private void EnterSceneAni3() {
		float _anitime = 0.1f;

		// Scales the bottom button group to full size.
		TweenScale BtmBtnTween = TweenScale.Begin(BookBottomBtnGroup, _anitime, new Vector3(1, 1, 1));
		BtmBtnTween.method = linear_method;
		BtmBtnTween.eventReceiver = gameObject;
		BtmBtnTween.delay = 0.1f;

		// Lifts the title from the 150 set in EnterSceneAni2 up to 160.
		TweenPosition bookTitleObjTween = TweenPosition.Begin(DeckTitleObj, 0.1f, new Vector3(rightPanel_x, 160, 0));
		bookTitleObjTween.method = linear_method;
		bookTitleObjTween.eventReceiver = gameObject;
		bookTitleObjTween.delay = 0.01f;

		// The entry chain ends by showing the deck case, which also closes the loading dialog.
		StartCoroutine(ChangeDeckProtector());
	}


	#region Change Deck Protector
	
	/// <breif>
	/// 덱케이스가 없을경우 베이스덱케이스를 가져와 카드케이스로 세팅한다. (캐릭터마다 다름)
	/// 있을경우엔 다시 보여준다.
	/// </breif>
	public IEnumerator ChangeDeckProtector() {

		// First call: the case object held by ResourceManager for the current tamer is reparented
		// and used here directly, without Instantiate.
		if(deckCaseObj == null) {

			deckCaseObj = Singleton<ResourceManager>.GetInstance.BaseCaseObj [pCardDeckSetScene.GetEditTamerIndex()];

			deckCaseObj.transform.parent = Singleton<CardDeckSetScene>.GetInstance.transform;

			// Waits for positioning and the 0.2s delay before the scene swaps the protector.
			yield return StartCoroutine(SetDeckCardCaseObj());

			pCardDeckSetScene.ChangeDeckProtector();
		} else {

			// Clears the drag stop that RotateDeckProtector sets, then shows the case again.
			MybookCardCase.GetComponent<CardProtectorDrag>()._bStop = false;
			deckCaseObj.SetActive(true);
			
		}

		// Reached on both branches, so any chain that ends here dismisses the loading dialog.
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
	}
	
	/// <breif>
	/// 케이스를 카메라에 다시 영양시킨다. (별도의 라이팅을 받기위함)
	/// </breif>
	public IEnumerator SetDeckCardCaseObj() {

		// Scale 305 is the case's shown size; OutBreakCardMode3 tweens back to this same value
		// after break mode shrinks it to zero.
		deckCaseObj.transform.localScale = new Vector3(305, 305, 305);
		deckCaseObj.transform.localEulerAngles = new Vector3(0, -180, 0);
		deckCaseObj.transform.localPosition = new Vector3(rightPanel_x, -200, -120);

		// The case gets the UI layer for its whole hierarchy, not only the root.
		GameUtiles.ChangeLayersRecursively(deckCaseObj.transform, GameUtiles.en_layer.UI.ToString());
		
		MybookCardCase.GetComponent<CardProtectorDrag>()._dragObj = deckCaseObj;
		MybookCardCase.GetComponent<CardProtectorDrag>().ShowDeckCase();


		// The case is activated only after this wait, following the drag component's ShowDeckCase
		// call.
		yield return new WaitForSeconds(0.2f);

		deckCaseObj.SetActive(true);

	}
	
	#endregion
		


	#region My deck set / book list suffle

	/// <breif>
	/// "Default" <=> "My deck slot" 
	/// "My deck slot" <=> "Book list" <=> "Manufacturing" <=> "Break" <=> "Edit deck"
	/// </breif>
	public void SuffleCase(BookMode bmode) {

		// Only EDITSET and BOOK change the mode; any other value keeps the current mode, as the
		// DISASSEMBLE and MANUFACTURE checks below expect.
		if(bmode == BookMode.EDITSET) {
			bBookEditMode = BookMode.EDIT;
		} else if(bmode == BookMode.BOOK) {
			bBookEditMode = BookMode.BOOK;
		}

		// EDIT slides the card book out and the deck-slot case in; every other mode removes deck
		// items and does the reverse.
		if(bBookEditMode == BookMode.EDIT) {
			pCardDeckSetScene._blockBG.SetActive(true);
			pCardDeckSetScene._editDeckNameImg.SetActive(true);

			outobject = Singleton<DeckUIAniManager>.GetInstance.MybookCardCase;
			inobject = Singleton<DeckUIAniManager>.GetInstance.MyDeckSlotCase;

			pCardDeckSetScene._buttonClose.SetActive(false);
		} 
		else {
			StartCoroutine(pCardDeckSetScene.RemoveAllDeckItems());

			outobject = Singleton<DeckUIAniManager>.GetInstance.MyDeckSlotCase;
			inobject = Singleton<DeckUIAniManager>.GetInstance.MybookCardCase;

			pCardDeckSetScene._buttonBack.SetActive(false);
			pCardDeckSetScene._editDeckNameImg.SetActive(false);
		}
		
		// From disassemble or manufacture the first tween is skipped and SuffleCase2 runs at once.
		if(bBookEditMode == BookMode.DISASSEMBLE || bBookEditMode == BookMode.MANUFACTURE) {
			SuffleCase2();
		} else {

			// Tweens outobject to the shared panel spot before SuffleCase2 moves it off to x 950.
			TweenPosition tween_tutorial = TweenPosition.Begin(outobject, 0.1f, new Vector3(rightPanel_x, -25, 0));
			tween_tutorial.method = linear_method;
			tween_tutorial.eventReceiver = gameObject;
			tween_tutorial.callWhenFinished = "SuffleCase2";
		}
	}
	
	private void SuffleCase2() {
		
		// Leaving disassemble or manufacture resets to BOOK and reloads the current tamer rather
		// than sliding a panel.
		if(bBookEditMode == BookMode.DISASSEMBLE || bBookEditMode == BookMode.MANUFACTURE) {
			
			bBookEditMode = BookMode.BOOK;
			
			StartCoroutine(pCardDeckSetScene.SetEditTamer(pCardDeckSetScene.GetEditTamerIndex()));
			
		} 
		else {

			TweenPosition tween_tutorial = TweenPosition.Begin(outobject, 0.1f, new Vector3(950, -25, 0));

			tween_tutorial.method = linear_method;
			tween_tutorial.eventReceiver = gameObject;
			tween_tutorial.delay = 0.1f;
		}
		
		if(bBookEditMode == BookMode.EDIT) {
			
			TweenPosition tamerSelectObjTween = TweenPosition.Begin(pCardDeckSetScene._tamerSelectObj, 0.1f, new Vector3(tamerPanel_x, 180, 0));
			tamerSelectObjTween.method = linear_method;
			tamerSelectObjTween.eventReceiver = gameObject;
			tamerSelectObjTween.delay = 0.15f;
			
			TweenPosition bookTitleObjTween = TweenPosition.Begin(DeckTitleObj, 0.05f, new Vector3(rightPanel_x, 160, 0));
			bookTitleObjTween.method = linear_method;
			bookTitleObjTween.eventReceiver = gameObject;
			bookTitleObjTween.delay = 0.1f;
		}

		// The 0.2s delay lets outobject leave first; finishing this tween calls SuffleCase3.
		TweenPosition tween_cardBook = TweenPosition.Begin(inobject, 0.1f, new Vector3(rightPanel_x, -25, 0));
		tween_cardBook.method = linear_method;
		tween_cardBook.eventReceiver = gameObject;
		tween_cardBook.callWhenFinished = "SuffleCase3";
		tween_cardBook.delay = 0.2f;
	}
	
	/// <summary>
	/// Completes the swap; the EDIT branch opens the deck, any other mode restores the book view
	/// and rebuilds the case.
	/// </summary>
	private void SuffleCase3() {
		
		TweenPosition tween_tutorial = TweenPosition.Begin(inobject, 0.1f, new Vector3(rightPanel_x, -25, 0));
		tween_tutorial.method = linear_method;
		tween_tutorial.eventReceiver = gameObject;
		tween_tutorial.delay = 0.1f;
		
		if(bBookEditMode == BookMode.EDIT) {
			
			pCardDeckSetScene._buttonBack.SetActive(true);
			
			// In EDIT the tamer panel moves up to y 360 and the title to y 255.
			TweenPosition tamerSelectObjTween = TweenPosition.Begin(pCardDeckSetScene._tamerSelectObj, 0.1f, new Vector3(tamerPanel_x, 360, 0));
			tamerSelectObjTween.method = linear_method;
			tamerSelectObjTween.eventReceiver = gameObject;
			tamerSelectObjTween.delay = 0.05f;
			
			TweenPosition bookTitleObjTween = TweenPosition.Begin(DeckTitleObj, 0.05f, new Vector3(rightPanel_x, 255, 0));
			bookTitleObjTween.method = linear_method;
			bookTitleObjTween.eventReceiver = gameObject;
			
			StartCoroutine(CreateDeckOpenEffect());
		} 
		else {
			
			pCardDeckSetScene._buttonClose.SetActive(true);
			
			TweenPosition bookTitleObjTween = TweenPosition.Begin(DeckTitleObj, 0.1f, new Vector3(rightPanel_x, 160, 0));
			bookTitleObjTween.method = linear_method;
			bookTitleObjTween.eventReceiver = gameObject;
			bookTitleObjTween.delay = 0.1f;
			
			// Brings back the deck case, which also closes the loading dialog.
			StartCoroutine(ChangeDeckProtector());
			
			button_DisassembleMode.SetActive(true);
			button_AssembleMode.SetActive(true);

			DisassembleCheck();
			
			Singleton<SceneControlManager>.GetInstance.cardbook_status = SceneControlManager.en_cardbook_status.main;
			pCardDeckSetScene.HideBlock();
		}
		
		// Checked for null here, while InDisAndAssembleCardMode and OutBreakCardMode2 call it
		// without a check.
		if(pCardDeckSetScene._tamerSelectObj != null) {
			pCardDeckSetScene._tamerSelectObj.GetComponent<Control_TamerSelect>().InitMode(bBookEditMode, 0f);
		}
	}


	/// <summary>
	/// Order: rotate the case, show the open effect in its place, play the sound, wait 3s, hide the
	/// effect and give it back to ResourceManager, then build the deck items.
	/// </summary>
	public IEnumerator CreateDeckOpenEffect() {

		yield return StartCoroutine(RotateDeckProtector());

		GameObject effect_deckOpen = Singleton<ResourceManager>.GetInstance.BaseCaseEffectObj[pCardDeckSetScene.GetEditTamerIndex()];

		// Like the case, this effect object belongs to ResourceManager and is borrowed, then
		// reparented back at the end.
		effect_deckOpen.transform.parent = pCardDeckSetScene.transform;
		effect_deckOpen.transform.localPosition = new Vector3(rightPanel_x, -200, -108);
		effect_deckOpen.transform.localScale = Vector3.one * 305f;

		GameUtiles.ChangeLayersRecursively(effect_deckOpen.transform, GameUtiles.en_layer.DialogLayer.ToString());
		effect_deckOpen.SetActive(true);

		// Hides the case while the effect plays; ChangeDeckProtector shows it again later.
		deckCaseObj.SetActive(false);

		yield return StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_CardDeckOpen", 0.001f, 1f));
		yield return new WaitForSeconds(3f);

		effect_deckOpen.SetActive(false);
		effect_deckOpen.transform.parent = Singleton<ResourceManager>.GetInstance.transform;

		yield return StartCoroutine(pCardDeckSetScene.CreateDeckItems());
		
	}
	/// <summary>
	/// Stops the case drag first so the user can't move it during the turn; ChangeDeckProtector's
	/// else branch clears the flag.
	/// </summary>
	private IEnumerator RotateDeckProtector() {

		float _anitime = 0.5f;

		MybookCardCase.GetComponent<CardProtectorDrag>()._bStop = true;

		if(Singleton<DeckUIAniManager>.GetInstance.deckCaseObj != null) {
			TweenRotation tweenRotation = TweenRotation.Begin(deckCaseObj, _anitime, new Quaternion(0, 180, 0, 0));
			tweenRotation.method = pCardDeckSetScene.pCardDeckSetUtil.linear_method;
			tweenRotation.eventReceiver = gameObject;
		}

		// Waits the tween length so the caller resumes after the rotation ends.
		yield return new WaitForSeconds(_anitime);

	}
	#endregion


	#region Break card mode	

	/// <summary>
	/// Uses bBookEditMode as already set; this method does not set the mode itself.
	/// </summary>
	public void InDisAndAssembleCardMode() {

		// Closed by InBreakeCardMode2 when the disassemble panel tween ends, at about 0.5s (0.3s
		// delay + 0.2s).
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);

		float _anitime = 0.2f;

		pCardDeckSetScene._buttonClose.SetActive(false);

		// The case shrinks to zero; OutBreakCardMode3 restores it to 305.
		TweenScale _deckCasescale = TweenScale.Begin(deckCaseObj, _anitime, Vector3.zero);
		_deckCasescale.method = linear_method;
		_deckCasescale.eventReceiver = gameObject;

		// Right panel and card case move to x 900 while the disassemble panel moves to
		// tamerPanel_x.
		TweenPosition rightUIGroup = TweenPosition.Begin(RightUIGroup, _anitime, new Vector3(900, -40, 0));
		rightUIGroup.method = linear_method;
		rightUIGroup.eventReceiver = gameObject;
		rightUIGroup.delay = 0.1f;

		TweenPosition mybookCardCaseTween = TweenPosition.Begin(MybookCardCase, _anitime, new Vector3(900, -25, 0));
		mybookCardCaseTween.method = linear_method;
		mybookCardCaseTween.eventReceiver = gameObject;
		mybookCardCaseTween.delay = 0.1f;

		TweenPosition DisassembleCardTween = TweenPosition.Begin(disassembleCardObj, _anitime, new Vector3(tamerPanel_x, 0, 0));
		DisassembleCardTween.method = linear_method;
		DisassembleCardTween.eventReceiver = gameObject;
		DisassembleCardTween.delay = 0.3f;
		// Continues the chain into InBreakeCardMode2 by method name.
		DisassembleCardTween.callWhenFinished = "InBreakeCardMode2";

		TweenPosition bookTitleObjTween = TweenPosition.Begin(DeckTitleObj, _anitime, new Vector3(rightPanel_x, 480, 0));
		bookTitleObjTween.method = linear_method;
		bookTitleObjTween.eventReceiver = gameObject;
		bookTitleObjTween.delay = 0.1f;

		pCardDeckSetScene._tamerSelectObj.GetComponent<Control_TamerSelect>().InitMode(bBookEditMode, _anitime);

		pCardDeckSetScene.pCardDestroy.InitSetUI();
	}

	private void InBreakeCardMode2() {

		TweenPosition DisassembleCardTitleTween = TweenPosition.Begin(disassembleCardObjTitle, 0.1f, new Vector3(5f, 250f, 0));
		DisassembleCardTitleTween.method = linear_method;
		DisassembleCardTitleTween.eventReceiver = gameObject;

		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();

	}


	/// <summary>
	/// Chain: OutBreakCardMode → OutBreakCardMode2 when the card case tween ends →
	/// OutBreakCardMode3 when the title tween ends, which closes the loading dialog.
	/// </summary>
	public void OutBreakCardMode() {

		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);

		pCardDeckSetScene._buttonBack.SetActive(false);

		float _anitime = 0.2f;
		
		TweenPosition rightUIGroup = TweenPosition.Begin(RightUIGroup, _anitime, new Vector3(rightPanel_x, -40, 0));
		rightUIGroup.method = linear_method;
		rightUIGroup.eventReceiver = gameObject;
		rightUIGroup.delay = 0.3f;
		
		TweenPosition mybookCardCaseTween = TweenPosition.Begin(MybookCardCase, _anitime, new Vector3(rightPanel_x, -25, 0));
		mybookCardCaseTween.method = linear_method;
		mybookCardCaseTween.eventReceiver = gameObject;
		mybookCardCaseTween.callWhenFinished = "OutBreakCardMode2";
		mybookCardCaseTween.delay = 0.3f;

		// The title returns to y 350 and the disassemble panel to x 900, reversing
		// InBreakeCardMode2 and InDisAndAssembleCardMode.
		TweenPosition DisassembleCardTitleTween = TweenPosition.Begin(disassembleCardObjTitle, 0.1f, new Vector3(5f, 350f, 0));
		DisassembleCardTitleTween.method = linear_method;
		DisassembleCardTitleTween.eventReceiver = gameObject;

		TweenPosition DisassembleCardTween = TweenPosition.Begin(disassembleCardObj, _anitime, new Vector3(900, 0, 0));
		DisassembleCardTween.method = linear_method;
		DisassembleCardTween.eventReceiver = gameObject;
		DisassembleCardTween.delay = 0.1f;
	}
	
	private void OutBreakCardMode2() {

		// Forces BOOK on the tamer panel even though bBookEditMode is reset only later, in
		// OutBreakCardMode3.
		pCardDeckSetScene._tamerSelectObj.GetComponent<Control_TamerSelect>().InitMode(BookMode.BOOK, 0f);

		TweenPosition bookTitleObjTween = TweenPosition.Begin(DeckTitleObj, 0.2f, new Vector3(rightPanel_x, 150, 0));
		bookTitleObjTween.method = linear_method;
		bookTitleObjTween.eventReceiver = gameObject;
		bookTitleObjTween.delay = 0.2f;
		bookTitleObjTween.callWhenFinished = "OutBreakCardMode3";
	}

	private void OutBreakCardMode3() {

		// Brings the case back to the 305 scale that SetDeckCardCaseObj uses.
		TweenScale _deckCasescale = TweenScale.Begin(deckCaseObj, 0.1f, Vector3.one * 305f);
		_deckCasescale.method = linear_method;
		_deckCasescale.eventReceiver = gameObject;

		TweenPosition bookTitleObjTween = TweenPosition.Begin(DeckTitleObj, 0.1f, new Vector3(rightPanel_x, 160, 0));
		bookTitleObjTween.method = linear_method;
		bookTitleObjTween.eventReceiver = gameObject;

		pCardDeckSetScene._buttonClose.SetActive(true);

		DisassembleCheck();
		
		// Both modes fill the book with a list of their own, so leaving either resets to BOOK,
		// shows both mode buttons again and rebuilds the book.
		if(bBookEditMode == BookMode.DISASSEMBLE || bBookEditMode == BookMode.MANUFACTURE) {
			bBookEditMode = BookMode.BOOK;
			button_AssembleMode.SetActive(true);
			button_DisassembleMode.SetActive(true);
			Singleton<CardDeckSetScene>.GetInstance.InitializeCardDeck();
		}

		Singleton<SceneControlManager>.GetInstance.cardbook_status = SceneControlManager.en_cardbook_status.main;
		pCardDeckSetScene.HideBlock();

		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
	}
	
	/// <summary>
	/// Greys out and disables the disassemble button while cards._allCard equals string.Empty, and
	/// enables it with a white BG otherwise.
	/// </summary>
	private void DisassembleCheck() {
		if(Singleton<GameData>.GetInstance.cards._allCard == string.Empty) {
			button_DisassembleMode.GetComponent<BoxCollider>().enabled = false;
			// Greying only changes the "BG" child sprite; the disabled BoxCollider is what blocks
			// input.
			button_DisassembleMode.transform.Find("BG").GetComponent<UISprite>().color = new Color32(107,107,107,255);
		
		} else {

			button_DisassembleMode.GetComponent<BoxCollider>().enabled = true;
			button_DisassembleMode.transform.Find("BG").GetComponent<UISprite>().color = new Color32(255,255,255,255);
		
		}
	}
	#endregion


}
