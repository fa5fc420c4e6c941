/*
 * Handles the tamer skill button. Holding it for half a second fades in the skill text. Dragging
 * aims an arrow at a target for single-target skills, and clicking fires skills that need no
 * target. Both firing paths store targetZone and targetIndex and then call PushQueue, which puts
 * this button's GameObject on BattleManager's input queue. The public SendTamerSkillpacket reads
 * those two fields, runs TamerSkillUseVaildation again and sends the use packet, so the fields
 * must stay unchanged until then. isTamerSkillUse is shared with TamerSKillUI, which sets it when
 * the skill is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class TamerSkillButton : Singleton<TamerSkillButton>
{
    /// <summary>
    /// True blocks the skill; TamerSKillUI.SetEnableTamerSkill sets this to the opposite of its
    /// enable argument.
    /// </summary>
    public bool isTamerSkillUse;
    private bool isSkillDragable;           // 타겟이 있는 스킬이면 드래그 가능
    private bool isAlertDragSelect;         // 드래그 대상을 선택해주세요 ui 가 캔슬될 때 까지 드래그 가능
    
    /// <summary>
    /// Arrow endpoints: the stage hit point when the drag starts, and the point or card currently
    /// under the pointer.
    /// </summary>
    private Vector3 startPosition;
    private Vector3 movePosition;

    /// <summary>
    /// The object under the pointer and the one from the previous drag event; comparing them limits
    /// the highlight refresh to moments when the hovered object changes.
    /// </summary>
    private GameObject targetCard;
    private GameObject _targetCard_temp;

    public GameObject buttonEffect;

    private BattleBoard.en_zoneIndex targetZone;    // 대상 카드의 필드 존 종류
    /// <summary>
    /// BattleManager.NONE marks a skill without a target and selects the no-target branch in
    /// SendTamerSkillpacket.
    /// </summary>
    private int targetIndex;                        // 대상 카드의 해당 존에서의 상대적 인덱스
            
    public CreatureUtils cardControlHelperCompo;
    public DrawArrowLine _arrowLineCompo;
    public TamerSKillUI tamerSkillUICompo;

    /// <summary>
    /// Lets the delayed ShowTamerSkillText check that the press is still held.
    /// </summary>
    bool _isPressed;



    private void Awake()
    {
        isTamerSkillUse = false;
        isSkillDragable = false;
        cardControlHelperCompo = Singleton<BattleManager>.GetInstance.GetComponent<CreatureUtils>() as CreatureUtils;
        _arrowLineCompo = GameObject.Find("Spline").GetComponent<DrawArrowLine>() as DrawArrowLine;
        tamerSkillUICompo = GetComponent<TamerSKillUI>() as TamerSKillUI; 
    }

    void OnPress(bool isPressed)
    {
        if (isPressed == true)
        {
            // Releasing within 0.5 s clears _isPressed, so the delayed call shows nothing; this
            // tells a tap apart from a hold.
            Invoke("ShowTamerSkillText", 0.5f);            
        }
        else
        {
            tamerSkillUICompo.mySkillText.gameObject.GetComponent<TweenAlpha>().enabled = false;
            tamerSkillUICompo.mySkillText.alpha = 0.0f;
        }  
        _isPressed = isPressed;
    }

    void ShowTamerSkillText()
    {
        if (true == _isPressed)
        {
            tamerSkillUICompo.mySkillText.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            tamerSkillUICompo.mySkillText.gameObject.GetComponent<TweenAlpha>().PlayForward();
            StartCoroutine(CloseSkillText());
        }
    }

    IEnumerator CloseSkillText()
    {
        yield return new WaitForSeconds(3f);
        // Hides the text only if the tween is still running, which leaves alone text already
        // hidden by a release or a drag.
        if (true == tamerSkillUICompo.mySkillText.gameObject.GetComponent<TweenAlpha>().enabled)
        {
            tamerSkillUICompo.mySkillText.gameObject.GetComponent<TweenAlpha>().enabled = false;
            tamerSkillUICompo.mySkillText.alpha = 0.0f;
        }
    }
    void OnDragStart()
    {
        // A drag cancels the hold text and clears _isPressed, so a pending ShowTamerSkillText will
        // not show it.
        tamerSkillUICompo.mySkillText.gameObject.GetComponent<TweenAlpha>().enabled = false;
        tamerSkillUICompo.mySkillText.alpha = 0.0f;
        _isPressed = false;

        startPosition = this.cardControlHelperCompo.stage_hit.point;

        // Validation runs first and shows its own alert on failure, and the && then skips the
        // remaining checks. A disabled turn-button collider also blocks dragging, matching the
        // TurnOver refusal in OnClickTamerSkillButton.
        if (TamerSkillUseVaildation() == true                              // 타겟 버튼의 누를 수 있는 상황이고
            && Singleton<BattleManager>.GetInstance.myTamerCompo.tamerSkill.skill._skill
                .action[0].target.count == SkillElements.en_targetCount.oneTarget // 타겟이 있는 스킬이면
            && Singleton<TurnManager>.GetInstance._turnButton.transform.parent.GetComponent<BoxCollider>().enabled == true) 
        {
            isSkillDragable = true;
            _arrowLineCompo.SetVisibleArrow(true);
            _arrowLineCompo.SetVisibleStartRing(false);
            _arrowLineCompo.SetVisibleTargetRing(false);

            // A drag within 2 s of the click's drag-to-select alert shows the praise message,
            // once.
            if (isAlertDragSelect == true)
            {
                tamerSkillUICompo.UIalertSkillButtton(tamerSkillUICompo.MESSAGE_GOOD_BOY);
                isAlertDragSelect = false;
            }
        }
        else
        {
            isSkillDragable = false;
		}
    }







    void OnDrag()
    {
        if (isSkillDragable == true)
        {
            // Over a creature, the arrow end snaps to that creature's position at height 0,
            // shifted 0.1 to the left; elsewhere it ends at the raw hit point.
            if (this.cardControlHelperCompo.stage_hit.transform.tag.Equals("creature") || this.cardControlHelperCompo.stage_hit.transform.tag.Equals("tamer_creature"))
            {//card 일 때, 
                //Vector3.right 각 ui 좌표 차이 보정
                movePosition = this.cardControlHelperCompo.stage_hit.transform.position - Vector3.right * 0.1f - Vector3.up * this.cardControlHelperCompo.stage_hit.transform.position.y;
                _arrowLineCompo.SetVisibleTargetRing(true);
            }
            else
            {
                movePosition = this.cardControlHelperCompo.stage_hit.point;
                _arrowLineCompo.SetVisibleTargetRing(false);
            }

            _arrowLineCompo.SetArrowPosition(startPosition, movePosition);
            // This is the parent of whatever collider was hit, not only cards; OnDragEnd accepts
            // it only if it is in targetCardList.
            targetCard = this.cardControlHelperCompo.stage_hit.transform.parent.gameObject;

            if (targetCard != _targetCard_temp) // 대상 카드가 바뀌었다면
            {
                if (targetCard != null)         // 타겟이 있다면
                {
                    _arrowLineCompo.SetVisibleTargetRing(true);

                    // 카드 타워라면
                    if (targetCard.CompareTag("card") || targetCard.CompareTag("tamer"))
                    {
                        if (targetCard.transform.FindChild("04_Card_Creature").FindChild("targetHighlight").gameObject.activeInHierarchy)
                        {
                            targetCard.transform.FindChild("04_Card_Creature/targetHighlight").gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        // 타겟 리스트를 리플레시 시켜주어 현재 이벤트에 맞는 타겟 리스트를 가져온다
                        Singleton<BattleManager>.GetInstance.targetCardList =
                                    Singleton<SkillUtils>.GetInstance.MakeSkillTargetList(Singleton<BattleManager>.GetInstance.tamer_my,
                                    Singleton<BattleManager>.GetInstance.myTamerCompo.tamerSkill.skill._skill.action[0], null);

                        if (Singleton<BattleManager>.GetInstance.targetCardList != null)
                        {
                            // 대상 타겟 드로우
                            Singleton<BattleManager>.GetInstance.drawHighlight.
                                EnableHighlightCreature(null, Singleton<BattleManager>.GetInstance.targetCardList, true);
                        }
                        _arrowLineCompo.SetVisibleArrow(true);
                    }
                }

                // 이전 타겟이 있었다면
                if (_targetCard_temp != null)
                {
                    // This runs after the new target's ring is shown, so moving from one object
                    // straight to another ends with the ring off.
                    _arrowLineCompo.SetVisibleTargetRing(false);
                }
                _targetCard_temp = targetCard;
            }
        }
    }
    void OnDragEnd()
    {
        if (isSkillDragable == false)
            return;

        // 타겟이 있고 타겟이 유효하다면
        if (targetCard != null &&
            Singleton<BattleManager>.GetInstance.targetCardList.Contains(targetCard))
        {
            // 크리쳐라면
            if (targetCard.CompareTag("card") || targetCard.CompareTag("tamer"))
            {
                targetZone = targetCard.GetComponent<Card>().zone_index;
                targetIndex = BattleBoard.FindZone(targetCard.GetComponent<Card>().zone_index)._zone.IndexOf(targetCard);

                // 대기 큐에다가 타겟 정보 넣어주고 종료
                PushQueue();
            }
        }
        else if (targetCard != null &&
            !Singleton<BattleManager>.GetInstance.targetCardList.Contains(targetCard))
        {
            Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.errorMessage_needSelectTarget);
        }



        // 위치 화살표  Reset
        movePosition = Vector3.zero;

        // 화살표 라인 끄기
        _arrowLineCompo.SetVisibleArrow(false);

        // This cleanup runs whether or not a target was queued: highlights, main light and battle
        // zone cards are reset. Both target references are then cleared so the next drag starts
        // fresh.
        Singleton<BattleManager>.GetInstance.drawHighlight.EnableHighlightCreature(null, Singleton<BattleManager>.GetInstance.targetCardList, false);

        // 배틀 보드 빛 초기화
        Singleton<BattleBoard>.GetInstance.ChangeMainLight(false, Singleton<BattleManager>.GetInstance.targetCardList);
        // 배틀 존 빛 초기화
        Singleton<BattleUtils>.GetInstance.RefreshBattleZoneCard();

        targetCard = null;
        _targetCard_temp = null;
    }

    //타겟이 필요없는 스킬이거나 스킬 타겟 지정을 끝냈을 때 
    public void OnClickTamerSkillButton()
    {
        // A disabled turn-button collider refuses the click with the TurnOver alert and queues
        // nothing.
        if (Singleton<TurnManager>.GetInstance._turnButton.transform.parent.GetComponent<BoxCollider>().enabled == false)
        {
            tamerSkillUICompo.UIalertSkillButtton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("TurnOver"));
            return;
        }

        // 타겟이 없으면 음...뭐 그냥 버튼
        if (Singleton<BattleManager>.GetInstance.myTamerCompo.tamerSkill.skill._skill.action[0].target.count
              != SkillElements.en_targetCount.oneTarget)
        {
            targetZone = BattleBoard.en_zoneIndex.none;
            targetIndex = BattleManager.NONE;
            PushQueue();
        }
        else
        {
            // Single-target skills cannot fire from a click. The user is told to drag, and for the
            // next 2 s a drag start shows the praise message.
            tamerSkillUICompo.UIalertSkillButtton(tamerSkillUICompo.MESSAGE_DRAG_SELECT);
            isAlertDragSelect = true;
            StartCoroutine(CancelAlertDragSelect());
        }
        // Tutorial box 14 is requested after either branch, but not after the TurnOver return.
        Singleton<TutorialManager>.GetInstance.ShowBoxTutorial(14);
    }

    IEnumerator CancelAlertDragSelect()
    {
        yield return new WaitForSeconds(2f);
        isAlertDragSelect = false;
    }

    void PushQueue()
    {
        buttonEffect.SetActive(false);

        // The entry carries only this button; the target travels separately in targetZone and
        // targetIndex.
        GameObject[] input = { this.gameObject, null, null };

        Singleton<BattleManager>.GetInstance.cardUtilsCompo._inputQueue.Enqueue(input);
    }

    /// <summary>
    /// Checks run in order and stop at the first failure, showing that check's alert. The order is:
    /// a pending cancel, not my turn, skill already used, mana below the cost label, selections
    /// pending or not done, and, for recall skills, 8 or more creatures in my battle zone. For
    /// example, mana "2" against cost "3" shows the mana alert even if a selection is also pending.
    /// </summary>
    bool TamerSkillUseVaildation()
    {                                      
        if (Singleton<BattleManager>.GetInstance.cancelQueue)
        {
            tamerSkillUICompo.UIalertSkillButtton(tamerSkillUICompo.MESSAGE_CANCEL);
            return false; 
        }


        if (Singleton<TurnManager>.GetInstance._turnPlayer != BattleManager.en_tamer.myTamer)
        {
            tamerSkillUICompo.UIalertSkillButtton(tamerSkillUICompo.MESSAGE_NOT_MY_TYRN);
            return false;
        }

        if (isTamerSkillUse)
        {
            tamerSkillUICompo.UIalertSkillButtton(tamerSkillUICompo.MESSAGE_ONCE);
            return false;
        }

        if (int.Parse(Singleton<BattleManager>.GetInstance.tamer_my.GetComponent<Tamer>()._thisTurn_Mana) < System.Convert.ToInt32(tamerSkillUICompo.mySkillCost.text))
        {
            tamerSkillUICompo.UIalertSkillButtton(tamerSkillUICompo.MESSAGE_NEED_MORE_MANA);
            return false;
        }
        if (Singleton<BattleManager>.GetInstance._isSelectCount > 0)
        {
            tamerSkillUICompo.UIalertSkillButtton(tamerSkillUICompo.MESSAGE_SELECT_TARGET);
            return false;
        }

        if (Singleton<BattleManager>.GetInstance._isSelectDone == false)
        {
            tamerSkillUICompo.UIalertSkillButtton(tamerSkillUICompo.MESSAGE_SELECT_TARGET);
            return false;
        }
        if (Singleton<BattleManager>.GetInstance.myTamerCompo.tamerSkill.skill._skill.action[0].action == SkillElements.en_action.recall)
        {
            if (BattleBoard._myBattleZone.Count >= 8)
            {
                tamerSkillUICompo.UIalertSkillButtton(tamerSkillUICompo.MESSAGE_FULL_BATTLE_ZONE);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 결과적으로 CheckInputProcessQueue 로 진행될 몇가지 값들을 Setting 하는 부분입니다.
    /// 스킬 패킷은 리스트에 순차적으로 쌓이지 않기 때문에 쌓은 뒤에요청해줘야합니다.
    /// </summary>
    public void SendTamerSkillpacket()
    {
        // 집어넣어줘야할 타겟이 있는 경우는
        if (targetIndex != BattleManager.NONE)
        {
            if (TamerSkillUseVaildation())      // 사용자의 타겟 인덱스를 넣어주어 인덱스가 -1 이 아닐때 유효성 체크
            {
				// 타겟이 많은 인원일 경우 마지막에서 두번째 인원을 사용했을 때, 타겟이 가능한지 체크한다.
				if (BattleBoard.FindZone(targetZone)._zone.ElementAtOrDefault(targetIndex) == null)
				{
					Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_SummonReject", 0.001f, 1f));	//효과음
					Singleton<LabelMessage>.GetInstance.AddLabelMessage("대상 카드가 이미 제거되었습니다.");
					// _validationFlag is set on every path here that sends no packet.
					BattleManager._validationFlag = true;
				}
				else 
				{
					// Disabling before sending marks the skill used, so a second queued use fails
					// validation.
					tamerSkillUICompo.SetEnableTamerSkill(false);
					Singleton<NetworkManager>.GetInstance.SendUseTamerSkill(Singleton<BattleData>.GetInstance._myNickName, targetZone, targetIndex);
				}
            }
            else
            {
                BattleManager._validationFlag = true;
            }            
        }
        // 아니면 그냥 패킷
        else
        {
            if (TamerSkillUseVaildation())      // 버튼은 필요없이 골로 가기 때문에 기본적인 Vaildation 체크까지만 실행하도록!
            {
                tamerSkillUICompo.SetEnableTamerSkill(false);
                // targetIndex is NONE in this branch, so the packet carries no target position.
                Singleton<NetworkManager>.GetInstance.SendUseTamerSkill(Singleton<BattleData>.GetInstance._myNickName, targetZone, targetIndex);
            }
            else
            {
                BattleManager._validationFlag = true;
            }
        }
    }
}
