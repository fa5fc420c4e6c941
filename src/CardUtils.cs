/*
 * Turns the player's card and button inputs into game actions during a battle, after checking that
 * each one is allowed. Inputs are queued as GameObject arrays and handled one at a time by a
 * coroutine started in Awake. That coroutine is gated by the static BattleManager._validationFlag,
 * which it clears before handling each input. Card drops go through CardDropValidation, which
 * dispatches on the card's zone to CardUseValidation or CanAtttack and, on success, sends a use,
 * return or attack request through NetworkManager; every rejection path there sets the flag back
 * to true. IsCardMovable separately decides whether a drag may start, and a 30-second timer
 * coroutine is restarted after each handled input.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;

// 사용자가 발생시킨 카드와 관련된 인풋이벤트를 처리합니다.
public class CardUtils : MonoBehaviour
{
	//-----------------------------------------------------------------------------------------------------
	public enum en_threshold { handZone, battleZone, tombZone}

	/// <summary>
	/// Resolved with GetComponent on each access, so a CreatureUtils must sit on the same
	/// GameObject; CanAtttack uses it to hide the attack arrow.
	/// </summary>
	private CreatureUtils creatureUtilsCompo { get { return GetComponent<CreatureUtils>(); } }
	/// <summary>
	/// Card currently being dragged; IsCardMovable refuses any new drag while this is non-null.
	/// </summary>
	public GameObject _currentDragCard;

	//-----------------------------------------------------------------------------------------------------
	public enum en_inputCard { selectCard, targetCard }
	/// <summary>
	/// Pending inputs: element 0 is the card or button that raised the event, element 1 the drop
	/// target (null when there is none). CopyCardGroup reads Count to decide whether to hide its
	/// copies.
	/// </summary>
	public Queue<GameObject[]> _inputQueue;
	//-----------------------------------------------------------------------------------------------------

	public float threshold_tombzone;

	//------------------------------------------------------------------------------------
	private void Awake()
	{
		// The queue must exist before the coroutine starts, because StartCoroutine runs the loop
		// up to its first yield immediately and that reads Count.
		_inputQueue = new Queue<GameObject[]>();
		StartCoroutine(CheckInputQueue());
	}

	public void SetTombZonePosition()
	{
		// GameObject.Find returns null if the path is missing and GetChild(0) throws if the grid
		// has no children, so this must be called once the deck grid is populated.
		threshold_tombzone = GameObject.Find("MyDeck/Grid_deck").transform.GetChild(0).position.x;
	}
	
	IEnumerator CheckInputQueue()
	{
		// Runs for the object's lifetime, checking once per frame; the flag works as a lock so a
		// new input is taken only after the previous one has been resolved and the flag set back
		// to true.
		while(true)
		{
			if(_inputQueue.Count>0 && BattleManager._validationFlag)
			{
				// Cleared before handling so no second input is dequeued while this one is
				// pending.
				BattleManager._validationFlag = false;

				GameObject[] input = _inputQueue.Dequeue();
				// Buttons are recognised by identity: the TurnManager's own GameObject means end
				// turn, then the tamer skill button, then the battle exit button; anything else is
				// treated as a dropped card.
				if(input[0].gameObject.Equals(Singleton<TurnManager>.GetInstance.gameObject))
				{
					// Yielding the nested coroutine waits until end-turn handling finishes before
					// the next queue check.
					yield return StartCoroutine(Singleton<TurnManager>.GetInstance.EndTurnButtonEvent());
				}
				else if(input[0].gameObject.Equals(Singleton<BattleManager>.GetInstance.tamerSkillButton))
				{
					Singleton<BattleManager>.GetInstance.tamerSkillButton.GetComponent<TamerSkillButton>().SendTamerSkillpacket();
				}
				else if(input[0].gameObject.Equals(Singleton<TurnManager>.GetInstance._battleExitButton))
				{
					yield return StartCoroutine(Singleton<TurnManager>.GetInstance.BattleExit());
				}
				else
				{
					// input[1] is the drop target and the drop zone comes from the card's
					// CardControl; dragEnded runs only after validation has completed.
					yield return StartCoroutine(CardDropValidation(input[0], input[1], input[0].GetComponent<CardControl>().dropZone));
					input[0].GetComponent<CardControl>().dragEnded();
				}
				// Restarts the 30-second idle timer after every handled input, buttons included.
				ResetWaitActionCheck();
			}
			// Waiting one frame here means at most one input is started per frame.
			yield return null;
		}
	}

	#region --------------------------------------------------------------- 카드 이동 관련 메서드

	/// <summary>
	/// 해당 카드가 이동 가능한 상태인지 확인합니다.
	/// </summary> 
	public bool IsCardMovable(GameObject card)
	{
		// Checks run in order and the first failing one returns false: movement flag, owner, whose
		// turn it is, tomb or none zone, action points in the battle zone, pending wait, pending
		// target selection, then any LockActive effect. After those, a card already being dragged,
		// a running evolution display, or zero or fewer action points also block the drag.
		Card cardCompo = card.GetComponent<Card>();

		if(!cardCompo.CanMove)
		{
			return false;
		}
		else if(cardCompo.owner == BattleManager.en_tamer.opponentTamer) //상대방카드는 이동x
		{
			return false;
		}
		else if(Singleton<TurnManager>.GetInstance._turnPlayer == BattleManager.en_tamer.opponentTamer) //상대방 턴이면 이동x
		{
			return false;
		}
		else if(cardCompo.zone_index == BattleBoard.en_zoneIndex.ZoneMyTomb) //사용완료(tomb)에 있는 카드는 이동x
		{
			return false;
		}
		else if(cardCompo.zone_index == BattleBoard.en_zoneIndex.none)
		{
			return false;
		}
		else if(cardCompo.zone_index == BattleBoard.en_zoneIndex.ZoneMyBattle && cardCompo.currentActivepoint <= 0)
		{
			return false;
		}
		else if(!Singleton<TurnManager>.GetInstance._isWaitDone) //웨이팅 안 끝난 상태면 이동x
		{
			return false;
		}
		else if(!Singleton<BattleManager>.GetInstance._isSelectDone) //타겟 선택 안 끝난 상태면 이동x
		{
			return false;
		}
		else
		{
			// A single LockActive entry in the effect list is enough to block movement.
			for(int i=0 ; i<cardCompo.skillEffectList.Count ; i++)
			{
				if(cardCompo.skillEffectList[i].effect == SkillElements.en_SkillEffect.LockActive) //현재 활동가능 상태가 true인지 false인지 확인
				{
					return false;
				}
			}
		}

		if(_currentDragCard != null) //이미 다른 카드 조작 중이라면 이동x
		{
			return false;
		}
		if(card.GetComponent<Card>().isEvolutionShowing)
		{
			return false;
		}
		// This covers every zone, not only the battle zone, so a hand card with currentActivepoint
		// 0 is refused here too.
		if(cardCompo.currentActivepoint<=0)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// targetCard가 없는 경우는 GameObject선언없이 null을 보내주세요.
	/// </summary>
	public IEnumerator CardDropValidation(GameObject selectCard, GameObject targetCard, en_threshold dropZone)
	{
		#region --------------------- 이벤트 발생 카드 및 타겟 카드 초기화
		// The selected card's zone and index are captured first, because the network requests
		// identify cards by zone plus position in that zone's list.
		Card selectCardCompo = selectCard.GetComponent<Card>();
		BattleBoard.en_zoneIndex selectCardZone = selectCardCompo.zone_index;
		int selectCardIndex = BattleBoard.FindZone(selectCardZone)._zone.IndexOf(selectCard);

		// The target zone comes from Card for objects tagged card and from Tamer for objects
		// tagged tamer; any other tag leaves it as none.
		BattleBoard.en_zoneIndex targetCardZone = BattleBoard.en_zoneIndex.none;
		if(targetCard == null)
		{
			targetCardZone = BattleBoard.en_zoneIndex.none;
		}
		else if(targetCard.CompareTag("card"))
		{
			targetCardZone = targetCard.GetComponent<Card>().zone_index;
		}
		else if(targetCard.CompareTag("tamer"))
		{
			targetCardZone = targetCard.GetComponent<Tamer>().zone_index;
		}
		// With no target the index is BattleManager.NONE instead of a list lookup.
		int targetCardIndex = targetCard == null ? BattleManager.NONE : BattleBoard.FindZone(targetCardZone)._zone.IndexOf(targetCard);
		#endregion

		// Dispatches on where the dragged card sits: hand cards can be played to the battle zone
		// or sent back through the tomb zone, battle zone cards attack, and cards in any other
		// zone fall to the default branch.
		switch(selectCardCompo.zone_index)
		{
			#region ---------------------------------------------손패존 카드에서 발생시킨 이벤트 처리
			case BattleBoard.en_zoneIndex.ZoneMyHand:
				// The front face is shown before any checks, so even a rejected card ends up face
				// up.
				selectCardCompo.transform.FindChild("02_Card_Front").gameObject.SetActive(true); //1회는 무조건 카드앞면 출력

				if(dropZone == en_threshold.battleZone) //배틀존으로 이동
				{
					if(CardUseValidation(selectCard, targetCard)) //카드 사용에 대한 체크
					{
						targetCard = selectCardCompo.HasEvolution(BattleBoard._myBattleZone);

						// After this send the validation flag is left false, so the input queue
						// stays blocked until it is set true elsewhere.
						Singleton<NetworkManager>.GetInstance.SendUseCard(
							selectCardZone, 
							selectCardIndex,
							targetCardZone, 
							targetCardIndex
						);

						#region ----------------------------------------------------------------------------------미션집계 : 소환가능 여부, 용족 소환 횟수
						// Playing a card that has a single-target skill increments BattleManager's
						// selection counter.
						if(HasSKillOneTarget(selectCardCompo) != null)
						{
							Singleton<BattleManager>.GetInstance._isSelectCount++;
						}
						// Mission progress counts only in normal and ranked multiplayer, only for
						// the player's own cards, and by the card type at its current evolution
						// phase; dragon and monster each record two missions, magic one, other
						// types none.
						if(GameData.GameMode == GameElements.en_mode.multiPlay_normal || GameData.GameMode == GameElements.en_mode.multiPlay_rank)
						{
							if(selectCardCompo.owner == BattleManager.en_tamer.myTamer)
							{
								switch(selectCardCompo.information[selectCardCompo.evolutionPhase].type)			
								{
									case CardElements.en_type.dragon:	Singleton<MissionManager>.GetInstance.CheckBattleResultMissionIdx(16, 1); Singleton<MissionManager>.GetInstance.CheckBattleResultMissionIdx(18, 1); break;
									case CardElements.en_type.monster:	Singleton<MissionManager>.GetInstance.CheckBattleResultMissionIdx(17, 1); Singleton<MissionManager>.GetInstance.CheckBattleResultMissionIdx(18, 1); break;
									case CardElements.en_type.magic:	Singleton<MissionManager>.GetInstance.CheckBattleResultMissionIdx(19, 1); break;
								}
							}
						}
						#endregion
					}
					else
					{
						BattleManager._validationFlag = true;
					}
				}
				else if(dropZone == en_threshold.tombZone) //무덤존으로 이동
				{
					// Returning a hand card is refused on the opponent's turn: the card snaps back
					// and an error label is shown.
					if(Singleton<TurnManager>.GetInstance._turnPlayer == BattleManager.en_tamer.opponentTamer) //자신의 턴이 아니면 이동 불가
					{
						selectCard.GetComponent<CardControl>().ReturnPosition();

						Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.errorMessage_cancelMove);
						BattleManager._validationFlag = true;
					}
					else
					{
						Singleton<NetworkManager>.GetInstance.SendReturnCard(selectCardZone, selectCardIndex);						
					}
				}
				else
				{
					// A drop back onto the hand zone is no action: the card returns to its slot
					// and the queue is released.
					selectCard.GetComponent<CardControl>().ReturnPosition();
					BattleManager._validationFlag = true;
				}
				break;
			#endregion

			#region --------------------------------------------배틀존 몬스터 카드에서 발생시킨 이벤트 처리
			case BattleBoard.en_zoneIndex.ZoneMyBattle: 
				// On success the attack is sent and the flag stays false; on failure CanAtttack
				// has already played the reject sound and shown a message.
				if(CanAtttack(selectCardZone,selectCardIndex,targetCardZone,targetCardIndex)) //어택 해도 되는지 검증
				{
					Singleton<NetworkManager>.GetInstance.SendAttackCard(
						selectCardZone,
						selectCardIndex,
						targetCardZone,
						targetCardIndex
					);
				}
				else
				{
					BattleManager._validationFlag = true;
				}
				break;
			#endregion

			default:
				BattleManager._validationFlag = true;
				break;	
		}
		// Refreshes the hand highlight after every outcome, success or rejection.
		Singleton<BattleManager>.GetInstance.drawHighlight.HandZoneHighLight();
		yield return null;
	}

	private bool CanAtttack(BattleBoard.en_zoneIndex selectCardZone, int selectCardIndex, 
		BattleBoard.en_zoneIndex targetCardZone, int targetCardIndex)
	{
		// Checks run in order, each rejection playing the same reject sound and showing a message:
		// cancelled queue, opponent's turn, attacker missing at its index, target missing, target
		// outside the opponent's battle or tamer zone, then no action points or a LockActive
		// effect. ElementAtOrDefault returns null for an out-of-range index, so a card removed
		// since the drag began is caught instead of throwing.
		if(Singleton<BattleManager>.GetInstance.cancelQueue) 
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_SummonReject",0.001f,1.0f));
			creatureUtilsCompo._arrowLineCompo.SetVisibleArrow(false);
			Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.errorMessage_cancelMove);
			return false;
		}
		
		if(Singleton<TurnManager>.GetInstance._turnPlayer==BattleManager.en_tamer.opponentTamer) //상대방 턴이면 공격 불가
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_SummonReject",0.001f,1.0f));
			creatureUtilsCompo._arrowLineCompo.SetVisibleArrow(false);
			Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.errorMessage_cancelMove);
			return false;
		}

		if(BattleBoard.FindZone(selectCardZone)._zone.ElementAtOrDefault(selectCardIndex) == null)
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_SummonReject",0.001f,1.0f));
			Singleton<LabelMessage>.GetInstance.AddLabelMessage(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CardDosentExist"));
			return false;
		}
		else if(BattleBoard.FindZone(targetCardZone)._zone.ElementAtOrDefault(targetCardIndex) == null)
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_SummonReject",0.001f,1.0f));
			Singleton<LabelMessage>.GetInstance.AddLabelMessage(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CardAlreadyDestroyed"));
			return false;
		}
		else if(targetCardZone != BattleBoard.en_zoneIndex.ZoneOpBattle && targetCardZone != BattleBoard.en_zoneIndex.ZoneOpTamer) //적 카드가 아니면 공격 X
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_SummonReject",0.001f,1.0f));
			Singleton<LabelMessage>.GetInstance.AddLabelMessage(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("YouCantAttackCard"));
			return false;
		}
		else if(BattleBoard.FindZone(selectCardZone)._zone.ElementAtOrDefault(selectCardIndex)!=null && BattleBoard.FindZone(targetCardZone)._zone.ElementAtOrDefault(targetCardIndex)!=null)
		{
			Card selectCardCompo = BattleBoard.FindZone(selectCardZone)._zone[selectCardIndex].GetComponent<Card>();
			// An attacker with currentActivepoint 0 or less gets the no-mobility message.
			if(selectCardCompo.currentActivepoint<=0)
			{
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_SummonReject",0.001f,1.0f));
				Singleton<LabelMessage>.GetInstance.AddLabelMessage(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoMobility"));
				return false;
			}
			for(int i=0 ; i<selectCardCompo.skillEffectList.Count ; i++)
			{
				if(selectCardCompo.skillEffectList[i].effect == SkillElements.en_SkillEffect.LockActive) //이동 불가 상태이면 공격 X
				{
					Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_SummonReject",0.001f,1.0f));
					Singleton<LabelMessage>.GetInstance.AddLabelMessage(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("CreatureImmobile"));
					return false;
				}
			}
		}

		return true;
	}

	private bool CardUseValidation(GameObject selectCard, GameObject targetCard)
	{
		Card cardCompo = selectCard.GetComponent<Card>();

		// Each rejection plays the spend-reject sound, snaps the card back, turns it face up and
		// shows a message before returning false; the order is cancelled queue, opponent's turn,
		// cost, full battle zone, then a missing target.
		if(Singleton<BattleManager>.GetInstance.cancelQueue)
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_CardSpendreject",0.001f,1.0f));
			selectCard.GetComponent<CardControl>().ReturnPosition();
			cardCompo.SetCardViewState(CardElements.en_cardview.card_front);

			Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.errorMessage_cancelMove);
			return false;
		} 
		else if(Singleton<TurnManager>.GetInstance._turnPlayer==BattleManager.en_tamer.opponentTamer)
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_CardSpendreject",0.001f,1.0f));
			selectCard.GetComponent<CardControl>().ReturnPosition();
			cardCompo.SetCardViewState(CardElements.en_cardview.card_front);
			
			Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.errorMessage_cancelMove);
			return false;
		}
		else if(cardCompo.currentCost > int.Parse(Singleton<BattleManager>.GetInstance.myTamerCompo._thisTurn_Mana))
		{
			// Mana is stored as text and read with int.Parse, which throws on non-numeric text;
			// for example a card costing 3 against mana "2" is rejected with the not-enough-mana
			// message.
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_CardSpendreject",0.001f,1.0f));
			selectCard.GetComponent<CardControl>().ReturnPosition();
			cardCompo.SetCardViewState(CardElements.en_cardview.card_front);

			Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.errorMessage_notEnoughMana);
			return false;
		}
		else if(BattleBoard._myBattleZone.Count >= 8 && cardCompo.GetIsCreature()) 
		{
			// The zone counts as full at eight or more cards and this blocks only creatures; if an
			// evolution target exists the card is accepted at once, skipping the target checks
			// below.
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_CardSpendreject",0.001f,1.0f));
			if(cardCompo.HasEvolution(BattleBoard._myBattleZone) != null) //진화가 있을 때만 예외처리
			{
				return true;
			}
			
			selectCard.GetComponent<CardControl>().ReturnPosition();
			cardCompo.SetCardViewState(CardElements.en_cardview.card_front);

			Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.errorMessage_alreadyFull);
			return false;
		}
		else
		{
			// A card whose skill needs one chosen target must have been dropped onto something.
			Skill skill = HasSKillOneTarget(cardCompo);

			if(skill!=null && targetCard==null)
			{
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_CardSpendreject",0.001f,1.0f));
				selectCard.GetComponent<CardControl>().ReturnPosition();
				cardCompo.SetCardViewState(CardElements.en_cardview.card_front);

				Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.errorMessage_needSelectTarget);
				return false;
			}
		}

		// Magic cards whose first skill action picks a random target are refused when
		// MakeSkillTargetList_CountCheck finds no candidate; this reads skillList[0] and
		// action[0], so such cards need at least one skill with one action.
		if(cardCompo.information[cardCompo.evolutionPhase].type == CardElements.en_type.magic 
		&& cardCompo.skillList[0]._skill.action[0].target.count == SkillElements.en_targetCount.randomOneTarget)
		{
			List<GameObject> t_targetList = Singleton<SkillUtils>.GetInstance.MakeSkillTargetList_CountCheck(cardCompo.gameObject, 
																							cardCompo.skillList[0]._skill.action[0], 
																							null);
			if(t_targetList.Count <= 0)
			{
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_CardSpendreject",0.001f,1.0f));
				selectCard.GetComponent<CardControl>().ReturnPosition();
				cardCompo.SetCardViewState(CardElements.en_cardview.card_front);

				Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.errorMessage_needSelectTarget);
				return false;
			}
		}

		return true;
	}

	public Skill HasSKillOneTarget(Card cardCompo)
	{
		// Returns the first skill whose first action targets exactly one, or null: List.Find
		// yields null on no match, and card types other than magic, dragon and monster always get
		// null. Every skill checked must have at least one action.
		Skill skill = null;
		
		List<Skill> skillList = cardCompo.skillList;
		if(cardCompo.information[cardCompo.evolutionPhase].type == CardElements.en_type.magic)
		{
			skill = skillList.Find((s) => s._skill.action[0].target.count == SkillElements.en_targetCount.oneTarget );
		}
		else if(cardCompo.information[cardCompo.evolutionPhase].type == CardElements.en_type.dragon
				|| cardCompo.information[cardCompo.evolutionPhase].type == CardElements.en_type.monster)
		{
			skill = skillList.Find((s) => s._skill.action[0].target.count == SkillElements.en_targetCount.oneTarget );
		}
		return skill;
	}	
	#endregion

	#region ---------------------------------------------------------- 한사람당 어떠한 행동의 시간 계산
	public void ResetWaitActionCheck()
	{
		// Stopping by name before starting by name keeps a single timer running; a string
		// StopCoroutine affects only coroutines started with the same string.
		StopCoroutine("CheckWaitAction");
		StartCoroutine("CheckWaitAction");
	}

	public void StopWaitActionCheck()
	{
		StopCoroutine("CheckWaitAction");
	}

	IEnumerator CheckWaitAction()
	{
		// Since every reset restarts this wait, it measures 30 seconds of scaled time since the
		// last handled input.
		yield return new WaitForSeconds(30f);
		
		if(Singleton<TurnManager>.GetInstance._turnPlayer == BattleManager.en_tamer.myTamer)
		{
			if(Singleton<SceneControlManager>.GetInstance.battle_status != SceneControlManager.en_battle_status.resultPopup)
			{
			}
		}
	}
	#endregion
}
