/*
 * Keeps fourteen card filter flags, loads them from a semicolon-separated PlayerPrefs string, and
 * turns the deck scene's card list into CompareList, the sequence numbers that pass the flags.
 * InitializeCardList copies the deck scene's allcardList into AllDeck and sorts each card into
 * buckets with AddFilterItem. CreateFilterList then subtracts every card matched by a cleared
 * flag, and SendCompareList passes the result to the deck scene. ApplySetting stores a new flag
 * string and rebuilds from the AllDeck already held. SortByTamer and SortByMana narrow a caller's
 * card list using the buckets and CompareList, and both return the shared tempCardinfo list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
/**
 * @brief deck 리스트를 갖고 있읍시다.
 */
public class MydeckCardSortList : MonoBehaviour
{
	/// <summary>
	/// A true flag keeps matching cards. The four _isTamer_ flags act on non-monster cards of one
	/// attribute, the six attribute flags on every card of that attribute, and the four type flags
	/// on one card type.
	/// </summary>
	public bool	_isTamer_fire = false;
	public bool	_isTamer_water = false;
	public bool _isTamer_earth = false;
	public bool _isTamer_wind = false;
	public bool _isfire = false;
	public bool _iswater = false;
	public bool _isearth = false;
	public bool _iswind = false;
	public bool _islight = false;
	public bool _isdark = false;
	public bool _isdragon = false;
	public bool _ismonster = false;
	public bool _ismagic = false;
	public bool _istrap = false;
	
	/// <summary>
	/// Buckets of card sequence numbers, filled only by AddFilterItem; a tamer bucket holds fire,
	/// water, earth or wind cards that are not monsters.
	/// </summary>
	List<int> Tamer_Fire_List = new List<int>();
	List<int> Tamer_Water_List = new List<int>();
	List<int> Tamer_Earth_List = new List<int>();
	List<int> Tamer_Wind_List = new List<int>();
	
	List<int> Attribute_Earth_List = new List<int>();
	List<int> Attribute_Wind_List = new List<int>();
	List<int> Attribute_Water_List = new List<int>();
	List<int> Attribute_Fire_List = new List<int>();
	List<int> Attribute_Light_List = new List<int>();
	List<int> Attribute_Dark_List = new List<int>();
	
	List<int> Sort_Dragon_List = new List<int>();
	List<int> Sort_Monster_List = new List<int>();
	List<int> Sort_Magic_List = new List<int>();
	List<int> Sort_Trap_List = new List<int>();
	
	/// <summary>
	/// Built without duplicates by CreateFilterList; SortByMana, and SortByTamer's fallback query,
	/// keep only cards whose sequence is listed here.
	/// </summary>
	public List<int> CompareList = new List<int>();
	
	List<CardInfo> AllDeck = new List<CardInfo>();
	/// <summary>
	/// Scratch list returned by SortByTamer and SortByMana and cleared on entry by them and by
	/// CreateFilterList, so a list returned earlier is emptied by the next such call.
	/// </summary>
	List<CardInfo> tempCardinfo = new List<CardInfo>();
	
	void AllListClear()
	{
		Tamer_Fire_List.Clear();
		Tamer_Water_List.Clear();
		Tamer_Earth_List.Clear();
		Tamer_Wind_List.Clear();
		
		Attribute_Fire_List.Clear();
		Attribute_Water_List.Clear();
		Attribute_Wind_List.Clear();
		Attribute_Earth_List.Clear();
		Attribute_Light_List.Clear();
		Attribute_Dark_List.Clear();
		
		Sort_Dragon_List.Clear();
		Sort_Monster_List.Clear();
		Sort_Magic_List.Clear();
		Sort_Trap_List.Clear();
	}
	
	void Awake()
	{
		AllListClear();
		
		SetFilterOption();
	}
	
	void SetFilterOption()
	{
		// Fields are read by position in the order OnButtonDown_Apply writes them: four tamer
		// flags, then fire, water, wind, earth, light, dark, then dragon, monster, magic, trap. A
		// field is true only when it equals "True".
		string[] str = PlayerPrefs.GetString("Detailsort",null).Split(';');
		{
			// An empty stored string splits to one empty field and resets every flag to true; a
			// non-empty first field needs at least fourteen fields to be read.
			if(str != null && str[0] != string.Empty)
			{
				_isTamer_fire = (str[0] == "True")? true : false;
				_isTamer_water = (str[1] == "True")? true : false;
				_isTamer_earth = (str[2] == "True")? true : false;
				_isTamer_wind = (str[3] == "True")? true : false;
				_isfire = (str[4] == "True")? true : false;
				_iswater = (str[5] == "True")? true : false;
				_iswind = (str[6] == "True")? true : false;
				_isearth = (str[7] == "True")? true : false;
				_islight = (str[8] == "True")? true : false;
				_isdark = (str[9] == "True")? true : false;
				_isdragon = (str[10] == "True")? true : false;
				_ismonster = (str[11] == "True")? true : false;
				_ismagic = (str[12] == "True")? true : false;
				_istrap = (str[13] == "True")? true : false;
			}
			else
			{
				SetOriginOption();
			}
		}
	}	
	/// <summary>
	/// Makes CreateFilterList remove nothing; PlayerPrefs is left unchanged.
	/// </summary>
	public void SetOriginOption()
	{
		_isTamer_fire = true;
		_isTamer_water = true;
		_isTamer_earth = true;
		_isTamer_wind = true;
		_isfire = true;
		_iswater = true;
		_isearth = true;
		_iswind = true;
		_islight = true;
		_isdark = true;
		_isdragon = true;
		_ismonster = true;
		_ismagic = true;
		_istrap = true;
	}
	/**
	 * @brief Deck의 allcardList를 받아서 필터 db에 채워넣는다.
	 */
	public void InitializeCardList()
	{
		// This snapshot is what later ApplySetting calls filter; the deck list is not read again
		// there.
		AllDeck.Clear();
		AllDeck.AddRange(CardDeckSetScene.GetInstance.allcardList);
		
		SetFilterOption();
		
		// AddFilterItem only appends, so without this clear a second call would list each sequence
		// twice.
		AllListClear();
		
		for(int i=0; i < AllDeck.Count; ++i)
		{
			AddFilterItem(AllDeck[i]);
		}
		
		// 리스트를 만들고 보내라..
		CreateFilterList();
		SendCompareList();
	}

	/// <summary>
	/// Ignores the flags and does not rebuild the buckets: CompareList becomes the sequences of
	/// cards flagged _disassemble, in deck order.
	/// </summary>
	public void SetDisassembleCardList()
	{
		CompareList.Clear();
		AllDeck.Clear();
		AllDeck.AddRange(CardDeckSetScene.GetInstance.allcardList);
 
		for(int i=0;i<AllDeck.Count;++i)
		{
			if(AllDeck[i]._disassemble)
				CompareList.Add(AllDeck[i]._seq);
		}

		SendCompareList();
	}
	
	public void SetIncludeAllExceptStarterCardList()
	{
		CompareList.Clear();
		var m_included = AssetManager.GetInstance._cardDictionary;
		foreach(KeyValuePair<int/*idx*/, List<string[]>> item in m_included)
		{
			// Column 9 of the first row is parsed as an integer and any non-zero value counts as
			// true, so "0" leaves the key out and "1" adds it; a non-numeric value throws from
			// Convert.ToInt32.
			if(Convert.ToBoolean(Convert.ToInt32(item.Value[0][9])))
			{
				int _seq =  item.Key;
				CompareList.Add(_seq);
			}
		}
		SendCompareList();
	}
	
	/// <summary>
	/// str must use the semicolon format SetFilterOption reads; it is applied to the AllDeck
	/// already held.
	/// </summary>
	public void ApplySetting(string str)
	{
	
		PlayerPrefs.SetString("Detailsort", str);
			
		SetFilterOption();
		
		// 리스트를 만들고 보내라..
		CreateFilterList();
		SendCompareList();
	}
	
	/// <summary>
	/// A card goes into at most one attribute bucket and one type bucket, plus a tamer bucket when
	/// it is fire, water, earth or wind and not a monster. A fire magic card lands in the fire
	/// attribute, magic and fire tamer buckets; a fire monster only in the fire attribute and
	/// monster buckets; a light card never in a tamer bucket.
	/// </summary>
	public void AddFilterItem(CardInfo _cardinfo)
	{
		switch(_cardinfo._attribute)
		{
			case CardElements.en_attribute.fire : Attribute_Fire_List.Add(_cardinfo._seq); break;
			case CardElements.en_attribute.water : Attribute_Water_List.Add(_cardinfo._seq); break;
			case CardElements.en_attribute.earth : Attribute_Earth_List.Add(_cardinfo._seq); break;
			case CardElements.en_attribute.wind : Attribute_Wind_List.Add(_cardinfo._seq); break;
			case CardElements.en_attribute.light : Attribute_Light_List.Add(_cardinfo._seq); break;
			case CardElements.en_attribute.dark : Attribute_Dark_List.Add(_cardinfo._seq); break;
		}
		switch(_cardinfo._type)
		{
			case CardElements.en_type.dragon : Sort_Dragon_List.Add(_cardinfo._seq); break;
			case CardElements.en_type.monster : Sort_Monster_List.Add(_cardinfo._seq); break;
			case CardElements.en_type.magic : Sort_Magic_List.Add(_cardinfo._seq); break;
			case CardElements.en_type.trap : Sort_Trap_List.Add(_cardinfo._seq); break;
		}
		
		if(_cardinfo._attribute == CardElements.en_attribute.fire && _cardinfo._type != CardElements.en_type.monster)
			Tamer_Fire_List.Add(_cardinfo._seq);
			
		if(_cardinfo._attribute == CardElements.en_attribute.water && _cardinfo._type != CardElements.en_type.monster)
			Tamer_Water_List.Add(_cardinfo._seq);
			
		if(_cardinfo._attribute == CardElements.en_attribute.earth && _cardinfo._type != CardElements.en_type.monster)
			Tamer_Earth_List.Add(_cardinfo._seq);
			
		if(_cardinfo._attribute == CardElements.en_attribute.wind && _cardinfo._type != CardElements.en_type.monster)
			Tamer_Wind_List.Add(_cardinfo._seq);
	}
	
	public void CheckListCount()
	{
	}
	
	/// <summary>
	/// These Compare methods only subtract from tempCardinfo, which CreateFilterList fills first;
	/// cards already absent are passed over by the Contains check.
	/// </summary>
	public void CompareTamer(CardElements.en_attribute _comparetype)
	{
		var file  = from AllDeckitem in AllDeck
					where AllDeckitem._attribute == _comparetype && AllDeckitem._type != CardElements.en_type.monster
					select AllDeckitem;
		foreach(CardInfo item in file)
		{
			if(tempCardinfo.Contains(item))
				tempCardinfo.Remove(item);
		}
	}
	public void CompareAttribute(CardElements.en_attribute _comparetype)
	{
		var file  = from AllDeckitem in AllDeck
					where AllDeckitem._attribute == _comparetype
					select AllDeckitem;
		foreach(CardInfo item in file)
		{
			if(tempCardinfo.Contains(item))
				tempCardinfo.Remove(item);
		}
	}
	
	public void CompareType(CardElements.en_type _comparetype)
	{
		var file  = from AllDeckitem in AllDeck
					where AllDeckitem._type == _comparetype
					select AllDeckitem;
		foreach(CardInfo item in file)
		{
			if(tempCardinfo.Contains(item))
				tempCardinfo.Remove(item);
		}
	}
	
	public void CompareMaterial(int _comparetype)
	{
		var file  = from AllDeckitem in AllDeck
					where AllDeckitem._activePoint == _comparetype
					select AllDeckitem;
		foreach(CardInfo item in file)
		{
			if(tempCardinfo.Contains(item))
				tempCardinfo.Remove(item);
		}
	}
	
	/// <summary>
	/// Starts from every AllDeck card and removes what each cleared flag matches, so a card stays
	/// only if no cleared flag matches it. With _isfire false and _istrap true a fire trap is still
	/// removed; with only _isTamer_fire false, fire monsters stay while other fire cards go.
	/// </summary>
	public void CreateFilterList()
	{
		CompareList.Clear();
		tempCardinfo.Clear();
		tempCardinfo.InsertRange(0,AllDeck);

		if(_isTamer_fire == false)			CompareTamer(CardElements.en_attribute.fire);
		if(_isTamer_water == false)			CompareTamer(CardElements.en_attribute.water);
		if(_isTamer_earth == false)			CompareTamer(CardElements.en_attribute.earth);
		if(_isTamer_wind == false)			CompareTamer(CardElements.en_attribute.wind);
		
		if(_isfire == false)				CompareAttribute(CardElements.en_attribute.fire);
		if(_iswater == false)				CompareAttribute(CardElements.en_attribute.water);
		if(_isearth == false)				CompareAttribute(CardElements.en_attribute.earth);
		if(_iswind == false)				CompareAttribute(CardElements.en_attribute.wind);
		if(_islight == false)				CompareAttribute(CardElements.en_attribute.light);
		if(_isdark == false)				CompareAttribute(CardElements.en_attribute.dark);
		
		if(_isdragon == false)				CompareType(CardElements.en_type.dragon);
		if(_ismonster == false)				CompareType(CardElements.en_type.monster);
		if(_ismagic == false)				CompareType(CardElements.en_type.magic);
		if(_istrap == false)				CompareType(CardElements.en_type.trap);

		foreach(CardInfo item in tempCardinfo)
		{
			if(!CompareList.Contains(item._seq))
				CompareList.Add(item._seq);
		}
	} // 완성
	
	/// <summary>
	/// Index 1 to 4 selects the fire, water, earth or wind tamer group and 5 selects monsters.
	/// Because tempCardinfo is cleared first, passing in a list this method or SortByMana returned
	/// gives an empty result.
	/// </summary>
	public List<CardInfo> SortByTamer(List<CardInfo> _compareList, int _CompareTameridx)
	{
		List<CardInfo> templist = _compareList;
		IEnumerable<CardInfo> query = null;
		tempCardinfo.Clear();
		
		List<int> tempcardlist = new List<int>();

		// MANUFACTURE mode filters the caller's list directly, without buckets or CompareList;
		// index 6 keeps every card and values outside 1 to 6 return an empty list.
		if( DeckUIAniManager.GetInstance.bBookEditMode == BookMode.MANUFACTURE )
		{
			for(int i = 0; i < templist.Count; ++i)
			{
				if(_CompareTameridx == 1)
				{
					if(templist[i]._attribute == CardElements.en_attribute.fire &&
					   templist[i]._type != CardElements.en_type.monster)
						tempCardinfo.Add(templist[i]);
				}
				else if(_CompareTameridx == 2)
				{
					if(templist[i]._attribute == CardElements.en_attribute.water &&
					   templist[i]._type != CardElements.en_type.monster)
						tempCardinfo.Add(templist[i]);
				}
				else if(_CompareTameridx == 3)
				{
					if(templist[i]._attribute == CardElements.en_attribute.earth &&
					   templist[i]._type != CardElements.en_type.monster)
						tempCardinfo.Add(templist[i]);
				}
				else if(_CompareTameridx == 4)
				{
					if(templist[i]._attribute == CardElements.en_attribute.wind &&
					   templist[i]._type != CardElements.en_type.monster)
						tempCardinfo.Add(templist[i]);
				}	
				else if(_CompareTameridx == 5)
				{
					if(templist[i]._type == CardElements.en_type.monster)
						tempCardinfo.Add(templist[i]);
				}
				else if(_CompareTameridx == 6)
				{
					tempCardinfo.Add(templist[i]);	
				}
			}
			return tempCardinfo;
		}
		
		// Index 0 or below leaves tempcardlist empty, so nothing matches. Each matched sequence is
		// removed from tempcardlist, so one bucket entry matches at most one input card;
		// CompareList is not checked here.
		if(_CompareTameridx <= 5)
		{
			if(_CompareTameridx == 1)
				tempcardlist.AddRange(Tamer_Fire_List);
			else if(_CompareTameridx == 2)
				tempcardlist.AddRange(Tamer_Water_List);
			else if(_CompareTameridx == 3)
				tempcardlist.AddRange(Tamer_Earth_List);
			else if(_CompareTameridx == 4)
				tempcardlist.AddRange(Tamer_Wind_List);
			else if(_CompareTameridx == 5)
				tempcardlist.AddRange(Sort_Monster_List);

			foreach(CardInfo temp in templist)
			{
				for(int j = 0; j < tempcardlist.Count; ++j)
				{
					// In DISASSEMBLE mode a grade 0 card leaves the loop at once and is never
					// added.
					if( DeckUIAniManager.GetInstance.bBookEditMode == BookMode.DISASSEMBLE && (int)temp._grade == 0 )
						break;

					if(temp._seq == tempcardlist[j])
					{
						tempCardinfo.Add(temp);
						tempcardlist.RemoveAt(j);
						break;
					}
				}
			}
		}
		else if(_CompareTameridx > 5)
		{
            if( CardDeckSetScene.GetInstance != null )
            {
                if( DeckUIAniManager.GetInstance.bBookEditMode == BookMode.EDIT ||
                    DeckUIAniManager.GetInstance.bBookEditMode == BookMode.EDITSET )
                {
                    // The edit tamer index is zero-based, so 0 picks the fire group and 3 the wind
                    // group; monsters are added in every case.
                    int _tamerattributenum = CardDeckSetScene.GetInstance.GetEditTamerIndex() + 1;

                    if(_tamerattributenum == 1)		tempcardlist.AddRange(Tamer_Fire_List);
                    else if(_tamerattributenum == 2)tempcardlist.AddRange(Tamer_Water_List);
                    else if(_tamerattributenum == 3)tempcardlist.AddRange(Tamer_Earth_List);
                    else if(_tamerattributenum == 4)tempcardlist.AddRange(Tamer_Wind_List);

                    tempcardlist.AddRange(Sort_Monster_List);

                    if( DeckUIAniManager.GetInstance.bBookEditMode == BookMode.DISASSEMBLE )
                    {
                        string[] defaultstrc = GameData.GetInstance.cards._defaultCard.Trim().Split(','); 

                        for(int i = 0; i < defaultstrc.Length; ++i)
                        {
                            if(tempcardlist.Contains(int.Parse(defaultstrc[i])))
                                tempcardlist.Remove(int.Parse(defaultstrc[i]));
                        }
                    }
                    foreach(CardInfo temp in templist)
                    {
                        for(int j = 0; j < tempcardlist.Count; ++j)
                        {
                            if( DeckUIAniManager.GetInstance.bBookEditMode == BookMode.DISASSEMBLE && (int)temp._grade == 0 )
                                break;

                            if(temp._seq == tempcardlist[j])
                            {
                                tempCardinfo.Add(temp);
                                tempcardlist.RemoveAt(j);
                                break;
                            }
                        }
                    }
                }
				else
				{
					// attribute를 0으로 지정했을때 빈값으로 detect하지 못하는 상황때문에 else에 값을 넣지 않으면 몰입도 조정 리스트가 show 되지 않고 hide가 되는 오류때문에 부여
					query  = from AllDeckitem in templist
							 where AllDeckitem._attribute > 0
							 select AllDeckitem;
				}
            }
		}

		// Only the fallback query reaches this loop. With no CardDeckSetScene instance and an
		// index above 5, query stays null and the result is empty.
		if(query == null)
			query = null;
		else
		foreach(CardInfo _cardinfo in query)
		{
			if(CompareList.Contains(_cardinfo._seq))
				tempCardinfo.Add(_cardinfo);
		}
		return tempCardinfo;
	}
	
	/// <summary>
	/// Values 0 to 5 keep mana equal to the value plus one, so 2 keeps mana 3; 6 keeps mana 7 and
	/// above; values above 6 keep every card ordered by _align; -1 falls into the first branch and
	/// keeps mana 0. Kept cards must also be in CompareList.
	/// </summary>
	public List<CardInfo> SortByMana(List<CardInfo> _tempList, int _CompareMana)
	{
		List<CardInfo> templist = _tempList;
		IEnumerable<CardInfo> query = null;
		tempCardinfo.Clear();
		
		if(_CompareMana < 6)
		{
			// The query is deferred and only runs in the loop below, after tempCardinfo has been
			// cleared.
			query  = from AllDeckitem in templist
					where AllDeckitem._mana == _CompareMana+1
					select AllDeckitem;
		}
		else if(_CompareMana == 6) // 7 이상
		{
			query  = from AllDeckitem in templist
					where AllDeckitem._mana >= _CompareMana+1
					select AllDeckitem;
		}
		else
		{
			query  = from AllDeckitem in templist
					 orderby AllDeckitem._align
					 select AllDeckitem;
		}
		
		if(query == null)
			query = null;
		else
		foreach(CardInfo _cardinfo in query)
		{
			if(CompareList.Contains(_cardinfo._seq))
				tempCardinfo.Add(_cardinfo);
		}
		
		return tempCardinfo;
	}
	
	/// <summary>
	/// Does nothing without a CardDeckSetScene instance; otherwise the scene's coroutine is started
	/// on this component and receives the CompareList field itself.
	/// </summary>
	public void SendCompareList()
	{
		if(CardDeckSetScene.GetInstance != null)
			StartCoroutine(CardDeckSetScene.GetInstance.MakeAllcardFiltList(CompareList));
	}
}
