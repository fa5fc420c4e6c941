/*
 * Moves face-down card sprites between a holding group and each side's deck grid, and marks how
 * many deck cards remain.
 */
using UnityEngine;

public class DeckZoneAnimation : MonoBehaviour {
	public Transform _myBackCardGroup;
	public Transform _opBackCardGroup;

	public UIGrid _myDeckGrid;
	public UIGrid _opDeckGrid;

	public void DeckZoneRePosition(BattleManager.en_tamer tamer)
	{
		Transform uiBackCardGroup = null;
		UIGrid deckZone = null;

		if(tamer == BattleManager.en_tamer.myTamer)			
		{
			uiBackCardGroup = _myBackCardGroup;
			deckZone = _myDeckGrid;
		}
		else if(tamer == BattleManager.en_tamer.opponentTamer)
		{
			uiBackCardGroup = _opBackCardGroup;
			deckZone = _opDeckGrid;
		}

		int zoneCnt = uiBackCardGroup.childCount;
		for (int i = 0; i < zoneCnt; i++)
		{
			// Index 0 each time: reparenting removes the child from the group, so the next one
			// moves to index 0.
			uiBackCardGroup.GetChild(0).parent = deckZone.transform;
		}

		for (int i = 0; i < deckZone.transform.childCount; i++)
		{
			deckZone.GetChild(i).GetComponent<UISprite>().depth = 0 - i;	// 기존 카드의 depth보다 낮아야하기 때문에 '0-'을 넣음 
		}		
		
		// Asks the UIGrid to lay out its children again.
		deckZone.repositionNow = true;
		CheckSkullCard(deckZone, tamer);
	}
	
	public void ReturnBackCard(BattleManager.en_tamer tamer)
	{
		if(tamer == BattleManager.en_tamer.myTamer)			
		{
			// Returns the first sprite in the grid to the holding group at its origin.
			Transform backCard = _myDeckGrid.GetChild(0);

			backCard.parent = _myBackCardGroup;
			backCard.localPosition = Vector2.zero;
		}
		else if(tamer == BattleManager.en_tamer.opponentTamer)
		{
			Transform backCard = _opDeckGrid.GetChild(0);

			if(backCard == null)
				return;

			backCard.parent = _opBackCardGroup;
			backCard.localPosition = Vector2.zero;
		}
	}

	void CheckSkullCard(UIGrid deckGrid, BattleManager.en_tamer tamer)
	{
		int deckCount = 0;
		
		if(tamer == BattleManager.en_tamer.myTamer)			
		{

			deckCount = BattleBoard._myDeckZone.Count;
		}
		else if(tamer == BattleManager.en_tamer.opponentTamer)
		{
			deckCount = BattleBoard._opponentDeckZone.Count;
		}

		
		// With 10 or fewer cards left, the first deckCount sprites stay card backs and the rest
		// show skulls; with 3 cards and 5 sprites, sprites 0 to 2 are backs and 3 and 4 skulls.
		// Above 10 no sprite is changed.
		if(deckCount <= 10)
		{
			for (int i = 0; i < deckGrid.transform.childCount; i++)
			{
				if(deckCount > i)
				{
					deckGrid.GetChild(i).GetComponent<UISprite>().spriteName = "card_dummy2";
				}
				else
				{
					deckGrid.GetChild(i).GetComponent<UISprite>().spriteName = "skull_card";
				}
			}
		}
	}
}
