/*
 * Turns highlight markers on and off for cards in the player's hand and for creatures on the
 * battle field, and keeps the marked cards in two lists so they can be cleared later. Hand cards
 * are marked through their "00_Card_Waiting" child when they are face up and playable, which needs
 * enough mana and, for single-target magic, at least one valid target. Creatures are marked
 * through their "targetHighlight" child and, in the single-card overload, moved to the highlight
 * layer; the disable methods undo this for tracked cards and tell BattleBoard to reset the main
 * light.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class DrawHighlight : MonoBehaviour {
	public List<GameObject> _creatureHighlight;
	public List<GameObject> _handzoneHighLight;

    void Awake()
    {
		_creatureHighlight = new List<GameObject>();
		_handzoneHighLight = new List<GameObject>();
    }

    public void HandZoneHighLight()
    {
		List<GameObject> playableList = new List<GameObject>();

        // On the opponent's turn nothing changes, so earlier hand highlights stay as they are.
        if (TurnManager.GetInstance._turnPlayer == BattleManager.en_tamer.myTamer)
        {
			// The list is rebuilt on each call from the current hand.
			_handzoneHighLight.Clear();
			
            for (int i = 0; i < BattleBoard._myHandZone._zone.Count; i++)
            {
                Card thisCard = BattleBoard._myHandZone._zone[i].GetComponent<Card>();

                if (CheckMana(thisCard) && CheckSkill(thisCard) && !playableList.Contains(BattleBoard._myHandZone._zone[i]))
				{
					playableList.Add(BattleBoard._myHandZone._zone[i]);
				}
            }

            for (int i = 0; i < BattleBoard._myHandZone._zone.Count; i++)
            {
				// A playable face-up card gets the marker; a face-down playable card is left
				// untouched, since it matches neither branch.
				if (playableList.Contains(BattleBoard._myHandZone._zone[i]) && !_handzoneHighLight.Contains(BattleBoard._myHandZone._zone[i]))
				{
					if (BattleBoard._myHandZone._zone[i].GetComponent<Card>().Card_Front.activeInHierarchy == true)
					{
						_handzoneHighLight.Add(BattleBoard._myHandZone._zone[i]);
                        BattleBoard._myHandZone._zone[i].transform.FindChild("02_Card_Front/00_Card_Waiting").gameObject.SetActive(true);
					}
				}

				else
                {
                    // Cards that are not playable lose the marker if face up.
                    if (BattleBoard._myHandZone._zone[i].GetComponent<Card>().Card_Front.gameObject.activeInHierarchy == true)
                    {
                        _handzoneHighLight.Remove(BattleBoard._myHandZone._zone[i]);
                        BattleBoard._myHandZone._zone[i].transform.FindChild("02_Card_Front/00_Card_Waiting").gameObject.SetActive(false);
                    }                  
                }
            }
        }
    }
	
    bool CheckMana(Card card)
    {
        // Mana is kept as a string; with "5" a card costing 3 passes and one costing 6 fails. A
        // non-numeric value makes int.Parse throw.
        if (card.currentCost <= int.Parse(BattleManager.GetInstance.myTamerCompo._thisTurn_Mana))
        {
            return true;
        }

        return false;
    }

    bool CheckSkill(Card card)
    {
		bool rtnValue = true;
            
        // Only magic cards with skills are checked, and only the first action of their first
        // skill; every other card passes.
        if (card.skillList.Count > 0 && card.information[card.evolutionPhase].type == CardElements.en_type.magic)
        {
            if (card.skillList[0]._skill.action[0].target.count == SkillElements.en_targetCount.oneTarget ||
                card.skillList[0]._skill.action[0].target.count == SkillElements.en_targetCount.randomOneTarget)
            {
				List<GameObject> targetList = SkillUtils.GetInstance.MakeSkillTargetList_CountCheck(card.gameObject, card.skillList[0]._skill.action[0], null);
				
				// A single-target spell with no available target is not playable.
				if(targetList.Count <= 0)	
                    rtnValue = false;
            }
        }

        return rtnValue;
    }

    public void DisabledHandzoneHighLight()
    {
       for (int i = 0; i < BattleBoard._myHandZone._zone.Count; i++)
       {
           if (BattleBoard._myHandZone._zone[i].transform.FindChild("02_Card_Front").gameObject.activeInHierarchy)
           {
               BattleBoard._myHandZone._zone[i].transform.FindChild("02_Card_Front/00_Card_Waiting").gameObject.SetActive(false);
           }
       }	
	   
	   _handzoneHighLight.Clear();
    }
	
	public void EnableHighlightCreature(GameObject card, List<GameObject> list, bool visible)
	{
		// The tracked list is replaced, not extended: with visible true it ends holding the given
		// cards that show a creature, with false it ends empty.
		_creatureHighlight.Clear();

        for (int i = 0; i < list.Count; i++)
		{
			if(list[i].transform.FindChild("04_Card_Creature").gameObject.activeInHierarchy)
			{
				if(visible)
					_creatureHighlight.Add(list[i]);
                else
                    _creatureHighlight.Remove(list[i]);

                // This overload sets no layer; only the single-card one moves cards to the
                // highlight layer.
                list[i].transform.FindChild("04_Card_Creature/targetHighlight").gameObject.SetActive(visible);
            }
        }

        // The "activate" marker is turned off on every creature of both battle zones, whatever
        // visible is.
        for (int i = 0; i < BattleBoard._myBattleZone.Count; i++)
        {
            BattleBoard._myBattleZone._zone[i].transform.Find("04_Card_Creature/activate").gameObject.SetActive(false);
        }

        for (int i = 0; i < BattleBoard._opponentBattleZone.Count; i++)
        {
            BattleBoard._opponentBattleZone._zone[i].transform.Find("04_Card_Creature/activate").gameObject.SetActive(false);
        }

		BattleBoard.GetInstance.ChangeMainLight(visible, list);
	}
	
	public void EnableHighlightCreature(GameObject card, bool visible)
	{
        // Any exception, for example from a missing child, is discarded; steps already done stay
        // applied.
        try
        {
            // The card is appended without clearing the list, so repeated calls can add it more
            // than once; Remove drops one entry.
            if (card.transform.FindChild("04_Card_Creature").gameObject.activeInHierarchy)
            {
                if (visible)
                    _creatureHighlight.Add(card);
                else
                    _creatureHighlight.Remove(card);

                card.transform.FindChild("04_Card_Creature/targetHighlight").gameObject.SetActive(visible);

                // The card is on the highlight layer while shown and back on Default when hidden.
                GameUtiles.ChangeLayersRecursively(card.transform, (visible ? GameUtiles.en_layer.HighLightLayer : GameUtiles.en_layer.Default).ToString());
            }
        }
        catch(Exception)
        {

        }
	}
	
	public void DisabledCreatureHighlight(GameObject card)
	{
        try
        {
            // The given card is reset first even if it is not tracked, then every tracked card.
            if (card.transform.FindChild("04_Card_Creature").gameObject.activeInHierarchy)
            {
                card.transform.FindChild("04_Card_Creature/targetHighlight").gameObject.SetActive(false);
                GameUtiles.ChangeLayersRecursively(card.transform, GameUtiles.en_layer.Default.ToString());
            }

            for (int i = 0; i < _creatureHighlight.Count; i++)
            {
                if (_creatureHighlight[i].transform.FindChild("04_Card_Creature").gameObject.activeInHierarchy)
                {
                    _creatureHighlight[i].transform.FindChild("04_Card_Creature/targetHighlight").gameObject.SetActive(false);
                    GameUtiles.ChangeLayersRecursively(_creatureHighlight[i].transform, GameUtiles.en_layer.Default.ToString());
                }
            }

            BattleUtils.GetInstance.RefreshBattleZoneCard();
        }
        catch(Exception)
        {
            // The exception is passed on, so the list clear and light reset below are skipped.
            throw;
        }

		_creatureHighlight.Clear();

        BattleBoard.GetInstance.ChangeMainLight(false, _creatureHighlight);
	}
	
	public void DisableBattleZoneHighlight()
	{
		for (int i = 0; i < _creatureHighlight.Count; i++)
		{
			if(_creatureHighlight[i].transform.FindChild("04_Card_Creature").gameObject.activeInHierarchy)
			{
				_creatureHighlight[i].transform.FindChild("04_Card_Creature/targetHighlight").gameObject.SetActive(false);
				GameUtiles.ChangeLayersRecursively(_creatureHighlight[i].transform, GameUtiles.en_layer.Default.ToString());
			}
		}
		
		_creatureHighlight.Clear();

        BattleBoard.GetInstance.ChangeMainLight(false, _creatureHighlight);
	}

    public void DisabledAllHighlight()
    {
        // Only cards in _creatureHighlight are reset, by creature marker or, for face-up cards, by
        // waiting marker; _handzoneHighLight is just emptied.
        foreach (GameObject inCardField in _creatureHighlight)
        {
            if (inCardField.transform.FindChild("04_Card_Creature").gameObject.activeInHierarchy)
            {
                inCardField.transform.FindChild("04_Card_Creature/targetHighlight").gameObject.SetActive(false);
                GameUtiles.ChangeLayersRecursively(inCardField.transform, GameUtiles.en_layer.Default.ToString());
            }
            else if (inCardField.transform.FindChild("02_Card_Front").gameObject.activeInHierarchy)
            {
                inCardField.transform.FindChild("02_Card_Front/00_Card_Waiting").gameObject.SetActive(false);
                GameUtiles.ChangeLayersRecursively(inCardField.transform, GameUtiles.en_layer.Default.ToString());
            }
        }

        _creatureHighlight.Clear();
        _handzoneHighLight.Clear();

        BattleBoard.GetInstance.ChangeMainLight(false, _creatureHighlight);
    } 
}
