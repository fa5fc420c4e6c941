using UnityEngine;
using System.Collections;

/// <summary>
/// Combine 간이 카드정보.
/// </summary>
internal class SimpleCardInfo
{
    /// <summary>
    /// Card sequence number and a running count, used to merge duplicate cards into one entry.
    /// </summary>
    private int seq;
    private int cnt;

    public SimpleCardInfo(int _seq, int _cnt)
    {
        seq = _seq;
        cnt = _cnt;
    }

    public int Seq { get { return seq; } }
    public int Count { get { return cnt; } }

    /// <summary>
    /// 인스턴스 카운팅 
    /// </summary>
    public void AddCount(int _cnt = 1)
    {
        // Adds to the stored count; the default of 1 counts one more copy of the same card.
        cnt += _cnt;
    }
}


/// <summary>
/// 카드박스 아이템
/// </summary>
public class Control_CardItem : MonoBehaviour
{
    public GameObject _cardNew;     // new_card
    public UISprite Card_BG;        // 카드 배경
    public UISprite TopBar;         // 상단바
    public UISprite CardGrade;      // 등급
    public UISprite Ap_Hp_BG;       // 버프힐 배경 스프라이트
    public UILabel CardName;        // 카드명 텍스트
    public UILabel TypeName;        // 타입 텍스트
    public UILabel CardCost;        // 코스트 텍스트
    public UILabel CardAttack;      // 어택 텍스트
    public UILabel CardHeart;       // 체력 텍스트
    public UILabel CardCount;       // 보유카드 갯수 텍스트
    public UIProgressBar CardRare;  // 카드 프로그레스바
    public UITexture MainTexture;   // 소환되는 이미지
    public CardInfo pCardinfo;      // 카드정보

    public bool isCase = false;     // 채집노드 소환시

    private bool _bNew;
    public int _seq;                // 카드 no
    public int _subSeq;             // 서브 카드 no
    CardElements.en_type _type;     // 타입( 디지몬 Ac , 아이템 Magic , 트랩 Equip )
    int _dragonID;                  // ? 등록된 드레곤아이디
    CardElements.en_grade _grade;   // 등급 ( S , A , B , C , D , R , L , X , ROlimit )
    CardElements.en_attribute _attribute; // 속성명( red blue yellow green purple white black none )
    int _cost;                      // 코스트
    int _attackPoint;               // 공격력
    int _healthPoint;               // 체력
    int _activePoint;               // 활성력
    int _limit;                     // 제한수
    int cnt;                        // 덱 카드갯수
    string _cardName;               // 카드 이름
    string _spine;                  // 스파인 이름
    string _image;                  // 이미지 이름
    string _comment;                // 설명

    /// <summary>
    /// 인스턴스 생성시 플래그 초기화.
    /// </summary>
    void Awake()
    {
        _bNew = false;
        _grade = CardElements.en_grade.none;
    }

    /// <summary>
    /// 디지카드 정보갱신
    /// </summary>
    public IEnumerator RefreshInfo(CardInfo cardinfo, bool bNew)
    {
        pCardinfo = cardinfo;
        _bNew = bNew;

        if (pCardinfo._type == CardElements.en_type.magic)
        {
            // 매직카드 버프, 힐 배경
            Ap_Hp_BG.spriteName = "card_frame_bottom_gray";
            CardAttack.gameObject.SetActive(false);
            CardHeart.gameObject.SetActive(false);
        }
        else
        {
            // 디지몬 3종 버프, 힐 배경
            Ap_Hp_BG.spriteName = "card_frame_bottom";
            CardAttack.gameObject.SetActive(true);
            CardHeart.gameObject.SetActive(true);
        }

        // 정보 갱신
        _seq = cardinfo._seq;
        _subSeq = cardinfo._subSeq;
        _activePoint = cardinfo._activePoint;
        _spine = cardinfo._spine;

        // 속성
        _attribute = cardinfo._attribute;

        // 속성 프레임
        TopBar.spriteName = CardElements.GetCardAttributeText(_attribute);

        // 타입
        _type = cardinfo._type;

        // 타입 텍스트
        TypeName.text = CardElements.GetCardTypeText(_type);

        // 등급 ( S , A , B , C , D , R , L , X , ROlimit)
        _grade = cardinfo._grade;

        // 등급 스프라이트
        CardGrade.spriteName = CardElements.GetCardGradeText(_grade);

        // 공격력
        _attackPoint = cardinfo._attackPoint;
        CardAttack.text = _attackPoint.ToString();

        // 체력
        _healthPoint = cardinfo._healthPoint;
        CardHeart.text = _healthPoint.ToString();

        // 카드 이름
        _cardName = cardinfo._cardName;

        if (cardinfo._type == CardElements.en_type.item)
        {
            _cardName = cardinfo._cardName;
        }
        else
        {
            _cardName = cardinfo._cardName;
        }
        CardName.text = _cardName;

        // 코스트
        _cost = cardinfo._mana;
        CardCost.text = _cost.ToString();

        // 제한수
        _limit = pCardinfo._limit;

        cnt = cardinfo.Cnt;

        // 코멘트
        _comment = pCardinfo._comment;

        // 이미지 리소스가 다를때 ( Texture2d )
        if (_image != cardinfo._image)
        {
            // 다른 이미지공급.
            _image = cardinfo._image;
            // The texture load is skipped when the image name is unchanged, so re-showing the same
            // card does not reload its artwork; the coroutine waits for the load before the
            // deck-count and scale steps run.
            yield return StartCoroutine(Singleton<AssetManager>.GetInstance.SetCardTexture(_image, cardinfo._subSeq, MainTexture));
        }

        // 덱 카드 갯수 갱신
        if (GameObject.Find("DeckUi") != null)
        {
            // CheckInclude runs only while a "DeckUi" object exists, so outside the deck and card
            // book screens the count label, grey state and new-card mark are left as they were.
            CheckInclude();

            // 프린팅 카드 사이즈 조절
            float card_scale = 0.5f * Singleton<GameUtiles>.GetInstance.GetScreenRate();
            TweenScale tweenScale = TweenScale.Begin(gameObject, 0.1f, new Vector3(card_scale, card_scale, 1f));
            tweenScale.method = UITweener.Method.Linear;
            tweenScale.eventReceiver = gameObject;
            tweenScale.delay = 0.1f;
        }
    }

    /// <summary>
    /// 아이템 출력 삭제.
    /// </summary>
    public void CloseAni()
    {
        // 프린팅 카드 사이즈 조절
        UITweener.Method easeIn = UITweener.Method.Linear;
        // Scale 0.001 rather than 0 keeps the card practically invisible without giving the tween
        // a zero scale.
        TweenScale tweenScale = TweenScale.Begin(gameObject, 0.1f, new Vector3(0.001f, 0.001f, 1f));
        tweenScale.method = easeIn;
        tweenScale.eventReceiver = gameObject;
        tweenScale.delay = 0.0f;
    }

    /// <summary>
    /// 덱 일치하는 카드인지 검사.
    /// </summary>
    public bool isSameCount(int _cnt)
    {
        // True only when the count shown on this item matches the given count exactly.
        if (cnt == _cnt)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 덱 카드 갯수 갱신
    /// </summary>
    void CheckInclude()
    {
        // 덱 포함 하고 있는 지
        if (pCardinfo.isIncludeDeck)
        {
            // 1 ~
            if (cnt >= 1)
            {
                // new_card visible
                if (_bNew)
                {
                    _cardNew.SetActive(true);
                }
                else
                {
                    _cardNew.SetActive(false);
                }
                
                CardCount.text = "x" + cnt.ToString();

                // 카드 카운트별 적용
                Card_BG.color = new Color32(255,255,255,255);
                CardCount.color = new Color32(255,255,255,255);

                // 선택 카드에 따른 텍스쳐 변경
                if (GameObject.Find("DeckUi") != null)
                {
                    // 카드덱 관리 setScene 에서 배경 이미지,디지타마 이미지 변경
                    if (Singleton<CardDeckSetScene>.GetInstance != null)
                    {
                        // This branch checks only that the CardDeckSetScene singleton is not null,
                        // while the grey branches check for the component on "DeckUi".
                        Singleton<CardDeckSetScene>.GetInstance.pCardDeckSetUtil.ExchangeGrayShader(MainTexture, true);
                    }

                    // 도감 setScene 에서 배경 이미지,디지타마 이미지 변경
                    if (GameObject.Find("DeckUi").GetComponent<CardBookManager>() != null)
                    {
                        GameObject.Find("DeckUi").GetComponent<CardBookManager>().ExchangeGrayShader(MainTexture,true);
                    }

                    // 카드 투명도 조절 불필요.
                    MainTexture.color = new Color(MainTexture.color.r, MainTexture.color.g, MainTexture.color.b, 1f);
                }

                // 매직카드 제외 버프,힐 배경 변경
                if (pCardinfo._type != CardElements.en_type.magic)
                {
                    Ap_Hp_BG.spriteName = "card_frame_bottom";
                }
            }
            // 0개
            else
            {
                // 선택 카드에 따른 텍스쳐 변경
                if (GameObject.Find("DeckUi") != null)
                {
                    // 카드덱 관리 setScene 에서 배경 이미지,디지타마 이미지 변경
                    if (GameObject.Find("DeckUi").GetComponent<CardDeckSetScene>() != null)
                    {
                        Singleton<CardDeckSetScene>.GetInstance.pCardDeckSetUtil.ExchangeGrayShader(MainTexture, false);
                    }

                    // 도감 setScene 에서 배경 이미지,디지타마 이미지 변경
                    if (GameObject.Find("DeckUi").GetComponent<CardBookManager>() != null)
                    {
                        GameObject.Find("DeckUi").GetComponent<CardBookManager>().ExchangeGrayShader(MainTexture, false);
                    }

                    CardCount.text = string.Empty;

                    // 카드 투명도로 회색을 표현함.
                    MainTexture.color = new Color(MainTexture.color.r, MainTexture.color.g, MainTexture.color.b, 0.8f);
                }

                // new_card invisible
                _cardNew.SetActive(false);

                // 등급, 속성 문양 변경 회색
                TopBar.spriteName = "card_frame_top_etc";
                CardGrade.spriteName = "card_rank_black";

                // 카드 버프,힐 배경 회색 변경 ( 매직카드도 포함 )
                Ap_Hp_BG.spriteName = "card_frame_bottom_gray";
            }
        }
        // 미포함
        else
        {
            // 선택 카드에 따른 텍스쳐 변경
            if (GameObject.Find("DeckUi") != null)
            {
                // 카드덱 관리 setScene 에서 배경 이미지,디지타마 이미지 변경
                if (GameObject.Find("DeckUi").GetComponent<CardDeckSetScene>() != null)
                {
                    Singleton<CardDeckSetScene>.GetInstance.pCardDeckSetUtil.ExchangeGrayShader(MainTexture, false);
                }

                // 도감 setScene 에서 배경 이미지,디지타마 이미지 변경
                if (GameObject.Find("DeckUi") && GameObject.Find("DeckUi").GetComponent<CardBookManager>() != null)
                {
                    GameObject.Find("DeckUi").GetComponent<CardBookManager>().ExchangeGrayShader(MainTexture, false);
                }

                CardCount.text = string.Empty;

                // 카드 투명도로 회색을 표현함.
                MainTexture.color = new Color(MainTexture.color.r, MainTexture.color.g, MainTexture.color.b, 0.8f);
            }

            // 등급, 속성 문양 변경 회색
            TopBar.spriteName = "card_frame_top_etc";
            CardGrade.spriteName = "card_rank_black";

            // 카드 버프,힐 배경 회색 변경 ( 매직카드도 포함 )
            Ap_Hp_BG.spriteName = "card_frame_bottom_gray";
        }
    }

    public void RemoveNew(CardElements.en_attribute _en_attr, CardElements.en_type _en_type)
    {
        // Clears the flag before the mark is hidden so CheckNewCard reports false from now on.
        _bNew = false;

        // new_card invisible
        _cardNew.SetActive(false);

        // 카드덱관리 setScene 중일때 
        if( GameObject.Find("DeckUi") != null )
        {
            if ( GameObject.Find("DeckUi").GetComponent<CardDeckSetScene>() != null)
            {
                // 새 카드 dic 모니터링
                Singleton<CardDeckSetScene>.GetInstance.pToggleButtons.RemoveNewCardseq(_en_attr, _en_type, _seq);
            }
        }
    }

    void OnClick()
    {
        if (CardDeckSetScene.instance == null || pCardinfo == null)
            return;
        // In disassemble and manufacture modes a book card goes onto the workbench instead.
        Control_CardDestroy bench = CardDeckSetScene.instance.pCardDestroy;
        BookMode mode = Singleton<DeckUIAniManager>.GetInstance.bBookEditMode;
        if ((mode == BookMode.DISASSEMBLE && pCardinfo.Cnt > 0 || mode == BookMode.MANUFACTURE) && bench.GetEnableClick() && System.Array.IndexOf(CardDeckSetScene.instance.CardItem, this) >= 0)
        {
            bench.ShowLoopLightEffect(true);
            bench.StartCoroutine(bench.InputCardInfo(pCardinfo, 1f));
        }
        else
            CardDeckSetScene.instance.pCardDeckSetUtil.ShowCardBigInfo(_seq, _subSeq);
    }

    /// <summary>
    /// In deck edit, a card dropped over the deck list goes into the deck.
    /// </summary>
    void OnDragStart()
    {
        if (!IsEditing() || pCardinfo.Cnt < 1) return;
        CardDeckSetScene.instance.SetMovingCard(gameObject);
        CardDeckSetScene.instance.StartCoroutine(CardDeckSetScene.instance.DragCard(pCardinfo));
    }

    void OnDragEnd()
    {
        if (!IsEditing()) return;
        if (pCardinfo.Cnt > 0 && NGUITools.FindInParents<UIScrollView>(UICamera.hoveredObject) == CardDeckSetScene.instance.MyDeckpScroll)
            CardDeckSetScene.instance.StartCoroutine(CardDeckSetScene.instance.OutputCard(pCardinfo, false));
        CardDeckSetScene.instance.DragCardFisnish();
    }

    bool IsEditing()
    {
        return CardDeckSetScene.instance != null && pCardinfo != null && Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.EDIT;
    }

    public bool CheckNewCard()
    {
        return _bNew;
    }

    /// <summary>
    /// 돌아오지 않는 애니메이션 투명도 조절.
    /// 덱 카드 화살표 슬라이드 트윈 애니메이션
    /// </summary>
    public void SetCardAlpha(float _alpha)
    {
        Card_BG.alpha = _alpha;        // 카드 배경    
        TopBar.alpha = _alpha;         // 상단바
        CardGrade.alpha = _alpha;      // 등급
        Ap_Hp_BG.alpha = _alpha;       // 버프힐 배경 스프라이트
        CardName.alpha = _alpha;       // 카드명 텍스트
        TypeName.alpha = _alpha;       // 타입 텍스트
        CardCost.alpha = _alpha;       // 코스트 텍스트
        CardAttack.alpha = _alpha;     // 어택 텍스트
        CardHeart.alpha = _alpha;      // 체력 텍스트
        CardCount.alpha = _alpha;      // 보유카드 갯수 텍스트
        MainTexture.alpha = _alpha;    // 소환되는 이미지
    }
}
