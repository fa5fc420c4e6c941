/*
 * Holds the shared skill arithmetic and target selection for the card battle. It turns a skill's
 * value description into a number, builds the list of GameObjects a skill action may hit, combines
 * or undoes numbers by an operator sign, and applies healing. MakeSkillTargetList starts from both
 * tamers plus every card on BattleBoard, then narrows that pool through a fixed chain of private
 * filters. Each filter edits the same list in place and reads only the action's target settings,
 * the caster and static battle state in BattleBoard, BattleData and BattleManager, so results
 * reflect the board at the moment of the call. Recovery is a coroutine that waits on the target's
 * evolution and condition events in order, so it must be driven through StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Recovery calls StartCoroutine without a qualifier, so the Singleton base chain must supply
/// Unity's coroutine methods. Apart from the lock below, the class keeps no state between calls;
/// every method reads the board afresh.
/// </summary>
public class SkillUtils : Singleton<SkillUtils>
{   
    private bool displayLog = false;
    /// <summary>
    /// Shared by MakeSkillTargetList and MakeSkillTargetList_CountCheck, so only one thread at a
    /// time can build a target list through this instance. It is private, so no other code locks on
    /// it, and it does not hold BattleBoard or BattleData still while they are read.
    /// </summary>
    private object lockObject = new object();
    
    /// <summary>
    /// 수치값 계산
    /// </summary>
    /// <param name="caster"> 수치계산의 주체가 된 카드 </param>
    /// <param name="valueInfo"> 수치값 구조체 </param>
    /// <param name="targetCard"> 수치를 적용할 타겟카드 </param>
    /// <returns> 수치계산 결과값 </returns>
    public int MakeValue(GameObject caster, Struct_ValueInfo valueInfo, GameObject targetCard)
    {
        // Both components are fetched before the switch, even for cases that use neither, so
        // caster and targetCard should each carry a Card component. GetComponent returns null
        // otherwise, and any case that reads a field through it then throws.
        Card casterCompo  = caster.GetComponent<Card>();
        Card targetCompo = targetCard.GetComponent<Card>();

        // Zero is the result for reference kinds with no case body and for owner-based cases whose
        // caster belongs to neither tamer.
        int resultValue = 0;
        
        // A refValue of none means the skill carries a fixed number, taken from valueInfo.value in
        // the else branch. Any other refValue ignores valueInfo.value and reads the live board
        // instead.
        if (valueInfo.refValue != SkillElements.en_refValue.none)
        {
            switch(valueInfo.refValue)     // 시전자 기준으로 매칭 시켜서 찾는다.
            {
                case SkillElements.en_refValue.none: break;
                // stats_ATK and attackSummonATK both read the caster's current attack, not the
                // target's; targetATK further down is the case that reads the target.
                case SkillElements.en_refValue.stats_ATK: resultValue = casterCompo.currentAttackPoint; break;
                // Counts earth-attribute monsters in both battle zones, skipping the caster.
                // Example: my zone holds the caster (an earth monster), another earth monster and
                // a fire monster, and the opponent zone holds one earth monster; the result is 2.
                case SkillElements.en_refValue.numberOfEarthMonster:
                    for (int i = 0; i < BattleBoard._myBattleZone.Count; i++)
                    {
                        // Equals compares with the caster object itself, so the caster is not
                        // counted toward its own value even when it matches the attribute and
                        // type.
                        if (BattleBoard._myBattleZone._zone[i].Equals(caster)) continue;
                        if ((BattleBoard._myBattleZone._zone[i].GetComponent<Card>().GetAttribute() == CardElements.en_attribute.earth) 
                            && (BattleBoard._myBattleZone._zone[i].GetComponent<Card>().GetCardType() == CardElements.en_type.monster))
                        {
                            resultValue++;
                        }
                    }
                    for (int i = 0; i < BattleBoard._opponentBattleZone.Count; i++)
                    {
                        if (BattleBoard._opponentBattleZone._zone[i].Equals(caster)) continue;
                        if ((BattleBoard._opponentBattleZone._zone[i].GetComponent<Card>().GetAttribute() == CardElements.en_attribute.earth)
                            && (BattleBoard._opponentBattleZone._zone[i].GetComponent<Card>().GetCardType() == CardElements.en_type.monster))
                        {
                            resultValue++;
                        }
                    }
                    break;
                // Unlike the earth case, any fire-attribute card in either battle zone counts,
                // with no card-type test; the caster is again skipped.
                case SkillElements.en_refValue.numberOfFireCreature:
                    for(int i = 0;i < BattleBoard._myBattleZone.Count;i++)
                    {
                        if (BattleBoard._myBattleZone._zone[i].Equals(caster)) continue;
                        if (BattleBoard._myBattleZone._zone[i].GetComponent<Card>().GetAttribute() == CardElements.en_attribute.fire)
                        {
                            resultValue++;
                        }
                    }
                    for (int i = 0; i < BattleBoard._opponentBattleZone.Count; i++)
                    {
                        if (BattleBoard._opponentBattleZone._zone[i].Equals(caster)) continue;
                        if (BattleBoard._opponentBattleZone._zone[i].GetComponent<Card>().GetAttribute() == CardElements.en_attribute.fire)
                        {
                            resultValue++;
                        }
                    }
                    break;
                // attackToMeSummon and myDamage have no body here, so they leave the result at 0,
                // as does the default case.
                case SkillElements.en_refValue.attackToMeSummon: break;
                case SkillElements.en_refValue.attackSummonATK: resultValue = casterCompo.currentAttackPoint; break;
                // Counted the same way as the fire case but for the water attribute: both battle
                // zones, caster excluded, no card-type test.
                case SkillElements.en_refValue.numberOfWaterSummon:
                    for (int i = 0; i < BattleBoard._myBattleZone.Count; i++)
                    {
                        if (BattleBoard._myBattleZone._zone[i].Equals(caster)) continue;
                        if (BattleBoard._myBattleZone._zone[i].GetComponent<Card>().GetAttribute() == CardElements.en_attribute.water)
                        {
                            resultValue++;
                        }
                    }
                    for (int i = 0; i < BattleBoard._opponentBattleZone.Count; i++)
                    {
                        if (BattleBoard._opponentBattleZone._zone[i].Equals(caster)) continue;
                        if (BattleBoard._opponentBattleZone._zone[i].GetComponent<Card>().GetAttribute() == CardElements.en_attribute.water)
                        {
                            resultValue++;
                        }
                    }
                    break;
                // Counts every card in both battle zones and subtracts one for the caster.
                // Example: 3 on my side and 2 on the opponent's give 5 - 1 = 4. Unlike
                // countAnotherMySummon, there is no floor at zero here.
                case SkillElements.en_refValue.countSummonExceptOneSelf:
                    resultValue = BattleBoard._myBattleZone.Count + BattleBoard._opponentBattleZone.Count;
                    resultValue--;
                    break;
                // cost, doubleCost, MyMaxHP, myNowHP and evolutionGage all read targetCompo, so
                // the target card, not the caster, decides those values.
                case SkillElements.en_refValue.cost: resultValue = targetCompo.currentCost; break;
                // Mana is held as a string on the tamer component and parsed here; int.Parse
                // throws FormatException if that string is not a plain integer. The side is picked
                // by the caster's owner, so a card owned by neither tamer yields 0.
                case SkillElements.en_refValue.mana:
                    if (casterCompo.owner == BattleManager.en_tamer.myTamer)
                    {
                        resultValue = int.Parse(BattleManager.GetInstance.myTamerCompo._thisTurn_Mana);
                    }
                    else if(casterCompo.owner == BattleManager.en_tamer.opponentTamer)
                    {
                        resultValue = int.Parse(BattleManager.GetInstance.opTamerCompo._thisTurn_Mana);
                    }
                    break;
                case SkillElements.en_refValue.myDamage: break;
                case SkillElements.en_refValue.targetATK: resultValue = targetCard.GetComponent<Card>().currentAttackPoint; break;
                // Counts the other cards in the caster's own battle zone: that zone's count minus
                // one for the caster. The floor below turns an empty zone's 0 - 1 = -1 into 0,
                // while a zone of 4 cards gives 3.
                case SkillElements.en_refValue.countAnotherMySummon:
                    if (casterCompo.owner == BattleManager.en_tamer.myTamer)
                    {
                        resultValue = BattleBoard._myBattleZone.Count - 1;
                    }
                    else if (casterCompo.owner == BattleManager.en_tamer.opponentTamer)
                    {
                        resultValue = BattleBoard._opponentBattleZone.Count - 1;
                    }
                    if (resultValue < 0) resultValue = 0;
                    break;
                // Next's upper bound is exclusive, so Next(1, 4) returns 1, 2 or 3. random_2_3
                // uses Next(2, 4) for 2 or 3. Both draw from the shared GameData.random, so each
                // call advances that generator for every other user of it.
                case SkillElements.en_refValue.random_1_3:
                    resultValue = GameData.random.Next(1, 4);
                    break;
                case SkillElements.en_refValue.MyMaxHP: resultValue = targetCompo.GetMaxHealthPoint(); break;
                case SkillElements.en_refValue.myNowHP: resultValue = targetCompo.currentHealthPoint; break;
                case SkillElements.en_refValue.evolutionGage:
                    // The target's stored evolution probability is used directly as the value.
                    resultValue = targetCompo._evolutionCondition._evolution._probability;
                    break;
                case SkillElements.en_refValue.doubleCost:
                    // Example: a target whose current cost is 4 yields 8.
                    resultValue = targetCompo.currentCost * 2;
                    break;
                case SkillElements.en_refValue.random_2_3:
                    resultValue = GameData.random.Next(2, 4);
                    break;
                // Counts the battle zone on the side opposite the caster's owner. A myTamer card
                // counts _opponentBattleZone, an opponentTamer card counts _myBattleZone, and any
                // other owner leaves 0.
                case SkillElements.en_refValue.CountOpponentSummon:
                    if (casterCompo.owner == BattleManager.en_tamer.myTamer)
                    {
                        resultValue = BattleBoard._opponentBattleZone.Count;
                    }
                    else if(casterCompo.owner == BattleManager.en_tamer.opponentTamer)
                    {
                        resultValue = BattleBoard._myBattleZone.Count;
                    }
                    break;
                default: break;
            }
        }
        else
        {
            resultValue = valueInfo.value;
        }
        

        return resultValue;
    }
    
    /// <summary>
    /// 대상 리스트 만들기
    /// </summary>
    /// <param name="caster"> 스킬 시전자 </param>
    /// <param name="action"> 스킬 액션 정보 </param>
    /// <param name="targetCardList"> 대상 리스트(없으면 새로 만들어서 리턴) </param>
    /// <returns> 조건이 부합하는 리스트 </returns>
    public List<GameObject> MakeSkillTargetList(GameObject caster, Struct_SkillActionInfo action, List<GameObject> targetCardList = null)
    {
        // The whole build runs under lockObject, so two threads cannot interleave their filter
        // passes through this instance.
        lock (lockObject)
        {
            // 타겟카드 리스트가 널이면, 해당대상 리스트를 새로운 리스트 생성
            if (targetCardList == null)
            {
                // A caller-supplied list is appended to, not cleared, so anything already in it
                // goes through the same filters as the board pool.
                targetCardList = new List<GameObject>();
            }

            // 타겟방향에 따른 대상 리스트 수집
            if (Singleton<BattleData>.GetInstance._battleTurn)
            {   // 아군턴
                // When the _battleTurn flag is true, my tamer goes in at index 0; when false, the
                // opponent's tamer leads. Only index 0 of each tamer zone is taken, so each zone's
                // first entry stands for that side's tamer.
                targetCardList.Add(BattleBoard._myTamerZone._zone[0]);
                targetCardList.Add(BattleBoard._opponentTamerZone._zone[0]);
            }
            else
            {   // 적턴
                targetCardList.Add(BattleBoard._opponentTamerZone._zone[0]);
                targetCardList.Add(BattleBoard._myTamerZone._zone[0]);
            }
            // Every card BattleBoard tracks is added whatever its zone; FilteringTargetPosition is
            // what later narrows this to deck, hand, battle, tomb or trap.
            for (int i = 0; i < BattleBoard._allCard.Count; i++)
            {
                targetCardList.Add(BattleBoard._allCard[i]);
            }
            // Each filter is followed by an early return once the list is empty, so later filters
            // do not run on an empty list and the random draws in the count filter always have at
            // least one candidate.
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 위치 필터링
            FilteringTargetPosition(ref targetCardList, caster, action);
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 주체 필터링
            FilteringTargetOwner(ref targetCardList, caster, action);
            // FilteringTarget comes next. Its oneself, attackTarget and beforeTargetCard cases
            // replace the list outright, discarding what the position and owner filters kept, so
            // those results are not limited by position or owner.
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 필터링
            FilteringTarget(ref targetCardList, caster, action);
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 속성 필터링
            FilteringTargetAttribute(ref targetCardList, caster, action);
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 조건 필터링
            FilteringTargetCondition(ref targetCardList, caster, action);
            // The count filter runs before the death, recovery, magic and smoke filters. A
            // randomly chosen target can still be removed afterwards, so the skill may end up with
            // fewer targets than its count, or none.
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 수량 필터링
            FilteringTargetCount(ref targetCardList, caster, action);
            // FilteringTargetCount may swap targetCardList for a new list, which is why every
            // filter takes it by ref. From here on, the returned list can be a different object
            // from the one the caller passed in, so callers must use the return value.
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 살아있는 대상 필터링
            FilteringTargetDeath(ref targetCardList, caster, action);
            if (targetCardList.Count <= 0) return targetCardList;

            // 회복대상 필터링
            FilteringTargetRecovery(ref targetCardList, caster, action);
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 마법 내성 필터링
            FilteringTargetMagic(ref targetCardList, caster, action);
            if (targetCardList.Count <= 0) return targetCardList;

            // 연막 효과 필터링
            FilteringTargetSmoke(ref targetCardList, caster, action);

            return targetCardList;
        }
    }

    /// <summary>
    /// Builds the same candidate pool and runs the same filters in the same order as
    /// MakeSkillTargetList, except FilteringTargetCount. It therefore returns every eligible target
    /// rather than a random subset, and it draws nothing from GameData.random.
    /// </summary>
    public List<GameObject> MakeSkillTargetList_CountCheck(GameObject caster, Struct_SkillActionInfo action, List<GameObject> targetCardList = null)
    {
        // Takes the same lock as MakeSkillTargetList, so the two builders do not run at the same
        // time on different threads.
        lock (lockObject)
        {
            // 타겟카드 리스트가 널이면, 해당대상 리스트를 새로운 리스트 생성
            if (targetCardList == null)
            {
                targetCardList = new List<GameObject>();
            }

            // 타겟방향에 따른 대상 리스트 수집
            if (Singleton<BattleData>.GetInstance._battleTurn)
            {   // 아군턴
                targetCardList.Add(BattleBoard._myTamerZone._zone[0]);
                targetCardList.Add(BattleBoard._opponentTamerZone._zone[0]);
            }
            else
            {   // 적턴
                targetCardList.Add(BattleBoard._opponentTamerZone._zone[0]);
                targetCardList.Add(BattleBoard._myTamerZone._zone[0]);
            }
            for (int i = 0; i < BattleBoard._allCard.Count; i++)
            {
                targetCardList.Add(BattleBoard._allCard[i]);
            }
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 위치 필터링
            FilteringTargetPosition(ref targetCardList, caster, action);
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 주체 필터링
            FilteringTargetOwner(ref targetCardList, caster, action);
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 필터링
            FilteringTarget(ref targetCardList, caster, action);
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 속성 필터링
            FilteringTargetAttribute(ref targetCardList, caster, action);
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 조건 필터링
            FilteringTargetCondition(ref targetCardList, caster, action);
            // No count filter here: the list goes straight from the condition filter to the death
            // filter.
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 살아있는 대상 필터링
            FilteringTargetDeath(ref targetCardList, caster, action);
            if (targetCardList.Count <= 0) return targetCardList;

            // 회복대상 필터링
            FilteringTargetRecovery(ref targetCardList, caster, action);
            if (targetCardList.Count <= 0) return targetCardList;

            // 타겟 마법 내성 필터링
            FilteringTargetMagic(ref targetCardList, caster, action);
            if (targetCardList.Count <= 0) return targetCardList;

            // 연막 효과 필터링
            FilteringTargetSmoke(ref targetCardList, caster, action);

            // No filter on this path reassigns the list, so when the caller passed a list, the
            // returned object is that same list.
            return targetCardList;
        }
    }
 
    /// <summary>
    /// 타겟 위치 필터링
    /// </summary>
    /// <param name="targetCardList"> 결과값 리스트 </param>
    /// <param name="caster"> 스킬 시전자 </param>
    /// <param name="action"> 스킬 액션 정보 </param>
    private void FilteringTargetPosition(ref List<GameObject> targetCardList, GameObject caster, Struct_SkillActionInfo action)
    {
        // Keeps only cards whose zone_index is the requested zone on either side, the My or Op
        // variant. Tamers are removed for every zone except battleZone, where they stay. Objects
        // tagged neither card nor tamer are left untouched, and none or an unlisted position keeps
        // the list as it is.
        switch (action.target.position)
        {
            case SkillElements.en_targetPosition.none: break;
            case SkillElements.en_targetPosition.deckZone:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    // en_tag values are compared by their enum names through ToString, so a
                    // GameObject's tag must equal that name exactly to be treated as a card or a
                    // tamer.
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if ((targetCardList[i].GetComponent<Card>().zone_index != BattleBoard.en_zoneIndex.ZoneMyDeck)
                            && (targetCardList[i].GetComponent<Card>().zone_index != BattleBoard.en_zoneIndex.ZoneOpDeck))
                        {
                            // Remove(list[i--]) deletes the element and steps i back, so after the
                            // loop's i++ the element that slid into slot i is examined. Without
                            // the decrement, that element would be skipped.
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            case SkillElements.en_targetPosition.handsZone:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if ((targetCardList[i].GetComponent<Card>().zone_index != BattleBoard.en_zoneIndex.ZoneMyHand)
                            && (targetCardList[i].GetComponent<Card>().zone_index != BattleBoard.en_zoneIndex.ZoneOpHand))
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            case SkillElements.en_targetPosition.battleZone:
                    for (int i = 0; i < targetCardList.Count; i++)
                    {
                        if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                        {
                            if ((targetCardList[i].GetComponent<Card>().zone_index != BattleBoard.en_zoneIndex.ZoneMyBattle)
                                && (targetCardList[i].GetComponent<Card>().zone_index != BattleBoard.en_zoneIndex.ZoneOpBattle))
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                        else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                        {
                            // Tamers stay in the list for battleZone, so later filters decide
                            // whether a tamer is hit.
                            continue;
                        }
                    }   break;
            case SkillElements.en_targetPosition.tombZone:
                    for (int i = 0; i < targetCardList.Count; i++)
                    {
                        if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                        {
                            if ((targetCardList[i].GetComponent<Card>().zone_index != BattleBoard.en_zoneIndex.ZoneMyTomb)
                                && (targetCardList[i].GetComponent<Card>().zone_index != BattleBoard.en_zoneIndex.ZoneOpTomb))
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                        else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }   break;
            // TrapZone follows the same pattern with the two trap zone indexes; tamers are
            // dropped.
            case SkillElements.en_targetPosition.TrapZone:
                    for (int i = 0; i < targetCardList.Count; i++)
                    {
                        if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                        {
                            if ((targetCardList[i].GetComponent<Card>().zone_index != BattleBoard.en_zoneIndex.ZoneMyTrap)
                                && (targetCardList[i].GetComponent<Card>().zone_index != BattleBoard.en_zoneIndex.ZoneOpTrap))
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                        else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }   break;
            default: break;
        }
    }

    /// <summary>
    /// 타겟 필터링
    /// </summary>
    /// <param name="targetCardList"> 결과값 리스트 </param>
    /// <param name="caster"> 스킬 시전자 </param>
    /// <param name="action"> 스킬 액션 정보 </param>
    private void FilteringTarget(ref List<GameObject> targetCardList, GameObject caster, Struct_SkillActionInfo action)
    {
        // Narrows by target kind. Most cases keep only cards that pass a type or component test
        // and drop tamers. oneself, attackTarget and beforeTargetCard replace the list, nowSummon
        // and none leave it unchanged, and an unlisted kind clears it, so the skill gets no
        // targets.
        switch (action.target.target)
        {
            case SkillElements.en_target.none: break;
            // tamer_Creature keeps every tamer and only those cards whose GetIsCreature returns
            // true.
            case SkillElements.en_target.tamer_Creature:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (!targetCardList[i].GetComponent<Card>().GetIsCreature())
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        continue;
                    }
                }   break;
            // Drops every card; tamers, and objects with neither tag, stay.
            case SkillElements.en_target.tamer:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        continue;
                    }
                }   break;
            // Drops tamers and keeps every card of any type and zone.
            case SkillElements.en_target.card:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        continue;
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            // Keeps creature cards and drops tamers. The caster stays when it is itself a
            // creature, since nothing here removes it.
            case SkillElements.en_target.creature_oneself:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (!targetCardList[i].GetComponent<Card>().GetIsCreature())
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            case SkillElements.en_target.creature_exceptOneself:
                // The caster is removed first; then the same creature test as creature_oneself
                // runs on the rest.
                if (targetCardList.Contains(caster))
                {
                    targetCardList.Remove(caster);
                }
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (!targetCardList[i].GetComponent<Card>().GetIsCreature())
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            // Replaces everything with the caster alone, regardless of what the position and owner
            // filters kept. No tag test runs, so the caster may be a tamer.
            case SkillElements.en_target.oneself:
                targetCardList.Clear();
                targetCardList.Add(caster);
                break;
            // dragon, monster, item, trap and magic each keep only cards whose GetCardType equals
            // that type, and drop tamers.
            case SkillElements.en_target.dragon:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().GetCardType() != CardElements.en_type.dragon)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            case SkillElements.en_target.monster:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().GetCardType() != CardElements.en_type.monster)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    } 
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            case SkillElements.en_target.item:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().GetCardType() != CardElements.en_type.item)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            case SkillElements.en_target.trap:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().GetCardType() != CardElements.en_type.trap)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            // Replaces the list with the attack target stored in BattleData, or leaves it empty
            // when none is stored; the earlier filters do not limit it.
            case SkillElements.en_target.attackTarget:
                    targetCardList.Clear();
                    if (BattleData.communicationAttackTarget != null)
                    {
                        targetCardList.Add(BattleData.communicationAttackTarget);
                    }   break;
            // nowSummon makes no change here, so the list stays as the position and owner filters
            // left it.
            case SkillElements.en_target.nowSummon: break;
            case SkillElements.en_target.magic:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().GetCardType() != CardElements.en_type.magic)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            // Same as attackTarget, but reads BattleData.communicationTargetCard instead.
            case SkillElements.en_target.beforeTargetCard:
                    targetCardList.Clear();
                    if (BattleData.communicationTargetCard != null)
                    {
                        targetCardList.Add(BattleData.communicationTargetCard);
                    }   break;
            // Keeps cards listed in _guardianList of the DrawShieldMark component on the object
            // named UIManager. GameObject.Find runs once for every card checked, and it returns
            // null when no object has that name, so the GetComponent call then throws.
            case SkillElements.en_target.guardian:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (!GameObject.Find("UIManager").GetComponent<DrawShieldMark>()._guardianList.Contains(targetCardList[i]))
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            // Keeps cards whose first information entry has the seq held in
            // GameData.GetInstance.ZMEUNSEQ. Every card checked must have at least one information
            // entry for the index to be valid.
            case SkillElements.en_target.zmeun:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().information[0].seq != GameData.GetInstance.ZMEUNSEQ)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            // An unknown kind yields an empty list, which makes the builder return at once.
            default: targetCardList.Clear(); break;
        }
    }

    /// <summary>
    /// 대상 주체 필터링
    /// </summary>
    /// <param name="targetCardList"> 결과값 리스트 </param>
    /// <param name="caster"> 스킬 시전자 </param>
    /// <param name="action"> 스킬 액션 정보 </param>
    private void FilteringTargetOwner(ref List<GameObject> targetCardList, GameObject caster, Struct_SkillActionInfo action)
    {
        // Filters by side: cards by Card.owner, tamers by Tamer._sequence, both compared against
        // the caster's Card owner. There is no default case, so an owner setting not listed here
        // leaves the list unchanged. The oneself and opponent cases need the caster to carry a
        // Card component.
        switch (action.target.owner)
        {
            // Keeps cards owned by either tamer and drops any card whose owner is some other
            // value; all tamers are kept.
            case SkillElements.en_owner.both:
                    for (int i = 0; i < targetCardList.Count; i++)
                    {
                        if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                        {
                            if ((targetCardList[i].GetComponent<Card>().owner != BattleManager.en_tamer.myTamer)
                                && (targetCardList[i].GetComponent<Card>().owner != BattleManager.en_tamer.opponentTamer))
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                        else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                        {
                            continue;
                        }
                    }   break;
            case SkillElements.en_owner.oneself:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    // The caster's owner is read again on every iteration. With an owner that is
                    // neither tamer, nothing is removed.
                    if (caster.GetComponent<Card>().owner == BattleManager.en_tamer.myTamer)
                    {
                        if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                        {
                            if (targetCardList[i].GetComponent<Card>().owner != BattleManager.en_tamer.myTamer)
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                        else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                        {
                            if(targetCardList[i].GetComponent<Tamer>()._sequence != BattleManager.en_tamer.myTamer)
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                    }
                    else if (caster.GetComponent<Card>().owner == BattleManager.en_tamer.opponentTamer)
                    {
                        if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                        {
                            if (targetCardList[i].GetComponent<Card>().owner != BattleManager.en_tamer.opponentTamer)
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                        else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                        {
                            if(targetCardList[i].GetComponent<Tamer>()._sequence != BattleManager.en_tamer.opponentTamer)
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                    }
                }   break;
            
            // Mirror of oneself: a myTamer caster keeps opponentTamer cards and the opponent's
            // tamer, and an opponentTamer caster keeps the reverse.
            case SkillElements.en_owner.opponent:
                if (caster.GetComponent<Card>().owner == BattleManager.en_tamer.myTamer)
                {
                    for (int i = 0; i < targetCardList.Count; i++)
                    {
                        if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                        {
                            if (targetCardList[i].GetComponent<Card>().owner != BattleManager.en_tamer.opponentTamer)
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                        else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                        {
                            if(targetCardList[i].GetComponent<Tamer>()._sequence != BattleManager.en_tamer.opponentTamer)
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                    }
                }
                else if (caster.GetComponent<Card>().owner == BattleManager.en_tamer.opponentTamer)
                {
                    for (int i = 0; i < targetCardList.Count; i++)
                    {
                        if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                        {
                            if (targetCardList[i].GetComponent<Card>().owner != BattleManager.en_tamer.myTamer)
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                        else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                        {
                            if(targetCardList[i].GetComponent<Tamer>()._sequence != BattleManager.en_tamer.myTamer)
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                    }
                }   break;
        }
    }

    /// <summary>
    /// 대상 속성 필터링
    /// </summary>
    /// <param name="targetCardList"> 결과값 리스트 </param>
    /// <param name="caster"> 스킬 시전자 </param>
    /// <param name="action"> 스킬 액션 정보 </param>
    private void FilteringTargetAttribute(ref List<GameObject> targetCardList, GameObject caster, Struct_SkillActionInfo action)
    {
        // Keeps only cards of the requested attribute and removes every tamer; exceptFire instead
        // removes fire cards and keeps all other attributes. none or an unlisted value leaves the
        // list unchanged.
        switch (action.target.attribute)
        {
            case SkillElements.en_targetAttribute.none: break;
            // non_Attribute is itself a value to match: only cards whose GetAttribute returns
            // non_Attribute stay.
            case SkillElements.en_targetAttribute.non_Attribute:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().GetAttribute() != CardElements.en_attribute.non_Attribute)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            case SkillElements.en_targetAttribute.fire:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().GetAttribute() != CardElements.en_attribute.fire)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            case SkillElements.en_targetAttribute.water:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().GetAttribute() != CardElements.en_attribute.water)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            case SkillElements.en_targetAttribute.earth:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().GetAttribute() != CardElements.en_attribute.earth)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }    break;
            case SkillElements.en_targetAttribute.wind:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if(targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().GetAttribute() != CardElements.en_attribute.wind)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            case SkillElements.en_targetAttribute.light:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().GetAttribute() != CardElements.en_attribute.light)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            case SkillElements.en_targetAttribute.dark:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().GetAttribute() != CardElements.en_attribute.dark)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                } break;
            // Example: fire, water and dark cards plus both tamers reduce to the water and dark
            // cards.
            case SkillElements.en_targetAttribute.exceptFire:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().GetAttribute() == CardElements.en_attribute.fire)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                } break;
            default: break;
        }
    }

    /// <summary>
    /// 대상 조건 필터링
    /// </summary>
    /// <param name="targetCardList"> 결과값 리스트 </param>
    /// <param name="caster"> 스킬 시전자 </param>
    /// <param name="action"> 스킬 액션 정보 </param>
    private void FilteringTargetCondition(ref List<GameObject> targetCardList, GameObject caster, Struct_SkillActionInfo action)
    {
        // Applies a stat or status test. Most cases also drop tamers, but exceptOneself and
        // exceptTarget remove a single object, and haveDamage keeps tamers that are below full
        // health.
        switch (action.target.condition)
        {
            case SkillElements.en_targetCondition.none: break;
            case SkillElements.en_targetCondition.exceptOneself:
                // Removes only the caster itself; every other object, tamers included, is left for
                // the other filters.
                if (targetCardList.Contains(caster))
                {
                    targetCardList.Remove(caster);
                }   break;
            // Keeps cards whose attack is strictly greater than their current health: 4 attack
            // with 3 health stays, 3 with 3 is removed.
            case SkillElements.en_targetCondition.higherATK_HP:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().currentAttackPoint <= targetCardList[i].GetComponent<Card>().currentHealthPoint)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            // Removes the stored attack target if it is in the list; with nothing stored in
            // BattleData, the list is unchanged.
            case SkillElements.en_targetCondition.exceptTarget:
                if (BattleData.communicationAttackTarget != null)
                {
                    if (targetCardList.Contains(BattleData.communicationAttackTarget))
                    {
                        targetCardList.Remove(BattleData.communicationAttackTarget);
                    }
                }   break;
            // Drops tamers and keeps every card.
            case SkillElements.en_targetCondition.exceptTamer:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        continue;
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            // Keeps only damaged targets: a card stays while its current health is below
            // GetMaxHealthPoint, a tamer while it is below _rawHealthPoint. Example: 7 of 10
            // stays, 10 of 10 goes. A tamer whose _sequence is neither side is kept.
            case SkillElements.en_targetCondition.haveDamage:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        Card targetCardCompo = targetCardList[i].GetComponent<Card>();
                        if (targetCardCompo.currentHealthPoint >= targetCardCompo.GetMaxHealthPoint())
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        Tamer tamerComp = targetCardList[i].GetComponent<Tamer>();
                        if (tamerComp._sequence == BattleManager.en_tamer.myTamer)
                        {
                            if (tamerComp.currentHealthPoint >= tamerComp._rawHealthPoint)
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                        else if (tamerComp._sequence == BattleManager.en_tamer.opponentTamer)
                        {
                            if (tamerComp.currentHealthPoint >= tamerComp._rawHealthPoint)
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                    }
                }   break;
            // Keeps cards with attack 3 or less; a card with 4 is removed.
            case SkillElements.en_targetCondition.belowATK3:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().currentAttackPoint > 3)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            // Keeps cards that have a Guardian entry in skillEffectList; a card whose list is
            // empty is removed by the else branch.
            case SkillElements.en_targetCondition.guardian:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if(targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().skillEffectList.Count > 0)
                        {
                            bool isGuardian = false;
                            // The loop scans every effect rather than stopping at the first
                            // Guardian; only whether at least one exists matters.
                            for (int j = 0; j < targetCardList[i].GetComponent<Card>().skillEffectList.Count; j++)
                            {
                                if (targetCardList[i].GetComponent<Card>().skillEffectList[j].effect == SkillElements.en_SkillEffect.Guardian)
                                {
                                    isGuardian = true;
                                }
                            }
                            if (!isGuardian)
                            {
                                targetCardList.Remove(targetCardList[i--]);
                            }
                        }
                        else
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            // Keeps cards with attack 5 or more; a card with 4 is removed.
            case SkillElements.en_targetCondition.higherATK5:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().currentAttackPoint < 5)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            // The test is currentCost < 6, so only cards costing 6 or more stay; a card costing
            // exactly 5 is removed.
            case SkillElements.en_targetCondition.higherCost5:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().currentCost < 6)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            // Keeps cards whose attack is at most the caster's, so equal attack stays. The caster
            // must carry a Card component here.
            case SkillElements.en_targetCondition.belowMyATK:
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().currentAttackPoint > caster.GetComponent<Card>().currentAttackPoint)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }   break;
            default: break;
        }
    }

    /// <summary>
    /// 대상 수량 필터링
    /// </summary>
    /// <param name="targetCardList"> 결과값 리스트 </param>
    /// <param name="caster"> 스킬 시전자 </param>
    /// <param name="action"> 스킬 액션 정보 </param>
    private void FilteringTargetCount(ref List<GameObject> targetCardList, GameObject caster, Struct_SkillActionInfo action)
    {
        // Decides how many of the remaining targets the action hits. all keeps the list. The
        // random cases build a new list and assign it through ref, so the caller's variable then
        // points at the new list. Any value not listed here, including oneTarget, leaves the list
        // unchanged.
        switch(action.target.count)
        {
            case SkillElements.en_targetCount.all: break;
            case SkillElements.en_targetCount.randomOneTarget:
                if (targetCardList.Count != 0)
                {
                    List<GameObject> randomTargetCardList = new List<GameObject>();
                    // A single draw in which any index from 0 to Count - 1 can come up. Unlike the
                    // two- and three-target cases, no health test is made.
                    for(int i = 0; i < 1; i++)
                    {
                        randomTargetCardList.Add(targetCardList[GameData.random.Next(0, targetCardList.Count)]);
                    }
                    // Replaces the caller's reference; the list object that came in still holds
                    // all the candidates.
                    targetCardList = randomTargetCardList;
                }   break;
            case SkillElements.en_targetCount.randomTwoTarget:
                if (targetCardList.Count != 0)
                {
                    List<GameObject> randomTargetCardList = new List<GameObject>();
                    // Two separate draws over the whole list. A drawn card with health 0 or less
                    // is skipped rather than redrawn, and tamers are always accepted, so the
                    // result can hold 0, 1 or 2 entries. Objects tagged neither card nor tamer are
                    // not added.
                    for (int i = 0; i < 2; i++)
                    {
                        int randomIndex = GameData.random.Next(0, targetCardList.Count);
                        if(targetCardList[randomIndex].CompareTag(BattleManager.en_tag.card.ToString()))
                        {
                            if(targetCardList[randomIndex].GetComponent<Card>().currentHealthPoint > 0)
                            {
                                randomTargetCardList.Add(targetCardList[randomIndex]);
                            }
                        }
                        else if (targetCardList[randomIndex].CompareTag(BattleManager.en_tag.tamer.ToString()))
                        {
                            randomTargetCardList.Add(targetCardList[randomIndex]);
                        }
                    }
                    // If every draw was skipped, the list is now empty and the builder returns it
                    // at once.
                    targetCardList = randomTargetCardList;
                }   break;
            case SkillElements.en_targetCount.randomThreeTarget:
                if (targetCardList.Count != 0)
                {
                    List<GameObject> randomTargetCardList = new List<GameObject>();
                    // Same rule with three draws, giving 0 to 3 entries.
                    for (int i = 0; i < 3; i++)
                    {
                        int randomIndex = GameData.random.Next(0, targetCardList.Count);
                        if (targetCardList[randomIndex].CompareTag(BattleManager.en_tag.card.ToString()))
                        {
                            if (targetCardList[randomIndex].GetComponent<Card>().currentHealthPoint > 0)
                            {
                                randomTargetCardList.Add(targetCardList[randomIndex]);
                            }
                        }
                        else if (targetCardList[randomIndex].CompareTag(BattleManager.en_tag.tamer.ToString()))
                        {
                            randomTargetCardList.Add(targetCardList[randomIndex]);
                        }
                    }
                    targetCardList = randomTargetCardList;
                }   break;
            default: break;
        }
    }

    /// <summary>
    /// 살아있는 대상 필터링
    /// </summary>
    /// <param name="targetCardList"> 결과값 리스트 </param>
    /// <param name="caster"> 스킬 시전자 </param>
    /// <param name="action"> 스킬 액션 정보 </param>
    private void FilteringTargetDeath(ref List<GameObject> targetCardList, GameObject caster, Struct_SkillActionInfo action)
    {
        // Skipped entirely when the target kind is card, so card-targeting skills can still pick
        // cards with no health left. Otherwise it removes non-magic cards that are in
        // BattleData.preExtinctionList or have health 0 or less; tamers are not removed here.
        if (action.target.target != SkillElements.en_target.card)
        {
            for (int i= 0; i < targetCardList.Count; i++)
            {
                if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString())) // 카드이면
                {
                    // Magic cards skip both tests, so a magic card survives this filter whatever
                    // its health.
                    if (targetCardList[i].GetComponent<Card>().GetCardType() != CardElements.en_type.magic)
                    {
                        // A card listed in preExtinctionList is dropped even while its health is
                        // still positive.
                        if (BattleData.preExtinctionList.Contains(targetCardList[i]))
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                        else if (targetCardList[i].GetComponent<Card>().currentHealthPoint <= 0)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                }
                else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                {

                }
            }
        }
    }

    /// <summary>
    /// Runs only for recovery actions. It removes targets already at full health, cards measured
    /// against GetMaxHealthPoint and tamers against _rawHealthPoint. Example: a card at 10 of 10
    /// goes, one at 9 of 10 stays. A tamer with any other _sequence value is kept.
    /// </summary>
    private void FilteringTargetRecovery(ref List<GameObject> targetCardList, GameObject caster, Struct_SkillActionInfo action)
    {
        if(action.action == SkillElements.en_action.recovery)
        {
            for(int i = 0; i < targetCardList.Count; i++)
            {
                if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                {
                    Card targetCardCompo = targetCardList[i].GetComponent<Card>();
                    if (targetCardCompo.currentHealthPoint >= targetCardCompo.GetMaxHealthPoint())
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }
                else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                {
                    Tamer tamerComp = targetCardList[i].GetComponent<Tamer>();
                    if (tamerComp._sequence == BattleManager.en_tamer.myTamer)
                    {
                        if (tamerComp.currentHealthPoint >= tamerComp._rawHealthPoint)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (tamerComp._sequence == BattleManager.en_tamer.opponentTamer)
                    {
                        if (tamerComp.currentHealthPoint >= tamerComp._rawHealthPoint)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 대상 마법 내성 필터링
    /// </summary>
    /// <param name="targetCardList"> 결과값 리스트 </param>
    /// <param name="caster"> 스킬 시전자 </param>
    /// <param name="action"> 스킬 액션 정보 </param>
    private void FilteringTargetMagic(ref List<GameObject> targetCardList, GameObject caster, Struct_SkillActionInfo action)
    {
        // A card caster triggers this filter only when it is a magic card; a tamer caster triggers
        // it unconditionally. In both cases, cards carrying an immuneMagicDamage effect are
        // removed. Tamers in the list are not removed, and a caster with neither tag changes
        // nothing.
        if(caster.CompareTag(BattleManager.en_tag.card.ToString()))
        {
            Card casterCompo = caster.GetComponent<Card>();
            // The Count >= 1 test runs first, so GetSkill()[0] is read only when a skill exists.
            // The gate looks at the caster's first skill and its first action, not at the action
            // being filtered; a magic card whose first action is not oneTarget skips the filter.
            if ((casterCompo.GetCardType() == CardElements.en_type.magic)&& (casterCompo.GetSkill().Count >= 1)&&(casterCompo.GetSkill()[0]._skill.action[0].target.count == SkillElements.en_targetCount.oneTarget))
            {
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        Card targetCardCompo = targetCardList[i].GetComponent<Card>();
                        // List.Find returns null when no entry matches, so a non-null result means
                        // the card holds at least one immuneMagicDamage effect.
                        SkillEffect preventMagicalDamageEffect = targetCardCompo.skillEffectList.Find(s => s.effect == SkillElements.en_SkillEffect.immuneMagicDamage);
                        if (preventMagicalDamageEffect != null)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        continue;
                    }
                }
            }
        }
        else if(caster.CompareTag(BattleManager.en_tag.tamer.ToString()))
        {
            Tamer casterCompo = caster.GetComponent<Tamer>();
            for (int i = 0; i < targetCardList.Count; i++)
            {
                if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                {
                    Card targetCardCompo = targetCardList[i].GetComponent<Card>();
                    SkillEffect preventMagicalDamageEffect = targetCardCompo.skillEffectList.Find(s => s.effect == SkillElements.en_SkillEffect.immuneMagicDamage);
                    if (preventMagicalDamageEffect != null)
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }
            }
        }
        else
        {
            
        }
    }

    /// <summary>
    /// 연막 효과 필터링
    /// </summary>
    /// <param name="targetCardList"></param>
    /// <param name="caster"></param>
    /// <param name="action"></param>
    private void FilteringTargetSmoke(ref List<GameObject> targetCardList, GameObject caster, Struct_SkillActionInfo action)
    {
        // Same gating as FilteringTargetMagic, but removes cards whose skillEffectList holds a
        // SmokeScreen effect. It runs last, so a smoke-screened card picked by the count filter is
        // dropped from the result, not replaced.
        if (caster.CompareTag(BattleManager.en_tag.card.ToString()))
        {
            Card casterCompo = caster.GetComponent<Card>();
            if ((casterCompo.GetCardType() == CardElements.en_type.magic) && (casterCompo.GetSkill().Count >= 1) && (casterCompo.GetSkill()[0]._skill.action[0].target.count == SkillElements.en_targetCount.oneTarget))
            {
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        Card targetCardCompo = targetCardList[i].GetComponent<Card>();
                        SkillEffect preventMagicalDamageEffect = targetCardCompo.skillEffectList.Find(s => s.effect == SkillElements.en_SkillEffect.SmokeScreen);
                        if (preventMagicalDamageEffect != null)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        continue;
                    }
                }
            }
        }
        else if (caster.CompareTag(BattleManager.en_tag.tamer.ToString()))
        {
            Tamer casterCompo = caster.GetComponent<Tamer>();
            for (int i = 0; i < targetCardList.Count; i++)
            {
                if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                {
                    Card targetCardCompo = targetCardList[i].GetComponent<Card>();
                    SkillEffect preventMagicalDamageEffect = targetCardCompo.skillEffectList.Find(s => s.effect == SkillElements.en_SkillEffect.SmokeScreen);
                    if (preventMagicalDamageEffect != null)
                    {
                        targetCardList.Remove(targetCardList[i--]);
                    }
                }
            }
        }
        else
        {

        }
    }

    /// <summary>
    /// 수치계산 메소드
    /// </summary>
    /// <param name="preValue"></param>
    /// <param name="sign"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public int CalculateValue(int preValue, SkillElements.en_valueSign sign, int value)
    {
        int resultValue = preValue;

        // Applies sign to preValue with value as the operand; none ignores preValue and returns
        // value. Example with preValue 10 and value 3: none gives 3, addition 13, subtraction 7,
        // multiplication 30, division 3, since integer division truncates. An unlisted sign
        // returns preValue, and division by 0 throws DivideByZeroException.
        switch (sign)
        {
            case SkillElements.en_valueSign.none:
                resultValue = value;
                break;
            case SkillElements.en_valueSign.addition:
                resultValue += value;
                break;
            case SkillElements.en_valueSign.subtraction:
                resultValue -= value;
                break;
            case SkillElements.en_valueSign.multiplication:
                resultValue *= value;
                break;
            case SkillElements.en_valueSign.division:
                resultValue /= value;
                break;
        }

        return resultValue;
    }

    /// <summary>
    /// 수치계산 되돌리기
    /// </summary>
    /// <param name="preValue"></param>
    /// <param name="sign"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public int DeCalculateValue(int preValue, SkillElements.en_valueSign sign, int value)
    {
        int resultValue = preValue;

        // Applies the inverse of sign to undo a CalculateValue step: addition subtracts,
        // subtraction adds, multiplication divides, division multiplies. none returns preValue as
        // it is. Example: 10 plus 3 gives 13 and undoes to 10; 10 times 3 gives 30 and undoes to
        // 10; 10 divided by 2 gives 5 and undoes to 10.
        switch (sign)
        {
            case SkillElements.en_valueSign.none: break;
            case SkillElements.en_valueSign.addition: resultValue -= value; break;
            case SkillElements.en_valueSign.subtraction: resultValue += value; break;
            case SkillElements.en_valueSign.multiplication: resultValue /= value; break;
            case SkillElements.en_valueSign.division: resultValue *= value; break;
        }

        return resultValue;
    }

    /// <summary>
    /// 회복
    /// </summary>
    /// <param name="value"></param>
    /// <param name="targetCard"></param>
    /// <returns></returns>
    public IEnumerator Recovery(GameObject caster, int value, GameObject targetCard)
    {
        // Cards and tamers are healed by separate paths. An object with neither tag receives
        // nothing, and the coroutine ends at once.
        if(targetCard.CompareTag(BattleManager.en_tag.card.ToString()))
        {
            Card targetCardCompo = targetCard.GetComponent<Card>();
            // Health is raised first and clamped afterwards, so the overshoot can be measured and
            // subtracted from the amount shown.
            targetCardCompo.currentHealthPoint += value;
            int maxHealthPoint = targetCardCompo.GetMaxHealthPoint();
            int particleValue = value;
            // Example: health 7, maximum 10 and value 5 give 12, so the shown amount becomes 5 -
            // (12 - 10) = 3 and health is set to 10.
            if (targetCardCompo.currentHealthPoint > maxHealthPoint)
            {
                particleValue -= (targetCardCompo.currentHealthPoint - maxHealthPoint);
                targetCardCompo.currentHealthPoint = maxHealthPoint;
            }
            // The effect and the UI refresh run after clamping, so both show the final health and
            // the amount actually restored.
            EffectManager.GetInstance.HPIncrease(targetCard, particleValue);
            targetCardCompo.RefreshStatsUI();

            // Each yield waits for the started coroutine to finish, so the minionRecovery
            // evolution event completes before the healing condition event begins. Both coroutines
            // are started on this object, not on the card.
            yield return StartCoroutine(targetCardCompo.CallEvolutionEvent(EvolutionTable.en_condition.minionRecovery));
            yield return StartCoroutine(targetCardCompo.CallConditionEvent(SkillElements.en_timing.healing));
        }
        else if(targetCard.CompareTag(BattleManager.en_tag.tamer.ToString()))
        {
            Tamer tamerCompo = targetCard.GetComponent<Tamer>();
            tamerCompo.currentHealthPoint += value;
            // DEFAULT_HP is only a fallback. For either tamer side it is replaced by that tamer's
            // _rawHealthPoint, so only a tamer with another _sequence value is capped at the
            // default.
            int maxHealthPoint = ConfigGame.DEFAULT_HP;
            if (tamerCompo._sequence == BattleManager.en_tamer.myTamer)
            {
                maxHealthPoint = tamerCompo._rawHealthPoint;
            }
            else if (tamerCompo._sequence == BattleManager.en_tamer.opponentTamer)
            {
                maxHealthPoint = tamerCompo._rawHealthPoint;
            }
            int particleValue = value;
            if (tamerCompo.currentHealthPoint > maxHealthPoint)
            {
                particleValue -= (tamerCompo.currentHealthPoint - maxHealthPoint);
                tamerCompo.currentHealthPoint = maxHealthPoint;
            }
            EffectManager.GetInstance.HPIncrease(targetCard, particleValue);
            tamerCompo.RefreshStatsUI();

            // The tamer path raises only the healing condition event; it raises no evolution
            // event.
            yield return StartCoroutine(tamerCompo.CallConditionEvent(SkillElements.en_timing.healing));
        }
    }
}
