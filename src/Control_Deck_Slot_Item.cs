/*
 * Shows one card of the current deck as a slot row with name, cost and count labels. While the
 * book is in EDIT mode, the player can drag the slot out of the deck. RefreshInfo copies a
 * CardInfo into cached fields and rewrites the name and cost labels only when those values change,
 * while the count text is rewritten on every call. Starting a drag dims the slot and starts the
 * scene's DragCard coroutine. Ending it outside the deck scroll view asks CardDeckSetScene to
 * output the card before the drag is finished. CreateAnimation and RemoveAnimation tween the slot
 * in and out.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 덱 슬롯카드 개체 제어
/// </summary>
public class Control_Deck_Slot_Item : MonoBehaviour
{
    public UILabel cardName;            // 카드명 라벨
    public UILabel cardCount;           // 카드 갯수 라벨
    public UILabel cardCost;            // 카드 코스트
    public CardInfo pCardinfo;          // 카드정보 정보
    public int _seq;                    // 카드 식별코드 ( 0 ~ )
    public int _subSeq;                 // 서브 카드 no
    /// <summary>
    /// Starts at -1 so the first RefreshInfo writes the cost label for any real cost; only a card
    /// whose cost is itself -1 leaves the label untouched.
    /// </summary>
    int _mana = -1;                     // 카드 코스트

    string _cardName;               // 카드명
    CardElements.en_type _type;     // 타입정보 ( 디지몬 ac / 아이템 magic / 트랩 equip ) 
    int _dragonID;                  // ??
    CardElements.en_grade _grade;   // 등급 ( S , A , B , C , D , R , L , X , ROlimit )
    CardElements.en_attribute _attribute; // 속성정보 ( red / blue / yellow / green / purple / white / black / none )
    int _attackPoint;               // 공격포인트
    int _healthPoint;               // 체력포인트
    int _activePoint;               // 활성포인트
    int _limit;                     // 제한수
    string _spine;                  // 에셋번들 스파인 이름
    string _image;                  // 에셋번들 이미지 파일명
    string _comment;                // 설명

    private int cnt;                // 보유 카드 갯수 갱신
    /// <summary>
    /// Exposes the held count; a value set here does not touch the label and is replaced by the
    /// card's own Cnt on the next RefreshInfo.
    /// </summary>
    public int Cnt
    {
        get
        {
            return cnt;
        }
        set
        {
            cnt = value;
        }
    }

	void Awake () 
    {
    }
	
    /// <summary>
    /// 슬롯 카드 정보
    /// </summary>
    public IEnumerator RefreshInfo( CardInfo cardinfo)
    {
        // 카드정보 교체
        pCardinfo = cardinfo;

        // 각 항목 검사후교체
        if (_seq != pCardinfo._seq )
        {
            _seq = pCardinfo._seq;
        }

        if (_subSeq != pCardinfo._subSeq)
        {
            _subSeq = pCardinfo._subSeq;
        }

        if (_type != pCardinfo._type)
        {
            _type = pCardinfo._type;
        }

        if (_attribute != pCardinfo._attribute)
        {
            _attribute = pCardinfo._attribute;
        }

        if (_grade != pCardinfo._grade)
        {
            _grade = pCardinfo._grade;
        }

        if (_attackPoint != pCardinfo._attackPoint)
        {
            _attackPoint = pCardinfo._attackPoint;
        }

        if (_healthPoint != pCardinfo._healthPoint)
        {
            _healthPoint = pCardinfo._healthPoint;
        }

        if (_activePoint != pCardinfo._activePoint)
        {
            _activePoint = pCardinfo._activePoint;
        }

        if (_spine != pCardinfo._spine)
        {
            _spine = pCardinfo._spine;
        }

        // The label text changes only when the name differs from the cached one, so refreshing the
        // same card again leaves the label as it is.
        if (_cardName != pCardinfo._cardName)
        {
            _cardName = pCardinfo._cardName;
            cardName.text = _cardName;
        }

        if (_mana != pCardinfo._mana)
        {
            _mana = pCardinfo._mana;
            cardCost.text = _mana.ToString();
        }

        if (_limit != pCardinfo._limit)
        {
            _limit = pCardinfo._limit;
        }

        // The count label object is switched on only when the count changes, so because cnt starts
        // at 0, a first refresh with a count of 0 does not activate it; the text itself is
        // rewritten below on every call, e.g. a count of 3 shows x3.
        if (cnt != pCardinfo.Cnt)
        {
            cnt = pCardinfo.Cnt;
            cardCount.gameObject.SetActive(true);
        }

        if (_comment != pCardinfo._comment)
        {
            _comment = pCardinfo._comment;
        }

        if (_image != pCardinfo._image)
        {
            _image = pCardinfo._image;
        }

        cardCount.text = "x" + cnt.ToString();

        // Yields once so callers can run the refresh through StartCoroutine and continue on the
        // next frame.
        yield return null;
    }

    void OnClick()
    {
        if (CardDeckSetScene.instance != null && pCardinfo != null)
            CardDeckSetScene.instance.pCardDeckSetUtil.ShowCardBigInfo(_seq, _subSeq);
    }

    /// <summary>
    /// In deck edit, a slot dropped outside the deck list leaves the deck.
    /// </summary>
    void OnDragStart()
    {
        // Outside EDIT mode, or before RefreshInfo has set a card, dragging has no effect here.
        if (!IsEditing()) return;
        PickUped(true);
        CardDeckSetScene.instance.SetMovingCard(gameObject);
        CardDeckSetScene.instance.StartCoroutine(CardDeckSetScene.instance.DragCard(pCardinfo));
    }

    void OnDragEnd()
    {
        if (!IsEditing()) return;
        // A drop anywhere not under the deck list's scroll view sends the card out with the flag
        // true, while a drop back onto the deck list leaves the deck unchanged.
        if (NGUITools.FindInParents<UIScrollView>(UICamera.hoveredObject) != CardDeckSetScene.instance.MyDeckpScroll)
            CardDeckSetScene.instance.StartCoroutine(CardDeckSetScene.instance.OutputCard(pCardinfo, true));
        // DragCardFisnish runs whether or not the card was output, closing the drag begun in
        // OnDragStart.
        CardDeckSetScene.instance.DragCardFisnish();
    }

    bool IsEditing()
    {
        return CardDeckSetScene.instance != null && pCardinfo != null && Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.EDIT;
    }

    /// <summary>
    /// 드래그 시작시 투명도 처리.
    /// </summary>
    public void PickUped(bool isPickUp)
    { 
        if (isPickUp)
        {
            // Only direct children are dimmed, so sprites or labels nested deeper keep their
            // alpha; a child holding both a UISprite and a UILabel gets both set.
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).GetComponent<UISprite>() != null)
                {
                    transform.GetChild(i).GetComponent<UISprite>().alpha = 0.3f;
                }

                if (transform.GetChild(i).GetComponent<UILabel>() != null)
                {
                    transform.GetChild(i).GetComponent<UILabel>().alpha = 0.3f;
                }
            }
        }
        else
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).GetComponent<UISprite>() != null)
                {
                    transform.GetChild(i).GetComponent<UISprite>().alpha = 1f;
                }

                if (transform.GetChild(i).GetComponent<UILabel>() != null)
                {
                    transform.GetChild(i).GetComponent<UILabel>().alpha = 1f;
                }
            }
        }
    }

    /// <summary>
    /// 슬롯 카드 Y축 생성 애니메이션 연출
    /// </summary>
    public IEnumerator CreateAnimation( float _y )
    {
        UITweener.Method easeIn = UITweener.Method.EaseIn;
        // Moves the slot to x 0 at height _y over 0.1 s after a 0.05 s delay, and the coroutine
        // resumes its caller after 0.1 s of scaled game time.
        TweenPosition tweenPosition = TweenPosition.Begin(gameObject, 0.1f, new Vector3(0f, _y, 0f));

        tweenPosition.method = easeIn;
        tweenPosition.eventReceiver = gameObject;
        tweenPosition.delay = 0.05f;

        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// 슬롯 카드 X축 표시 없애기 애니메이션 연출
    /// </summary>
    public IEnumerator RemoveAnimation()
    {
        UITweener.Method easeOut = UITweener.Method.EaseOut;
        // Slides the slot to x -500, y 25 with the same duration, delay and wait as
        // CreateAnimation.
        TweenPosition tweenPosition = TweenPosition.Begin(gameObject, 0.1f, new Vector3(-500f, 25f, 0f));

        tweenPosition.method = easeOut;
        tweenPosition.eventReceiver = gameObject;
        tweenPosition.delay = 0.05f;

        yield return new WaitForSeconds(0.1f);
    }
}
