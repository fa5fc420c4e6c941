/*
 * Works out which objects a battle-zone card may attack and hands that list to the highlight
 * drawer. ValidationHighLight rebuilds BattleManager's shared targetCardList for a card in the
 * player's battle zone. MakeAttackTargetList starts from both tamers and every card on the board,
 * then narrows the list with filters in a fixed order: side and zone, smoke screen, then guardian
 * unless the attacker has ignoreGuardian. Each filter removes in place with Remove(list[i--]),
 * stepping the index back so the element shifted into slot i is still examined.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillValidation : Singleton<SkillValidation>
{
    public void ValidationHighLight(GameObject card)
    {
        // A hand card rebuilds nothing, so the highlight call below gets whatever the shared list
        // already holds.
        if (card.GetComponent<Card>().zone_index == BattleBoard.en_zoneIndex.ZoneMyHand)
        {
        }
        else if (card.GetComponent<Card>().zone_index == BattleBoard.en_zoneIndex.ZoneMyBattle)
        {
            Singleton<BattleManager>.GetInstance.targetCardList.Clear();
            GameUtiles.ChangeLayersRecursively(card.transform, GameUtiles.en_layer.HighLightLayer.ToString());

            // Passed by ref to the BattleManager field, so the filters change the very list that
            // drawHighlight reads next.
            MakeAttackTargetList(ref Singleton<BattleManager>.GetInstance.targetCardList, card);
        }

        if (Singleton<BattleManager>.GetInstance.targetCardList != null)
        {
            Singleton<BattleManager>.GetInstance.drawHighlight.EnableHighlightCreature(card, Singleton<BattleManager>.GetInstance.targetCardList, true);
        }
    }

    public void MakeAttackTargetList(ref List<GameObject> targetCardList, GameObject card)
    {
        targetCardList.Clear();
        // Slot 0 of each tamer zone is taken as that side's tamer; the position filter later drops
        // whichever is not on the opposing side.
        targetCardList.Add(BattleBoard._myTamerZone._zone[0]);
        targetCardList.Add(BattleBoard._opponentTamerZone._zone[0]);
        for (int i=0; i<BattleBoard._allCard.Count;i++)
        {
            targetCardList.Add(BattleBoard._allCard[i]);
        }

        FilteringAttackPosition(ref targetCardList, card);
        FilteringSmokeScreen(ref targetCardList, card);

        // A single ignoreGuardian entry on the attacker is enough to skip the guardian filter.
        bool is_ignoreGuardian=false;
        for(int i=0; i<card.GetComponent<Card>().skillEffectList.Count;i++)
        {
            if(card.GetComponent<Card>().skillEffectList[i].effect==SkillElements.en_SkillEffect.ignoreGuardian)
            {
                is_ignoreGuardian = true;

            }
        }
        if (is_ignoreGuardian==false)
        {
            FilteringGuardian(ref targetCardList, card);
        }
    }

    /// <summary>
    /// Keeps only targets on the attacker's opposite side: for an attacker owned by myTamer, cards
    /// in ZoneOpBattle and the tamer in ZoneOpTamer; for opponentTamer, the mirror zones. Objects
    /// tagged neither card nor tamer stay, and any other owner value leaves the list untouched.
    /// </summary>
    void FilteringAttackPosition(ref List<GameObject> targetCardList, GameObject card)
    {
        if (card.GetComponent<Card>().owner == BattleManager.en_tamer.myTamer)
        {
            {
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().zone_index != BattleBoard.en_zoneIndex.ZoneOpBattle)
                        {//대상 위치 체크
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Tamer>().zone_index != BattleBoard.en_zoneIndex.ZoneOpTamer)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else
                    {
                    }
                }
            }
        }
        else if (card.GetComponent<Card>().owner == BattleManager.en_tamer.opponentTamer)
        {
            {
                for (int i = 0; i < targetCardList.Count; i++)
                {
                    if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Card>().zone_index != BattleBoard.en_zoneIndex.ZoneMyBattle)
                        {//대상 위치 체크
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else if (targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
                    {
                        if (targetCardList[i].GetComponent<Tamer>().zone_index != BattleBoard.en_zoneIndex.ZoneMyTamer)
                        {
                            targetCardList.Remove(targetCardList[i--]);
                        }
                    }
                    else
                    {
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops every card that carries a SmokeScreen effect while tamers stay; running before the
    /// guardian filter means a smoke-screened guardian is already out of the list.
    /// </summary>
    void FilteringSmokeScreen(ref List<GameObject> targetCardList, GameObject card)
    {
        for (int i = 0; i < targetCardList.Count; i++)
        {
            if (targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
            {
                SkillEffect retEffect;
                retEffect = targetCardList[i].GetComponent<Card>().skillEffectList.Find(s => s.effect == SkillElements.en_SkillEffect.SmokeScreen);
                if (retEffect != null)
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

    /// <summary>
    /// Guardian status comes from DrawShieldMark._guardianList on the UIManager object, and a
    /// guardian with SmokeScreen does not count. Example: my card attacks, the opponent's zone
    /// holds guardian A and plain B, and [opponent tamer, A, B] becomes [A]; if A had SmokeScreen
    /// the list would stay [opponent tamer, B].
    /// </summary>
    void FilteringGuardian(ref List<GameObject> targetCardList, GameObject card)
    {
        bool is_Guardian = false;
        if (card.GetComponent<Card>().owner == BattleManager.en_tamer.myTamer)
        {
            for (int i=0; i<BattleBoard._opponentBattleZone.Count;i++)
            {
                if (GameObject.Find("UIManager").GetComponent<DrawShieldMark>()._guardianList.Contains(BattleBoard._opponentBattleZone._zone[i]))
                { //리스트 순회해서 카드가 방패가 있으면 is_Guardian true
                    SkillEffect retEffect = BattleBoard._opponentBattleZone._zone[i].GetComponent<Card>().skillEffectList.Find(s => s.effect == SkillElements.en_SkillEffect.SmokeScreen);
                    if (retEffect == null)
                    {
                        is_Guardian = true;
                    }

                }
            }
        }
        else if (card.GetComponent<Card>().owner == BattleManager.en_tamer.opponentTamer)
        {
            {
                for (int i = 0; i < BattleBoard._myBattleZone.Count; i++)
                {
                    if (GameObject.Find("UIManager").GetComponent<DrawShieldMark>()._guardianList.Contains(BattleBoard._myBattleZone._zone[i]))
                    { //리스트 순회해서 카드가 방패가 있으면 is_Guardian true
                        SkillEffect retEffect = BattleBoard._myBattleZone._zone[i].GetComponent<Card>().skillEffectList.Find(s => s.effect == SkillElements.en_SkillEffect.SmokeScreen);
                        if (retEffect == null)
                        {
                            is_Guardian = true;

                        }

                    }
                }
            }
        }

        // With an active guardian, only cards in the guardian list survive and every tamer is
        // removed.
        if (is_Guardian)
        {
            for(int i=0;i<targetCardList.Count;i++)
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
            }
        }

    }
}
