/*
 * Moves one hand card through press, grab and drag input in the battle scene, with
 * nowControlStatus and isPress shared by every handler. A press-down records the press and, when
 * the conditions hold, starts a timer that turns a held press into a grab after 1.5 s; a short
 * press opens the large card-info popup instead. Dragging moves the card under the pointer and
 * sorts its position into the hand, battle or tomb zone. While dragging, the card shows either a
 * shadow or, for cards whose skill needs one target, an arrow to that target. On release, the card
 * and its target are either queued on CardUtils' input queue or the card is animated back to its
 * previous position.
 */
using UnityEngine;
using System.Collections;

public class CardControl : MonoBehaviour
{

    #region Variables

    /// <summary>
    /// Takes the utility components from the BattleManager singleton's object and the arrow drawer
    /// from the object named Spline, so those objects must exist when the card wakes.
    /// </summary>
    void Awake( )
    {
        cardUtilsrCompo = Singleton<BattleManager>.GetInstance.GetComponent<CardUtils>( );

        creatureUtilCompo = Singleton<BattleManager>.GetInstance.GetComponent<CreatureUtils>( );

        _arrowLineCompo = GameObject.Find( "Spline" ).GetComponent< DrawArrowLine >( );

        cardCompo = GetComponent< Card >( );

        // The transform and drag shadow are cached only outside the deck-setup scene, and the
        // handlers that move the card or its shadow rely on this branch having run.
        if ( GameObject.Find( "CardDeckSetScene" ) == null )
        {
            _cardTrans = transform;

            // The shadow is taken from CreatureUtils rather than created here, so every card that
            // wakes while that field is unchanged gets the same object.
            _card_shadow = creatureUtilCompo._cardShadow;
            if ( _card_shadow != null )
                _card_shadowTrans = _card_shadow.transform;
        }
    }
    #endregion

    #region Cards status functions in a zone

    /// <summary>
    /// The usual path is none to press on touch-down, then press to grab after a hold or to drag
    /// once a drag starts; release or drag end brings it back to none.
    /// </summary>
    enum en_cardControlStatus { none = 0, press, grab, drag } ;
    en_cardControlStatus nowControlStatus;
    /// <summary>
    /// isPress stays true from touch-down until release, and it gates the grab timer and every drag
    /// handler.
    /// </summary>
    bool isPress = false;
    void OnPress( bool isPressed )
    {
        if ( isPressed )
        {
            // A second press-down while a gesture is still running is ignored.
            if ( nowControlStatus == en_cardControlStatus.none && !isPress )
            {
                nowControlStatus = en_cardControlStatus.press;

                isPress = true;

                creatureUtilCompo._isHandZoneCardTouch = true;

                Singleton<AudioManager>.GetInstance.StartCoroutine( Singleton<AudioManager>.GetInstance.SetAudioClip( "Effect_Battle_CardUse", 0.001f, 1.0f ) );

                // The grab timer starts only on the local player's turn, after selection is done,
                // and for a card in the hand-zone highlight list; otherwise the status stays press
                // and release opens the info popup.
                if ( Singleton<TurnManager>.GetInstance._turnPlayer == BattleManager.en_tamer.myTamer && Singleton<BattleManager>.GetInstance._isSelectDone == true && Singleton<BattleManager>.GetInstance.drawHighlight._handzoneHighLight.Contains( gameObject ) )
                {
                    StartCoroutine( "CheckGrabTime" );
                }

            }
        }
        else
        {
            if ( isPress )
            {
                // The timer is stopped before the status is read, so a release just before the 1.5
                // s mark cannot still grab afterwards.
                StopCoroutine( "CheckGrabTime" );
                switch ( nowControlStatus )
                {
                    case en_cardControlStatus.none:
                        break;
                    case en_cardControlStatus.press:
                        // The info popup is created lazily, once, and kept in the static
                        // BattleBoard.CardInfo. It is parented under the 2D UI root with unit
                        // scale so NGUI shows it at its authored size.
                        if ( BattleBoard.CardInfo == null )
                        {
                            BattleBoard.CardInfo = Instantiate( Resources.Load( "Prefabs/Battle/CardInfo" ) ) as GameObject;
                            BattleBoard.CardInfo.transform.parent = GameObject.Find( "UI Root (2D)" ).transform;
                            BattleBoard.CardInfo.transform.localScale = Vector3.one;
                        }


                        StartCoroutine(BattleBoard.CardInfo.GetComponent< Control_BigCardInfo >( ).Setdata( cardCompo, cardCompo.evolutionPhase ) );   

                        nowControlStatus = en_cardControlStatus.none;
                        break;
                    case en_cardControlStatus.grab:
                        CancelCardGrap( );

                        break;
                    // A drag leaves its status for OnDragEnd to reset.
                    case en_cardControlStatus.drag:
                        break;
                    default:
                        break;
                }
                isPress = false;
            }
        }
    }

    /// <summary>
    /// Polls every 0.5 s, so count goes 0.5, 1.0 and then 1.5. These halves are exact in binary, so
    /// the equality holds on the third tick, 1.5 s after press-down, unless release ends the loop
    /// first.
    /// </summary>
    IEnumerator CheckGrabTime()
    {
        float count = 0;
        bool isNotCardGrap = true;
        while ( isPress && isNotCardGrap )
        {
            yield return new WaitForSeconds( 0.5f );
            count += 0.5f;
            if ( count == 1.5 )
            {
                OnCardGrap( );
                isNotCardGrap = false;
            }
        }
    }

    /// <summary>
    /// Called both by the hold timer and by OnDrag when the card enters the battle zone. A card
    /// missing from the hand-zone highlight list, or a one-target skill card while a selection
    /// count is pending, is sent back with a message and the reject sound. An accepted card is
    /// enlarged, shows its cost on the tamer's mana and its skill tooltip, and gets the drag depth.
    /// A one-target skill switches the card into arrow mode, which hides its face and shadow.
    /// </summary>
    public void OnCardGrap( )
    {
        if ( nowControlStatus == en_cardControlStatus.press )
        {
            nowControlStatus = en_cardControlStatus.grab;
        }
        // A call that comes after release stops here, before any visuals or checks.
        if ( !isPress )
            return;

        //자신의 턴이 아닐때, 핸드에서 카드를 조작 했을때 
        //자신의 턴이 아니면 핸드에서 조작을 할 수 없기 때문에 체크할 필요가 없다 
        if ( !Singleton<BattleManager>.GetInstance.drawHighlight._handzoneHighLight.Contains( gameObject ) )
        {
            _cardMovable = false;
            cardCompo.Card_Tooltip.SetActive( false );

            ReturnPosition( );

            Singleton<LabelMessage>.GetInstance.AddLabelMessage( DialogMessages.errorMessage_cancelMove );
            
            Singleton<AudioManager>.GetInstance.StartCoroutine( Singleton<AudioManager>.GetInstance.SetAudioClip( "Effect_Battle_CostReject", 0.001f, 1.0f ) );
            return;
        }

        if ( cardUtilsrCompo.HasSKillOneTarget( cardCompo ) != null && Singleton<BattleManager>.GetInstance._isSelectCount > 0 )
        {
            _cardMovable = false;
            cardCompo.Card_Tooltip.SetActive( false );

            ReturnPosition( );

            Singleton<LabelMessage>.GetInstance.AddLabelMessage( DialogMessages.errorMessage_cancelMove );

            Singleton<AudioManager>.GetInstance.StartCoroutine( Singleton<AudioManager>.GetInstance.SetAudioClip( "Effect_Battle_CostReject", 0.001f, 1.0f ) );

            return;
        }
        // The grab scale is 1.3; CancelCardGrap, OnDragEnd and the hover handlers shrink the card
        // back to hand size.
        iTween.ScaleTo( gameObject, iTween.Hash( "x", 1.3f, "y", 1.3f, "time", 0.4f ) );
        GameObject.Find( "Tamer_my" ).GetComponent<Tamer>( ).ActiveManaEffect( cardCompo.currentCost );
        if ( cardCompo.skillList.Count > 0 )
        {
            cardCompo.Card_Tooltip.SetActive( true );
            cardCompo.Card_Tooltip.transform.FindChild( "Table" ).GetComponent< UITable >( ).repositionNow = true;
            
        }

        if ( GetComponent< UIPanel >( ) != null )
        {
            GetComponent< UIPanel >( ).depth = DEPTH_DRAG;
        }
        cardCompo.SetCardViewState( CardElements.en_cardview.card_front );

        // A non-null skill marks a card whose play needs one chosen target. The candidate list
        // comes from that skill's first action, and ValidationHighLight marks the valid entries.
        Skill skillData = cardUtilsrCompo.HasSKillOneTarget( cardCompo );

        if ( skillData != null )
        {
            _isNeedSelectCard = true;

            Singleton<BattleManager>.GetInstance.targetCardList = Singleton<SkillUtils>.GetInstance.MakeSkillTargetList(gameObject, skillData._skill.action[ 0 ], null);

            Singleton<SkillValidation>.GetInstance.ValidationHighLight( gameObject );
        }

        // In targeting mode the card face and shadow are hidden and the arrow from the drag start
        // point takes their place; otherwise only the active variant of the waiting overlay is
        // shown.
        if ( _isNeedSelectCard )
        {
            _arrowLineCompo.SetVisibleArrow( true );
            _arrowLineCompo.SetVisibleStartRing( false );

            transform.FindChild( "02_Card_Front" ).gameObject.SetActive( false );

            _card_shadow.SetActive( false );
        }
        else
        {
            if ( transform.FindChild( "02_Card_Front/00_Card_Waiting" ).gameObject.activeSelf )
            {
                transform.FindChild( "02_Card_Front/01_Card_wating_Active" ).gameObject.SetActive( true );
            }
        }
    }

    /// <summary>
    /// Undoes a grab when a held card is released without a drag. It hides the arrow and target
    /// highlights, resolves any target the same way OnDragEnd does, then shrinks the card to hand
    /// size. Cards owned by the opponent return at once.
    /// </summary>
    public void CancelCardGrap( )
    {
        if ( cardCompo.owner == BattleManager.en_tamer.opponentTamer )//적이 조작할수 없다
            return;

        _arrowLineCompo.SetVisibleArrow( false );

        if ( _isNeedSelectCard )
        {
            transform.FindChild( "02_Card_Front" ).gameObject.SetActive( true );

            Singleton<BattleBoard>.GetInstance.ChangeMainLight( false, Singleton<BattleManager>.GetInstance.targetCardList );
            Singleton<BattleManager>.GetInstance.drawHighlight.DisabledCreatureHighlight( gameObject );

            _isNeedSelectCard = false;
        }

        // dropZone takes a copy of the last zone entered, so later code still sees where the card
        // was released.
        dropZone = currentHoverZone;

        // A non-board hit is replaced by its parent object, which becomes the only entry of the
        // target list. A target missing from the creature highlight list is dropped and the list
        // cleared.
        if ( _target != null )
        {
            if ( _target.CompareTag( "board" ) )
            {
                _target = null;
            }
            else
            {
                _target = _target.transform.parent.gameObject;

                Singleton<BattleManager>.GetInstance.targetCardList.Clear( );
                Singleton<BattleManager>.GetInstance.targetCardList.Add( _target );
            }
            if ( !Singleton<BattleManager>.GetInstance.drawHighlight._creatureHighlight.Contains( _target ) )
            {

                _target = null;
                Singleton<BattleManager>.GetInstance.targetCardList.Clear( );
            }
        }

        if ( _card_shadow != null )
        {
            _card_shadow.SetActive( false );
        }

        _startPosition = Vector3.zero;

        cardCompo.Card_Tooltip.SetActive( false );

        GameObject.Find( "Tamer_my" ).GetComponent<Tamer>( ).ActiveManaEffect( 0 );

        cardUtilsrCompo._currentDragCard = null;
        // Both axes use the x component of the hand card size, so the card shrinks uniformly.
        iTween.ScaleTo( gameObject, iTween.Hash( "x", Singleton<BattleManager>.GetInstance.uiCardSort.myHandZoneCardSize.x, "y", Singleton<BattleManager>.GetInstance.uiCardSort.myHandZoneCardSize.x, "time", 0.4f ) );

        // Only a grab is reset here; a press or drag status is left to its own handler.
        if ( nowControlStatus == en_cardControlStatus.grab )
        {
            nowControlStatus = en_cardControlStatus.none;
        }
    }

    #endregion
    #region Cards after this zone

    /// <summary>
    /// Starts a drag only if CardUtils reports the card as movable and the press is still held. It
    /// records the raycast hit as the arrow origin and cancels the pending grab. It gives the card
    /// its own UIPanel so its depth can be raised, and registers the card as the moving card with
    /// TurnManager and the copy-card group.
    /// </summary>
    void OnDragStart()
    {
        _cardMovable = cardUtilsrCompo.IsCardMovable( gameObject );

        if ( !_cardMovable )
            return;

        if ( !isPress )
            return;

        nowControlStatus = en_cardControlStatus.drag;

        _startPosition = creatureUtilCompo.stage_hit.point;

        StopCoroutine( "CheckGrabTime" );

        // ReturnAnimationEnd destroys this panel again when the card is sent back.
        if ( GetComponent<UIPanel>( ) == null )
        {
            gameObject.AddComponent<UIPanel>( );
        }

        cardCompo.SetCardViewState( CardElements.en_cardview.card_front );

        cardUtilsrCompo._currentDragCard = gameObject;

        if ( BattleBoard.CardInfo != null )
            BattleBoard.CardInfo.GetComponent<Control_BigCardInfo>( ).OnButtonClose( );

        // OnDrag needs this UIRoot to convert pointer pixels into UI units.
        _Root = NGUITools.FindInParents<UIRoot>( _cardTrans.parent );

        GetComponent<UIPanel>( ).depth = DEPTH_DRAG;

        _target = null;

        _isNeedSelectCard = false;

        Singleton<TurnManager>.GetInstance.currentMovingCard = gameObject;

        Singleton<BattleManager>.GetInstance.copyGroupCompo.EnableCopyCard( cardCompo );

        _card_shadow.SetActive( true );
        if ( cardCompo.skillList.Count > 0 )
        {
            cardCompo.Card_Tooltip.SetActive( true );
            cardCompo.Card_Tooltip.transform.FindChild( "Table" ).GetComponent< UITable >( ).repositionNow = true;
            // A card at world x 20 gets tooltipLeft (-275, 82); one at x 15 or less gets
            // tooltipRight (80, 82).
            if ( transform.position.x > 15 )
            {
                cardCompo.Card_Tooltip.transform.localPosition = tooltipLeft;
            }
            else
            {
                cardCompo.Card_Tooltip.transform.localPosition = tooltipRight;
            }
        }

        // Plays the pick-up sound, and tells the tutorial manager about the drag while the user's
        // tutorial step is before TurnEnd.
        Singleton<AudioManager>.GetInstance.StartCoroutine( Singleton<AudioManager>.GetInstance.SetAudioClip( "Handzone_UsingCard", 0.001f, 1.0f ) );

        // 튜토리얼용
        if ( Singleton<GameData>.GetInstance.user.tutorial < (int)GameElements.en_TutorialSubState.TurnEnd )
            Singleton<TutorialManager>.GetInstance.OnDragStart();
    }

    /// <summary>
    /// Panel depth given to a grabbed or dragged card.
    /// </summary>
    private readonly int DEPTH_DRAG = 3;
    /// <summary>
    /// Tooltip local offsets, chosen by testing the card's world x against 15 in OnDragStart and
    /// OnDrag.
    /// </summary>
    private readonly Vector3 tooltipLeft = new Vector3( -275, 82, 0 );
    private readonly Vector3 tooltipRight = new Vector3(80, 82, 0);
    /// <summary>
    /// Runs only while pressed and movable, and redoes the tooltip side each frame because the
    /// card's x changes.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if(!isPress)
            return;

        if ( !_cardMovable )
            return;

        
            
        if (transform.position.x > 15)
        {
            cardCompo.Card_Tooltip.transform.localPosition = tooltipLeft;
        }
        else
        {
            cardCompo.Card_Tooltip.transform.localPosition = tooltipRight;
        }
        // pixelSizeAdjustment converts the screen-pixel delta into the root's UI units before it
        // is added to the local position.
        _cardTrans.localPosition += (Vector3)delta * _Root.pixelSizeAdjustment;

        // Local y above 100 counts as the battle zone whatever the x. Otherwise a world x below
        // threshold_tombzone counts as the tomb zone, and anything else as the hand. For example,
        // local y 120 is the battle zone even at a tomb-side x.
        if ( _cardTrans.localPosition.y > 100 )
        {
            tempHoverZone = CardUtils.en_threshold.battleZone;
        }
        else if ( _cardTrans.position.x < cardUtilsrCompo.threshold_tombzone )
        {
            tempHoverZone = CardUtils.en_threshold.tombZone;
        }
        else
        {
            tempHoverZone = CardUtils.en_threshold.handZone;
        }

        // Comparing with the stored zone makes each handler run once per crossing, not every
        // frame; re-entering the battle zone runs OnCardGrap and its checks again.
        if ( currentHoverZone != tempHoverZone )
        {
            currentHoverZone = tempHoverZone;

            switch ( currentHoverZone )
            {
                case CardUtils.en_threshold.handZone: HoverHand( ); break;
                case CardUtils.en_threshold.battleZone: OnCardGrap( ); break;
                case CardUtils.en_threshold.tombZone: HoverTomb( ); break;
            }
        }

        // The current raycast hit from CreatureUtils becomes the candidate target each frame, and
        // OnDragEnd later resolves it to a card.
        _target = creatureUtilCompo.stage_hit.transform.gameObject;

        if ( _isNeedSelectCard )
        {
            Vector3 mousePos;
            // Over a creature or tamer creature, the arrow end snaps to that object's position on
            // the y = 0 plane, offset by -0.1 in x. Anywhere else it follows the raw hit point.
            if ( _target.CompareTag("creature") || _target.CompareTag( "tamer_creature" ) )
            {
                mousePos = new Vector3(creatureUtilCompo.stage_hit.transform.position.x - 0.1f, 0, creatureUtilCompo.stage_hit.transform.position.z);
            
                _arrowLineCompo.SetVisibleTargetRing( true );
            }
            else
            {
                mousePos = creatureUtilCompo.stage_hit.point;

                _arrowLineCompo.SetVisibleTargetRing( false );
            }

            _arrowLineCompo.SetArrowPosition( _startPosition, mousePos );

            if(_target != _target_temp)
            {
                if(_target != null)
                    _arrowLineCompo.SetVisibleTargetRing(true);

                if(_target_temp != null)
                    _arrowLineCompo.SetVisibleTargetRing(false);

                _target_temp = _target;
            }
        }
        else
        {
            // Without targeting, the shadow follows the hit point, offset by 0.3 in x and -0.5 in
            // z.
            _card_shadowTrans.position = creatureUtilCompo.stage_hit.point + new Vector3( 0.3f, 0, -0.5f );
        }
    }

    /// <summary>
    /// Does nothing once OnPress(false) has cleared isPress, or for an opponent's card. It resolves
    /// the target and clears the drag visuals. A movable card is then either sent back because a
    /// required target is missing, or queued with its target for CardUtils to process.
    /// </summary>
    public void OnDragEnd()
    {
        if ( !isPress )
            return;

        if(cardCompo.owner == BattleManager.en_tamer.opponentTamer)//적이 조작할수 없다
            return;

        

        _arrowLineCompo.SetVisibleArrow( false );

        dropZone = currentHoverZone;

        if ( _target != null )
        {
            if ( _target.CompareTag( "board" ) )
            {
                _target = null;
            }
            else
            {
                _target = _target.transform.parent.gameObject;

                Singleton<BattleManager>.GetInstance.targetCardList.Clear( );
                Singleton<BattleManager>.GetInstance.targetCardList.Add( _target );
            }
            if ( !Singleton<BattleManager>.GetInstance.drawHighlight._creatureHighlight.Contains( _target ) )
            {

                _target = null;
                Singleton<BattleManager>.GetInstance.targetCardList.Clear( );
            }
        }

        if ( _card_shadow != null )
        {
            _card_shadow.SetActive( false );
        }

        _startPosition = Vector3.zero;

        cardCompo.Card_Tooltip.SetActive( false );

        GameObject.Find( "Tamer_my" ).GetComponent<Tamer>( ).ActiveManaEffect( 0 );

        cardUtilsrCompo._currentDragCard = null;

        iTween.ScaleTo( gameObject, iTween.Hash( "x", Singleton<BattleManager>.GetInstance.uiCardSort.myHandZoneCardSize.x, "y", Singleton<BattleManager>.GetInstance.uiCardSort.myHandZoneCardSize.x, "time", 0.4f ) );

        if ( _cardMovable )
        {
            // The collider stays off so the card takes no further input; on the return path,
            // ReturnAnimationEnd turns it back on.
            GetComponent< BoxCollider >( ).enabled = false;

            if ( _isNeedSelectCard && _target == null )
            {
                //targethighlight 체크후 복귀

                ReturnPosition( );

                Singleton<LabelMessage>.GetInstance.AddLabelMessage( DialogMessages.errorMessage_cancelMove );

                Singleton<AudioManager>.GetInstance.StartCoroutine( Singleton<AudioManager>.GetInstance.SetAudioClip( "Effect_Battle_CostReject", 0.001f, 1.0f ) );

                Singleton<BattleBoard>.GetInstance.ChangeMainLight( false, Singleton<BattleManager>.GetInstance.targetCardList ); 
                Singleton<BattleManager>.GetInstance.drawHighlight.DisabledCreatureHighlight( gameObject );

                Singleton<BattleUtils>.GetInstance.RefreshBattleZoneCard();
            }
            else
            {
                // Each queue entry pairs the card with its target, in that order. The target is
                // null for a card that needs none or for a board drop.
                GameObject[] cardInfo = { gameObject, _target };
                cardUtilsrCompo._inputQueue.Enqueue( cardInfo );

                cardCompo.Card_Front.SetActive( false );

                // A drop back onto the hand keeps the waiting overlays; a drop on any other zone
                // hides both.
                if ( dropZone != CardUtils.en_threshold.handZone )
                {
                    transform.FindChild( "02_Card_Front/00_Card_Waiting" ).gameObject.SetActive( false );
                    transform.FindChild( "02_Card_Front/01_Card_wating_Active" ).gameObject.SetActive( false );
                }
            }
        }

        // The status returns to none even when the card was not movable and nothing was queued.
        nowControlStatus = en_cardControlStatus.none;

        Singleton<TurnManager>.GetInstance.currentMovingCard = null;
    }

    /// <summary>
    /// Clears this card's creature highlights, but only once selection is done.
    /// </summary>
    public void dragEnded()
    {
        if ( Singleton<BattleManager>.GetInstance._isSelectDone )
            Singleton<BattleManager>.GetInstance.drawHighlight.DisabledCreatureHighlight( gameObject );
    }

    /// <summary>
    /// Entering the tomb zone cancels targeting, hides the arrow and restores hand size. After turn
    /// 20, the deck label also shows the localized CardWillDisappear text.
    /// </summary>
    public void HoverTomb()
    {
        cardCompo.SetCardViewState( CardElements.en_cardview.card_front );

        iTween.ScaleTo( gameObject, iTween.Hash( "x", Singleton<BattleManager>.GetInstance.uiCardSort.myHandZoneCardSize.x, "y", Singleton<BattleManager>.GetInstance.uiCardSort.myHandZoneCardSize.x, "time", 0.5f ) );

        transform.FindChild( "02_Card_Front/01_Card_wating_Active" ).gameObject.SetActive( false );

        _arrowLineCompo.SetVisibleArrow( false );

        _isNeedSelectCard = false;

        if ( Singleton<TurnManager>.GetInstance._turnCount > 20 )
        {
            GameObject.Find( "DeckAlram" ).GetComponent<UIMyDeck>( ).ShowLabel( Singleton<LocalizationManager>.GetInstance.GetLanguageValue( "CardWillDisappear" ) );
        }
    }

    /// <summary>
    /// Entering the hand zone does the same as HoverTomb, without the turn-count label.
    /// </summary>
    public void HoverHand()
    {
        cardCompo.SetCardViewState( CardElements.en_cardview.card_front );

        iTween.ScaleTo( gameObject, iTween.Hash( "x", Singleton<BattleManager>.GetInstance.uiCardSort.myHandZoneCardSize.x, "y", Singleton<BattleManager>.GetInstance.uiCardSort.myHandZoneCardSize.x, "time", 0.5f ) );

        transform.FindChild( "02_Card_Front/01_Card_wating_Active" ).gameObject.SetActive( false );

        _arrowLineCompo.SetVisibleArrow( false );

        _isNeedSelectCard = false;
    }

    /// <summary>
    /// 되돌아가는 애니메이션 함수
    /// </summary>
    public void ReturnPosition()
    {
        // The collider stays off during the 0.5 s move so the card cannot be grabbed mid-flight.
        // iTween calls ReturnAnimationEnd by name on this object when the move finishes, so that
        // method must keep its name.
        GetComponent< BoxCollider >( ).enabled = false;

        Singleton<AudioManager>.GetInstance.StartCoroutine( Singleton<AudioManager>.GetInstance.SetAudioClip( "Effect_Battle_CardSpendCancel", 0.001f, 1.0f ) );

        transform.FindChild( "02_Card_Front" ).gameObject.SetActive( true );

        // The scale returns in 0.1 s, before the 0.5 s move to _previousPosition ends.
        iTween.ScaleTo( gameObject, iTween.Hash( "x", Singleton<BattleManager>.GetInstance.uiCardSort.myHandZoneCardSize.x, "y", Singleton<BattleManager>.GetInstance.uiCardSort.myHandZoneCardSize.x, "time", 0.1f ) );
        iTween.MoveTo( gameObject, iTween.Hash( "position", cardCompo._previousPosition, "time", 0.5f, "oncomplete", "ReturnAnimationEnd", "oncompletetarget", gameObject ) );

        transform.FindChild( "02_Card_Front/01_Card_wating_Active" ).gameObject.SetActive( false );
    }

    /// <summary>
    /// Undoes what the drag set up: removes the added UIPanel, hides the copy card, turns input
    /// back on, clears the movable flag and hides the shadow.
    /// </summary>
    public void ReturnAnimationEnd()
    {

        if ( GetComponent<UIPanel>( ) != null )
        {
            Destroy( GetComponent<UIPanel>( ) );
        }

        Singleton<BattleManager>.GetInstance.copyGroupCompo.DisableCopyCard( gameObject );

        transform.GetComponent<BoxCollider>( ).enabled = true;

        _cardMovable = false;

        _card_shadow.SetActive( false );
    }

    #endregion

    #region Variables

    protected GameObject _card_shadow;
    protected Transform _card_shadowTrans;
    protected UIRoot _Root;

    private Transform _cardTrans;
    /// <summary>
    /// currentHoverZone is the zone from the last crossing; tempHoverZone holds this frame's zone
    /// until the two are compared.
    /// </summary>
    private CardUtils.en_threshold currentHoverZone;
    private CardUtils.en_threshold tempHoverZone;
    public CardUtils.en_threshold dropZone;

    /// <summary>
    /// _target holds the raw raycast object during a drag, and the resolved card or null after
    /// release.
    /// </summary>
    protected GameObject _target;
    /// <summary>
    /// Remembers the previous frame's target so the target ring is only toggled when the hovered
    /// object changes.
    /// </summary>
    protected GameObject _target_temp;

    public bool _cardMovable = false;
    /// <summary>
    /// True while a one-target skill card is in arrow mode; hovering the hand or tomb, a cancelled
    /// grab and a new drag start all clear it.
    /// </summary>
    public bool _isNeedSelectCard = false;
    /// <summary>
    /// Arrow origin recorded at drag start and reset to zero when the gesture ends.
    /// </summary>
    protected Vector3 _startPosition;

    /// <summary>
    /// Utils Components.
    /// </summary>
	public CardUtils cardUtilsrCompo;
    public CreatureUtils creatureUtilCompo;
    public DrawArrowLine _arrowLineCompo;
    Card cardCompo;
    #endregion
}
