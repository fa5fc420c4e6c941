/*
 * Holds the card GameObjects of one board zone and keeps each card's zone index, owner and parent
 * in step with that list. Awake derives the zone from the GameObject's name and the owner from the
 * zone's place in the enum, so it must run before cards are added. Add and Remove update the list
 * and the card together, and ReActiveAura restarts aura skills taken from BattleBoard._myAuraList.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class WrapperList : MonoBehaviour {
    public BattleBoard.en_zoneIndex _index;
    public BattleManager.en_tamer _owner;
    public List<GameObject> _zone;


    private void Awake()
    {
        // The GameObject's name must match an en_zoneIndex member exactly, or Enum.Parse throws an
        // ArgumentException here.
        BattleBoard.en_zoneIndex myEnum = (BattleBoard.en_zoneIndex)Enum.Parse(typeof(BattleBoard.en_zoneIndex), gameObject.name);
        _index = myEnum;
        if (_index != BattleBoard.en_zoneIndex.none)
        {
            // Relies on enum order: every zone declared before ZoneOpDeck belongs to this
            // player, every later one to the opponent.
            if (_index < BattleBoard.en_zoneIndex.ZoneOpDeck)
                _owner = BattleManager.en_tamer.myTamer;
            else
                _owner = BattleManager.en_tamer.opponentTamer;
        }
        else
        {
            // The none zone gets the all owner, since it belongs to neither player.
            _owner = BattleManager.en_tamer.all;
        } 


    }

    public void Add(GameObject card, int index = -1)
    {
        try
        { 
            // When index differs from BattleManager.NONE, the slot at that position is overwritten
            // rather than appended, so Count does not change.
            if (index != BattleManager.NONE)
            {
                _zone[index] = card;
            }
            else
            {
                _zone.Add(card);
            }
            // Objects without the "card" tag are stored but are not reparented and get no Card
            // bookkeeping.
            if (card.tag.Equals("card"))
            {
                card.GetComponent<Card>().zone_index = _index;
                card.GetComponent<Card>().owner = _owner;
                card.transform.parent = transform;
                // Scale is reset after reparenting so the card takes this zone's scale.
                card.transform.localScale = Vector3.one;
                // A card with no active points left has its creature highlight turned off.
                if (card.GetComponent<Card>().currentActivepoint <= 0 )
                {
                    Singleton<BattleManager>.GetInstance.drawHighlight.EnableHighlightCreature(card,false);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public void Remove (GameObject card)
    {
        // List.Remove drops only the first match, and the steps below still run if the card was
        // not in the list.
        _zone.Remove(card);
        if(card.tag.Equals("card"))
        {
            // Only the zone index is cleared; the owner and parent stay as they were.
            card.GetComponent<Card>().zone_index = BattleBoard.en_zoneIndex.none;
        }
        if (_index == BattleBoard.en_zoneIndex.ZoneMyHand)
        {
            Singleton<BattleManager>.GetInstance.drawHighlight.HandZoneHighLight();
        }
        
    }

    public int IndexOf(GameObject go)
    {
        return _zone.IndexOf(go);
    }
    public int Count
    {
        get
        {
            return _zone.Count;
        }
    }

    public void Sort()
    {
        
    }

    public void ReActiveAura()
    {
        for (int i = 0; i < BattleBoard._myAuraList.Count; i++)
        {
            Card card = BattleBoard._myAuraList[i].GetComponent<Card>();
            for (int j=0; j < card.skillList.Count; j++)
            {
                // Only the first action of each skill decides whether the skill counts as an aura.
                if (card.skillList[j]._skill.action[0].type == SkillElements.en_type_Action.aura)
                {
                    // The coroutine runs on this component, so Unity stops it if this GameObject
                    // is disabled or destroyed.
                    StartCoroutine(card.skillList[j].ActiveSkillProc(false));
                }
            }
        }
    }
}
