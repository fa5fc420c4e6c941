/*
 * Runs the opening hand exchange. SelectionProccess hides the opponent hand, moves the player's
 * hand cards over the button slots and fills the gray previews. It then waits until both
 * isSelectDone and isCompleteProc are set. The player marks cards with the _checkSelectCard
 * toggles. OnClickConfirmButton runs when the button is clicked, or is forced by the timer outside
 * practice mode, and sends the chosen positions to the network. In practice mode it also moves the
 * chosen cards into the deck and runs CompleteProcess, which animates them away, restores layers,
 * sets isCompleteProc and finally deactivates this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardSelection : MonoBehaviour
{
	public GameObject _innerModal;
	public GameObject _modalSprite;
	public GameObject _Buttons;
	public GameObject _detailButtons;
	public GameObject _labelChangeCard;
	public GameObject _waitLoading;
	
    public UILabel selectTimerLabel;
    public GameObject _ConfirmButton;
    public UIToggle[] _checkSelectCard;
	
	/// <summary>
	/// Scale factor for the hand buttons and for the presented cards, set in Awake from the screen
	/// aspect and kept between 0.75 and 1.
	/// </summary>
	private float offset;
	
    /// <summary>
    /// Base scale of each hand card while it is presented for exchange. It is multiplied by offset,
    /// so 1.5 becomes 1.125 at the lowest offset of 0.75.
    /// </summary>
    private float _SelectCardScale = 1.5f;
    /// <summary>
    /// Set by OnClickConfirmButton. It also keeps the timeout in SelectionProccess from confirming
    /// a second time.
    /// </summary>
    private bool isSelectDone;
    /// <summary>
    /// Set near the end of CompleteProcess. SelectionProccess only leaves its wait loop when this
    /// and isSelectDone are both true, or on timeout.
    /// </summary>
    private bool isCompleteProc;
    /// <summary>
    /// Seconds allowed for the choice outside practice mode.
    /// </summary>
    private int SELECT_LIMIT_TIME = 20;
	
	private List<GameObject> _cardList = new List<GameObject>();
    /// <summary>
    /// Each GrayCard adds itself here in its Awake. Each entry's object name is read by SetGrayCard
    /// as a 1-based hand position.
    /// </summary>
    public List<GameObject> _grayCardList = new List<GameObject>();

    /// <summary>
    /// Hand position picked by OnClickDetail. It keeps its last value when a button name matches
    /// none of the known names.
    /// </summary>
    private int seq;
	
    private void Awake()
    {
		SetCardGroupScale();
    }
	
	/// <summary>
	/// Compares the screen aspect with 16:9. At 16:9 the rates match and offset is 1. At 4:3
	/// (1.333) offset = 1 - (1.778 - 1.333) * 0.5 ≈ 0.778. Screens wider than 16:9 give more than
	/// 1, which is clamped back to 1.
	/// </summary>
	private void SetCardGroupScale()
	{
		float standardRate = 1280f / 720f;
		float currentRate = (float)Screen.width / (float)Screen.height;
		
		offset = 1.0f - (standardRate - currentRate) * 0.5f;
		offset = Mathf.Clamp(offset, 0.75f, 1.0f);
		_Buttons.transform.localScale = new Vector3(offset, offset, 1.0f);
	}
	
    public IEnumerator SelectionProccess()
    {
        float startTimer;
        float currentTime;

        GameObject.Find("ZoneOpHand").SetActive(false);
        // Cards are centered and the gray previews filled before startTimer is taken, so animation
        // time does not count against the limit.
        yield return StartCoroutine(SetCardPositonCenter());
        yield return StartCoroutine(SetGrayCard());
        startTimer = Time.time;
        currentTime = 0;
        // Practice mode has no time limit and checks the flags every frame.
        if (GameData.GameMode == GameElements.en_mode.practice)
        {
            while (true)
            {
                yield return null;
                if (isSelectDone && isCompleteProc)
                {
                    break;
                }
            }
        }
        else
        {
            while (true)
            {       
                // Checks once every ConfigGame.battleSpeed seconds, so the label and the timeout
                // only update at that interval.
                yield return new WaitForSeconds(ConfigGame.battleSpeed);
                if (isSelectDone && isCompleteProc)
                {
                    break;
                }

                currentTime = Time.time;

                // Both times are rounded up. A start of 3.2 and a current time of 8.7 give 9 - 4 =
                // 5 seconds elapsed, so the label shows 15.
                int RemainingTime = SELECT_LIMIT_TIME - ((int)(Mathf.Ceil(currentTime) - Mathf.Ceil(startTimer)));

                selectTimerLabel.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("RemainingTime") + RemainingTime + Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Sec");

                // The timeout uses the unrounded elapsed time. Confirming here sends whatever
                // toggles are checked, and the loop ends without waiting for isCompleteProc.
                if (!isSelectDone && (currentTime - startTimer) > SELECT_LIMIT_TIME)
                {
                    OnClickConfirmButton();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Input is disabled while the cards move, so nothing can be picked mid-animation: the button
    /// group, the confirm collider, the detail buttons and every hand card collider. All of it is
    /// re-enabled at the end.
    /// </summary>
    private IEnumerator SetCardPositonCenter()
    {
        _innerModal.SetActive(true);
        _innerModal.GetComponent<TweenAlpha>().ResetToBeginning();
        _innerModal.GetComponent<TweenAlpha>().PlayForward();

		_Buttons.SetActive(false);
        _ConfirmButton.GetComponent<BoxCollider>().enabled = false;
		_detailButtons.SetActive(false);
        selectTimerLabel.gameObject.SetActive(true);

        foreach (GameObject card in BattleBoard._myHandZone._zone)
        {
            card.GetComponent<BoxCollider>().enabled = false;
        }

        yield return new WaitForSeconds(1.5f);
        Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_CardSpendCancel", 0.001f, 1.0f));

        // Card i moves to the x of the i-th child of _Buttons, so _Buttons needs at least as many
        // children as there are cards in the hand. Every card moves to y 0.
        for (int i = 0; i < BattleBoard._myHandZone._zone.Count; i++)
        {
            _cardList.Add(BattleBoard._myHandZone._zone[i]);
            iTween.ScaleTo(BattleBoard._myHandZone._zone[i], iTween.Hash("x", _SelectCardScale * offset, "y", _SelectCardScale * offset));
            iTween.MoveTo(BattleBoard._myHandZone._zone[i], iTween.Hash("x", _Buttons.transform.GetChild(i).transform.position.x, "y", 0));

        }

        yield return new WaitForSeconds(1.0f);

        _modalSprite.SetActive(false);

        _labelChangeCard.SetActive(true);
        _labelChangeCard.GetComponent<UILabel>().text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("SelectExchangeCard");
        iTween.ScaleTo(_labelChangeCard, iTween.Hash("x", 1, "y", 1, "easetype", iTween.EaseType.easeOutElastic));

        yield return new WaitForSeconds(0.5f);

        Singleton<TutorialManager>.GetInstance.ShowBoxTutorial(2);
		
        _Buttons.SetActive(true);
        _ConfirmButton.GetComponent<BoxCollider>().enabled = true;
		_detailButtons.SetActive(true);

        foreach (GameObject card in BattleBoard._myHandZone._zone)
        {
            card.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Runs from the button or from the timeout. isSelectDone is set first so SelectionProccess
    /// will not trigger it again.
    /// </summary>
    public void OnClickConfirmButton()
    {
        isSelectDone = true;

        if (_ConfirmButton != null)
        {
            _ConfirmButton.SetActive(false);
        }

        SetvisibleTutoIndicate(false);
        _modalSprite.SetActive(true);
        _waitLoading.SetActive(true);

        iTween.ScaleTo(_labelChangeCard, iTween.Hash("x", 0, "y", 0));
        selectTimerLabel.gameObject.SetActive(false);

        Singleton<NetworkManager>.GetInstance.compo_Game.isNextDo = true;

        if (_Buttons != null)
        {
            // Disables every collider under _Buttons, so the toggles can no longer change after
            // the choice is sent.
            BoxCollider[] _buttons = _Buttons.GetComponentsInChildren<BoxCollider>();

            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].enabled = false;
            }
        }

        // Positions of the checked toggles in ascending order. For example, toggles 0 and 3
        // checked give [0, 3]. These are used below as hand positions, so toggle i stands for hand
        // card i.
        List<int> SelectSequence = new List<int>();

        for (int i = 0; i < _checkSelectCard.Length; i++)
        {
            if (_checkSelectCard[i].value == true)
            {
                SelectSequence.Add(i);
            }
        }

        Singleton<NetworkManager>.GetInstance.SendStartCard(BattleBoard.en_zoneIndex.ZoneMyHand, SelectSequence);

        if (GameData.GameMode == GameElements.en_mode.practice)
        {
            // The cards are collected as objects before any move, so moving one does not change
            // which objects the others refer to.
            List<GameObject> changeCard = new List<GameObject>();

            for (int i = 0; i < SelectSequence.Count; i++)
            {
                changeCard.Add(BattleBoard.FindZone(BattleBoard.en_zoneIndex.ZoneMyHand)._zone[SelectSequence[i]]);
            }

            // Cards go to the deck in descending hand order, so [0, 3] moves card 3 first and then
            // card 0.
            changeCard.Reverse();

            for (int i = 0; i < changeCard.Count; i++)
            {
                Singleton<BattleBoard>.GetInstance.MoveCard(changeCard[i], BattleBoard.en_zoneIndex.ZoneMyDeck, -1);
            }

            StartCoroutine(CompleteProcess(changeCard));
        }
    }

    /// <summary>
    /// Tears down the selection UI and moves the hand cards, the exchanged cards and this object to
    /// the UI layer. It then re-sorts the hand and flips each exchanged card face down before
    /// sending it to the deck. Each wait matches the length of the tween before it: 0.6 s for the
    /// sort and 0.4 s for each half of the flip.
    /// </summary>
    public IEnumerator CompleteProcess(List<GameObject> changeCard)
    {
        for (int i = 0; i < BattleBoard._opponentDeckZone.Count; i++)
        {
            BattleBoard._opponentDeckZone._zone[i].SetActive(false);
        }

        _innerModal.SetActive(false);
        Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_CardUse", 0.001f, 1.0f));

        _waitLoading.SetActive(false);
        // _Buttons and _detailButtons are destroyed here, not hidden, so anything that touches
        // them afterwards finds them gone.
        DestroyObject(_Buttons);
        DestroyObject(_detailButtons);
        _modalSprite.SetActive(false);

        for (int i = 0; i < BattleBoard._myHandZone.Count; i++)
        {
            GameUtiles.ChangeLayersRecursively(BattleBoard._myHandZone._zone[i].transform, GameUtiles.en_layer.UI.ToString());
        }

        for (int i = 0; i < changeCard.Count; i++)
        {
            GameUtiles.ChangeLayersRecursively(changeCard[i].transform, GameUtiles.en_layer.UI.ToString());
        }
		GameUtiles.ChangeLayersRecursively(this.transform, GameUtiles.en_layer.UI.ToString());

        UICardSort cardsort = Singleton<BattleManager>.GetInstance.uiCardSort;

        StartCoroutine(cardsort.SortHandZoneCard(BattleBoard.en_zoneIndex.ZoneMyHand));
        yield return new WaitForSeconds(0.6f);

        for (int i = 0; i < changeCard.Count; i++)
        {
            iTween.ScaleTo(changeCard[i], iTween.Hash("x", 0, "time", 0.4f));
        }

        yield return new WaitForSeconds(0.4f);

        for (int i = 0; i < changeCard.Count; i++)
        {
            // The face is switched to the back while the card is edge-on at x scale 0, so the swap
            // cannot be seen.
            changeCard[i].GetComponent<Card>().SetCardViewState(CardElements.en_cardview.card_back);
            iTween.ScaleTo(changeCard[i], iTween.Hash("x", 1, "time", 0.4f));
        }

        yield return new WaitForSeconds(0.4f);

        for (int i = 0; i < changeCard.Count; i++)
        {
            // When each move ends, iTween calls OnCompleteSelection on that card's own object.
            iTween.MoveTo(changeCard[i], iTween.Hash("position", Singleton<BattleUtils>.GetInstance._myDeckPosition, "oncomplete", "OnCompleteSelection", "oncompletetarget", changeCard[i]));

        }

        yield return new WaitForSeconds(1.0f);
        // isCompleteProc is set one second after the moves start, which lets SelectionProccess
        // finish. The object is deactivated one second later.
        isCompleteProc = true;

        yield return new WaitForSeconds(1.0f);
        this.gameObject.SetActive(false);
    }

    public void OnToggleCard()
    {
        Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_CardUse", 0.001f, 1.0f));
    }

    
    /// <summary>
    /// Each gray card's object name is read as a 1-based hand position. A card named "3" shows hand
    /// card 2's information at its current evolution phase. A name that is not a number makes
    /// Convert.ToInt32 throw.
    /// </summary>
    public IEnumerator SetGrayCard()
    {
        for (int i = 0; i < _grayCardList.Count; i++)
        {
            int evolutionPhase = BattleBoard._myHandZone._zone[System.Convert.ToInt32(_grayCardList[i].name) - 1].
                GetComponent<Card>().evolutionPhase;
            Struct_Card_Info cardInfo = BattleBoard._myHandZone._zone[System.Convert.ToInt32(_grayCardList[i].name) - 1].
                GetComponent<Card>().information[evolutionPhase];
            yield return StartCoroutine(_grayCardList[i].GetComponent<GrayCard>().SetUI(cardInfo));
        }
    }

    /// <summary>
    /// Button names map in reverse order: BtnDetail_5 gives seq 0 and BtnDetail_1 gives seq 4. The
    /// dialog is created under "UI Root (2D)" at unit scale if none exists. It is then filled by
    /// card sequence and sub-sequence, not by the Card component.
    /// </summary>
    public void OnClickDetail(string name)
    {
        string[] names =
        {"BtnDetail_5",
         "BtnDetail_4",
         "BtnDetail_3",
         "BtnDetail_2",
         "BtnDetail_1"};

		Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_CardUse", 0.001f, 1.0f));

        for (int i = 0; i < names.Length; i++)
        {
            if (name.Equals(names[i]))
            {
                seq = i;
                break;
            }
        }

        if (BattleBoard.CardInfo == null)
        {
            BattleBoard.CardInfo = Instantiate(Resources.Load("Prefabs/Battle/CardInfo")) as GameObject;
            BattleBoard.CardInfo.transform.parent = GameObject.Find("UI Root (2D)").transform;
            BattleBoard.CardInfo.transform.localScale = Vector3.one;
        }

        StartCoroutine(BattleBoard.CardInfo.GetComponent<Control_BigCardInfo>().Setdata(BattleBoard._myHandZone._zone[seq].GetComponent<Card>().GetSequence(),
            BattleBoard._myHandZone._zone[seq].GetComponent<Card>().GetSubSequence()));
    }

    /// <summary>
    /// Shows or hides the tutorial indicator on the last card in the hand. The hand must not be
    /// empty, or the index is -1.
    /// </summary>
    public void SetvisibleTutoIndicate(bool visible)
    {
        BattleBoard._myHandZone._zone[BattleBoard._myHandZone._zone.Count - 1].transform.FindChild("02_Card_Front/Tutorial_indicate").gameObject.SetActive(visible);
    }
}
