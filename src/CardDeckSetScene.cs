/*
 * Runs the card book and deck editing screen for one tamer. It keeps three card lists. allcardList
 * is the owned pool, where each entry's Cnt counts the copies not placed in the edited deck.
 * allcardFilterList holds separate copies of the pool entries that pass the current filter and is
 * shown page by page. mycardList is the deck being edited, backed by myCardSeqList, the raw
 * sequence numbers of the saved deck. Start picks the tamer and deck, and InitializeCardDeck
 * parses the owned cards half a second later. The book mode held by DeckUIAniManager then decides
 * which lists get built and drawn. Inserting, removing, auto-filling or clearing cards moves
 * counts between the pool, the filter copies and the deck by hand, saving sends the "sd" command,
 * and _isClick together with _blockBG gates input until HideBlock runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class CardDeckSetScene : Singleton<CardDeckSetScene> 
{
	#region SerializeFields
	public CardDeckSetUtil				pCardDeckSetUtil;
	public CardDeckInfoGroup				pCardDeckInfoGroup;
	public Control_ToggleButtons			pToggleButtons;
	public Control_CardDestroy			pCardDestroy;
	public GameObject						TutorialPaenl;

	/// <summary>
	/// Scroll view that holds pDeckGrid, the rows of the edited deck; SetScrollBarValue and
	/// SetScrollBarValueLow move it.
	/// </summary>
	public UIScrollView 					MyDeckpScroll;
	public UIGrid 						pDeckGrid;
	/// <summary>
	/// Shows the book position as "page / total", written at the end of every CardRefresh.
	/// </summary>
	public UILabel						TxtWholeCount;

	/// <summary>
	/// Placeholder deck row shown while a book card is dragged; DragCard puts it into the grid and
	/// DragCardFisnish or OutputCard moves it back under the scene object so the grid stops
	/// counting it.
	/// </summary>
	public GameObject 					DummySlotItem;
	public GameObject 					CardGroup;

	public UIButton buttonRecommend;
	public GameObject _buttonClose;
	public GameObject _buttonBack;
	public GameObject					_blockBG;
	public GameObject DeckInfoObj;
	public GameObject deckButtonGroup;
	public GameObject _tamerSelectObj;
	public UITexture _deckTitleBG;
	public GameObject _editDeckNameImg;

	public MydeckCardSortList pmydeckCardSortList;
	#endregion

	#region NonSerialize
	/// <summary>
	/// Card book page slots, 6 or 8 of them, found by name in Awake; every page layout and visible
	/// count in CardRefresh is based on this length.
	/// </summary>
	public Control_CardItem[] CardItem;

	/// <summary>
	/// Owned pool with one entry per card sequence number; Cnt is the number of copies not
	/// currently in the edited deck, so moving a copy into the deck lowers it and taking one out
	/// raises it.
	/// </summary>
	public List<CardInfo> allcardList							= new List<CardInfo> ();
	/// <summary>
	/// Deck being edited, one entry per sequence number with Cnt copies; its Cnt values summed give
	/// the deck total checked against the 30-card cap.
	/// </summary>
	List<CardInfo> mycardList							= new List<CardInfo> ();
	/// <summary>
	/// Filtered view of the pool built from new CardInfo copies, so every change to a pool count
	/// must be repeated here by hand, as OutputCard and RemoveAllSlots do.
	/// </summary>
	List<CardInfo> allcardFilterList					= new List<CardInfo>();
	
	/// <summary>
	/// Sequence numbers of the saved deck, one element per copy, as read by ChangeDeck; CardRefresh
	/// in EDITSET mode turns it into mycardList.
	/// </summary>
	List<int> myCardSeqList = new List<int>();
	List<int> allCardSeqList = new List<int>();

	/// <summary>
	/// Deck string sent by the last TryToSaveDeck; DeckSaveResult copies it into GameData when the
	/// server accepts it.
	/// </summary>
	string tempdeck										= string.Empty;
	/// <summary>
	/// Owned plus default cards as one comma-separated string; parsed in InitializeCardDeck and
	/// compared again in CheckCardMatch before saving.
	/// </summary>
	string _wholeCardinfo								= string.Empty;

	private GameObject MoveObj;
	private GameObject Popup_Filter;
	private GameObject CardSlotClone;

	/// <summary>
	/// True while a deck set or a mode change is in progress; OnButtonDown_RemoveAllSlot ignores
	/// clicks until CreateDeckItems or the list builders clear it.
	/// </summary>
	public bool bSettingCard;
	/// <summary>
	/// Keeps BackToOriginDeckList from running twice before the next CardRefresh clears it.
	/// </summary>
	private bool _TryBackToOrigin;
	/// <summary>
	/// Makes the next CardRefresh redraw every visible slot instead of only the slots whose card or
	/// count changed.
	/// </summary>
	private bool _bAllRefresh;
	/// <summary>
	/// Input lock: most button handlers return while it is set and set it themselves; HideBlock
	/// clears it.
	/// </summary>
	private bool _isClick;
	private bool _isCardMove;
	private bool _isShowWholeCard;
	private bool _bSortToggleTamer;
	/// <summary>
	/// When set, the next CardRefresh shows the deck count instead of refreshing the deck page; it
	/// is reset after each refresh.
	/// </summary>
	private bool _bCountDeckMode;
	/// <summary>
	/// Set whenever OutputCard or RemoveAllSlots runs, so closing in EDIT mode asks whether to
	/// save.
	/// </summary>
	private bool isAskExit;
	/// <summary>
	/// True until the first deck is opened; while set, ChangeDeck skips loading the saved deck and
	/// MakeAllcardFiltList may start the first tutorial step.
	/// </summary>
	private bool _bFirst;
	/// <summary>
	/// True when the scene was entered from the battle set screen; it changes which deck opens
	/// first and adds a black mask before leaving.
	/// </summary>
	public bool _bCameToBattleSet;

	/// <summary>
	/// One-based page of the card book; CardRefresh clamps it to _bookTotalPage, and DeckPage moves
	/// it within 1.._bookTotalPage.
	/// </summary>
	private int _bookPage;
	private int _bookTotalPage;
	/// <summary>
	/// -1 means not yet chosen; Start and SetEditTamer replace it from GameData and turn a -1 deck
	/// index into 0.
	/// </summary>
	private int _editTamerIndex = -1;
	private int _editDeckindex = -1;

	// 1280*720 6 / 1024*576 8
	private int[] cardposit6 = new int[] {-200,-10,180};
	/// <summary>
	/// Column x positions of the book slots: the 6-slot layout uses three columns scaled by the
	/// screen rate, the 8-slot layout uses four unscaled columns, and the same columns repeat for
	/// the lower row.
	/// </summary>
	private int[] cardposit8 = new int[] {-300, -110, 80, 270};

	/// <summary>
	/// Screen size over a 1280x720 reference, set in Awake; a 1920x1080 screen gives 1.5 for both.
	/// </summary>
	public float widthRate;
	public float heightRate;
	#endregion

	/// <summary>
	/// Returns the page one step right or left without changing _bookPage, held within
	/// 1.._bookTotalPage; on page 3 of 3 right returns 3, and on page 1 left returns 1.
	/// </summary>
	private int DeckPage(bool bright)
	{
		if (bright)
		{
			if (_bookPage < _bookTotalPage)
			{
				return _bookPage + 1;
			}
			else
			{
				return _bookPage;
			}
		}
		else
		{
			if (_bookPage <= 1)
			{
				return _bookPage;
			}
			else
			{
				return _bookPage - 1;
			}
		}
	}

	void Awake()
	{
		// The loading dialog opened here is closed by MakeAllcardFiltList in most modes or at the
		// end of CreateDeckItems.
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog (0);
		CardSlotClone = Resources.Load("Prefabs/CardDeck/Deck_Slot_item") as GameObject;
		
		Singleton<AssetManager>.GetInstance.LoadEffect ("17_Ui_deckbook_cardbox_effect", DummySlotItem.transform, Vector3.zero,
		                                                false, false, true, GameUtiles.en_layer.UI);

		_bSortToggleTamer = false;
		// A screen rate below 0.99 gives the six-slot book, otherwise eight slots are used.
		if (Singleton<GameUtiles> .GetInstance.GetScreenRate () < 0.99f)
		{
			CardItem = new Control_CardItem[6];
		}
		else
		{
			CardItem = new Control_CardItem[8];
		}
		
		for (int i = 0; i < CardItem.Length; i++)
		{
			// Slots are looked up by the names CardItem_1 upwards with GameObject.Find, which only
			// sees active objects, so every slot must be active at this point.
			CardItem[i] = GameObject.Find("CardItem_" + (i + 1)).GetComponent<Control_CardItem>();
		}
		

		// The dummy row starts hidden and only appears while a book card is dragged.
		DummySlotItem.SetActive(false);
		widthRate = Screen.width / 1280f;
		heightRate = Screen.height / 720f;
	}
	
	void Start()
	{
		bSettingCard = false;
		_bFirst = true;
		// Input stays locked from the start; the first refresh releases it through HideBlock.
		_isClick = true;
		_bAllRefresh = false;
		_bCountDeckMode = false;
		_TryBackToOrigin = false;
		_bCameToBattleSet = (Singleton<GameUtiles>.GetInstance.beforeScene == GameElements.en_subScene.BattleSet) ?  true : false;

		_editTamerIndex = (int)Singleton<GameData>.GetInstance.tamerIndex;

		if (!_bCameToBattleSet)
		{
			// Normal entry opens the tamer's current deck; from the battle set the deck chosen
			// there is opened and made the main deck, and _bFirst is cleared so ChangeDeck loads
			// its cards at once.
			_editDeckindex = Singleton<GameData>.GetInstance.characterList[_editTamerIndex].GetDeckIndex();
		}
		else
		{
			_bFirst = false;
			_editDeckindex = Singleton<GameData>.GetInstance.editdeckidx;
			Singleton<GameData>.GetInstance.characterList[_editTamerIndex].SetMainDeck(_editDeckindex);

		}

		if (_editDeckindex == -1)
		{
			_editDeckindex = 0;
		}
		
		StartCoroutine(SetEditTamer(_editTamerIndex));

		CardGroup.transform.localPosition = new Vector3(0f, 25f, 0f);
		// Invoke looks the method up by name, so renaming InitializeCardDeck silently stops the
		// scene from loading.
		Invoke("InitializeCardDeck", 0.5f);
	}
	
	/// <summary>
	/// Rebuilds the owned pool from GameData: each token of the joined owned and default string
	/// adds a pool entry on its first occurrence and raises Cnt on repeats, then SetAllCardinfoList
	/// continues by mode.
	/// </summary>
	public void InitializeCardDeck()
	{
		_blockBG.SetActive(true);
		// Both pool lists are cleared first so that running it again does not double the counts.
		allCardSeqList.Clear();
		allcardList.Clear();

		_wholeCardinfo = string.Empty;
		// Owned cards and default cards are joined into one string. The comma goes in only when
		// the owned part has text and is not a single space. For example "12,12,40" plus "7" gives
		// "12,12,40,7". Default cards cannot be disassembled, so that mode joins none.
		if (Singleton<GameData>.GetInstance.cards._allCard.Trim().Length > 0 )
		{
			_wholeCardinfo = Singleton<GameData>.GetInstance.cards._allCard;
		}
		
		if (Singleton<GameData>.GetInstance.cards._defaultCard.Length > 0 && Singleton<DeckUIAniManager>.GetInstance.bBookEditMode != DeckUIAniManager.BookMode.DISASSEMBLE)
		{
			if (Singleton<GameData>.GetInstance.cards._allCard.Length > 0 && Singleton<GameData>.GetInstance.cards._allCard != " ")
			{
				_wholeCardinfo += "," + Singleton<GameData>.GetInstance.cards._defaultCard;
			}
			else
			{
				_wholeCardinfo += Singleton<GameData>.GetInstance.cards._defaultCard;
			}
		}

		string[] sTemp;
		string tempstr = _wholeCardinfo.Trim();
		sTemp = tempstr.Split(',');
		// An empty string still splits into one empty token, so the first token is checked before
		// parsing; every token must then be a plain integer for Int32.Parse.
		if (sTemp != null && sTemp[0] != string.Empty)
		{
			for (int i = 0; i < sTemp.Length; i++)
			{
				int _seq = Int32.Parse(sTemp[i]);
				allCardSeqList.Add(_seq);
				CreateList (_seq, false);
			}
		}
		SetAllCardinfoList();
	}

	#region cardbook and tutorial

	/// <summary>
	/// Chooses the next step by book mode: the disassemble and manufacture modes hand list building
	/// to the sort list, and any other mode plays the enter animation after 0.05 seconds, shuffles
	/// the toggles and loads the deck.
	/// </summary>
	public void SetAllCardinfoList()
	{
		// 분해 제조모드 진입시
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.DISASSEMBLE)
		{
			pmydeckCardSortList.SetDisassembleCardList();
		}
		else if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.MANUFACTURE)
		{
			pmydeckCardSortList.SetIncludeAllExceptStarterCardList();
		}
		else
		{
			Singleton<DeckUIAniManager>.GetInstance.Invoke("EnterSceneAni", 0.05f);
			StartCoroutine(pToggleButtons.SuffleToggle());
			ChangeDeck(_editDeckindex);
		}
	}

	/// <summary>
	/// Returns the comma tokens of the current tamer's saved deck at the given index, or null when
	/// the stored string is empty or the literal "null"; the tokens are not parsed here.
	/// </summary>
	public string[] SetMyCard(int strdeckidx)
	{
		string cardlist_wholeCard = string.Empty;
		
		// A null card string is replaced by an empty one first so the Trim below can run.
		if (string.IsNullOrEmpty(Singleton<GameData>.GetInstance.characterList[_editTamerIndex].deckList[strdeckidx].card) )
		{
			Singleton<GameData>.GetInstance.characterList[_editTamerIndex].deckList[strdeckidx].card = string.Empty;
		}
		cardlist_wholeCard = Singleton<GameData>.GetInstance.characterList[_editTamerIndex].deckList[strdeckidx].card.Trim();
		
		string[] cardIndex = null;
		if( cardlist_wholeCard.Length > 0 && cardlist_wholeCard != "null" )
		{
			cardlist_wholeCard = cardlist_wholeCard.Trim();
			cardIndex = cardlist_wholeCard.Split(',');
		}
		
		return cardIndex;
	}

	//타머 카드 전체 리스트에서 덱별 리스트 만들기
	private void ChangeDeck(int _deckidx)
	{
		_blockBG.SetActive(true);

		if (myCardSeqList != null)
		{
			// This restore has to come before myCardSeqList is cleared, otherwise the old deck's
			// copies would stay out of the pool.
			for (int i = 0; i < myCardSeqList.Count; i++)
			{
				int idx = FindCardinfoIndex(myCardSeqList[i], false);
				allcardList[idx].Cnt++;
			}
		}
		
		myCardSeqList.Clear();
		_editDeckindex = _deckidx;

		// On the first visit no deck cards are loaded, so the pool keeps every copy.
		if (!_bFirst)
		{
			string[] strArr = null;
			if (Singleton<GameData>.GetInstance.characterList[_editTamerIndex].deckList.Count != 0)
			{
				strArr = SetMyCard(_editDeckindex);
			}
	
			#region 카드 스프라이트 설정
			// 타머 카드 리스트에서 선택된 덱키 부분 가져옴.
			if (strArr != null)
			{
				for (int i = 0; i < strArr.Length; i++)
				{
					myCardSeqList.Add(Convert.ToInt32(strArr[i]));
				}
			}
			#endregion
			// The next CardRefresh then shows the loaded deck size instead of refreshing the deck
			// page.
			_bCountDeckMode = true;
		}
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode != DeckUIAniManager.BookMode.DISASSEMBLE)
		{
			pCardDeckInfoGroup.RefreshDeckPage(false);
		}
		MyListApplyToAllList();
		pToggleButtons.Refresh_ToogleButtons();
	}

	//내가 만든 덱의 카드 리스트 카운트 합하기
	void MyListApplyToAllList()
	{
		for (int i = 0; i < myCardSeqList.Count; i++)
		{
			int idx = FindCardinfoIndex(myCardSeqList[i], false);

			if (idx != -1)
			{
				allcardList[idx].Cnt--;
			}
		}
		pmydeckCardSortList.InitializeCardList();
	}

	/// <summary>
	/// Fills allcardFilterList by book mode, sorts it by mana, resets to page 1 and awaits
	/// CardRefresh; the disassemble and manufacture modes are entered only after that first page is
	/// drawn.
	/// </summary>
	public IEnumerator MakeAllcardFiltList(List<int> _compareList)
	{
		List<int> tempSeqList = _compareList;

		allcardList = pCardDeckSetUtil.AscendingSortCardinfoListByMana(allcardList);
		tempSeqList = pCardDeckSetUtil.AscendingSortintegerList(tempSeqList);

		allcardFilterList.Clear();
		
		// In the edit and disassemble modes the tamer toggle is forced to its all value and the
		// compare list is not used.
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.EDITSET
		    || Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.EDIT
		    || Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.DISASSEMBLE )
		{
			List<CardInfo> templist = new List<CardInfo>();
			pToggleButtons.SetToogleIndex(pCardDeckSetUtil.MAX_TamerToggleVal );
			templist = pmydeckCardSortList.SortByTamer(allcardList, pCardDeckSetUtil.MAX_TamerToggleVal);

			for (int i = 0; i < templist.Count; i++)
			{
				CardInfo pcardinfo = new CardInfo();

				pcardinfo.InitializeCardInfo(templist[i]);
				pcardinfo.Cnt = templist[i].Cnt;
				allcardFilterList.Add(pcardinfo);
			}
			
			_bAllRefresh = true;
			
			if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.DISASSEMBLE)
			{
				bSettingCard = false;
			}
			Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
		}
		else if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.MANUFACTURE)
		{
			
			// Manufacture mode rebuilds the pool in the order of the compare list: owned entries
			// are kept as they are, and cards not owned are added from the card dictionary with
			// Cnt 0, so the book can show cards the player lacks.
			List<CardInfo> tempAllList = new List<CardInfo>();
			tempAllList.AddRange(allcardList);
			allcardList.Clear();
			pToggleButtons.SetToogleIndex(pCardDeckSetUtil.MAX_TamerToggleVal );// 토글 강제 ALL 셋팅

			int count = 0; // 정렬
			for (int i = 0; i < tempSeqList.Count; i++)
			{
				bool bContain = false;
				for (int j = 0; j < tempAllList.Count; j++)
				{
					if (tempAllList[j]._seq == tempSeqList[i])
					{
						count++;
						bContain = true;
						allcardList.Add(tempAllList[j]);
					}
				}
				if (bContain == false) 
				{
					List<string[]> _cardInfo;
					
					// The dictionary is keyed by sequence number, and the first row of the value
					// is what the new CardInfo is built from.
					Singleton<AssetManager>.GetInstance._cardDictionary.TryGetValue(tempSeqList[i], out _cardInfo);
					
					CardInfo cardinfo = new CardInfo();
					cardinfo.InitializeCardInfo(_cardInfo[0]);
					cardinfo.Cnt = 0;
					allcardList.Add(cardinfo);
				}
				Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
				
			}
			
			for (int i = 0; i < allcardList.Count; i++)
			{
				CardInfo pcardinfo = new CardInfo();

				pcardinfo.InitializeCardInfo(allcardList[i]);
				pcardinfo.Cnt = allcardList[i].Cnt;
				allcardFilterList.Add(pcardinfo);
			}
			
			// After the filter copies are made the pool is sorted by mana again, so later pool
			// lookups search by sequence number, not by position.
			allcardList = pCardDeckSetUtil.AscendingSortCardinfoListByMana(allcardList);
			_bAllRefresh = true;
			bSettingCard = false;
		}
		else
		{
			// In other modes only pool entries whose sequence number is in the compare list are
			// copied into the filter.
			for (int i = 0; i < allcardList.Count; i++)
			{
				if (tempSeqList.Contains(allcardList[i]._seq))
				{
					CardInfo pcardinfo = new CardInfo();

					pcardinfo.InitializeCardInfo(allcardList[i]);
					pcardinfo.Cnt = allcardList[i].Cnt;
					allcardFilterList.Add(pcardinfo);
				}
			}
		}

		allcardFilterList = pCardDeckSetUtil.AscendingSortCardinfoListByMana(allcardFilterList);
		
		_bookPage = 1;

		// The first cardbook tutorial step is set up only on the first visit and while the
		// tutorial counter is below 5.
		if (_bFirst && Singleton<GameData>.GetInstance.user.tutorial < 5 )
		{
			Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.tuto_scene = TutorialUtil.en_tuto_scene.cardbook;
			Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
			if (Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(303 ) )
			{
				StartCoroutine(Singleton<TutorialManager>.GetInstance.ShowMcTutorial(303));
			}
			
		}

		// Waiting here makes sure the first page is drawn before the disassemble or manufacture
		// mode takes over.
		yield return StartCoroutine(CardRefresh());
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.DISASSEMBLE
		    || Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.MANUFACTURE )
		{
			Singleton<DeckUIAniManager>.GetInstance.InDisAndAssembleCardMode();
		}
		
	}
	
	/// <summary>
	/// Adds one copy of a card to the deck list when bInDeck is set, or to the pool otherwise: an
	/// existing entry gets Cnt raised, and a missing one is built from the first card dictionary
	/// row and appended.
	/// </summary>
	public void CreateList(int _seq, bool bInDeck) // 카드 리스트를 만듬
	{
		if (bInDeck == true)
		{
			bool isIndex = false;
			for (int i = 0; i < mycardList.Count; i++)
			{
				if ( mycardList[i]._seq == _seq)
				{
					int idx = FindCardinfoIndex(_seq, true);
					mycardList[idx].Cnt++;
					isIndex = true;
					break;
				}
			}
			if (isIndex == false)
			{
				List<string[]> _cardInfo;
				
				Singleton<AssetManager>.GetInstance._cardDictionary.TryGetValue (_seq, out _cardInfo);

				CardInfo cardinfo = new CardInfo();
				cardinfo.InitializeCardInfo(_cardInfo[0]);
				mycardList.Add(cardinfo);
			}
		}
		else
		{
			bool isIndex = false;
			for (int i = 0; i < allcardList.Count; i++)
			{
				if (allcardList[i]._seq == _seq)
				{
					int idx = FindCardinfoIndex(_seq, false);
					allcardList[idx].Cnt++;
					isIndex = true;
					break;
				}
			}
			if (isIndex == false)
			{
				List<string[]> _cardInfo;
				
				Singleton<AssetManager>.GetInstance._cardDictionary.TryGetValue (_seq, out _cardInfo);

				CardInfo cardinfo = new CardInfo();
				cardinfo.InitializeCardInfo(_cardInfo[0]);
				allcardList.Add(cardinfo);
			}
		}
	}

	/// <summary>
	/// Moves one copy between the deck and the pool. With isDeckCard set the copy leaves the deck
	/// and returns to the pool; without it the copy goes from the pool into the deck, if the
	/// 30-card cap and the card's limit allow.
	/// </summary>
	public IEnumerator OutputCard(CardInfo _cardinfo, bool isDeckCard)
	{
		int idx = FindCardinfoIndex(_cardinfo._seq, isDeckCard);
		// 내 덱에서 카드 제거
		if (isDeckCard) // 카드 들어왔을 떄
		{
			if (idx != -1)
			{
				// With more than one copy only the count drops and that row is redrawn; the last
				// copy removes the entry and destroys the dragged row.
				if (mycardList[idx].Cnt > 1)
				{
					mycardList[idx].Cnt--;
					// The dummy row is moved out of the grid so it does not take a place among the
					// deck rows.
					DummySlotItem.transform.parent = this.transform;
					StartCoroutine(RefreshMyCardDeckList(mycardList[idx]));
				}
				else
				{
					mycardList.RemoveAt(idx);
					if (MoveObj != null)
					{
						DestroyObject(MoveObj);
					}
				}
				
				int allcardlistidx = FindCardinfoIndex(_cardinfo._seq, false);
				int allcardfilterlistidx = FindfilterCardinfoIndex(_cardinfo._seq);
				
				//전체 리스트가 존재하면 카운트 증가
				if (allcardlistidx != -1)
				{
					allcardList[allcardlistidx].Cnt++;
					if (allcardfilterlistidx != -1)
					{
						allcardFilterList[allcardfilterlistidx].Cnt++;
					}	
				}
				else
				{
					// If the pool has no entry for this card, a new one with Cnt 1 is added, plus
					// a filter copy only when the card is in the current filter's compare list.
					CardInfo pcardinfo = new CardInfo();
					pcardinfo.InitializeCardInfo(_cardinfo);
					pcardinfo.Cnt = 1; //원본으로 돌아가야함으로 1추가
					allcardList.Add(pcardinfo);

					if (pmydeckCardSortList.CompareList.Contains(pcardinfo._seq))
					{
						CardInfo pcardinfofilter = new CardInfo();
						pcardinfofilter.InitializeCardInfo(_cardinfo);
						pcardinfofilter.Cnt = 1;
						allcardFilterList.Add(pcardinfofilter);
					}
				}
			}
			SetScrollBarValueLow();
		}
		else // 카드 나갈때
		{
			// Inserting is refused once the deck already holds 30 copies; the dialog's confirm
			// button releases the block.
			if (GetMyDeckTotalCount() >= 30)
			{
				_blockBG.SetActive(true);
				CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
				                                                                         Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CanNotInsertCard"), false);
				_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(HideBlock), ButtonColorType.GRAY);
				yield return null;
			}
			else if (idx != -1) // 이미 덱에 포함되어 있는 카드
			{
				int mycardlistidx = FindCardinfoIndex(_cardinfo._seq, true);

				bool isCardLimit = false;
				// The limit check uses the count after adding: with _limit 2 and two copies
				// already in the deck, 2 < 3 refuses the insert.
				if (mycardlistidx != -1 && mycardList[mycardlistidx]._limit < mycardList[mycardlistidx].Cnt + 1 )
				{
					_blockBG.SetActive(true);
					CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
					                                                                         Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CanNotInsertCard"), false);
					_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(HideBlock), ButtonColorType.GRAY);
					isCardLimit = true;

				}

				if (!isCardLimit)
				{
					if (mycardlistidx != -1)
					{
						mycardList[mycardlistidx].Cnt++;
						DummySlotItem.transform.parent = this.transform;
						StartCoroutine(RefreshMyCardDeckList(mycardList[mycardlistidx]));
					}
					else
					{
						CardInfo pcardinfo = new CardInfo();
						pcardinfo.InitializeCardInfo(_cardinfo);
						pcardinfo.Cnt = 1; // 추가
						mycardList.Add(pcardinfo);
						
						// A card not yet in the deck gets a new row in the grid, built from the
						// slot prefab.
						GameObject obj = Instantiate(CardSlotClone, Vector3.zero, Quaternion.identity) as GameObject;
						obj.transform.parent = pDeckGrid.transform;
						obj.transform.localPosition = Vector3.zero;
						obj.transform.localScale = pDeckGrid.transform.localScale;
						StartCoroutine(obj.GetComponent<Control_Deck_Slot_Item>().RefreshInfo(pcardinfo));
						// The row name starts with the mana as two digits, so mana 3 gives
						// "03Deck_Slot_item(Clone)" and mana 12 gives "12Deck_Slot_item(Clone)",
						// and the names compare in mana order.
						if (obj.GetComponent<Control_Deck_Slot_Item>().pCardinfo._mana > 9)
						{
							obj.name = obj.GetComponent<Control_Deck_Slot_Item>().pCardinfo._mana + obj.name;
						}
						else
						{
							obj.name = "0" + obj.GetComponent<Control_Deck_Slot_Item>().pCardinfo._mana + obj.name;
						}
						pDeckGrid.repositionNow = true;
					}
					#region 전체 카드 리스트에서 카운트 감소
					int filteridx = FindfilterCardinfoIndex(_cardinfo._seq);
					// The pool and filter counts fall by one for the copy now in the deck.
					allcardList[idx].Cnt--;
					if (filteridx != -1)
					{
						allcardFilterList[filteridx].Cnt--;
					}
					#endregion
				}
			}
		}
		// Reached on every path, refused inserts included, so closing afterwards always asks
		// whether to save.
		isAskExit = true;
		StartCoroutine(CardRefresh());
	}
	#endregion

	#region Card List Refresh
	
	/// <summary>
	/// Draws the current book page from allcardFilterList and then updates the deck count or the
	/// deck page. Slots whose card or count changed are redrawn one at a time, and the state flags
	/// are cleared for the next call.
	/// </summary>
	public IEnumerator CardRefresh()
	{
		int _cnt = CardItem.Length;
		
		if (allcardFilterList.Count == 0 )
		{
			_cnt = 0;
		}
		// Page math, assuming 8 slots: 19 cards leave a remainder of 3, giving 19 / 8 + 1 = 3
		// pages, with page 3 showing 19 % 8 = 3 slots; 16 cards give 2 full pages; 0 cards give
		// page 1 of 1 and no visible slots.
		if (allcardFilterList.Count % pCardDeckSetUtil.MAX_CardBookShowCnt == 0)
		{ 
			if (allcardFilterList.Count == 0)
			{
				_bookPage = 1;
				_bookTotalPage = 1;
			}
			else
			{
				_bookTotalPage = allcardFilterList.Count / CardItem.Length;
				if (_bookPage > _bookTotalPage)
				{
					_bookPage = allcardFilterList.Count / CardItem.Length;
				}
			}
		}
		else
		{
			_bookTotalPage = allcardFilterList.Count / pCardDeckSetUtil.MAX_CardBookShowCnt + 1;
			
			if (_bookPage != _bookTotalPage)
			{
				_cnt = CardItem.Length;
			}
			else if ( _bookPage == _bookTotalPage )
			{
				_cnt = allcardFilterList.Count % CardItem.Length;
			}
		}
		
		// 6 or 8
		for (int i = 0; i < CardItem.Length; i++)
		{
			if (i < _cnt) // 이 안에서만 데이터를 가져옴.
			{
				CardItem[i].gameObject.SetActive(true);
				
				float card_x = 0f;
				float card_y = 0f;
				// The first half of the slots forms the top row at y 120 times the screen rate and
				// the rest forms the bottom row at y -140 times that rate; i % 3 or i % 4 picks
				// the column for the bottom row.
				if (CardItem.Length / 2 > i)
				{
					if (pCardDeckSetUtil.MAX_CardBookShowCnt == 6)
					{
						card_x = cardposit6[i] * Singleton<GameUtiles> .GetInstance.GetScreenRate ();
					} else {
						card_x = cardposit8[i];
					}
					card_y = 120f * Singleton<GameUtiles>.GetInstance.GetScreenRate();
				}
				else
				{
					if (CardItem.Length == 6)
					{
						card_x = cardposit6[i%3] * Singleton<GameUtiles> .GetInstance.GetScreenRate ();
					}
					else
					{
						card_x = cardposit8[i % 4];
					}
					card_y = -140f * Singleton<GameUtiles>.GetInstance.GetScreenRate();
				}
				CardItem[i].gameObject.transform.localPosition = new Vector3(card_x, card_y, 0f);
				// A slot's filter index is (page - 1) times the page size plus the slot number, so
				// slot 2 on page 3 of an 8-slot book reads entry 18.
				allcardFilterList[(_bookPage - 1) * pCardDeckSetUtil.MAX_CardBookShowCnt + i].isIncludeDeck = true;
				CardElements.en_attribute en_attr = allcardFilterList[(_bookPage - 1) * pCardDeckSetUtil.MAX_CardBookShowCnt + i]._attribute;
				CardElements.en_type en_type = allcardFilterList[(_bookPage - 1) * pCardDeckSetUtil.MAX_CardBookShowCnt + i]._type;

				bool bNew = pToggleButtons.CheckNewCard(en_attr, en_type, allcardFilterList[(_bookPage - 1) * pCardDeckSetUtil.MAX_CardBookShowCnt + i]._seq);

				// A slot is shrunk to 0.001 scale and RefreshInfo is awaited when a full refresh
				// is asked for, the slot shows another card, or the count differs.
				if (_bAllRefresh)
				{
					CardItem[i].transform.localScale = new Vector3(0.001f, 0.001f, 0f);
					yield return StartCoroutine(CardItem[i].RefreshInfo((allcardFilterList[(_bookPage - 1) * pCardDeckSetUtil.MAX_CardBookShowCnt + i]), bNew));
				}
				else if (CardItem[i]._seq != allcardFilterList[(_bookPage - 1) * pCardDeckSetUtil.MAX_CardBookShowCnt + i]._seq)
				{
					CardItem[i].transform.localScale = new Vector3(0.001f, 0.001f, 0f);
					yield return StartCoroutine(CardItem[i].RefreshInfo((allcardFilterList[(_bookPage - 1) * pCardDeckSetUtil.MAX_CardBookShowCnt + i]), bNew));
				}
				else if ( !CardItem[i].isSameCount(allcardFilterList[(_bookPage - 1) * pCardDeckSetUtil.MAX_CardBookShowCnt + i].Cnt))
				{
					CardItem[i].transform.localScale = new Vector3(0.001f, 0.001f, 0f);
					yield return StartCoroutine(CardItem[i].RefreshInfo((allcardFilterList[(_bookPage - 1) * pCardDeckSetUtil.MAX_CardBookShowCnt + i]), bNew));
				}
			}
			else // 아닐때 대기
			{
				CardItem[i].gameObject.SetActive(false);
			}
		}

		pDeckGrid.repositionNow = true;
		TxtWholeCount.text = (_bookPage).ToString()+ " / " + _bookTotalPage.ToString();
	    
		if (!_bCountDeckMode)
		{
			// Outside count mode, book and manufacture modes refresh the deck page, while the edit
			// modes show the deck total and turn the recommend button off at exactly 30 cards.
			if ( Singleton<DeckUIAniManager>.GetInstance.bBookEditMode != DeckUIAniManager.BookMode.EDITSET
			    && Singleton<DeckUIAniManager>.GetInstance.bBookEditMode != DeckUIAniManager.BookMode.EDIT
			    && Singleton<DeckUIAniManager>.GetInstance.bBookEditMode != DeckUIAniManager.BookMode.DISASSEMBLE)
			{
				pCardDeckInfoGroup.RefreshDeckPage(_bSortToggleTamer);
			}
			else
			{
				pCardDeckInfoGroup.SetDeckCount(GetMyDeckTotalCount());
				if (GetMyDeckTotalCount() == 30)
				{
					buttonRecommend.SetState(UIButtonColor.State.Disabled, true);
					buttonRecommend.GetComponent<BoxCollider>().enabled = false;
				}
				else
				{
					buttonRecommend.SetState(UIButtonColor.State.Normal, true);
					buttonRecommend.GetComponent<BoxCollider>().enabled = true;
				}
			}

		}
		else if (_bCountDeckMode)
		{
			// In count mode EDIT shows the live deck total, and other modes show the size of the
			// saved deck that was just loaded.
			if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.EDIT)
			{
				pCardDeckInfoGroup.SetDeckCount(GetMyDeckTotalCount());
			}
			else
			{
				pCardDeckInfoGroup.SetDeckCount(myCardSeqList.Count);
			}
		}
		
		
		_bCountDeckMode = false;
		_bAllRefresh = false;
		_TryBackToOrigin = false;
		_bSortToggleTamer = false;

	
		// In EDITSET the deck list is built from the saved sequence numbers, sorted, and the
		// shuffle animation plays; after four seconds the mode becomes EDIT, and the block is not
		// lifted here.
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.EDITSET)
		{
			for(int i = 0; i < myCardSeqList.Count; i++)
			{
				CreateList(myCardSeqList[i], true );
			}
			
			// 수트, 코스트 순서로 정렬 
			mycardList = pCardDeckSetUtil.AscendingSortCardinfoListByMana(mycardList);
			
			Singleton<DeckUIAniManager>.GetInstance.SuffleCase(DeckUIAniManager.BookMode.EDITSET);
			StartCoroutine(pToggleButtons.SuffleToggle());
			yield return new WaitForSeconds(4f);
			Singleton<DeckUIAniManager>.GetInstance.bBookEditMode = DeckUIAniManager.BookMode.EDIT;
		}
		else
		{
			// Other modes lift the block half a second later through Invoke by name.
			Invoke("HideBlock", 0.5f);
		}
		Singleton<SceneControlManager>.GetInstance.bAniScalePopup = false;
		yield return null;
	}

	#endregion
	#region Card Deck

	/// <summary>
	/// Runs when the book turns into the deck set view, and acts only before the first deck is
	/// opened: after the tutorial it shows the tamer selector, or reloads the tamer when the scene
	/// came from the battle set; during the tutorial it reloads the tamer.
	/// </summary>
	public void ChangeDeckProtector() // 카드북 진입에서 덱셋으로 바꾸기
	{
		_bCountDeckMode = true;
		if (_bFirst)
		{
			if( Singleton<GameData>.GetInstance.user.tutorial >= 5 )
			{
				if (!_bCameToBattleSet)
				{
					_tamerSelectObj.GetComponent<Control_TamerSelect>().OnButtonDown_ShowTamer();
					_bFirst = false;
				}
				else
				{
					StartCoroutine(SetEditTamer(_editTamerIndex));
					_bCameToBattleSet = false;
				}
			}
			else
			{
				StartCoroutine(SetEditTamer(_editTamerIndex));
			}
		}
	}

	/// <summary>
	/// Redraws the first grid row whose card matches; if no row matches nothing happens.
	/// </summary>
	IEnumerator RefreshMyCardDeckList(CardInfo _cardinfo)
	{
		for (int i = 0; i < pDeckGrid.transform.childCount; i++)
		{
			if (pDeckGrid.GetChild(i).GetComponent<Control_Deck_Slot_Item>()._seq == _cardinfo._seq )
			{
				yield return StartCoroutine(pDeckGrid.GetChild(i).GetComponent<Control_Deck_Slot_Item>().RefreshInfo(_cardinfo));
				break;
			}
		}
	}

	/// <summary>
	/// Total copies in the edited deck; 30 is the cap used by OutputCard, the save check and the
	/// recommend button.
	/// </summary>
	public int GetMyDeckTotalCount() // 덱의 합계 전체 카운트 
	{
		int cnt = 0;
		for (int i = 0; i < mycardList.Count; i++)
		{
			cnt += mycardList[i].Cnt;
		}
		return cnt;
	}

	/// <summary>
	/// Total copies left in the pool.
	/// </summary>
	public int GetAllDeckTotalCount() // 전체 카드의 합계 전체 카운트 
	{
		int cnt = 0;
		for (int i = 0; i < allcardList.Count; i++)
		{
			cnt += allcardList[i].Cnt;
		}
		return cnt;
	}

	/// <summary>
	/// Sum of the per-card limits over the pool, the most copies a deck could take from the owned
	/// kinds; three kinds with limit 2 give 6. RandomSetAllDeck caps its draws with it.
	/// </summary>
	public int GetAllDeckLimitCount()
	{
		int cnt = 0;
		for (int i = 0; i < allcardList.Count; i++)
		{
			cnt += allcardList[i]._limit;
		}
		return cnt;
	}

	public void OnButtonDown_ShowWholeCard(GameObject obj)
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		switch (obj.name)
		{
		case "01_Toggle_Show":
			if (!_isShowWholeCard)
			{
				_isShowWholeCard = true;
				
			}
			break;
		case "02_Toggle_Hide":
			if (_isShowWholeCard)
			{
				_isShowWholeCard = false;
				
			}
			break;
		}
	}

	/// <summary>
	/// Enters deck editing from the plain book only, not while the tamer selector animates and only
	/// when input is free; the mode becomes EDITSET, and ChangeDeck loads the deck that CardRefresh
	/// later turns into mycardList before switching to EDIT.
	/// </summary>
	public void OnButtonDown_DeckEdit()
	{
		if (_tamerSelectObj.GetComponent<Control_TamerSelect>()._isAniNow)
		{
			return;
		}
		
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode != DeckUIAniManager.BookMode.BOOK)
		{
			return;
		}
		
		if (_isClick)
		{
			return;
		}
		_isClick = true;
		bSettingCard = true;
		Singleton<DeckUIAniManager>.GetInstance.bBookEditMode = DeckUIAniManager.BookMode.EDITSET;
		
		Singleton<DeckUIAniManager>.GetInstance.button_DisassembleMode.SetActive(false);
		Singleton<DeckUIAniManager>.GetInstance.button_AssembleMode.SetActive(false);
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		
		if (Singleton<TutorialManager>.GetInstance._isTutorialPlay)
		{
			Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
		}
		Singleton<SceneControlManager>.GetInstance.bAniScalePopup = true;
		Singleton<SceneControlManager>.GetInstance.cardbook_status = SceneControlManager.en_cardbook_status.editdeckset;
		ChangeDeck(_editDeckindex);

	}

	// 내 카드 보유 리스트를 그려내기
	public IEnumerator CreateDeckItems()
	{
		// Rebuilds the deck rows from mycardList: the first MAX_SlotShowCnt rows are placed 67
		// units apart and animated one by one, so row 4 sits at y -268, while later rows start off
		// screen and are placed by the grid.
		yield return StartCoroutine(RemoveAllDeckItems());

		int _cnt = pCardDeckSetUtil.MAX_SlotShowCnt;
		
		if (mycardList.Count < _cnt)
		{
			_cnt = mycardList.Count;
		}

		MyDeckpScroll.ResetPosition();
		MyDeckpScroll.verticalScrollBar.value = 0f;
		
		// The recommend button is turned off only when the deck holds exactly 30 copies.
		if (GetMyDeckTotalCount() == 30)
		{
			buttonRecommend.SetState(UIButtonColor.State.Disabled, true);
			buttonRecommend.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			buttonRecommend.SetState(UIButtonColor.State.Normal, true);
			buttonRecommend.GetComponent<BoxCollider>().enabled = true;
		}
		pDeckGrid.repositionNow = true;
		for (int i = 0; i < mycardList.Count; i++)
		{
			if (i < _cnt)
			{
				GameObject obj = Instantiate(CardSlotClone, new Vector3(1000f, 0f, 0f), Quaternion.identity) as GameObject;
				obj.transform.parent = pDeckGrid.transform;
				obj.transform.localScale = pDeckGrid.transform.localScale;
				obj.transform.localPosition = new Vector3(0f, (float)(-(67 * i)), 0f);
				yield return StartCoroutine(obj.GetComponent<Control_Deck_Slot_Item>().RefreshInfo(mycardList[i]));
				yield return StartCoroutine(obj.transform.GetComponent<Control_Deck_Slot_Item>().CreateAnimation(-(67 * i)));
				if (obj.GetComponent<Control_Deck_Slot_Item>().pCardinfo._mana > 9)
				{
					obj.name = obj.GetComponent<Control_Deck_Slot_Item>().pCardinfo._mana + obj.name;
				}
				else
				{
					obj.name = "0" + obj.GetComponent<Control_Deck_Slot_Item>().pCardinfo._mana + obj.name; 
				}
				
			}
			else
			{
				GameObject obj = Instantiate(CardSlotClone, new Vector3(0f, -1000f, 0f), Quaternion.identity) as GameObject;
				obj.transform.parent = pDeckGrid.transform;
				obj.transform.localScale = pDeckGrid.transform.localScale;
				yield return StartCoroutine(obj.GetComponent<Control_Deck_Slot_Item>().RefreshInfo(mycardList[i]));
				if (obj.GetComponent<Control_Deck_Slot_Item>().pCardinfo._mana > 9)
				{
					obj.name = obj.GetComponent<Control_Deck_Slot_Item>().pCardinfo._mana + obj.name;
				}
				else
				{
					obj.name = "0" + obj.GetComponent<Control_Deck_Slot_Item>().pCardinfo._mana + obj.name; 
				}
			}
		}
		pDeckGrid.repositionNow = true;
		HideBlock();
		// One second after the block lifts the tutorial is checked; while the cardbook tutorial
		// plays every row's collider is turned off so rows cannot be dragged.
		yield return new WaitForSeconds(1f);
		
		// 튜토리얼 체크.
		if (Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.tuto_scene == TutorialUtil.en_tuto_scene.cardbook)
		{
			Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
			if (Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(306))//옮길카드없이 저장
			{
				StartCoroutine(Singleton<TutorialManager>.GetInstance.ShowMcTutorial(306));
			}
			else if (Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(309)) //분해제조
			{
				StartCoroutine(Singleton<TutorialManager>.GetInstance.ShowMcTutorial(309));
			}
			
			if (Singleton<TutorialManager>.GetInstance._isTutorialPlay)
			{
				for (int i = 0; i < pDeckGrid.transform.childCount; i++)
				{
					pDeckGrid.GetChild(i).GetComponent<BoxCollider>().enabled = false;
				}
			}
		}
		else
		{
			Singleton<TutorialManager>.GetInstance.TurnOffTutorial();
		}

		Singleton<SceneControlManager>.GetInstance.bAniScalePopup = false;
		
		// Clearing bSettingCard here lets the remove-all button work again.
		bSettingCard = false;
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog ();
	}

	/// <summary>
	/// Asks before emptying the deck: cancel only lifts the block, and confirm runs RemoveAllSlots.
	/// </summary>
	public void OnButtonDown_RemoveAllSlot()
	{
		if (bSettingCard)
		{
			return;
		}
		
		if (_isClick)
		{
			return;
		}
		_isClick = true;
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		
		CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
		                                                                         Singleton<LocalizationManager>.GetInstance.GetLanguageValue("EmptyTheDeck"), false);
		_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(HideBlock), ButtonColorType.RED);
		_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(RemoveAllSlots), ButtonColorType.GREEN);
	}
	
	/// <summary>
	/// Gives every deck copy back to the pool and its filter copy before the rows are animated
	/// away; mycardList itself is cleared later in RemoveMyDeckObj.
	/// </summary>
	void RemoveAllSlots()
	{
		isAskExit = true;
		_blockBG.SetActive(true);
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

		// 카운트 복귀.
		for (int i = 0; i < mycardList.Count; i++)
		{
			int idx = FindCardinfoIndex(mycardList[i]._seq, false);
			if (idx != -1)
			{
				allcardList[idx].Cnt += mycardList[i].Cnt;
			}
			
			idx = FindfilterCardinfoIndex(mycardList[i]._seq);
			
			if (idx != -1)
			{
				allcardFilterList[idx].Cnt += mycardList[i].Cnt;
			}
		}

		MyDeckpScroll.verticalScrollBar.value = 0f;
		StartCoroutine(MoveEachSlot());
	}
	
	/// <summary>
	/// Plays the box effect and the remove animation on the visible rows one after another, then
	/// destroys them all half a second later through Invoke by name.
	/// </summary>
	IEnumerator MoveEachSlot()
	{
		int _cnt = pCardDeckSetUtil.MAX_SlotShowCnt;

		if (pDeckGrid.transform.childCount < _cnt)
		{
			_cnt = pDeckGrid.transform.childCount;
		}	
		
		for(int i = 0; i < _cnt; i ++)
		{
			if (pDeckGrid.GetChild(i) != null)
			{
				Singleton<AssetManager>.GetInstance.LoadEffect ("17_Ui_deckbook_cardbox_effect", MyDeckpScroll.transform, pDeckGrid.GetChild(i).transform.localPosition,
				                                                false, true, true, GameUtiles.en_layer.UI);
				yield return StartCoroutine(pDeckGrid.GetChild(i).GetComponent<Control_Deck_Slot_Item>().RemoveAnimation());
			}
		}

		Invoke("RemoveMyDeckObj", 0.5f);
	}
	
	/// <summary>
	/// Unity defers DestroyObject to the end of the frame, so childCount does not shrink while this
	/// loop runs.
	/// </summary>
	void RemoveMyDeckObj()
	{
		for(int i = 0; i < pDeckGrid.transform.childCount; i ++)
		{
			if (pDeckGrid.transform.GetChild(0) != null)
			{
				DestroyObject(pDeckGrid.transform.GetChild(i).gameObject);
			}
		}

		// Both deck lists are cleared, so the next CardRefresh shows an empty deck.
		mycardList.Clear();
		myCardSeqList.Clear();
		SetScrollBarValueLow();
		StartCoroutine(CardRefresh());
	}
	
	/// <summary>
	/// Offers auto-fill: a deck with cards can be topped up by ReadyToRandomSetPartofDeck, and an
	/// empty deck is filled by RandomSetAllDeck.
	/// </summary>
	public void OnButtonDown_RandomDeck()
	{
		if (_isClick)
		{
			return;
		}
		_isClick = true;
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

		if (Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.tuto_scene == TutorialUtil.en_tuto_scene.cardbook)
		{
			if (Singleton<TutorialManager>.GetInstance._isTutorialPlay)
			{
				Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
			}
			if (Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(307)) //기존카드에서 랜덤추가
			{
				Singleton<TutorialManager>.GetInstance.ShowArrowTutorial(307, 0f);
			}
		}
		else
		{
			Singleton<TutorialManager>.GetInstance.TurnOffTutorial();
		}
		
		if (mycardList.Count > 0)
		{
			_blockBG.SetActive(true);
			CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
			                                                                         Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AutoFillDeck"), false);
			_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(HideBlock), ButtonColorType.RED);
			_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AutoDeck"), new EventDelegate(ReadyToRandomSetPartofDeck), ButtonColorType.GREEN);
		}
		else if (mycardList.Count == 0)// 이 말은 즉 내 덱이 없다는 뜻
		{
			_blockBG.SetActive(true);
			CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
			                                                                         Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AutoFillDeckFull"), false);
			// While tutorial step 308 is valid the cancel button is left out, so the player has to
			// auto-fill.
			if (!Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(308))
			{
				_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(HideBlock), ButtonColorType.RED);
			}
			_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AutoDeck"), new EventDelegate(RandomSetAllDeck), ButtonColorType.GREEN);
		}
	}
	
	/// <summary>
	/// Tops the deck up to 30 copies with random pool cards. It builds a draw pool, draws until the
	/// deck is full or the pool runs dry, takes the new copies out of the real pool, and then
	/// rewrites the grid rows.
	/// </summary>
	void ReadyToRandomSetPartofDeck()
	{
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog (0);
		
		if (allcardList.Count == 0)
		{
			_blockBG.SetActive(true);
			CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
			                                                                         Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NotEnoughCard"), false);
			_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(HideBlock), ButtonColorType.GRAY);
			return;
		}
		
		#region 1 카드북에서 랜덤 추출 풀 생성
		List<CardInfo> tempcardlist = new List<CardInfo>();
		
		// Records, for every card already in the deck, how many copies it had before filling, so
		// step 3 subtracts only the copies added here.
		Dictionary<int, int> is_Single_MyCardlist = new Dictionary<int, int>();
		
		
		for (int i = 0; i < allcardList.Count; i++)
		{
			bool isIn = false;
			for (int j = 0; j < mycardList.Count; j++)
			{
				// 전체 카드 리스트에 존재하고 
				if (allcardList[i]._seq == mycardList[j]._seq)
				{
					//리밋 수가 카드 카운트 보다 많다면 포함
					if (mycardList[j]._limit > mycardList[j].Cnt)
					{
						// 카드 북의 갯수가 0보다 크다면 포함 
						if (allcardList[i].Cnt > 0)
						{
							CardInfo pcardinfo = new CardInfo();
							pcardinfo.InitializeCardInfo(allcardList[i]);
							pcardinfo.Cnt = allcardList[i].Cnt;
							tempcardlist.Add(pcardinfo);
							// Each card found in the deck is entered once, so its sequence number
							// must appear only once in mycardList.
							is_Single_MyCardlist.Add( mycardList[j]._seq, mycardList[j].Cnt);
							isIn = true;
						}
						else// 칸드 북의 갯수가 0이라면 넣지않는다.
						{
							isIn = true;
							is_Single_MyCardlist.Add( mycardList[j]._seq, mycardList[j].Cnt);
						}
					}
					// 리밋 수가 카드 카운트 보다 같거나 많다면 무시 
					else
					{
						isIn = true;
						is_Single_MyCardlist.Add( mycardList[j]._seq, mycardList[j].Cnt);
					}
				}	
			}
			// Cards not yet in the deck join the draw pool with their full pool count.
			if (isIn == false) // 덱에 없는 카드는 카드리스트에 등록
			{
				CardInfo pcardinfo = new CardInfo();
				pcardinfo.InitializeCardInfo(allcardList[i]);
				pcardinfo.Cnt = allcardList[i].Cnt;
				tempcardlist.Add(pcardinfo);
			}
		}
		#endregion
		
		#region 2 랜덤으로 덱 채우기
		int addidx = GetMyDeckTotalCount();
		// Draws once per missing copy: a deck of 22 makes 8 draws, and a deck over 30 makes none.
		for (int i = 30 - (addidx > 30 ? 30 : addidx); i > 0; i--)
		{
			bool isIt = true;
			int cardpoint = UnityEngine.Random.Range(0, tempcardlist.Count);
			
			// With an empty draw pool the remaining draws pass without adding anything.
			if (tempcardlist.Count > 0)
			{
				// 몬스터가 아니고 타머 속성이 아니면 제외
				if(tempcardlist[cardpoint]._type != CardElements.en_type.monster 
				   && (int)tempcardlist[cardpoint]._attribute != _editTamerIndex + 1) 
				{
					tempcardlist.Remove(tempcardlist[cardpoint]);
					i++;
					isIt = false;
				}
				
				if (isIt)
				{
					if (tempcardlist[cardpoint].Cnt == 0)
					{
						tempcardlist.Remove(tempcardlist[cardpoint]);
						i++;
					}
					else if (tempcardlist[cardpoint].Cnt > 0)
					{
						int totalcnt = CountOfCardindexinDeck(tempcardlist[cardpoint]._seq);

						// A card already in the deck gains one copy, and it leaves the draw pool
						// once its limit is reached.
						if (tempcardlist[cardpoint]._limit > totalcnt && totalcnt > 0)
						{
							tempcardlist[cardpoint].Cnt--;

							for (int j = 0; j < mycardList.Count; j++)
							{
								if (mycardList[j]._seq == tempcardlist[cardpoint]._seq)
								{
									int idx = FindCardinfoIndex(tempcardlist[cardpoint]._seq, true);
									
									mycardList[idx].Cnt++;
									if (mycardList[idx].Cnt >= mycardList[idx]._limit)
									{
										tempcardlist.Remove(tempcardlist[cardpoint]);
									}
									break;
								}
							}
						}
						else
						{
							// Otherwise the card enters the deck with one copy and gets a new grid
							// row; cards with limit 1 leave the draw pool at once.
							CardInfo pcardinfo = new CardInfo();
							pcardinfo.InitializeCardInfo(tempcardlist[cardpoint]);
							pcardinfo.Cnt = 1;
							tempcardlist[cardpoint].Cnt--;
							
							GameObject obj = Instantiate(CardSlotClone,
							                             Vector3.zero, Quaternion.identity) as GameObject;
							obj.transform.parent = pDeckGrid.transform;
							obj.transform.localPosition = Vector3.zero;
							obj.transform.localScale = pDeckGrid.transform.localScale;
							
							StartCoroutine(obj.GetComponent<Control_Deck_Slot_Item>().RefreshInfo(pcardinfo));
							mycardList.Add(pcardinfo);
							if (tempcardlist[cardpoint]._limit == 1)
							{
								tempcardlist.Remove(tempcardlist[cardpoint]);
							}
						}
					}
				}
			}
		}
		#endregion
		#region 3 이미 존재하는 카드를 레이트하여 딱 남은카드만 제거..
		for (int i = 0; i < mycardList.Count; i++)
		{
			for (int j = 0; j < allcardList.Count; j++)
			{
				if (allcardList[j]._seq == mycardList[i]._seq)
				{
					int cnter = mycardList[i].Cnt;
					if (is_Single_MyCardlist.ContainsKey( mycardList[i]._seq ))
					{
						// Only the copies added now come out of the pool: a card that had 1 copy
						// and now has 2 subtracts 1, and a card new to the deck subtracts all of
						// its copies.
						cnter = mycardList[i].Cnt - is_Single_MyCardlist[mycardList[i]._seq];
					}
					allcardList[j].Cnt -= cnter;
					int idx = FindfilterCardinfoIndex(allcardList[j]._seq);
					if (idx != -1)
					{
						allcardFilterList[idx].Cnt -= cnter;
						
					}
				}
			}
		}
		
		#endregion
		#region 4 리팩쳐링
		// Pairs grid child i with mycardList entry i, then rewrites its count text, its content
		// and its mana-prefixed name so the grid can place it.
		for (int i = 0; i < mycardList.Count; i++)
		{
			pDeckGrid.GetChild(i).GetComponent<Control_Deck_Slot_Item>().cardCount.text =
				"x" + mycardList[i].Cnt;
			
			StartCoroutine(pDeckGrid.GetChild(i).GetComponent<Control_Deck_Slot_Item>().RefreshInfo(mycardList[i]));
			
			string temp = "Deck_Slot_item(Clone)";
			if (pDeckGrid.GetChild(i).GetComponent<Control_Deck_Slot_Item>().pCardinfo._mana > 9)
			{
				temp = pDeckGrid.GetChild(i).GetComponent<Control_Deck_Slot_Item>().pCardinfo._mana
					+ temp;
			}
			else
			{
				temp = "0" + pDeckGrid.GetChild(i).GetComponent<Control_Deck_Slot_Item>().pCardinfo._mana + temp;
			}
			
			
			pDeckGrid.GetChild(i).GetComponent<Control_Deck_Slot_Item>().name = temp;
		}
		pDeckGrid.enabled = true;
		pDeckGrid.repositionNow = true;
		#endregion
		
		StartCoroutine(CardRefresh());

		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog ();
	}

	/// <summary>
	/// Copies of a card in the edited deck, or 0 when the deck lacks it.
	/// </summary>
	int CountOfCardindexinDeck(int _cardidx)
	{
		int idx = FindCardinfoIndex(_cardidx, true);
		
		if (idx == -1)
		{
			return 0;
		}
		return mycardList[idx].Cnt;
	}

	/// <summary>
	/// Replaces the whole deck with random cards. Every current copy first goes back to the pool
	/// and the rows are removed, then draws from a copy of the pool add up to min(30, total limit)
	/// copies, which are finally taken out of the real pool and drawn as new rows.
	/// </summary>
	void RandomSetAllDeck()
	{
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog (0);
		
		if (mycardList != null)
		{
			for (int i = 0; i < mycardList.Count; i++)
			{
				int idx = FindCardinfoIndex(mycardList[i]._seq, false);
				allcardList[idx].Cnt += mycardList[i].Cnt;
			}
		}
		
		RemoveMyDeckObj();
		_blockBG.SetActive(true);
		mycardList.Clear();
		myCardSeqList.Clear();
		
		int totalLimitCnt =GetAllDeckLimitCount();
		// The draw count is capped by the owned limits; limits totalling 18 give 18 draws.
		int _cnt = totalLimitCnt > 30 ? 30 : totalLimitCnt;
		List<CardInfo> cardInfoList = new List<CardInfo>();
		for (int i = 0; i < allcardList.Count; i++)
		{
			CardInfo pcardinfo = new CardInfo();
			pcardinfo.InitializeCardInfo(allcardList[i]);
			pcardinfo.Cnt = allcardList[i].Cnt;
			cardInfoList.Add(pcardinfo);
		}
		
		for (int i = 0; i < _cnt; i++)
		{
			bool _is = true;
			bool isSameCard = false;
			int point = UnityEngine.Random.Range(0, cardInfoList.Count);
			
			if (cardInfoList.Count > 0)
			{
				// Cards that are not monsters and do not match the tamer attribute are dropped and
				// i-- repeats the draw; with an empty draw pool the remaining draws add nothing.
				if (cardInfoList[point]._type != CardElements.en_type.monster 
				    && (int)cardInfoList[point]._attribute != _editTamerIndex + 1)
				{
					cardInfoList.Remove(cardInfoList[point]);
					i--;
					_is = false;
				}
				if (_is)
				{
					if (cardInfoList[point].Cnt == 0)
					{
						cardInfoList.Remove(cardInfoList[point]);
						i--;
					}
					else if (cardInfoList[point].Cnt > 0)
					{
						for (int j = 0; j < mycardList.Count; j++)
						{
							if (mycardList[j]._seq == cardInfoList[point]._seq)
							{
								isSameCard = true;
								// 리밋 이하시 +. 리밋에 도달했을땐 제거
								if (mycardList[j].Cnt < mycardList[j]._limit)
								{
									mycardList[j].Cnt++;
									cardInfoList[point].Cnt--;
									
									if (mycardList[j].Cnt == mycardList[j]._limit )
									{
										cardInfoList.Remove(cardInfoList[point]);
									}
									break;
								}
							}
						}
						
						if (!isSameCard)
						{
							CardInfo pcardinfo = new CardInfo();
							pcardinfo.InitializeCardInfo(cardInfoList[point]);
							pcardinfo.Cnt = 1;
							cardInfoList[point].Cnt--;
							mycardList.Add(pcardinfo);

							if (cardInfoList[point]._limit == 1)
							{
								cardInfoList.Remove(cardInfoList[point]);
							}
						}
					}
				}
			}
		}
		// The real pool and filter counts fall by every copy now in the deck, because the deck was
		// emptied back into the pool above.
		for (int i = 0; i < mycardList.Count; i++)
		{
			for (int j = 0; j < allcardList.Count; j++)
			{
				if (allcardList[j]._seq == mycardList[i]._seq)
				{
					allcardList[j].Cnt -= mycardList[i].Cnt;
					int idx = FindfilterCardinfoIndex(allcardList[j]._seq);
					if (idx != -1)
					{
						allcardFilterList[idx].Cnt -= mycardList[i].Cnt;
						
					}
				}
			}
		}
		
		_bookPage = 1;
		
		mycardList = pCardDeckSetUtil.AscendingSortCardinfoListByMana(mycardList);
		
		StartCoroutine(CreateDeckItems());
		pmydeckCardSortList.InitializeCardList();
	}

	// 에딧중이였던 덱이 어디였느냐에 따라서 값을 가져옴.
	public int GetEditTamerIndex()
	{
		return _editTamerIndex;
	}

	public int GetEditDeckIndex()
	{
		return _editDeckindex;
	}

	// 필터에 맞게 추려낸 카드 리스트 반환
	public List<CardInfo> GetSendAllFilterList()
	{
		// Returns the live list itself, so any change a caller makes shows in the next
		// CardRefresh.
		return allcardFilterList;
	}
	#endregion

	#region Tamer

	/// <summary>
	/// Switches the edited tamer. Outside disassemble and manufacture, the 3D case object is
	/// swapped for the tamer's own; the tamer is then made the main one in GameData, its current
	/// deck is chosen, the title is tinted, and the deck page is refreshed.
	/// </summary>
	public IEnumerator SetEditTamer(int tameridx)
	{
		// 타머 다를떈 새로 불러옴.
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode != DeckUIAniManager.BookMode.DISASSEMBLE
		    && Singleton<DeckUIAniManager>.GetInstance.bBookEditMode != DeckUIAniManager.BookMode.MANUFACTURE
		    && Singleton<DeckUIAniManager>.GetInstance.deckCaseObj != null )
		{
			// The old case loses its position tween and goes back under ResourceManager, and the
			// new tamer's case is taken from BaseCaseObj by tamer index.
			if (Singleton<DeckUIAniManager>.GetInstance.deckCaseObj.GetComponent<TweenPosition>())
			{
				Destroy(Singleton<DeckUIAniManager>.GetInstance.deckCaseObj.GetComponent<TweenPosition>());
			}
			
			Singleton<DeckUIAniManager>.GetInstance.deckCaseObj.SetActive(false);
			Singleton<DeckUIAniManager>.GetInstance.deckCaseObj.transform.parent = Singleton<ResourceManager>.GetInstance.transform;
			
			Singleton<DeckUIAniManager>.GetInstance.deckCaseObj = Singleton<ResourceManager>.GetInstance.BaseCaseObj[tameridx];
			Singleton<DeckUIAniManager>.GetInstance.deckCaseObj.transform.parent = this.transform;
			yield return StartCoroutine(Singleton<DeckUIAniManager>.GetInstance.SetDeckCardCaseObj());
		}
		
		_editTamerIndex = tameridx;
		Singleton<GameData>.GetInstance.SetMainTameridx((GameElements.en_character)_editTamerIndex);
		_editDeckindex = Singleton<GameData>.GetInstance.characterList[tameridx].GetDeckIndex();
		
		// A tamer with no selected deck opens deck 0.
		if (_editDeckindex == -1)
		{
			_editDeckindex = 0;
		}
		

		// Only tamer indexes 0 to 3 have a tint; any other index keeps the current color.
		if ( tameridx == 0 )
			_deckTitleBG.color = new Color32(200,65,65,255);
		else if ( tameridx == 1 )
			_deckTitleBG.color = new Color32(65,125,200,255);
		else if ( tameridx == 2 )
			_deckTitleBG.color = new Color32(200,121,90,255);
		else if ( tameridx == 3 )
			_deckTitleBG.color = new Color32(65,200,160,255);

		pCardDeckInfoGroup.RefreshDeckPage(false);
	}

	#endregion
	#region General ui button CmdFun
	
	/// <summary>
	/// Moves to the next deck, wrapping the index: with 3 decks index 2 goes to 0. Only on a wrap
	/// does this method release the click lock itself.
	/// </summary>
	public void OnButtonDown_NextDeck()
	{
		if (_isClick)
		{
			return	;
		}
		_isClick = true;
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		
		_editDeckindex++;
		if (_editDeckindex == Singleton<GameData>.GetInstance.characterList[_editTamerIndex].deckList.Count)
		{
			_editDeckindex = 0;
			_isClick = false;
		}
		pCardDeckInfoGroup.RefreshDeckPage(false);
	}
	
	/// <summary>
	/// Moves to the previous deck, wrapping index 0 to the last deck.
	/// </summary>
	public void OnButtonDown_PreDeck()
	{
		if (_isClick)
		{
			return;
		}
		_isClick = true;
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		
		_editDeckindex--;
		if (_editDeckindex == -1)
		{
			_editDeckindex = Singleton<GameData>.GetInstance.characterList[_editTamerIndex].deckList.Count - 1;
			_isClick = false;
		}
		pCardDeckInfoGroup.RefreshDeckPage(false);
	}
	
	/// <summary>
	/// At the last page a notice appears and the lock is released; otherwise the page advances and
	/// CardRefresh redraws it.
	/// </summary>
	public void OnButtonDown_PageRight()
	{
		if (_isClick)
		{
			return;
		}
		_isClick = true;
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		if (_bookPage >= _bookTotalPage)
		{
			_blockBG.SetActive(true);
			CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
			                                                                         Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Noti_LastPage"), false);
			_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(HideBlock), ButtonColorType.GRAY);
			_isClick = false;
			return;
		}
		_bookPage = DeckPage(true);
		_bSortToggleTamer = true;
		
		StartCoroutine(CardRefresh());
	}
	
	public void OnButtonDown_PageLeft()
	{
		if (_isClick)
		{
			return;
		}
		_isClick = true;
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		if (_bookPage <= 1)
		{
			_blockBG.SetActive(true);
			CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
			                                                                         Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Noti_FirstPage"), false);
			_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(HideBlock), ButtonColorType.GRAY);
			_isClick = false;
			return;
		}
		_bookPage = DeckPage(false);
		_bSortToggleTamer = true;
		
		StartCoroutine(CardRefresh());
	}
	
	/// <summary>
	/// The filter popup is created once and reused, and it is put back under the scene each time it
	/// opens.
	/// </summary>
	public void OnButtonDown_Filter()
	{
		if (Popup_Filter == null)
		{
			Popup_Filter = Instantiate(Resources.Load("Prefabs/CardDeck/Popup_DetailSortSetting"), Vector3.zero, Quaternion.identity) as GameObject;
		}
		Popup_Filter.transform.parent = this.transform;
		Popup_Filter.transform.localScale = Vector3.one;
		Popup_Filter.transform.localPosition = new Vector3(0f, 0f, 0f);
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
	}
	
	public void Remove_FilterObj()
	{
		Popup_Filter.transform.localPosition = new Vector3(0f, -1000f, 0f);
		if (Popup_Filter != null)
		{
			DestroyObject(Popup_Filter);
		}
	}
	#endregion
	
	/// <summary>
	/// Handles the close button by mode: the craft modes return to the book, EDIT either asks to
	/// save or goes back to the saved deck, and the plain book returns the 3D case and leaves the
	/// scene after 0.8 seconds.
	/// </summary>
	public void OnButtonDown_Close()
	{
		if (_isClick)
		{
			return;
		}
		_isClick = true;
		
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.MANUFACTURE 
		    || Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.DISASSEMBLE )
		{
			if (!pCardDestroy.GetEnableClick())
			{
				return;
			}
			StartCoroutine(pCardDestroy.ResetCard());
		}
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.EDIT)
		{
			// The mode becomes BOOK before the player answers, so either dialog button leaves edit
			// mode.
			if (isAskExit)
			{
				_blockBG.SetActive(true);
				CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
				                                                                         Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SaveEdit"), false);
				_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(BackToOriginDeckList), ButtonColorType.RED);
				_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Save"), new EventDelegate(OnButtonDown_Save), ButtonColorType.GREEN);
				_isClick = false;
				
				Singleton<DeckUIAniManager>.GetInstance.bBookEditMode = DeckUIAniManager.BookMode.BOOK;
			}
			else
			{
				_blockBG.SetActive(true);
				Singleton<DeckUIAniManager>.GetInstance.bBookEditMode = DeckUIAniManager.BookMode.BOOK;
				BackToOriginDeckList();
			}
			
		}
		else if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.DISASSEMBLE)
		{
			pCardDestroy.OutToBookMain();
		}
		else if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.MANUFACTURE)
		{
			pCardDestroy.OutToBookMain();
		}
		else
		{
			UnLink3DObj();
			if (_tamerSelectObj.GetComponent<Control_TamerSelect>().IsShowNow())
			{
				StartCoroutine(MovetoLobby(0.8f));
			}
			else
			{
				StartCoroutine(MovetoLobby(0.8f));
			}
		}
	}

	/// <summary>
	/// Enters disassemble mode, which is blocked while the tutorial counter is below 5; the mode
	/// buttons and the tamer selector are hidden, and the toggles are refreshed and shuffled.
	/// </summary>
	public void OnButtonDown_DisassembleMode()
	{
		// 튜토리얼 중에는 진입 불가
		if (Singleton<GameData>.GetInstance.user.tutorial < 5)
		{
			return;
		}
		
		if (_isClick)
		{
			return;
		}
		_isClick = true;
		_blockBG.SetActive(true);
		bSettingCard = true;
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		Singleton<SceneControlManager>.GetInstance.cardbook_status = SceneControlManager.en_cardbook_status.disassemble;
		
		Singleton<DeckUIAniManager>.GetInstance.bBookEditMode = DeckUIAniManager.BookMode.DISASSEMBLE;
		Singleton<DeckUIAniManager>.GetInstance.button_DisassembleMode.SetActive(false);
		Singleton<DeckUIAniManager>.GetInstance.button_AssembleMode.SetActive(false);
		
		_tamerSelectObj.GetComponent<Control_TamerSelect>().HideSelectScroll();
		pToggleButtons.Refresh_ToogleButtons();
		StartCoroutine(pToggleButtons.SuffleToggle());
	}

	/// <summary>
	/// Enters manufacture mode, with the same tutorial block and UI steps as disassemble mode.
	/// </summary>
	public void OnButtonDown_AssembleMode()
	{
		// 튜토리얼 중에는 진입 불가
		if (Singleton<GameData>.GetInstance.user.tutorial < 5)
		{
			return;
		}
		
		if (_isClick)
		{
			return;
		}
		_isClick = true;
		_blockBG.SetActive(true);
		bSettingCard = true;
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		Singleton<SceneControlManager>.GetInstance.cardbook_status = SceneControlManager.en_cardbook_status.assemble;
		
		Singleton<DeckUIAniManager>.GetInstance.bBookEditMode = DeckUIAniManager.BookMode.MANUFACTURE;
		Singleton<DeckUIAniManager>.GetInstance.button_DisassembleMode.SetActive(false);
		Singleton<DeckUIAniManager>.GetInstance.button_AssembleMode.SetActive(false);
		
		_tamerSelectObj.GetComponent<Control_TamerSelect>().HideSelectScroll();
		
		
		pToggleButtons.Refresh_ToogleButtons();
		StartCoroutine(pToggleButtons.SuffleToggle());
	}

	#region Special Button CmdFun

	/// <summary>
	/// Drops unsaved edits: every deck copy goes back to the pool, the deck lists are emptied, and
	/// the filter list is rebuilt from the pool with the current tamer toggle for a full redraw
	/// from page 1.
	/// </summary>
	public void BackToOriginDeckList()
	{
		if (_TryBackToOrigin)
		{
			return;
		}
		_TryBackToOrigin = true;
		// The saved deck is reloaded below, so nothing is left unsaved.
		isAskExit = false;
		
		#region 카드북 카운팅 복구
		if (mycardList != null)
		{
			
			for (int i = 0; i < mycardList.Count; i++)
			{
				int idx = FindCardinfoIndex(mycardList[i]._seq, false);
				allcardList[idx].Cnt += mycardList[i].Cnt;
			}
		}
		#endregion
		
		string[] getvalue = null;
		string tempvalstr = string.Empty;
		tempvalstr = Singleton<GameData>.GetInstance.characterList[_editTamerIndex].deckList[_editDeckindex].card.Trim();
		
		
		if (tempvalstr == "null")
		{
			tempvalstr = string.Empty;
		}
		else
		{
			getvalue = tempvalstr.Split(','); // 변경된 TAMER 카드로 마이덱 재 세팅 
		}
		
		myCardSeqList.Clear();
		mycardList.Clear();
		_bAllRefresh = true;
		_bookPage = 1;
		
		// myCardSeqList is empty here, so no counts are subtracted; the call only reinitializes
		// the sort list.
		MyListApplyToAllList();
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode != DeckUIAniManager.BookMode.EDITSET)
		{
			Singleton<DeckUIAniManager>.GetInstance.SuffleCase(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode);
			StartCoroutine(pToggleButtons.SuffleToggle());
		}
		allcardFilterList.Clear();
		
		List<CardInfo> _cardinfo = pmydeckCardSortList.SortByTamer(allcardList, pToggleButtons.GetToogleIndex());
		for (int i = 0; i < _cardinfo.Count; i++)
		{
			CardInfo pcardinfo = new CardInfo();
			pcardinfo.InitializeCardInfo(_cardinfo[i]);
			pcardinfo.Cnt = _cardinfo[i].Cnt;
			allcardFilterList.Add(pcardinfo);
		}
		
		if (Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.tuto_scene == TutorialUtil.en_tuto_scene.cardbook)
		{
			Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
			// At tutorial step 312 the close button is turned back on and the edit-deck button is
			// turned off; a counter of 2 also sends the "ts" command with st 3 and sets the local
			// counter to 3.
			if (Singleton<TutorialManager>.GetInstance.tutoUtilCpmpo.VaildationTutorial(312)) //저장
			{
				Singleton<TutorialManager>.GetInstance.ShowArrowTutorial(312, 1f);
				
				_buttonClose.GetComponent<BoxCollider>().enabled = true;
				
				if (Singleton<GameData>.GetInstance.user.tutorial == 2) 
				{
					Dictionary<string, object> param = new Dictionary<string, object>();
					param.Add("st", 3);
					Dictionary<string, object> js = new Dictionary<string, object>();
					js.Add("cmd", "ts");
					js.Add("param", param);
					Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(MiniJSON.Json.Serialize(js).ToString());
					Singleton<GameData>.GetInstance.user.tutorial = 3;
				}
				
				GameObject.Find("04_Button_EditDeck").GetComponent<BoxCollider>().enabled = false;
			}
		}
		else
		{
			Singleton<TutorialManager>.GetInstance.TurnOffTutorial();
		}
	}
	
	/// <summary>
	/// Renaming is only allowed in EDIT mode and while input is free.
	/// </summary>
	public void OnButtonDown_ChangeDeckName()
	{
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode != DeckUIAniManager.BookMode.EDIT)
		{
			return;
		}
		
		if (_isClick)
		{
			return;
		}
		_isClick = true;
		
		_blockBG.SetActive(true);
		Singleton<SceneControlManager>.GetInstance.bAniScalePopup = true;
		Singleton<SceneControlManager>.GetInstance.cardbook_status = SceneControlManager.en_cardbook_status.editName;
		pCardDeckInfoGroup.TryToChangeDeckName();
	}
	
	/// <summary>
	/// Gives the 3D case object back to the object named ResourceManager and hides it, removing its
	/// position tween first.
	/// </summary>
	public void UnLink3DObj()
	{
		if (Singleton<DeckUIAniManager>.GetInstance.deckCaseObj != null)
		{
			if (Singleton<DeckUIAniManager>.GetInstance.deckCaseObj.GetComponent<TweenPosition>())
			{
				Destroy(Singleton<DeckUIAniManager>.GetInstance.deckCaseObj.GetComponent<TweenPosition>());
			}
			
			Singleton<DeckUIAniManager>.GetInstance.deckCaseObj.transform.parent = GameObject.Find("ResourceManager").transform;
			Singleton<DeckUIAniManager>.GetInstance.deckCaseObj.SetActive(false);
		}
	}

	/// <summary>
	/// Waits the given delay, then loads Adventure when the scene came from Adventure, and Lobby in
	/// every other case.
	/// </summary>
	public IEnumerator MovetoLobby(float _delay)
	{
		// 연속으로 씬이동시 페이드가 풀리는 오류 해결
		if ( _bCameToBattleSet )
		{
			StartCoroutine(Singleton<ChangeSceneManager>.GetInstance.SetBlackZoomMask ( true ));
		}
		
		yield return new WaitForSeconds(_delay);
		
		if (Singleton<GameUtiles>.GetInstance.beforeScene == GameElements.en_subScene.Lobby
		    || Singleton<GameUtiles>.GetInstance.beforeScene == GameElements.en_subScene.BattleSet)
		{
			Singleton<SceneControlManager>.GetInstance.StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Lobby));
		}
		else if (Singleton<GameUtiles>.GetInstance.beforeScene == GameElements.en_subScene.Adventure)
		{
			Singleton<SceneControlManager>.GetInstance.StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Adventure));
		}
		else
		{
			Singleton<SceneControlManager>.GetInstance.StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Lobby));
		}
	}

	/// <summary>
	/// Saving a deck of fewer than 30 copies needs a confirm; exactly 30 must pass the deck name
	/// check and CheckCardMatch first; more than 30 only lifts the block.
	/// </summary>
	public void OnButtonDown_Save()
	{
		if (_isClick)
		{
			return;
		}
		_isClick = true;
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		_blockBG.SetActive(true);
		
		int count = GetMyDeckTotalCount();
		if (count < 30)
		{
			CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
			                                                                         Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AskIncompleteDeckSave"), false);
			_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(HideBlock), ButtonColorType.RED);
			_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(TryToSaveDeck), ButtonColorType.GREEN);
			_isClick = false;
		}
		else if (count <= 30)
		{
			if (!pCardDeckInfoGroup.CheckEnableDeckName())
			{
				return;
			}
			
			if (!CheckCardMatch())
			{
				CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
				                                                                         Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FailSync"), false);
				_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(Singleton<CardDeckSetScene>.GetInstance.HideBlock), ButtonColorType.GRAY);
				return;
			}
			TryToSaveDeck();
		}
		else if (GetMyDeckTotalCount() > 30)
		{
			HideBlock();
		}
	}
	
	/// <summary>
	/// Writes one sequence number per copy, separated by commas with none at the end, so entries 12
	/// with two copies and 40 with one give "12,12,40", then sends it with the deck number and name
	/// as "sd".
	/// </summary>
	void TryToSaveDeck()
	{
		tempdeck = string.Empty;
		List<CardInfo> sendInfo = mycardList;
		
		for (int i = 0; i < sendInfo.Count; i++)
		{
			if ( i == sendInfo.Count -1)
			{
				for (int j = 0; j < sendInfo[i].Cnt; j++)
				{
					if (j == sendInfo[i].Cnt - 1)
					{
						tempdeck += sendInfo[i]._seq;
					}
					else
					{
						tempdeck += sendInfo[i]._seq + ",";
					}
				}
			}
			else
			{
				for (int j = 0; j < sendInfo[i].Cnt; j++)
				{
					tempdeck += sendInfo[i]._seq + ",";
				}
			}
		}
		
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("di", Singleton<GameData>.GetInstance.characterList[_editTamerIndex].deckList[_editDeckindex].deckNo);
		param.Add("dn", pCardDeckInfoGroup.TxtDeckName.text);
		param.Add("deck", tempdeck);
		Dictionary<string, object> js = new Dictionary<string, object>();
		js.Add("cmd", "sd");
		js.Add("param", param);
		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(MiniJSON.Json.Serialize(js).ToString());
	}
	
	/// <summary>
	/// Checks that no cards were gained or lost while editing: the sorted owned list from
	/// _wholeCardinfo must equal the sorted pool copies plus deck copies. "12,12,40" against pool
	/// 12 x1 and deck 12 x1, 40 x1 gives [12,12,40] both times.
	/// </summary>
	bool CheckCardMatch()
	{
		string[] checkSeq = _wholeCardinfo.Split(',');
		List<int> _checkSeqList = new List<int>();
		List<int> _updateSeqList = new List<int>();
		
		for (int i = 0; i < checkSeq.Length; i++)
		{
			_checkSeqList.Add(Convert.ToInt32(checkSeq[i]));
		}
		
		_checkSeqList = pCardDeckSetUtil.AscendingSortintegerList(_checkSeqList);
		
		for (int i = 0; i < allcardList.Count; i++)
		{
			for (int j = 0; j < allcardList[i].Cnt; j++)
			{
				_updateSeqList.Add(allcardList[i]._seq);
			}
		}
		for (int i = 0; i < mycardList.Count; i++)
		{
			for (int j = 0; j < mycardList[i].Cnt; j++)
			{
				_updateSeqList.Add(mycardList[i]._seq);
			}
		}
		
		_updateSeqList = pCardDeckSetUtil.AscendingSortintegerList(_updateSeqList);
		
		if ( Enumerable.SequenceEqual(_checkSeqList, _updateSeqList))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Server reply to the "sd" save: 0 stores the name and cards locally and makes this the main
	/// deck, any other result shows a failure. The block stays up until a dialog button is pressed.
	/// </summary>
	public void DeckSaveResult(int result)
	{
		if (result == 0)
		{
			Singleton<GameData>.GetInstance.characterList[_editTamerIndex].deckList[_editDeckindex].deckNo = Singleton<GameData>.GetInstance.characterList[_editTamerIndex].deckList[_editDeckindex].deckNo;
			Singleton<GameData>.GetInstance.characterList[_editTamerIndex].deckList[_editDeckindex].name = pCardDeckInfoGroup.TxtDeckName.text;
			Singleton<GameData>.GetInstance.characterList[_editTamerIndex].deckList[_editDeckindex].card = tempdeck.Trim();
			Singleton<GameData>.GetInstance.characterList[_editTamerIndex].deckList[_editDeckindex].name = pCardDeckInfoGroup.TxtDeckName.text;
			Singleton<GameData>.GetInstance.characterList[_editTamerIndex].deckList[_editDeckindex].card = tempdeck;
			Singleton<GameData>.GetInstance.characterList[_editTamerIndex].SetMainDeck(_editDeckindex);
			if (Singleton<TutorialManager>.GetInstance._isTutorialPlay)
			{
				Singleton<TutorialManager>.GetInstance.tutoUICpmpo.InitTutoriaUI();
			}
			isAskExit = false;
			
			CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SaveSuccessfulTitle"),
			                                                                         Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SaveSuccessful"), false);
			// Confirming runs BackToOriginDeckList, which returns the deck copies to the pool and
			// redraws the book.
			_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(BackToOriginDeckList), ButtonColorType.GRAY);
			
			Singleton<DeckUIAniManager>.GetInstance.bBookEditMode = DeckUIAniManager.BookMode.BOOK;
		}
		else
		{
			CustomDialog _dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SaveFailTitle"),
			                                                                         Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SaveFailed"), false);
			_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(HideBlock), ButtonColorType.GRAY);
		}
		_blockBG.SetActive(true);
	}
	#endregion

	#region GetList

	// 리스트의 카드 찾아오기
	public CardInfo FindAllCardinfo(int _seq)
	{
		// Linear search returning the first pool entry with this sequence number, or null; the
		// entry returned is the live one, not a copy.
		for (int i = 0; i < allcardList.Count; i++)
		{
			if (allcardList[i]._seq == _seq)
			{
				return allcardList[i];
			}
		}
		return null;
	}

	public CardInfo FindFilterCardinfo(int _seq)
	{
		// Same search over the filter copies.
		for (int i = 0; i < allcardFilterList.Count; i++)
		{
			if (allcardFilterList[i]._seq == _seq)
			{
				return allcardFilterList[i];
			}
		}
		return null;
	}

	public int FindfilterCardinfoIndex(int _seq)
	{
		// Position of the first filter copy with this sequence number, or -1.
		int idx = -1;
		for (int j = 0; j < allcardFilterList.Count; j++)
		{
			if (allcardFilterList[j]._seq == _seq)
			{
				idx = j;
				break;
			}
		}
		return idx;
	}

	public int FindCardinfoIndex(int _seq, bool bMyDeck)
	{
		// Position of the card in the deck list when bMyDeck is set, otherwise in the pool; -1
		// when absent.
		int idx = -1;
		if (bMyDeck)
		{
			for (int j = 0; j < mycardList.Count; j++)
			{
				if (mycardList[j]._seq == _seq)
				{
					idx = j;
					break;
				}
			}
			return idx;
		}
		else
		{
			for (int j = 0; j < allcardList.Count; j++)
			{
				if (allcardList[j]._seq == _seq)
				{
					idx = j;
					break;
				}
			}
			return idx;
		}
		
	}
	#endregion
	
	#region Drag

	public void SetMovingCard(GameObject obj) // 드래그되는 오브젝트 받아오기 
	{
		// The dragged object is kept for DragCard, OutputCard and DragCardFisnish.
		MoveObj = obj;
		pDeckGrid.repositionNow = true;
	}
	
	public IEnumerator RemoveAllDeckItems()
	{
		// DestroyObject takes effect at the end of the frame; the one-frame yield lets the rows go
		// before CreateDeckItems adds new ones.
		for (int i = 0; i < pDeckGrid.transform.childCount; i++)
		{
			if (pDeckGrid.transform.GetChild(i) != null)
			{
				DestroyObject(pDeckGrid.transform.GetChild(i).gameObject);
			}
		}
		yield return null;
	}
	
	public IEnumerator DragCard(CardInfo _cardinfo)
	{
		// Runs once per drag; only a dragged book card shows the dummy row.
		if (!_isCardMove)
		{
			_isCardMove = true;
			
			if (MoveObj.GetComponent<Control_CardItem>() != null && _cardinfo != null)
			{
				DummySlotItem.SetActive(true);
				DummySlotItem.transform.parent = pDeckGrid.transform;
				
				if (GetMyDeckTotalCount() == 0)
				{
					DummySlotItem.transform.localPosition = Vector3.zero;
				}
				
				// The dummy name uses mana minus one, so a mana 5 card gives
				// "04Deck_Slot_item(Clone)", which compares just before the "05" rows.
				if(_cardinfo._mana > 9)
				{
					DummySlotItem.name = (_cardinfo._mana - 1) + "Deck_Slot_item(Clone)";
				}
				else
				{
					DummySlotItem.name = "0" + (_cardinfo._mana - 1) + "Deck_Slot_item(Clone)";
				}
				
				yield return StartCoroutine(DummySlotItem.GetComponent<Control_Deck_Slot_Item>().RefreshInfo(_cardinfo));
				
				SetScrollBarValue(_cardinfo);
				pDeckGrid.repositionNow = true;
			}
		}
	}

	/// <summary>
	/// Scrolls the deck list to the row of the same card when the grid has 9 or more children; row
	/// 6 of 13 gives 6 / 12 = 0.5.
	/// </summary>
	void SetScrollBarValue(CardInfo _cardinfo)
	{
		int idx = -1;
		
		for (int i = 0; i < pDeckGrid.transform.childCount; i++)
		{
			if(pDeckGrid.GetChild(i).GetComponent<Control_Deck_Slot_Item>().pCardinfo._seq == _cardinfo._seq)
			{
				idx = i;
				break;
			}
		}
		
		if (pDeckGrid.transform.childCount > 0)
		{
			if (pDeckGrid.transform.childCount >= 9)
			{
				MyDeckpScroll.verticalScrollBar.value = (float)idx / (float)(pDeckGrid.transform.childCount - 1);
			}
		}
	}

	/// <summary>
	/// In EDIT with fewer than 9 rows the scroll view springs back to its fixed top position and
	/// clip offset.
	/// </summary>
	public void SetScrollBarValueLow() // MyDeck 위치 잡기
	{
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.EDIT 
		    && pDeckGrid.transform.childCount < 9)
		{
			MyDeckpScroll.ResetPosition();
			MyDeckpScroll.transform.localPosition = new Vector3(-3f, 184f, 0f);
			MyDeckpScroll.GetComponent<UIPanel>().clipOffset = new Vector2(0f,  -193f);
			MyDeckpScroll.GetComponent<SpringPanel>().target = new Vector3(-3f, 184f, 0f);
			MyDeckpScroll.GetComponent<SpringPanel>().enabled = true;
		}
	}
	
	/// <summary>
	/// Ends a drag: a book card parks the dummy row again, and a dragged deck row is told it was
	/// dropped and forgotten.
	/// </summary>
	public void DragCardFisnish()
	{
		if (!_isCardMove)
		{
			return;
		}
		
		_isCardMove = false;
		
		if (MoveObj == null)
		{
			pDeckGrid.repositionNow = true;
			return	;
		}
		
		if( MoveObj.GetComponent<Control_CardItem>() != null)
		{
			DummySlotItem.transform.parent = this.transform;
			DummySlotItem.SetActive(false);
			
		}
		
		if (MoveObj.GetComponent<Control_Deck_Slot_Item>() != null)
		{
			MoveObj.GetComponent<Control_Deck_Slot_Item>().PickUped(false);
			MoveObj = null;
		}

		pDeckGrid.repositionNow = true;
	}
	#endregion

    /// <summary>
    /// Rebuilds the filter from the pool by the tamer toggle picked by button name, then redraws
    /// from page 1; EDITSET ignores it, and names not matched keep the current toggle.
    /// </summary>
    public void OnButtonDown_FilterTamer(GameObject obj)
    {
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.EDITSET)
		{
			return;
		}
		
        if (_isClick)
        {
            return;
        }
        _isClick = true;
		
		if (_editDeckindex == -1)
		{
			return;
		}
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		_blockBG.SetActive(true);
		
        switch (obj.name)
        {
            case "07_Toggle_Filter_All":
                pToggleButtons.SetToogleIndex(pCardDeckSetUtil.MAX_TamerToggleVal);
                break;
            case "01_Toggle_Filter_Tamer1":
                pToggleButtons.SetToogleIndex(1);
                break;
                
            case "02_Toggle_Filter_Tamer2":
                pToggleButtons.SetToogleIndex(2);
                break;
            case "03_Toggle_Filter_Tamer3":
                pToggleButtons.SetToogleIndex(3);
                break;
                
            case "04_Toggle_Filter_Tamer4":
                pToggleButtons.SetToogleIndex(4);
                break;
            case "05_Toggle_Filter_Tamer5":
                pToggleButtons.SetToogleIndex(5);
                break;
        }
		
		pToggleButtons.RefreshFilterManaButtons();
		
		List<CardInfo> templist= new List<CardInfo> ();
		
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.MANUFACTURE)
		{
			templist = pmydeckCardSortList.SortByTamer(allcardList, pToggleButtons.GetToogleIndex());
			allcardFilterList.Clear();
		}
		else
		{
			allcardFilterList.Clear();
			templist = pmydeckCardSortList.SortByTamer(allcardList, pToggleButtons.GetToogleIndex() );
		}
		
		for (int i = 0; i < templist.Count; i++  )
		{
			CardInfo pcardinfo = new CardInfo();
			pcardinfo.InitializeCardInfo(templist[i]);
			pcardinfo.Cnt = templist[i].Cnt;
			allcardFilterList.Add(pcardinfo);
		}
		// The edit modes keep count mode so the refresh shows the deck total instead of refreshing
		// the deck page.
		if (Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.EDIT
		    ||Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == DeckUIAniManager.BookMode.EDITSET)
		{
			_bCountDeckMode = true;
		}
		else
		{
			_bCountDeckMode = false;
		}
		
		_bSortToggleTamer = true;
		AfterSort();
	}

	// mana 소팅
	public void OnButtonDown_FilterMANA(GameObject obj)
	{
		// Button_Mana1 to Button_Mana7 map to values 0 to 6, and an unmatched name passes -1 to
		// SortByMana; the deck index check comes before the lock is set.
		if (_isClick)
		{
			return;
		}
		if (_editDeckindex == -1)
		{
			return;
		}
		_isClick = true;
		
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		_blockBG.SetActive(true);
		
		int toggleval = -1;
		switch (obj.name)
		{
		case "Button_Mana1":
			toggleval = 0; //Zero
			break;
		case "Button_Mana2":
			toggleval = 1;
			break;
		case "Button_Mana3":
			toggleval = 2;
			break;
		case "Button_Mana4":
			toggleval = 3;
			break;
		case "Button_Mana5":
			toggleval = 4;
			break;
		case "Button_Mana6":
			toggleval = 5;
			break;
		case "Button_Mana7":
			toggleval = 6;
			break;
		}
		
		
		allcardFilterList.Clear();
		List<CardInfo> cardinfo = pmydeckCardSortList.SortByMana(allcardList, toggleval);
		for (int i = 0; i < cardinfo.Count; i++)
		{
			CardInfo pcardinfo = new CardInfo();
			pcardinfo.InitializeCardInfo(cardinfo[i]);
			pcardinfo.Cnt = cardinfo[i].Cnt;
			allcardFilterList.Add(pcardinfo);
		}
		AfterSort();
	}
	
	/// <summary>
	/// Forces a full redraw of the new filter list from page 1.
	/// </summary>
	void AfterSort()
	{
		_bAllRefresh = true;
		_bookPage = 1;
		StartCoroutine(CardRefresh());
	}
	
	/// <summary>
	/// Releases both the input lock and the blocking background; most dialog buttons and the
	/// delayed refresh call it.
	/// </summary>
	public void HideBlock()
	{
		_isClick = false;
		_blockBG.SetActive(false);
	}
}
