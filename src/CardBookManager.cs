/*
 * Drives a card-book screen. On start it builds a master card list from the asset card dictionary,
 * counts the player's owned card sequence numbers against it, and sorts it by _align. A chain of
 * NGUI tweens then slides the panels in, each stage naming the next through callWhenFinished.
 * Filter buttons fill allcardFilterList, and CardRefresh pages that list into the CardItem slots
 * eight at a time. The shared isClick flag blocks button handlers from running again until a
 * refresh, a deck UI update or an animation clears it. Closing plays exit tweens, then timed
 * Invoke calls load either the lobby or the deck editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CardBookManager : MonoBehaviour
{
    public UILabel TxtDeckName;
    public UILabel TxtWholeCount;
    public UILabel TxtDeckNumber;
    public UILabel TxtDeckCardCount;

    public GameObject CardGroup;
    public GameObject MyDeckGroup;
    public GameObject CardBookObjGroup;
    public GameObject TopUIGroup;
    public GameObject BookBottomBtnGroup;
    public GameObject DeckTitleObj;

    public GameObject deckButtonGroup;
    public GameObject protectorSceneButton;
    public UISprite UIProtectImg;

    /// <summary>
    /// Page size used to index allcardFilterList. CardRefresh also divides by CardItem.Length, so
    /// both must stay equal (8 here) for the page totals and slot indexes to agree.
    /// </summary>
    private int _deckcardcnt = 8;       //카드 덱 보드 갯수 맥스

    /// <summary>
    /// Deck slot, kept in 0..2 by the deck page buttons and shown 1-based as "n / 3".
    /// </summary>
    private int _EditDeckIndex = 0;                      // 현재카드덱에 있는 인덱스
    /// <summary>
    /// 1-based once a filter runs. CardRefresh reads the page's first card at index (_deckPage - 1)
    /// * _deckcardcnt.
    /// </summary>
    private int _deckPage = 0;                          // 현재 페이지
    private int _deckTotalPage = 0;                     // 전체 페이지

    /// <summary>
    /// One CardInfo per dictionary entry whose _align is not -1, sorted by _align, where Cnt is the
    /// number of owned copies.
    /// </summary>
    private List<CardInfo> allcardList = new List<CardInfo>();               // 붙어있는 빌림 카드별로 꺼낼 리스트(원본)
    /// <summary>
    /// The view that CardRefresh pages through. Filter methods clear and rebuild it.
    /// </summary>
    private List<CardInfo> allcardFilterList = new List<CardInfo>();        // 붙어있는 빌림 카드별로 꺼낼 리스트(원본)

    public Control_CardItem[] PageCardItem = new Control_CardItem[8];       //카드 툴
    public Control_CardItem[] CardItem = new Control_CardItem[8];           //카드 툴

    private GameObject BigInfoObj;                          //큰 카드 인포
    private GameObject ProtectorObj;                        //프로텍터 큰 오브젝트

    /// <summary>
    /// Indexes 0..5 are filters 1 to 6 and index 6 is "All". The selected toggle sits at x = 0 with
    /// a cyan label, and the others sit at x = -35 with white labels.
    /// </summary>
    public GameObject[] ToggleButton_Filter = new GameObject[7];

    /// <summary>
    /// Parsed from the comma-joined owned string. Repeats are allowed, and each repeat adds one to
    /// that card's Cnt.
    /// </summary>
    private List<int> myCardSeqList = new List<int>();

    /// <summary>
    /// Protector code per deck slot. Codes 0..5 select a sprite name; any other code leaves the
    /// current sprite unchanged.
    /// </summary>
    private List<int> myDeckProtectorList = new List<int>();

    private string tempdeck = string.Empty;

    private GameObject Popup_Filter;            // 디테일 화면 팝업

    /// <summary>
    /// Set at the start of guarded handlers. Cleared by CardRefresh, RefreshDeckUI, FinishAni, or
    /// the handler's own early-return branches.
    /// </summary>
    private bool isClick = false; //중첩 방지

    private bool isShowWholeCard = false;   //전체카드 표시 여부
    public MydeckCardSortList pmydeckCardSortList;

    /// <summary>
    /// Owned sequences: _allCard followed by _defaultCard, joined with a comma.
    /// </summary>
    private string _wholeCardinfo = string.Empty;

    /// <summary>
    /// When true, CardRefresh reloads every visible slot even if its card is unchanged. Each
    /// refresh resets it to false.
    /// </summary>
    private bool _bAllRefresh = false;      // 전체 갱신
    /// <summary>
    /// Easing shared by most tweens here.
    /// </summary>
    private UITweener.Method method = UITweener.Method.BounceIn;
    
    private Shader _grayShader;
    private Shader _originShader;

    /// <summary>
    /// Sequences flagged as new. While null, CheckNewCard reports no card as new.
    /// </summary>
    private List<int> _newCardSeqList;

    /// <summary>
    /// Returns the neighbouring page, clamped to 1.._deckTotalPage. For example, page 3 of 3 with
    /// bright true stays 3, and page 1 with bright false stays 1. The page buttons reject these
    /// edges before calling, so this is a second guard.
    /// </summary>
    private int DeckPage(bool bright)
    {
        if (bright)
        {
            if (_deckPage < _deckTotalPage)
            {
                return _deckPage + 1;
            }
        }
        else
        {
            if (_deckPage > 1)
            {
                return _deckPage - 1;
            }
        }
        return _deckPage;

    }
    
    /// <summary>
    /// Loads both shaders once so ExchangeGrayShader can swap them without further loads. A failed
    /// load leaves the field null, because the as cast yields null.
    /// </summary>
    void Awake()
    {
        _grayShader = Resources.Load("shader/grayScale") as Shader;
        _originShader = Resources.Load("shader/Unlit - Transparent Colored") as Shader;
    }

    /// <summary>
    /// Assigns one of the two shaders cached in Awake to the given texture.
    /// </summary>
    public void ExchangeGrayShader(UITexture _texture, bool _isOrigin)
    {
        if (_isOrigin)
        {
            _texture.shader = _originShader;
        }
        else
        {
            _texture.shader = _grayShader;
        }
    }

    // Use this for initialization
    void Start()
    {
        // This loading dialog stays up until CardRefresh disables it after the first page is
        // filled.
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(PopUpsceneType.NonePopUp);

        // Created once and kept hidden; ShowCardBigInfo and CloseBigInfo toggle it.
        BigInfoObj = Instantiate(Resources.Load("Prefabs/Battle/CardInfo"), Vector3.zero, Quaternion.identity) as GameObject;
        Singleton<DialogManager>.GetInstance.AddDialog(BigInfoObj);
        BigInfoObj.SetActive(false);

        // Starts with the "All" toggle (index 6) styled as selected, the same way
        // OnButtonDown_FilterMANA marks a choice.
        ToggleButton_Filter[6].transform.localPosition = new Vector3(0, ToggleButton_Filter[6].transform.localPosition.y, 0);
        ToggleButton_Filter[6].GetComponentInChildren<UILabel>().color = new Color32(0, 223, 255, 255);
        
        _bAllRefresh = false;
        
        // A deck index of -1 from GetDeckIndex falls back to deck slot 0.
        _EditDeckIndex = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].GetDeckIndex();
        if (_EditDeckIndex == -1)
        {
            _EditDeckIndex = 0;
        }
            
        RefreshDeckUI(_EditDeckIndex);
        CardGroup.transform.localPosition = new Vector3(0, 25, 0);

        InitializeCardDeck();
    }

    /// <summary>
    /// Builds the owned-sequence string, fills the master list from the dictionary, parses the
    /// owned sequences, then hands off to CreateCardInfo. If the player owns nothing, it shows a
    /// notice whose confirm button runs OnButtonDown_Close, and returns before sorting, so the
    /// enter animation never starts.
    /// </summary>
    public void InitializeCardDeck()
    {
        //모든 카드 추가
        if (Singleton<GameData>.GetInstance.cards._allCard != null && Singleton<GameData>.GetInstance.cards._allCard.Length > 0)
        {
            // Example: _allCard "3,5" with _defaultCard "7" gives "3,5,7". With no _allCard the
            // result is just "7".
            _wholeCardinfo = Singleton<GameData>.GetInstance.cards._allCard;
        }
        if (Singleton<GameData>.GetInstance.cards._defaultCard != null && Singleton<GameData>.GetInstance.cards._defaultCard.Length > 0)
        {
            if (Singleton<GameData>.GetInstance.cards._allCard != null && Singleton<GameData>.GetInstance.cards._allCard.Length > 0)
            {
                _wholeCardinfo = _wholeCardinfo + "," + Singleton<GameData>.GetInstance.cards._defaultCard;
            }
            else
            {
                _wholeCardinfo = _wholeCardinfo + Singleton<GameData>.GetInstance.cards._defaultCard;
            }
        }

        // Visits keys 1 through Count - 1 only. Missing keys are skipped, and only the first row
        // (_temp[0]) of each entry is read.
        for (int i = 1; i < Singleton<AssetManager>.GetInstance._cardDictionary.Count; i++)    // 1부터 시작. 0이 NULL카드.
        {
            List<string[]> _temp;
            Singleton<AssetManager>.GetInstance._cardDictionary.TryGetValue(i, out _temp);
            if (_temp == null)
            {
                continue;
            }
            CardInfo _starterCardInfo = new CardInfo();
            _starterCardInfo.InitializeCardInfo(_temp[0]);

            // A card with _align of -1 is kept out of the book.
            if (_starterCardInfo._align != -1)
            {
                allcardList.Add(_starterCardInfo);
            }
        }

        if (_wholeCardinfo == null || _wholeCardinfo == string.Empty)
        {
            CustomDialog alert = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), "소유한 카드가 없습니다.", false);
            alert.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(OnButtonDown_Close), ButtonColorType.GRAY);
            return;
        }

        // Trim strips only the outer whitespace. Each piece goes through Convert.ToInt32, which
        // throws a FormatException on any piece that is not an integer, such as the empty piece
        // from ",,".
        string _trim_info = _wholeCardinfo.Trim();
        string[] _cardinfo = _trim_info.Split(',');

        if (_cardinfo != null)
        {
            for (int i = 0; i < _cardinfo.Length; i++)
            {
                myCardSeqList.Add(System.Convert.ToInt32(_cardinfo[i]));
            }
        }

        //메인 덱 카드 정보 생성
        CreateCardInfo();
    }

    //보유카드 정렬 (원본, 정렬카드) (원본카드에만 넣는다.)
    public void CreateCardInfo()
    {
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(PopUpsceneType.NonePopUp);
        AscendingAllCardist();          //정렬
        SendAlldeckSeqList();  //오름차순 정렬후 다음 프로세스 진행, 세이브 데이타의 카드를 보낸다.
    }

    //다운로드 하고 오름차순 정렬한후에 이 함수를 부른다.
    public void AscendingAllCardist()
    {
        var result = allcardList.OrderBy(compareitem => compareitem._align);
        List<CardInfo> _resultlist = new List<CardInfo>();

        foreach (var item in result)
        {
            item.Cnt = 0;
            _resultlist.Add(item);
        }
        allcardList = _resultlist;

        for (int i = 0; i < myCardSeqList.Count; i++)
        {
            for (int j = 0; j < allcardList.Count; j++)
            {
                if (allcardList[j]._seq == myCardSeqList[i])
                {
                    allcardList[j].isIncludeDeck = true;
                    allcardList[j].Cnt = allcardList[j].Cnt + 1;
                    
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Invoke looks the method up by its string name, so renaming EnterSceneAni stops the animation
    /// from starting.
    /// </summary>
    public void SendAlldeckSeqList()
    {
        Invoke("EnterSceneAni", 0.05f);
    }

    //필터 후 변경
    public IEnumerator GetAllcardFiltList(List<int> _compareList)
    {
        // This is the caller's own list, not a copy.
        List<int> tempSeqList = _compareList;
        allcardFilterList.Clear();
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
        _deckPage = 1;          //정보 세팅
        StartCoroutine(CardRefresh());
        yield return null;
    }

    //카드 정보 만들기
    public void CreateList(int _seq, bool bInDeck)
    {
        if (allcardList.Count == 0)
        {
            List<string[]> _temp;
            Singleton<AssetManager>.GetInstance._cardDictionary.TryGetValue(_seq, out _temp);

            CardInfo _addinfo = new CardInfo();
            _addinfo.InitializeCardInfo(_temp[0]);
            allcardList.Add(_addinfo);
        }
    }

    /// <summary>
    /// First enter stage: the groups move past their resting spots (MyDeckGroup to x 470,
    /// CardBookObjGroup to x -125, TopUIGroup to y -15). Only the TopUIGroup tween names
    /// EnterSceneAni2, so the chain advances once.
    /// </summary>
    void EnterSceneAni()
    {
        float _Anispeed = 0.3f;
        TweenPosition __moveright = TweenPosition.Begin(MyDeckGroup, _Anispeed, new Vector3(470, -25, 0));
        __moveright.method = method;
        __moveright.eventReceiver = this.gameObject;
        __moveright.delay = 0.1f;

        TweenPosition __moveleft = TweenPosition.Begin(CardBookObjGroup, _Anispeed, new Vector3(-125, 0, 0));
        __moveleft.method = method;
        __moveleft.eventReceiver = this.gameObject;
        __moveleft.delay = 0.1f;

        TweenPosition __moveDown = TweenPosition.Begin(TopUIGroup, _Anispeed, new Vector3(0, -15, 0));
        __moveDown.method = method;
        __moveDown.eventReceiver = this.gameObject;
        __moveDown.callWhenFinished = "EnterSceneAni2";
        __moveDown.delay = 0.1f;
    }

    /// <summary>
    /// Settles the groups (470 to 485, -125 to -135, -15 to 0) and drops the title. The title tween
    /// is the one that names EnterSceneAni3.
    /// </summary>
    void EnterSceneAni2()
    {
        float _Anispeed = 0.1f;
        TweenPosition __moveright = TweenPosition.Begin(MyDeckGroup, _Anispeed, new Vector3(485, -25, 0));
        __moveright.method = method;
        __moveright.eventReceiver = this.gameObject;
        __moveright.delay = 0.1f;

        TweenPosition __moveleft = TweenPosition.Begin(CardBookObjGroup, _Anispeed, new Vector3(-135, 0, 0));
        __moveleft.method = method;
        __moveleft.eventReceiver = this.gameObject;
        __moveleft.delay = 0.01f;

        TweenPosition __moveDown = TweenPosition.Begin(TopUIGroup, _Anispeed, Vector3.zero);
        __moveDown.method = method;
        __moveDown.eventReceiver = this.gameObject;
        __moveDown.delay = 0.01f;

        TweenPosition __moveBookTitle = TweenPosition.Begin(DeckTitleObj, 0.3f, new Vector3(-15, 270, 0));
        __moveBookTitle.method = method;
        __moveBookTitle.eventReceiver = this.gameObject;
        __moveBookTitle.callWhenFinished = "EnterSceneAni3";
        __moveBookTitle.delay = 0.3f;
    }

    /// <summary>
    /// Final enter stage: the title is nudged to y 275 and the bottom buttons scale up from flat.
    /// Then the sort list is initialized.
    /// </summary>
    void EnterSceneAni3()
    {
        float _Anispeed = 0.1f;
        TweenPosition __moveleft = TweenPosition.Begin(DeckTitleObj, _Anispeed, new Vector3(-15, 275, 0));
        __moveleft.method = method;
        __moveleft.eventReceiver = this.gameObject;
        __moveleft.delay = 0.01f;

        TweenScale __moveScale = TweenScale.Begin(BookBottomBtnGroup, _Anispeed, Vector3.one);
        __moveScale.method = method;
        __moveScale.eventReceiver = this.gameObject;
        __moveScale.delay = 0.1f;

        pmydeckCardSortList.InitializeCardList();
    }
    /// <summary>
    /// Starts the exit tweens. The deckButtonGroup tween triggers CloseSceneAni2 when it finishes.
    /// After one frame it schedules MoveToLobby, or MovetoEditDeck when the target is CardDeck, 0.4
    /// s later. That timer does not wait for the tweens to finish.
    /// </summary>
    IEnumerator CloseSceneAni(GameElements.en_scene _scenetype)
    {
        float AniTime = 0.1f;
        string methodname = "MoveToLobby";

        TweenPosition __moveright = TweenPosition.Begin(DeckTitleObj, AniTime, new Vector3(-15, 470, 0));
        __moveright.method = springMethod;
        __moveright.eventReceiver = this.gameObject;

        TweenScale __moveleft = TweenScale.Begin(BookBottomBtnGroup, AniTime, new Vector3(1, 0, 1));
        __moveleft.method = method;
        __moveleft.eventReceiver = this.gameObject;

        TweenPosition __moveDown = TweenPosition.Begin(deckButtonGroup, 0.1f, new Vector3(0, -275, 0));
        __moveDown.method = method;
        __moveDown.eventReceiver = this.gameObject;
        __moveDown.callWhenFinished = "CloseSceneAni2";
        __moveDown.delay = 0.1f;

        TweenPosition __moveBookTitle = TweenPosition.Begin(CardBookObjGroup, AniTime, new Vector3(-125, 0, 0));
        __moveBookTitle.method = springMethod;
        __moveBookTitle.eventReceiver = this.gameObject;

        if (_scenetype == GameElements.en_scene.CardDeck)
        {
            methodname = "MovetoEditDeck";
        }
        yield return null;
        Invoke(methodname, 0.4f);
    }

    /// <summary>
    /// Second exit stage: pushes the deck, button, book and top groups off screen.
    /// </summary>
    void CloseSceneAni2()
    {
        float _Anispeed = 0.1f;

        TweenPosition __moveright = TweenPosition.Begin(MyDeckGroup, _Anispeed, new Vector3(880, -25, 0));
        __moveright.method = springMethod;
        __moveright.eventReceiver = this.gameObject;

        TweenPosition __moveleft = TweenPosition.Begin(deckButtonGroup, _Anispeed, new Vector3(0, -1000, 0));
        __moveleft.method = method;
        __moveleft.eventReceiver = this.gameObject;

        TweenPosition __moveDown = TweenPosition.Begin(CardBookObjGroup, _Anispeed, new Vector3(-1200, 0, 0));
        __moveDown.method = springMethod;
        __moveDown.eventReceiver = this.gameObject;

        TweenPosition __moveTopUI = TweenPosition.Begin(TopUIGroup, _Anispeed, new Vector3(0, 95, 0));
        __moveTopUI.method = springMethod;
        __moveTopUI.eventReceiver = this.gameObject;
    }

    //카드 필터 정리 ㄱㄱ
    public IEnumerator CardRefresh()
    {
        int _temp = CardItem.Length;

        if (allcardFilterList.Count == 0)
        {
            _temp = 0;
        }
        if ((allcardFilterList.Count % _deckcardcnt) == 0)
        {
            if (allcardFilterList.Count == 0)
            {
                _deckPage = 1;
                _deckTotalPage = 1;
            }
            else
            {
                _deckTotalPage = allcardFilterList.Count / CardItem.Length;

                if (_deckPage > _deckTotalPage)
                {
                    _deckPage = allcardFilterList.Count / CardItem.Length;
                }
            }
        }
        else
        {
            _deckTotalPage = (allcardFilterList.Count / _deckcardcnt) + 1;

            if (_deckPage != _deckTotalPage)
            {
                _temp = CardItem.Length;
            }
            else if (_deckPage == _deckTotalPage)
            {
                _temp = allcardFilterList.Count % CardItem.Length;
            }
        }

        // A slot is reloaded only when a full refresh is forced, or when its sequence or count
        // differs. A reloaded slot is set to near-zero scale; an unchanged slot keeps its current
        // scale.
        for (int i = 0; i < CardItem.Length; i++)
        {
            if (i < _temp)
            {
                CardItem[i].gameObject.SetActive(true);
                if (_bAllRefresh)
                {
                    StartCoroutine(CardItem[i].RefreshInfo(allcardFilterList[(_deckPage - 1) * _deckcardcnt + i], CheckNewCard(allcardFilterList[(_deckPage - 1) * _deckcardcnt + i]._seq)));
                    
                    CardItem[i].transform.localScale = new Vector3(0.001f, 0.001f, 0);
                }
                else
                {
                    if (CardItem[i]._seq != allcardFilterList[(_deckPage - 1) * _deckcardcnt + i]._seq)
                    {
                        StartCoroutine(CardItem[i].RefreshInfo(allcardFilterList[(_deckPage - 1) * _deckcardcnt + i], CheckNewCard(allcardFilterList[(_deckPage - 1) * _deckcardcnt + i]._seq)));

                        CardItem[i].transform.localScale = new Vector3(0.001f, 0.001f, 0);
                    }
                    else if (!CardItem[i].isSameCount(allcardFilterList[(_deckPage - 1) * _deckcardcnt + i].Cnt))
                    {
                        StartCoroutine(CardItem[i].RefreshInfo(allcardFilterList[(_deckPage - 1) * _deckcardcnt + i], CheckNewCard(allcardFilterList[(_deckPage - 1) * _deckcardcnt + i]._seq)));

                        CardItem[i].transform.localScale = new Vector3(0.001f, 0.001f, 0);
                    }
                }
            }
            else
            {
                CardItem[i].gameObject.SetActive(false);
            }
        }

        TxtWholeCount.text = _deckPage.ToString() + " / " + _deckTotalPage.ToString();
        _bAllRefresh = false;
        isClick = false;
        // The loading dialog is hidden one frame after the slots are updated.
        yield return null;

        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
    }

    public bool CheckNewCard(int _seq)
    {
        if (_newCardSeqList != null && _newCardSeqList.Contains(_seq))
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Sets isShowWholeCard by button name; any other name changes nothing.
    /// </summary>
    public void OnButtonDown_ShowWholeCard(GameObject obj)
    {
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
        switch (obj.name)
        {
            case "01_Toggle_Show":
                if (!isShowWholeCard)
                {
                    isShowWholeCard = true;
                }

                break;

            case "02_Toggle_Hide":
                if (isShowWholeCard)
                {

                    isShowWholeCard = false;
                }
                break;
        }
    }

   
    /// <summary>
    /// At or past the last page it shows a notice and releases isClick itself. Otherwise
    /// CardRefresh releases isClick after moving to the next page.
    /// </summary>
    public void OnButtonDown_PageRight()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

        if (_deckPage >= _deckTotalPage)
        {
            CustomDialog __moveNextPage = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("StarterDeck"), false);
            __moveNextPage.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
            isClick = false;
            return;

        }
        _deckPage = DeckPage(true);
        StartCoroutine(CardRefresh());
    }

    /// <summary>
    /// Same as the right button, stopping at page 1.
    /// </summary>
    public void OnButtonDown_PageLeft()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

        if (_deckPage <= 1)
        {
            CustomDialog _movepageleft = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("FirstPage"), false);
            _movepageleft.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
            isClick = false;
            return;
        }
        _deckPage = DeckPage(false);
        StartCoroutine(CardRefresh());
    }

    /// <summary>
    /// Moves to the previous deck slot, clamped at 0. An empty name or the literal "null" shows a
    /// fixed placeholder label. While the protector view exists, that view is re-initialized for
    /// the slot and isClick is released here. Otherwise RefreshDeckUI updates the panel and
    /// releases isClick.
    /// </summary>
    public void OnButtonDown_DeckPageLeft()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

        _EditDeckIndex--;

        if (_EditDeckIndex < 0)
        {
            _EditDeckIndex = 0;
        }

        if (Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[_EditDeckIndex].name == string.Empty ||
            Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[_EditDeckIndex].name == "null")
        {
            TxtDeckName.text = "빈덱";
        }
        else
        {
            TxtDeckName.text = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[_EditDeckIndex].name;
        }
        if (myDeckProtectorList[_EditDeckIndex] == 0)
        {
            UIProtectImg.spriteName = "card_dummy2";
        }
        if (myDeckProtectorList[_EditDeckIndex] == 1)
        {
            UIProtectImg.spriteName = "card_bg";
        }
        if (myDeckProtectorList[_EditDeckIndex] == 2)
        {
            UIProtectImg.spriteName = "popup1";
        }
        if (myDeckProtectorList[_EditDeckIndex] == 3)
        {
            UIProtectImg.spriteName = "cardbook_bg";
        }
        if (myDeckProtectorList[_EditDeckIndex] == 4)
        {
            UIProtectImg.spriteName = "list_bg";
        }
        if (myDeckProtectorList[_EditDeckIndex] == 5)
        {
            UIProtectImg.spriteName = "list_deck";
        }

        if (ProtectorObj != null)
        {
            ProtectorObj.GetComponent<Control_ProtectScene>().InitializedProtector(_EditDeckIndex, false);
            TxtDeckNumber.text = (_EditDeckIndex + 1).ToString() + " / 3";
            isClick = false;
        }
        else
        {
            RefreshDeckUI(_EditDeckIndex);

        }
    }

    /// <summary>
    /// Mirror of OnButtonDown_DeckPageLeft, clamped at slot 2.
    /// </summary>
    public void OnButtonDown_DeckPageRight()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;

        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

        _EditDeckIndex++;
        if (_EditDeckIndex > 2)
        {
            _EditDeckIndex = 2;
        }

        if (Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[_EditDeckIndex].name == string.Empty ||
            Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[_EditDeckIndex].name == "null")
        {
            TxtDeckName.text = "빈덱";
        }
        else
        {
            TxtDeckName.text = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[_EditDeckIndex].name;
        }
        if (myDeckProtectorList[_EditDeckIndex] == 0)
        {
            UIProtectImg.spriteName = "card_dummy2";
        }
        if (myDeckProtectorList[_EditDeckIndex] == 1)
        {
            UIProtectImg.spriteName = "card_bg";
        }
        if (myDeckProtectorList[_EditDeckIndex] == 2)
        {
            UIProtectImg.spriteName = "popup1";
        }
        if (myDeckProtectorList[_EditDeckIndex] == 3)
        {
            UIProtectImg.spriteName = "cardbook_bg";
        }
        if (myDeckProtectorList[_EditDeckIndex] == 4)
        {
            UIProtectImg.spriteName = "list_bg";
        }
        if (myDeckProtectorList[_EditDeckIndex] == 5)
        {
            UIProtectImg.spriteName = "list_deck";
        }

        if (ProtectorObj != null)
        {
            ProtectorObj.GetComponent<Control_ProtectScene>().InitializedProtector(_EditDeckIndex, false);
            TxtDeckNumber.text = (_EditDeckIndex + 1).ToString() + " / 3";
            isClick = false;
        }
        else
        {
            RefreshDeckUI(_EditDeckIndex);

        }

    }

    /// <summary>
    /// Shows the deck name, its card count as the number of comma pieces ("1,2,3" shows "3 / 30"),
    /// and the 1-based slot number. An empty card string still splits into one piece. Ends by
    /// releasing isClick.
    /// </summary>
    private void RefreshDeckUI(int _idx)
    {
        string[] _getdeck = null;

        _getdeck = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[_idx].card.Split(',');
        TxtDeckName.text = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].deckList[_idx].name;
        TxtDeckCardCount.text = _getdeck.Length.ToString() + " / 30";

        TxtDeckNumber.text = (_idx + 1).ToString() + " / 3";

        myDeckProtectorList.Clear();
        
        if (myDeckProtectorList[_idx] == 0)
        {
            UIProtectImg.spriteName = "card_dummy2";
        }
        if (myDeckProtectorList[_idx] == 1)
        {
            UIProtectImg.spriteName = "card_bg";
        }
        if (myDeckProtectorList[_idx] == 2)
        {
            UIProtectImg.spriteName = "popup1";
        }
        if (myDeckProtectorList[_idx] == 3)
        {
            UIProtectImg.spriteName = "cardbook_bg";
        }
        if (myDeckProtectorList[_idx] == 4)
        {
            UIProtectImg.spriteName = "list_bg";
        }
        if (myDeckProtectorList[_idx] == 5)
        {
            UIProtectImg.spriteName = "list_deck";
        }

        isClick = false;
    }

    /// <summary>
    /// Creates a new filter popup on each call, parks it at y -1000, and initializes it;
    /// Remove_FilterObj destroys it.
    /// </summary>
    public void OnButtonDown_Filter()
    {
        Popup_Filter = Instantiate(Resources.Load("Prefabs/CardDeck/Popup_DetailSortSetting"), Vector3.zero, Quaternion.identity) as GameObject;
        Singleton<DialogManager>.GetInstance.AddDialog(Popup_Filter);

        Popup_Filter.transform.localPosition = new Vector3(0, -1000, 0);
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

        Popup_Filter.GetComponent<Popup_DetailSortSetting>().InitializeFilter();
    }

    /// <summary>
    /// Parks the popup off screen, then destroys it.
    /// </summary>
    public void Remove_FilterObj()
    {
        Popup_Filter.transform.localPosition = new Vector3(0, -1000, 0);
        if (Popup_Filter != null)
        {
            DestroyObject(Popup_Filter);
        }
    }

    /// <summary>
    /// Plays the exit animation, which ends in MovetoEditDeck.
    /// </summary>
    public void OnButtonDown_EditDeck()
    {
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(PopUpsceneType.NonePopUp);
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
        StartCoroutine(CloseSceneAni(GameElements.en_scene.CardDeck));
    }

    /// <summary>
    /// Plays each slot's close animation and stores the current slot as the main deck. The deck
    /// editor scene loads 0.5 s later.
    /// </summary>
    void MovetoEditDeck()
    {
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(PopUpsceneType.NonePopUp);
        for (int i = 0; i < CardItem.Length; i++)
        {
            if (CardItem[i].gameObject != null)
            {
                CardItem[i].GetComponent<Control_CardItem>().CloseAni();
            }
        }

        Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex].SetMainDeck(_EditDeckIndex);
        Invoke("MovetoEditDeck2", 0.5f);
    }


    void MovetoEditDeck2()
    {
        StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.CardDeck));
    }

    /// <summary>
    /// Plays the exit animation, which ends in MoveToLobby.
    /// </summary>
    public void OnButtonDown_Close()
    {
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(PopUpsceneType.NonePopUp);
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
        StartCoroutine(CloseSceneAni(GameElements.en_scene.Lobby));
    }

    /// <summary>
    /// Plays each slot's close animation, then loads the lobby 0.5 s later.
    /// </summary>
    void MoveToLobby()
    {
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(PopUpsceneType.NonePopUp);
        for (int i = 0; i < CardItem.Length; i++)
        {
            if (CardItem[i].gameObject != null)
            {
                CardItem[i].GetComponent<Control_CardItem>().CloseAni();
            }
        }

        Invoke("MovetoLobby2", 0.5f);
    }

    void MovetoLobby2()
    {
        StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Lobby));
    }

    /// <summary>
    /// Activates the shared card-info dialog created in Start.
    /// </summary>
    public void ShowCardBigInfo(int _seq)
    {
        BigInfoObj.SetActive(true);
    }

    public void CloseBigInfo()
    {
        BigInfoObj.SetActive(false);
    }

    /// <summary>
    /// Restyles every toggle as unselected, maps the button name to an index (filters 1 to 6 give
    /// 0..5, "All" gives 6), and highlights that toggle. The name must be one of the seven listed,
    /// or the index stays -1. SortByTamer builds the view from the master list, and the refresh is
    /// forced from page 1.
    /// </summary>
    public void OnButtonDown_FilterMANA(GameObject obj)
    {
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(PopUpsceneType.NonePopUp);
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

        for (int i = 0; i < ToggleButton_Filter.Length; i++)
        {
            ToggleButton_Filter[i].transform.localPosition = new Vector3(-35, ToggleButton_Filter[i].transform.localPosition.y, 0);
            ToggleButton_Filter[i].GetComponentInChildren<UILabel>().color = new Color32(255, 255, 255, 255);
        }
        int _tempSTR = -1;

        switch (obj.name)
        {
            case "07_Toggle_Filter_All":
                _tempSTR = 6;
                break;
            case "01_Toggle_Filter_1":
                _tempSTR = 0;
                break;
            case "02_Toggle_Filter_2":
                _tempSTR = 1;
                break;
            case "03_Toggle_Filter_3":
                _tempSTR = 2;
                break;
            case "04_Toggle_Filter_4":
                _tempSTR = 3;
                break;
            case "05_Toggle_Filter_5":
                _tempSTR = 4;
                break;
            case "06_Toggle_Filter_6":
                _tempSTR = 5;
                break;
        }
        ToggleButton_Filter[_tempSTR].transform.localPosition = new Vector3(0, ToggleButton_Filter[_tempSTR].transform.localPosition.y, 0);
        ToggleButton_Filter[_tempSTR].GetComponentInChildren<UILabel>().color = new Color32(0, 223, 255, 255);

        List<CardInfo> _tempCardInfo = pmydeckCardSortList.SortByTamer(allcardList, _tempSTR);
        allcardFilterList.Clear();
        allcardFilterList.AddRange(_tempCardInfo);
        _bAllRefresh = true;
        _deckPage = 1;
        StartCoroutine(CardRefresh());
    }

    /// <summary>
    /// Creates the protector view under this transform at x -2000, initializes it for the current
    /// deck, and slides the card book and deck buttons off screen. isClick and the loading dialog
    /// stay set when this returns.
    /// </summary>
    public void OnButtonDown_ProtectorChange()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(PopUpsceneType.NonePopUp);

        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

        ProtectorObj = Instantiate(Resources.Load("Prefabs/CardDeck/ProtectorObj"), Vector3.zero, Quaternion.identity) as GameObject;
        ProtectorObj.transform.parent = this.transform;
        ProtectorObj.transform.localPosition = new Vector3(-2000, 0, 0);
        ProtectorObj.transform.localScale = this.transform.localScale;
        ProtectorObj.GetComponent<Control_ProtectScene>().InitializedProtector(_EditDeckIndex, true);

        TweenPosition __moveCardBook = TweenPosition.Begin(CardBookObjGroup, 0.1f, new Vector3(-2000, 25, 0));
        __moveCardBook.method = method;
        __moveCardBook.eventReceiver = this.gameObject;
        __moveCardBook.delay = 0.2f;

        TweenPosition __moveButtonGroup = TweenPosition.Begin(deckButtonGroup, 0.1f, new Vector3(0, -1000, 0));
        __moveButtonGroup.method = method;
        __moveButtonGroup.eventReceiver = this.gameObject;
        __moveButtonGroup.delay = 0.2f;
    }

    /// <summary>
    /// Slides the protector button and view into place. FinishAni runs when the view arrives.
    /// </summary>
    void ShowProtectorObj()
    {
        TweenPosition __movebutton = TweenPosition.Begin(protectorSceneButton, 0.5f, new Vector3(-20, -290, 0));
        __movebutton.method = method;
        __movebutton.eventReceiver = this.gameObject;
        __movebutton.delay = 0.2f;

        TweenPosition __moveProtectorObj = TweenPosition.Begin(ProtectorObj, 0.8f, new Vector3(0, 0, 0));
        __moveProtectorObj.method = method;
        __moveProtectorObj.eventReceiver = this.gameObject;
        __moveProtectorObj.callWhenFinished = "FinishAni";
        __moveProtectorObj.delay = 0.1f;
    }

    /// <summary>
    /// Refreshes the deck panel, hides the loading dialog and releases isClick.
    /// </summary>
    void FinishAni()
    {
        RefreshDeckUI(_EditDeckIndex);
        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
        isClick = false;
    }

    /// <summary>
    /// Joins the protector view's ListEachDeck with commas, so [1,0,3] becomes "1,0,3". Then it
    /// slides the protector UI out, and ShowBookObj runs when that finishes.
    /// </summary>
    public void OnbuttonDown_SetProtectorDone()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(PopUpsceneType.NonePopUp);
        StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));

        string sendprotectorlist = string.Empty;
        for (int i = 0; i < ProtectorObj.GetComponent<Control_ProtectScene>().ListEachDeck.Count; i++)
        {
            if (i == ProtectorObj.GetComponent<Control_ProtectScene>().ListEachDeck.Count - 1)
            {
                sendprotectorlist = sendprotectorlist + ProtectorObj.GetComponent<Control_ProtectScene>().ListEachDeck[i].ToString();
            }
            else
            {
                sendprotectorlist = sendprotectorlist + ProtectorObj.GetComponent<Control_ProtectScene>().ListEachDeck[i].ToString() + ",";
            }
        }

        TweenPosition __movebutton = TweenPosition.Begin(protectorSceneButton, 0.5f, new Vector3(-35, -1000, 0));
        __movebutton.method = method;
        __movebutton.eventReceiver = this.gameObject;
        __movebutton.delay = 0.2f;

        TweenPosition __moveProtectorObj = TweenPosition.Begin(ProtectorObj, 0.5f, new Vector3(-2000, 0, 0));
        __moveProtectorObj.method = method;
        __moveProtectorObj.eventReceiver = this.gameObject;
        __moveProtectorObj.callWhenFinished = "ShowBookObj";
        __moveProtectorObj.delay = 0.2f;
    }

    /// <summary>
    /// Brings the card book and deck buttons back and destroys the protector view. In Unity a
    /// destroyed object compares equal to null, so the deck page buttons return to the
    /// RefreshDeckUI path.
    /// </summary>
    void ShowBookObj()
    {
        TweenPosition __moveCardBook = TweenPosition.Begin(CardBookObjGroup, 0.5f, new Vector3(-135, 25, 0));
        __moveCardBook.method = method;
        __moveCardBook.eventReceiver = this.gameObject;
        __moveCardBook.delay = 0.2f;

        TweenPosition __moveButtonGroup = TweenPosition.Begin(deckButtonGroup, 0.5f, new Vector3(0, -290, 0));
        __moveButtonGroup.method = method;
        __moveButtonGroup.eventReceiver = this.gameObject;
        __moveButtonGroup.delay = 0.2f;

        if (ProtectorObj != null)
        {
            DestroyObject(ProtectorObj.gameObject);
        }
    }
    /// <summary>
    /// Easing for the exit tweens in CloseSceneAni and CloseSceneAni2; it has the same value as
    /// method.
    /// </summary>
    private UITweener.Method springMethod = UITweener.Method.BounceIn;
}
