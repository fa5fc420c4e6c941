/*
 * Places cards on the battle board and moves them to their targets with iTween. Awake builds a
 * shared 5x5 grid of battle-zone positions and sizes the player's hand cards from the screen
 * aspect ratio. SortHandZoneCard fans hand cards around the hand zone's position, and
 * SortBattleZoneCard puts battle cards on grid cells chosen by card count. Both finish in
 * CardAnimation, which moves each card to its _nextPosition. For hand zones, SortZone only checks
 * whether the owner has run out of cards and, if so, ends the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UICardSort : MonoBehaviour
{
    /// <summary>
    /// Both tables are static, so every instance shares them, and each Awake rebuilds them.
    /// </summary>
    public static Vector3[] sortPositionArray;
    public static List<int[]> positionIndexList;
	
	public readonly float OPHANDZONE_CARD_CARD_SIZE = 0.3f;
	
	private readonly float OPHANDZONE_CARD_INTERVAL = 0.055f;

    private readonly float cardWaitTime = 0.1f;
    private readonly float handZoneTweenSpeed = 1f;
    private readonly float battleZoneTweenSpeed = 0.5f;
    /// <summary>
    /// Cell 0 of the grid. Columns step right by sortHorizonInterval, and rows step back in z by
    /// sortVerticalInterval.
    /// </summary>
    private readonly Vector3 baseSortPosition = new Vector3(-1.7f, 0.19f, 0.4f);
    private readonly float sortHorizonInterval = 0.3f;
    private readonly float sortVerticalInterval = 0.4f;

    private readonly int DEPTH_BOTTOM = 1;
	
	/// <summary>
	/// Awake overwrites this through SetCardScale. myHandZoneInterrval is then derived from it, so
	/// the initial 0.15 is replaced.
	/// </summary>
	public Vector3 myHandZoneCardSize = Vector3.zero;
	private float myHandZoneInterrval = 0.15f;
	
    /// <summary>
    /// SetCardInterval reads myHandZoneCardSize, so it must run after SetCardScale.
    /// </summary>
    void Awake()
    {
        makeBattleZoneSortPosition();
		SetCardScale();
		SetCardInterval();
    }

    /// <summary>
    /// Entry n-1 of positionIndexList gives the grid cells for n battle cards, from one to eight,
    /// where cell = row*5 + column. One card uses cell 12, the centre. Two cards use 7 and 17,
    /// which is column 2 of rows 1 and 3.
    /// </summary>
    void makeBattleZoneSortPosition()
    {
        positionIndexList = new List<int[]>();

        positionIndexList.Add(new int[] { 12 });
        positionIndexList.Add(new int[] { 7, 17 });

        positionIndexList.Add(new int[] { 2, 12, 22 });
        positionIndexList.Add(new int[] { 3, 13, 23, 11 });

        positionIndexList.Add(new int[] { 3, 13, 23, 6, 16 });
        positionIndexList.Add(new int[] { 3, 13, 23, 1, 11, 21 });
        positionIndexList.Add(new int[] { 4, 14, 24, 7, 17, 0, 20 });
        positionIndexList.Add(new int[] { 4, 14, 24, 7, 17, 0, 20, 10 });


        sortPositionArray = new Vector3[25];
        sortPositionArray[0] = baseSortPosition;
        // Each cell takes x from its column and z from its row. Cell 7 is row 1, column 2, so x =
        // -1.7 + 2*0.3 = -1.1 and z = 0.4 - 0.4 = 0. Every cell shares y = 0.19.
        for (int i = 1; i < sortPositionArray.Length; i++)
        {
            // The first column of each row resets x to the base and drops z by one row interval
            // per row.
            if ((i % 5) == 0)
            {
                sortPositionArray[i].x = baseSortPosition.x;
                sortPositionArray[i].z = baseSortPosition.z - (i / 5) * sortVerticalInterval;
            }
            else
            {
                sortPositionArray[i].x = sortPositionArray[i - 1].x + sortHorizonInterval;
                sortPositionArray[i].z = sortPositionArray[i - 1].z;
            }
            sortPositionArray[i].y = baseSortPosition.y;
        }
    }

    /// <summary>
    /// Hand zones are not laid out again here; only the empty deck-and-hand end check runs. Any
    /// other zone value does nothing.
    /// </summary>
    public IEnumerator SortZone(BattleBoard.en_zoneIndex index)
    {       

        if (index == BattleBoard.en_zoneIndex.ZoneMyHand)
        {
            yield return StartCoroutine(CheckEndGame(BattleManager.en_tamer.myTamer));
        }
        else if (index == BattleBoard.en_zoneIndex.ZoneOpHand)
        {
            yield return StartCoroutine(CheckEndGame(BattleManager.en_tamer.opponentTamer));

        }
        else if (index == BattleBoard.en_zoneIndex.ZoneMyBattle)
        {
            yield return StartCoroutine(SortBattleZoneCard(BattleBoard.en_zoneIndex.ZoneMyBattle));
        }
        else if (index == BattleBoard.en_zoneIndex.ZoneOpBattle)
        {
            yield return StartCoroutine(SortBattleZoneCard(BattleBoard.en_zoneIndex.ZoneOpBattle));
        }

    }
    /// <summary>
    /// A tamer whose deck and hand are both empty loses, so EndGame is passed the other tamer and
    /// awaited.
    /// </summary>
    IEnumerator CheckEndGame(BattleManager.en_tamer tamer)
    {

        if (tamer == BattleManager.en_tamer.myTamer)
        {
            if (BattleBoard._myDeckZone.Count == 0 && BattleBoard._myHandZone.Count == 0)
            {
                yield return StartCoroutine(Singleton<BattleManager>.GetInstance.EndGame(BattleManager.en_tamer.opponentTamer));
            }
        }
        else if (tamer == BattleManager.en_tamer.opponentTamer)
        {
            if (BattleBoard._opponentDeckZone.Count == 0 && BattleBoard._opponentHandZone.Count == 0)
            {
                yield return StartCoroutine(Singleton<BattleManager>.GetInstance.EndGame(BattleManager.en_tamer.myTamer));
            }

        }
    }

    /// <summary>
    /// Hand zones stagger cards by 0.1 s each, with a 1 s move. Battle zones start every move at
    /// once, with a 0.5 s move. Other zones get zero wait and zero move time.
    /// </summary>
    IEnumerator CardAnimation(List<GameObject> list, BattleBoard.en_zoneIndex zone)
    {
        float waitTime = 0;
        float tweenSpeed = 0;
        switch (zone)
        {
            case BattleBoard.en_zoneIndex.ZoneMyHand:
                waitTime = cardWaitTime;
                tweenSpeed = handZoneTweenSpeed;
                break;
            case BattleBoard.en_zoneIndex.ZoneOpHand:
                waitTime = cardWaitTime;
                tweenSpeed = handZoneTweenSpeed;
                break;
            case BattleBoard.en_zoneIndex.ZoneMyBattle:
                tweenSpeed = battleZoneTweenSpeed;
                break;
            case BattleBoard.en_zoneIndex.ZoneOpBattle:
                tweenSpeed = battleZoneTweenSpeed;
                break;

        }
        for (int i = 0; i < list.Count; i++)
        {
            // A face-down card in the player's hand after turn 0 is flipped. Depth 2 lifts it
            // above the depth 1 of sorted hand cards. Its x squashes to 0 between 0.2 s and 0.6 s,
            // OnStartFlip fires on the card as it widens to 1.1, and from 0.7 s it settles
            // elastically to the hand scale.
            if (list[i].GetComponent<Card>().zone_index == BattleBoard.en_zoneIndex.ZoneMyHand &&
				Singleton<TurnManager>.GetInstance._turnCount > 0 &&
                list[i].GetComponent<Card>().GetCardViewState() == CardElements.en_cardview.card_back)
            {
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_CardSpendCancel",0.001f, 1f));
				Singleton<BattleManager>.GetInstance.deckZoneAnimation.ReturnBackCard(list[i].GetComponent<Card>().owner);
				
                if (list[i].GetComponent<UIPanel>() != null)
                {
                    list[i].GetComponent<UIPanel>().depth = 2;
                }
				iTween.ScaleTo(list[i], iTween.Hash("x", 0, "y", 1.2f, "time", 0.4f, "easetype", "linear",
                    "delay", 0.2f));
				iTween.ScaleTo(list[i], iTween.Hash("x", 1.1f, "y", 1.2f, "time", 0.2f, "easetype", "linear",
					"delay", 0.6f, "onstart", "OnStartFlip", "onstarttarget", list[i]));	
	            iTween.ScaleTo(list[i], iTween.Hash("x", myHandZoneCardSize.x, "y", myHandZoneCardSize.x,"delay", 0.7f,
	                "time", 1f, "islocal", true, "easetype", iTween.EaseType.easeOutElastic));
            }
            else if (list[i].GetComponent<Card>().zone_index == BattleBoard.en_zoneIndex.ZoneOpHand)
            {
				Singleton<BattleManager>.GetInstance.deckZoneAnimation.ReturnBackCard(list[i].GetComponent<Card>().owner);
			}
            // Each card moves to its _nextPosition and calls setPreviousPosition on itself when it
            // arrives.
            iTween.MoveTo(list[i], iTween.Hash("position", list[i].GetComponent<Card>()._nextPosition, "time", tweenSpeed, "oncomplete", "setPreviousPosition", "oncompletetarget", list[i]));

            yield return new WaitForSeconds(waitTime);
        }
		//Deck Zone Animation 제자리 찾기
		if(list.Count > 0){
			yield return new WaitForSeconds(tweenSpeed - waitTime);
            if (Singleton<TurnManager>.GetInstance._turnCount > 0)
            {
                Singleton<BattleManager>.GetInstance.deckZoneAnimation.DeckZoneRePosition(list[0].GetComponent<Card>().owner);
            }
		}
    }

    /// <summary>
    /// The fan is built one card at a time. Each new card starts at the zone position, card 0 is
    /// pushed one interval outward, and every later card is placed two intervals from its
    /// predecessor. With interval d and three cards in the player's hand, the targets end at +2d, 0
    /// and -2d, so the spread stays centred with 2d between cards. The opponent's hand mirrors the
    /// direction.
    /// </summary>
    public IEnumerator SortHandZoneCard(BattleBoard.en_zoneIndex zoneIndex)
    {
        WrapperList zone = BattleBoard.FindZone(zoneIndex);
        float card_horInterval = 0;
        if (zoneIndex == BattleBoard.en_zoneIndex.ZoneMyHand)
        {
            card_horInterval = myHandZoneInterrval;
        }
        else if (zoneIndex == BattleBoard.en_zoneIndex.ZoneOpHand)
        {
			card_horInterval = OPHANDZONE_CARD_INTERVAL;
        }
        // An empty zone skips both layout and animation.
        if (zone._zone.Count > 0)
        {
            SetHandZoneCardState(zone._zone[0]);
            for (int i = 1; i < zone._zone.Count; i++)
            {
                if (zoneIndex == BattleBoard.en_zoneIndex.ZoneMyHand)
                {
                    zone._zone[0].GetComponent<Card>()._nextPosition.x += card_horInterval;
                }
                else if (zoneIndex == BattleBoard.en_zoneIndex.ZoneOpHand)
                {
                    zone._zone[0].GetComponent<Card>()._nextPosition.x -= card_horInterval;
                }
                SetHandZoneCardState(zone._zone[i]);
                for (int j = 1; j < i + 1; j++)
                {
					if(zoneIndex == BattleBoard.en_zoneIndex.ZoneMyHand){
					    zone._zone[j].GetComponent<Card>()._nextPosition.x = zone._zone[j - 1].GetComponent<Card>()._nextPosition.x - (card_horInterval * 2);
					}
					else if(zoneIndex == BattleBoard.en_zoneIndex.ZoneOpHand){
						zone._zone[j].GetComponent<Card>()._nextPosition.x = zone._zone[j - 1].GetComponent<Card>()._nextPosition.x + (card_horInterval * 2);
					}
                }
            }
            yield return StartCoroutine(CardAnimation(zone._zone, zoneIndex));
        }

    }

    /// <summary>
    /// The start state depends on the card's owner, not on the zone being sorted. Depth goes back
    /// to the bottom value, scale is set to the owner's hand size, and the target resets to the
    /// owner's hand-zone position.
    /// </summary>
    private void SetHandZoneCardState(GameObject card)
    {
        if (card.GetComponent<UIPanel>() != null)
        {
            card.GetComponent<UIPanel>().depth = DEPTH_BOTTOM;
        }
        if (card.GetComponent<Card>().owner == BattleManager.en_tamer.myTamer)
        {
            card.transform.localScale = myHandZoneCardSize;
            card.GetComponent<Card>()._nextPosition = BattleBoard._myHandZone.transform.position;
        }
        else if (card.GetComponent<Card>().owner == BattleManager.en_tamer.opponentTamer)
        {
            card.transform.localScale = Vector3.one * OPHANDZONE_CARD_CARD_SIZE;
            card.GetComponent<Card>()._nextPosition = BattleBoard._opponentHandZone.transform.position;
        }
    }

    /// <summary>
    /// Cards in BattleData.preExtinctionList keep their current target but still count toward the
    /// layout, so the grid row is chosen by the zone's full card count.
    /// </summary>
    IEnumerator SortBattleZoneCard(BattleBoard.en_zoneIndex zoneIndex)
    {
        WrapperList zone = BattleBoard.FindZone(zoneIndex);
        if (zone._zone.Count > 0)
        {
            for (int i = 0; i < zone._zone.Count; i++)
            {
                if (!BattleData.preExtinctionList.Contains(zone._zone[i]))
                {
                    Card cardCompo = zone._zone[i].GetComponent<Card>();
                    // For opponent cards, the x of the chosen cell is mirrored.
                    cardCompo._nextPosition = sortPositionArray[positionIndexList[zone._zone.Count - 1][i]];
					
                    float padding = 0.8f;

                    if (cardCompo.owner == BattleManager.en_tamer.opponentTamer)
                    {
                        padding *= -1;
                        cardCompo._nextPosition.x *= -1;
                    }

                    // Creature models are turned 90 degrees about y, in opposite directions for
                    // the two sides.
                    if (zoneIndex == BattleBoard.en_zoneIndex.ZoneMyBattle)
                    {
                        for (int j = 0; j < cardCompo.creature3D.Length; j++)
                        {
                            cardCompo.creature3D[j].transform.localEulerAngles = Vector3.up * 90;
                        }
                    }
                    else if (zoneIndex == BattleBoard.en_zoneIndex.ZoneOpBattle)
                    {
                        for (int j = 0; j < cardCompo.creature3D.Length; j++)
                        {
                            cardCompo.creature3D[j].transform.localEulerAngles = Vector3.down * 90;
                        }
                    }

                    // Face-up cards lose their drag-tilt component, are laid flat by 90 degrees
                    // about x, and are lowered to y = 0.02.
                    if (cardCompo.Card_Front.activeInHierarchy)
                    {
                        Destroy(cardCompo.Card_Front.GetComponent<WindowDragTilt>());
                        cardCompo.Card_Front.transform.localEulerAngles = Vector3.right * 90;

                        cardCompo._nextPosition.y = 0.02f;
                        Vector3 zoomPosition = cardCompo._nextPosition + Vector3.right * padding;
                    }
                }
            }
        }
        yield return StartCoroutine(CardAnimation(zone._zone, zoneIndex));
    }

    /// <summary>
    /// Scale = 1 - (16/9 - aspect)/2, clamped to 0.75..1. A 4:3 screen gives 1 - (1.778 - 1.333)/2
    /// ≈ 0.78, while 16:9 or wider gives 1. The z scale stays 1.
    /// </summary>
    private void SetCardScale()
    {
        float normalRatio = 16f / 9f;
		float currentRatio = (float)(Screen.width) / Screen.height;
		float sizeOffset = 1 - (normalRatio - currentRatio) / 2;
		sizeOffset = Mathf.Clamp(sizeOffset, 0.75f, 1f);
		myHandZoneCardSize = new Vector3(sizeOffset, sizeOffset, 1);
    }

    /// <summary>
    /// The interval is one fifth of the hand scale. At scale 1, hand cards end up 0.4 apart, twice
    /// the interval.
    /// </summary>
    private void SetCardInterval()
    {
        myHandZoneInterrval = myHandZoneCardSize.x / 5;
    }
}
