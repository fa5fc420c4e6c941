/*
 * Holds the battle's card zones as static WrapperList references, one per player and zone kind.
 * Awake locates them by finding scene objects named after en_zoneIndex members. FindZone maps an
 * enum value to its list. The MoveCard overloads use it to take a card out of one list and add it
 * to another, and ChangeCardView then sets the card's visibility, collider and scale for the
 * destination. Because the fields are static, Awake must have run before any lookup. Separate
 * methods dim the main light and move chosen creatures onto a highlight layer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BattleBoard : Singleton<BattleBoard> {
	/// <summary>
	/// none is -1 and the rest count up from 0 (ZoneMyDeck) to 11 (ZoneOpTrap). Awake finds scene
	/// objects by these member names, so each name must match one.
	/// </summary>
	public enum en_zoneIndex
	{
		none = -1,
		//me
		ZoneMyDeck,
		ZoneMyHand,
		ZoneMyBattle,
		ZoneMyTamer,
		ZoneMyTomb,
		ZoneMyTrap,
		//opponent
		ZoneOpDeck,	
		ZoneOpHand,
		ZoneOpBattle,
		ZoneOpTamer,
		ZoneOpTomb,
		ZoneOpTrap
	}
	
	/* 대결중에 사용하는 리스트 */
	public static List<GameObject> _allCard = null;								// 게임에 포함된 모든 카드
	
	public GameObject _mainLight;
	
	//aura
	public static List<GameObject> _myAuraList;
	public static List<GameObject> _opponentAuraList;
	
	//함정 발동 delegate 관련
	public static List<Card> _myTrapCardList;
	public static List<Card> _opponentTrapCardList;
	
	public static WrapperList _myDeckZone;
	public static WrapperList _myHandZone;	
	public static WrapperList _myBattleZone;
	public static WrapperList _myTamerZone;
	public static WrapperList _myTombZone;
	public static WrapperList _myTrapZone;
	
	public static WrapperList _opponentDeckZone;
	public static WrapperList _opponentHandZone;	
	public static WrapperList _opponentBattleZone;
	public static WrapperList _opponentTamerZone;
	public static WrapperList _opponentTombZone;
	public static WrapperList _opponentTrapZone;
	
	public static GameObject CardInfo;	
	
	public Transform centerObject;
	
	
	#region 초기화
	
	
	/// <summary>
	/// GameObject.Find returns null for an absent or inactive object, and GetComponent on that
	/// throws, so all twelve zone objects must be active when this runs. Each Awake also resets the
	/// static lists.
	/// </summary>
	void Awake() 																							// 초기화
	{	
		_allCard = new List<GameObject>();
		
		_myAuraList = new List<GameObject>();
		_opponentAuraList = new List<GameObject>();
		_myTrapCardList = new List<Card>();
		_opponentTrapCardList = new List<Card>();
		_myDeckZone = GameObject.Find(en_zoneIndex.ZoneMyDeck.ToString()).GetComponent<WrapperList>();
		_myHandZone = GameObject.Find(en_zoneIndex.ZoneMyHand.ToString()).GetComponent<WrapperList>();
		_myBattleZone = GameObject.Find(en_zoneIndex.ZoneMyBattle.ToString()).GetComponent<WrapperList>();
		_myTamerZone = GameObject.Find(en_zoneIndex.ZoneMyTamer.ToString()).GetComponent<WrapperList>();
		_myTombZone = GameObject.Find(en_zoneIndex.ZoneMyTomb.ToString()).GetComponent<WrapperList>();
		_myTrapZone = GameObject.Find(en_zoneIndex.ZoneMyTrap.ToString()).GetComponent<WrapperList>();
		
		_opponentDeckZone = GameObject.Find(en_zoneIndex.ZoneOpDeck.ToString()).GetComponent<WrapperList>();
		_opponentHandZone = GameObject.Find(en_zoneIndex.ZoneOpHand.ToString()).GetComponent<WrapperList>();
		_opponentBattleZone = GameObject.Find(en_zoneIndex.ZoneOpBattle.ToString()).GetComponent<WrapperList>();
		_opponentTamerZone = GameObject.Find(en_zoneIndex.ZoneOpTamer.ToString()).GetComponent<WrapperList>();
		_opponentTombZone = GameObject.Find(en_zoneIndex.ZoneOpTomb.ToString()).GetComponent<WrapperList>();
		_opponentTrapZone = GameObject.Find(en_zoneIndex.ZoneOpTrap.ToString()).GetComponent<WrapperList>();
	}

	
	#endregion
	
	#region 이동, 복사
	
	//일반 이동
	public void MoveCard(en_zoneIndex previousZone, int index, en_zoneIndex targetZone) 							// 특정 존A, B, C에 있는 카드를 다른 존 D로 이동
	{
		// Any exception, such as from an index outside the source zone or a zone with no list, is
		// swallowed and the move stops at that step.
		try
		{
			WrapperList formerZone = FindZone(previousZone);
			GameObject card = formerZone._zone[index];
			formerZone.Remove(card);									
			FindZone(targetZone).Add(card, -1);
			ChangeCardView(card, targetZone);
		}
		catch (Exception)
		{
		}
	}
	
	public void MoveCard(GameObject card, en_zoneIndex targetZone, int targetIndex = -1)
	{
		// The source zone comes from the card's own zone_index, so that value must match where the
		// card currently sits.
		WrapperList previous = FindZone(card.GetComponent<Card>().zone_index);
		previous.Remove(card);
		// A targetIndex equal to BattleManager.NONE falls back to the -1 index the other overload
		// uses; any other value goes to WrapperList.Add as given.
		if( targetIndex != BattleManager.NONE )
		{
			WrapperList target = FindZone( targetZone );
			target.Add( card, targetIndex );
		}
		else
		{
			FindZone(targetZone).Add(card, -1);
		}
		
		ChangeCardView(card, targetZone);
	}
	
	/// <summary>
	/// Only the two hand zones and the opponent deck get view changes; cards moved anywhere else
	/// keep their current state.
	/// </summary>
	public void ChangeCardView(GameObject card, en_zoneIndex targetZone)
	{
		if(targetZone == en_zoneIndex.ZoneMyHand)
		{
			card.SetActive(true);
			card.GetComponent<BoxCollider>().enabled = true;
			card.transform.localScale = Vector3.one;
			card.transform.localEulerAngles = Vector3.zero;
			// On turn 0 a card entering the player's hand is placed at a fixed world position face
			// up; on later turns it is set to card_back.
			if( Singleton<TurnManager>.GetInstance._turnCount == 0)
			{
				card.transform.position = new Vector3(15f, -1.4f, -5f);
				card.GetComponent<Card>().SetCardViewState(CardElements.en_cardview.card_front);
			}
			else
			{
				card.GetComponent<Card>().SetCardViewState(CardElements.en_cardview.card_back);
			}
		}
		else if(targetZone == en_zoneIndex.ZoneOpHand)
		{
			card.SetActive(true);
			card.GetComponent<BoxCollider>().enabled = false;
			card.GetComponent<Card>().SetCardViewState(CardElements.en_cardview.card_back);
			card.transform.localScale = Vector3.one * Singleton<BattleManager>.GetInstance.uiCardSort.OPHANDZONE_CARD_CARD_SIZE;
		}
		else if(targetZone == en_zoneIndex.ZoneOpDeck)
		{
			card.GetComponent<Card>().SetCardViewState(CardElements.en_cardview.card_back);
			card.transform.localScale = Vector3.one * Singleton<BattleManager>.GetInstance.uiCardSort.OPHANDZONE_CARD_CARD_SIZE;
		}
	}
	
	
	#endregion
	#region 카드 정렬
	
	/// <summary>
	/// none or any other unlisted value returns null, which callers receive without a check.
	/// </summary>
	public static WrapperList FindZone(en_zoneIndex zoneIndex)
	{
		switch(zoneIndex)
		{
		case en_zoneIndex.ZoneMyDeck:
			return _myDeckZone;
		case en_zoneIndex.ZoneMyHand:
			return _myHandZone;
		case en_zoneIndex.ZoneMyBattle:			
			return _myBattleZone;
		case en_zoneIndex.ZoneMyTamer:
			return _myTamerZone;
		case en_zoneIndex.ZoneMyTomb:
			return _myTombZone;
		case en_zoneIndex.ZoneMyTrap:
			return _myTrapZone;
		case en_zoneIndex.ZoneOpDeck:					// 테이머 배틀 적용 2014-6-11
			return _opponentDeckZone;
		case en_zoneIndex.ZoneOpHand:
			return _opponentHandZone;
		case en_zoneIndex.ZoneOpBattle:
			return _opponentBattleZone;
		case en_zoneIndex.ZoneOpTamer:
			return _opponentTamerZone;
		case en_zoneIndex.ZoneOpTomb:
			return _opponentTombZone;
		case en_zoneIndex.ZoneOpTrap:
			return _opponentTrapZone;
		}
		return null;
	}
	
	#endregion	
	
	#region 조명
	
	//조명 바꾸기
	public void ChangeMainLight(bool lightOn, List<GameObject> creatureList)
	{
		FadeInOutMainLight(lightOn);
		// During the tutorial (stage below 5), if the opponent tamer is in the list and the named
		// creature clone exists, that clone is added so it is highlighted with the tamer.
		if(Singleton<GameData>.GetInstance.user.tutorial<5 && creatureList.Contains(Singleton<BattleManager>.GetInstance.tamer_op) && GameObject.Find("Creature_00042_0_prefab(Clone)") != null)
		{
			// 오골몬을 체크리스트에 추가해준다.
			creatureList.Add(GameObject.Find("Creature_00042_0_prefab(Clone)")) ;
			
			
		}
		
		for(int index = 0; index <creatureList.Count; index++)
		{
			if(lightOn)
			{
				GameUtiles.ChangeLayersRecursively(creatureList[index].transform, GameUtiles.en_layer.HighLightLayer.ToString() );
			}
			else
			{
				GameUtiles.ChangeLayersRecursively(creatureList[index].transform, GameUtiles.en_layer.Default.ToString() );
			}
		}
		
		if(Singleton<GameData>.GetInstance.user.tutorial<5)
		{
			
			// Takes the clone back out of the caller's list; Remove does nothing when it was never
			// added or Find returned null.
			creatureList.Remove(GameObject.Find("Creature_00042_0_prefab(Clone)")) ;
		}
	}
	public void FadeInOutMainLight(bool isFadeIn)
	{
		float start = _mainLight.GetComponent<Light>().intensity;
		// Highlighting creatures dims the scene: lightOn fades intensity from its current value to
		// 0 over 0.5 seconds, and off fades it to 0.8.
		float end = isFadeIn?0f:0.8f;
		
		iTween.ValueTo(_mainLight, iTween.Hash("from", start, "to", end, "time", 0.5f, "onupdate", "UpdateFade", "onupdatetarget", this.gameObject ) );
	}
	
	/// <summary>
	/// iTween calls this by name through onupdate on this gameObject each frame of the ValueTo,
	/// passing the interpolated intensity.
	/// </summary>
	public void UpdateFade( float offset )
	{
		_mainLight.GetComponent<Light>().intensity = offset;
	}

	#endregion
}
