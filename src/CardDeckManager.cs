/*
 * Runs a deck-editing screen with two horizontally scrolling lists: cards outside the chosen deck,
 * and the deck itself. Each list pairs a raw list of RawCardInformation objects with a fixed pool
 * of display items that shows a window onto it. Awake builds the pools and Start launches the
 * CheckPosition coroutine. A deck button calls OnClickEvent, which splits the chosen deck's card
 * string across the raw lists and fills the pools through MakeScrollCard. CheckPosition then
 * recycles pool items at either end while the user scrolls, reading the raw lists by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardDeckManager : Singleton<CardDeckManager> {
    public enum en_listTag {
        deckList,
        cardList,
    }

    public GameObject _emptyCard;
    /// <summary>
    /// CheckPosition compares the world x of pool items against these two objects to decide when an
    /// item is recycled.
    /// </summary>
    public GameObject _leftThresholdObj;
    public GameObject _rightThresholdObj;
    public GameObject _cardInfoPrefab;
    /// <summary>
    /// Moving an entry between the raw lists also means re-parenting it under the other parent, as
    /// OnClickEvent does for a card's last copy.
    /// </summary>
    public GameObject _rawDeckListParent;
    public GameObject _rawCardListParent;
    /// <summary>
    /// Each raw entry carries a _sequence and a _numberOfCard. Pool items refer to entries by
    /// position through CardInformation._index, so removing or reordering entries changes what
    /// those indices point to.
    /// </summary>
    public List<GameObject> _rawDeckList;
    public List<GameObject> _rawCardList;

    public GameObject _itemPrefab;
    /// <summary>
    /// CheckPosition treats index 0 of each pool as the left end and the last index as the right
    /// end, and rotates items between the ends instead of creating new ones.
    /// </summary>
    public List<GameObject> _deckList;
    public List<GameObject> _cardList;

    public CustomGrid _deckGrid, _cardGrid;

    public GameObject _selectDeckDialog;
    public GameObject _firstDeck, _secondDeck, _thirdDeck;

    /// <summary>
    /// Must match the coroutine method name exactly. Unity's StopCoroutine(string) only stops
    /// coroutines started with the same string, so starting and stopping both go through this
    /// field.
    /// </summary>
    public readonly string _CheckPositionMethod = "CheckPosition";
    /// <summary>
    /// MoveAbsolute gets -1.1 on x (two widths) after the first item moves to the end, and -0.55
    /// after the last item moves to the front.
    /// </summary>
    public readonly float _cardWidth            = 0.55f;

    /// <summary>
    /// This is the pool size per list and the most items shown at once. CheckPosition reads
    /// positions 1 and size - 2, so it must be at least 2.
    /// </summary>
    public readonly int _maxObjectInScrollview = 8;

    void Awake() {
        _emptyCard = null;

        // The lists are recreated here, so anything assigned to them in the Inspector is
        // discarded.
        _rawDeckList = new List<GameObject>();
        _rawCardList = new List<GameObject>();

        _deckList = new List<GameObject>();
        _cardList = new List<GameObject>();

        // Each pass adds one pooled item under each grid, giving _maxObjectInScrollview items per
        // pool. Later code only toggles, refills and reorders them.
        for (int i = 0; i < _maxObjectInScrollview; ++i) {
            _cardList.Add(NGUITools.AddChild(_cardGrid.gameObject, _itemPrefab));
            _deckList.Add(NGUITools.AddChild(_deckGrid.gameObject, _itemPrefab));
        }

        // Requests a layout pass for the newly added children.
        _cardGrid.repositionNow = true;
        _deckGrid.repositionNow = true;

        // The deck selection dialog opens first; OnClickEvent hides it once a deck button is
        // pressed.
        _selectDeckDialog.SetActive(true);
    }

    void Start() {
        StartCheckPosition();
    }

    public void OnClickTestButton() {
    }

    public void StopCheckPosition() {
        StopCoroutine(_CheckPositionMethod);
    }

    public void StartCheckPosition() {
        StartCoroutine(_CheckPositionMethod);
    }

    public void OnClickFirstDeckButton() {
        OnClickEvent();
    }

    public void OnClickSecondDeckButton() {
        OnClickEvent();
    }

    public void OnClickThirdDeckButton() {
        OnClickEvent();
    }

    /// <summary>
    /// Loads the selected character's current deck into the raw lists, then refreshes both pools
    /// from their first entries. The loading dialog is shown around the work.
    /// </summary>
    public void OnClickEvent() {
        _selectDeckDialog.SetActive(false);

        Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);

        // 카드 리스트.
        string[] cardIndexList = null;
        if (cardIndexList != null) {
            for (int i = 0; i < cardIndexList.Length; ++i) {
                bool isName = false;
                for (int j = 0; j < _rawCardList.Count; ++j) {
                    if (_rawCardList[j].GetComponent<RawCardInformation>()._sequence ==
                        int.Parse(cardIndexList[i])) {
                        _rawCardList[j].GetComponent<RawCardInformation>()._numberOfCard += 1;
                        _rawCardList[j].GetComponent<RawCardInformation>().InitData(int.Parse(cardIndexList[i]));
                        isName = true;
                        break;
                    }
                }

                if (isName == false) {
                    GameObject cardInfo = NGUITools.AddChild(_rawCardListParent, _cardInfoPrefab);
                    NGUITools.MarkParentAsChanged(cardInfo);
                    _rawCardList.Add(cardInfo);
                    cardInfo.GetComponent<RawCardInformation>().InitData(int.Parse(cardIndexList[i]));
                }
            }
        }

        // 덱 리스트.
        cardIndexList = null;
        // Reads the character at tamerIndex and its deck at GetDeckIndex(). The card field is a
        // comma-separated list of sequences, and int.Parse throws FormatException on an empty or
        // non-numeric token, such as one left by a trailing comma.
        cardIndexList = Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex]
            .deckList[
                Singleton<GameData>.GetInstance.characterList[(int)Singleton<GameData>.GetInstance.tamerIndex]
                    .GetDeckIndex()].card.Split(',');
        if (cardIndexList != null) {
            for (int i = 0; i < cardIndexList.Length; ++i) {
                // Each deck token moves one copy of the matching card entry from the card list to
                // the deck list. A token with no matching entry changes nothing.
                for (int j = 0; j < _rawCardList.Count; ++j) {
                    if (_rawCardList[j].GetComponent<RawCardInformation>()._sequence == int.Parse(cardIndexList[i])) {
                        // With two or more copies, the card entry stays and only its count drops.
                        // The copy goes to an existing deck entry with the same sequence, or to a
                        // new entry made from the prefab. Example: card 7 held three times and
                        // listed once leaves count 2 in the card list plus a deck entry for 7.
                        if (_rawCardList[j].GetComponent<RawCardInformation>()._numberOfCard >= 2) {
                            _rawCardList[j].GetComponent<RawCardInformation>()._numberOfCard -= 1;
                            bool isName = false;
                            for (int k = 0; k < _rawDeckList.Count; ++k) {
                                if (_rawDeckList[k].GetComponent<RawCardInformation>()._sequence ==
                                    _rawCardList[j].GetComponent<RawCardInformation>()._sequence) {
                                    _rawDeckList[k].GetComponent<RawCardInformation>()._numberOfCard += 1;
                                    isName = true;
                                    break;
                                }
                            }

                            if (isName == false) {
                                GameObject cardInfo = NGUITools.AddChild(_rawDeckListParent, _cardInfoPrefab);
                                _rawDeckList.Add(cardInfo);
                                cardInfo.GetComponent<RawCardInformation>()
                                        .InitData(_rawCardList[j].GetComponent<RawCardInformation>()._sequence);
                            }
                        }
                        else {
                            // This is the last copy, so the card entry leaves the card list. If
                            // the deck already has the sequence, the deck count grows and the card
                            // object is destroyed. Otherwise the object itself is re-parented and
                            // appended to the deck list. Example: deck "3,3" with card 3 at count
                            // 2 first drops it to 1 and adds a deck entry; the second token
                            // destroys the card entry.
                            bool isName = false;
                            for (int k = 0; k < _rawDeckList.Count; ++k) {
                                if (_rawDeckList[k].GetComponent<RawCardInformation>()._sequence ==
                                    _rawCardList[j].GetComponent<RawCardInformation>()._sequence) {
                                    _rawDeckList[k].GetComponent<RawCardInformation>()._numberOfCard += 1;
                                    GameObject cardInfo = _rawCardList[j];
                                    // RemoveAt(j--) steps j back so that, after the loop
                                    // increment, the entry shifted into slot j is still checked.
                                    // The scan continues rather than breaking.
                                    _rawCardList.RemoveAt(j--);
                                    DestroyObject(cardInfo);
                                    isName = true;
                                    break;
                                }
                            }


                            if (isName == false) {
                                _rawCardList[j].transform.parent = _rawDeckListParent.transform;
                                _rawDeckList.Add(_rawCardList[j]);
                                NGUITools.MarkParentAsChanged(_rawCardList[j]);
                                _rawCardList.RemoveAt(j--);
                            }
                        }
                    }
                }
            }
        }

        // Both pools start at index 0 of their raw lists; CheckPosition pages further from there.
        MakeScrollCard(_rawCardList, _cardGrid.gameObject, _cardList);
        MakeScrollCard(_rawDeckList, _deckGrid.gameObject, _deckList);

        _cardGrid.repositionNow = true;
        _deckGrid.repositionNow = true;

        Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
    }

    /// <summary>
    /// Shows a window of raw entries starting at index. listCardNum is the smaller of the pool size
    /// and rawDataList.Count - index. The first listCardNum items are activated and filled in
    /// order, and the rest are hidden. Example: 5 raw entries from index 0 give items for indices 0
    /// to 4 and 3 hidden items; 20 entries give 8. Passing BattleManager.NONE leaves the pool
    /// untouched.
    /// </summary>
    public void MakeScrollCard(List<GameObject> rawDataList, GameObject dataListParent, List<GameObject> dataList,
        int index = 0) {
        int listCardNum = 0;
        if (index != BattleManager.NONE) {
            if (rawDataList.Count < index + _maxObjectInScrollview) {
                listCardNum = rawDataList.Count - index;
            }
            else {
                listCardNum = _maxObjectInScrollview;
            }

            for (int i = 0; i < dataList.Count; ++i) {
                if (i < listCardNum) {
                    dataList[i].SetActive(true);
                }
                else {
                    dataList[i].SetActive(false);
                }
            }

            for (int i = 0; i < listCardNum; ++i) {
                // The count is copied before RefreshUI because RefreshUI reads _numberOfCard to
                // decide whether to show the xN badge.
                dataList[i].GetComponent<CardInformation>()._numberOfCard =
                    rawDataList[index].GetComponent<RawCardInformation>()._numberOfCard;
                dataList[i].GetComponent<CardInformation>()
                           .RefreshUI(rawDataList[index].GetComponent<RawCardInformation>()._sequence);
                // Records which raw position this item shows; CheckPosition derives the
                // neighbouring index from it.
                dataList[i].GetComponent<CardInformation>()._index = index;
                dataList[i].GetComponent<UITexture>().alpha        = 1f;
                index                                              += 1;
            }
        }
    }

    /// <summary>
    /// Loops until stopped, waiting one frame before each round of four checks. Each check moves at
    /// most one item, in one direction, in either the card pool or the deck pool.
    /// </summary>
    IEnumerator CheckPosition() {
        while (true) {
            yield return null;

            // Paging left: once the second item passes the left threshold, the first item can be
            // reused. This happens only if the last item shows a valid index with more raw entries
            // after it. The first item is then refilled with the next index and moved to the end.
            // Example: items showing 0..7 of 20 entries become 1..8.
            if (_cardList[1].transform.position.x < _leftThresholdObj.transform.position.x) {
                GameObject card = _cardList[0];
                if (_cardList[_maxObjectInScrollview - 1].activeInHierarchy
                    && _cardList[_maxObjectInScrollview - 1].GetComponent<CardInformation>()._index !=
                    BattleManager.NONE
                    && _cardList[_maxObjectInScrollview - 1].GetComponent<CardInformation>()._index <
                    _rawCardList.Count - 1) {

                    card.SetActive(true);
                    card.GetComponent<CardInformation>()._index = _cardList[_maxObjectInScrollview - 1]
                        .GetComponent<CardInformation>()._index + 1;
                    card.GetComponent<CardInformation>()._numberOfCard = _rawCardList[
                        card.GetComponent<CardInformation>()._index].GetComponent<RawCardInformation>()._numberOfCard;
                    card.GetComponent<CardInformation>()
                        .RefreshUI(
                            _rawCardList[card.GetComponent<CardInformation>()._index]
                                .GetComponent<RawCardInformation>()._sequence);
                    _cardList.RemoveAt(0);
                    _cardList.Add(card);
                    // Reposition lays out the rotated pool first, so ResetPosition and
                    // MoveAbsolute act on the new layout.
                    _cardGrid.Reposition();
                    _cardGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
                    Vector3 vec = new Vector3(-(_cardWidth * 2f), 0f, 0f);
                    _cardGrid.transform.parent.GetComponent<UIScrollView>().MoveAbsolute(vec);
                }
            }

            // Paging right: once the second-to-last item passes the right threshold, the last item
            // can be reused, but only if the first item shows an index above 0. It is refilled
            // with the preceding index and inserted at the front. Example: items 1..8 become 0..7.
            if (_cardList[_maxObjectInScrollview - 2].transform.position.x > _rightThresholdObj.transform.position.x) {
                GameObject card = _cardList[_maxObjectInScrollview - 1];
                if (_cardList[0].activeInHierarchy
                    && _cardList[0].GetComponent<CardInformation>()._index != BattleManager.NONE
                    && _cardList[0].GetComponent<CardInformation>()._index > 0) {

                    card.SetActive(true);
                    card.GetComponent<CardInformation>()._index = _cardList[0]
                        .GetComponent<CardInformation>()._index - 1;
                    card.GetComponent<CardInformation>()._numberOfCard = _rawCardList[
                        card.GetComponent<CardInformation>()._index].GetComponent<RawCardInformation>()._numberOfCard;
                    card.GetComponent<CardInformation>()
                        .RefreshUI(
                            _rawCardList[card.GetComponent<CardInformation>()._index]
                                .GetComponent<RawCardInformation>()._sequence);
                    _cardList.RemoveAt(_maxObjectInScrollview - 1);
                    _cardList.Insert(0, card);
                    _cardGrid.Reposition();
                    _cardGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
                    Vector3 vec = new Vector3(-_cardWidth, 0f, 0f);
                    _cardGrid.transform.parent.GetComponent<UIScrollView>().MoveAbsolute(vec);
                }
            }

            // Both checks are repeated for the deck pool, bounded by _rawDeckList instead of
            // _rawCardList.
            if (_deckList[1].transform.position.x < _leftThresholdObj.transform.position.x) {
                GameObject card = _deckList[0];
                if (_deckList[_maxObjectInScrollview - 1].activeInHierarchy
                    && _deckList[_maxObjectInScrollview - 1].GetComponent<CardInformation>()._index !=
                    BattleManager.NONE
                    && _deckList[_maxObjectInScrollview - 1].GetComponent<CardInformation>()._index <
                    _rawDeckList.Count - 1) {

                    card.SetActive(true);
                    card.GetComponent<CardInformation>()._index = _deckList[_maxObjectInScrollview - 1]
                        .GetComponent<CardInformation>()._index + 1;
                    card.GetComponent<CardInformation>()._numberOfCard = _rawDeckList[
                        card.GetComponent<CardInformation>()._index].GetComponent<RawCardInformation>()._numberOfCard;
                    card.GetComponent<CardInformation>()
                        .RefreshUI(
                            _rawDeckList[card.GetComponent<CardInformation>()._index]
                                .GetComponent<RawCardInformation>()._sequence);
                    _deckList.RemoveAt(0);
                    _deckList.Add(card);
                    _deckGrid.Reposition();
                    _deckGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
                    Vector3 vec = new Vector3(-(_cardWidth * 2f), 0f, 0f);
                    _deckGrid.transform.parent.GetComponent<UIScrollView>().MoveAbsolute(vec);
                }
            }

            if (_deckList[_maxObjectInScrollview - 2].transform.position.x > _rightThresholdObj.transform.position.x) {
                GameObject card = _deckList[_maxObjectInScrollview - 1];
                if (_deckList[0].activeInHierarchy
                    && _deckList[0].GetComponent<CardInformation>()._index != BattleManager.NONE
                    && _deckList[0].GetComponent<CardInformation>()._index > 0) {

                    card.SetActive(true);
                    card.GetComponent<CardInformation>()._index = _deckList[0]
                        .GetComponent<CardInformation>()._index - 1;
                    card.GetComponent<CardInformation>()._numberOfCard = _rawDeckList[
                        card.GetComponent<CardInformation>()._index].GetComponent<RawCardInformation>()._numberOfCard;
                    card.GetComponent<CardInformation>()
                        .RefreshUI(
                            _rawDeckList[card.GetComponent<CardInformation>()._index]
                                .GetComponent<RawCardInformation>()._sequence);
                    _deckList.RemoveAt(_maxObjectInScrollview - 1);
                    _deckList.Insert(0, card);
                    _deckGrid.Reposition();
                    _deckGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
                    Vector3 vec = new Vector3(-_cardWidth, 0f, 0f);
                    _deckGrid.transform.parent.GetComponent<UIScrollView>().MoveAbsolute(vec);
                }
            }
        }
    }

    public void OnClickReturnLobby() {
        // The loader's coroutine runs on this component, so it only continues while this object
        // stays active.
        StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Lobby));
    }
}
