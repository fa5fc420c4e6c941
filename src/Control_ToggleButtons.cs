/*
 * Tracks which cards are marked new, sorted into five lists, and shows per-list counts and a total
 * on six filter toggle labels. The set is loaded in Start from the PlayerPrefs key NewCardList as
 * comma-separated numbers. RemoveNewCardseq shrinks it and writes the rest back to the same key,
 * and CheckNewCard queries it. The remaining methods place and animate the filter buttons by book
 * mode and by _toggleidx, a one-based index in which MAX_TamerToggleVal selects the last button.
 * pCardDeckSetUtil is taken from CardDeckSetScene in Awake and is read by Start and by every
 * layout method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Control_ToggleButtons : MonoBehaviour {

	/// <summary>
	/// Label index 0 to 3 holds the fire, water, earth and wind counts, index 4 monsters and index
	/// 5 the total.
	/// </summary>
	public GameObject[]	ToggleButton_Filter = new GameObject[6];	//6개
	public GameObject[]	ToggleButton_Filter_Under = new GameObject[6];	//6개
	public UILabel[]	ToggleButton_Label = new UILabel[6];	//6개

	/// <summary>
	/// Each list holds sequence numbers without duplicates, because every add first checks
	/// Contains.
	/// </summary>
	List <int>	_newCardSeqList_Elun;
	List <int>	_newCardSeqList_Ruby;
	List <int>	_newCardSeqList_Stony;
	List <int>	_newCardSeqList_Kir;
	List <int>	_newCardSeqList_Monster;

	private CardDeckSetUtil pCardDeckSetUtil;

	/// <summary>
	/// Button index is _toggleidx - 1, so the start value MAX_TamerToggleVal selects the last
	/// button.
	/// </summary>
	public int _toggleidx;

	// Use this for initialization
	void Awake () {
		pCardDeckSetUtil = Singleton<CardDeckSetScene>.GetInstance.pCardDeckSetUtil;
	}
	void Start()
	{
		SetNewCardList();

		_toggleidx = pCardDeckSetUtil.MAX_TamerToggleVal;
		ToggleButton_Filter[5].transform.localPosition = new Vector3(0, ToggleButton_Filter[5].transform.localPosition.y, 0);
	}

	/// <summary>
	/// Parsing stops at the first empty entry. For example, "12,40," splits into "12", "40" and "",
	/// and only two cards load. An empty preference yields a single empty entry, so nothing loads.
	/// </summary>
	void SetNewCardList()
	{
		string templist = PlayerPrefs.GetString("NewCardList", string.Empty);
		string[] temp = templist.Trim().Split(',');

		_newCardSeqList_Elun		= new List<int> ();
		_newCardSeqList_Ruby		= new List<int> ();
		_newCardSeqList_Stony		= new List<int> ();
		_newCardSeqList_Kir			= new List<int> ();
		_newCardSeqList_Monster		= new List<int> ();
		
		for(int i=0; i<temp.Length; ++i)
		{
			if(temp[i] == string.Empty || temp[i] == ",")
				break;

			List<string[]> cardvalue = new List<string[]>();
			// If the number is not a key, TryGetValue sets cardvalue to null and the next
			// cardvalue[0] throws.
			Singleton<AssetManager>.GetInstance._cardDictionary.TryGetValue(System.Convert.ToInt32(temp[i].ToString()), out cardvalue);
			
			CardInfo card		= new CardInfo();
			card.InitializeCardInfo(cardvalue[0]);
			// Monsters are grouped by type alone and stored as the parsed number. Other cards are
			// grouped by attribute and stored as card._seq. Attributes outside the four cases are
			// not counted.
			switch(card._type)
			{
			case CardElements.en_type.monster:
				if(!_newCardSeqList_Monster.Contains(System.Convert.ToInt32(temp[i].ToString())))
				{
					_newCardSeqList_Monster.Add(System.Convert.ToInt32(temp[i].ToString()));
				}
				break;
				
			default:
			{
				switch(card._attribute)
					{
					case CardElements.en_attribute.fire:
						if(!_newCardSeqList_Elun.Contains(card._seq))
						{
							_newCardSeqList_Elun.Add(card._seq);
						}
						break;
					case CardElements.en_attribute.water:
						if(!_newCardSeqList_Ruby.Contains(card._seq))
						{
							_newCardSeqList_Ruby.Add(card._seq);
						}
						break;
					case CardElements.en_attribute.earth:
						if(!_newCardSeqList_Stony.Contains(card._seq))
						{
							_newCardSeqList_Stony.Add(card._seq);
						}
						break;
					case CardElements.en_attribute.wind:
						if(!_newCardSeqList_Kir.Contains(card._seq))
						{
							_newCardSeqList_Kir.Add(card._seq);
						}
						break;
					}
				}break;
			}
		}
		
		RefreshNewCardCntUI();
	}

	/// <summary>
	/// Each label is hidden when its count is zero and otherwise shows the count. Label 5 shows the
	/// sum of all five lists.
	/// </summary>
	void RefreshNewCardCntUI()
	{
		if(_newCardSeqList_Elun.Count == 0)
			ToggleButton_Label[0].gameObject.SetActive(false);
		else
		{
			ToggleButton_Label[0].gameObject.SetActive(true);
			ToggleButton_Label[0].text = _newCardSeqList_Elun.Count.ToString();
		}
		
		if(_newCardSeqList_Ruby.Count == 0)
			ToggleButton_Label[1].gameObject.SetActive(false);
		else
		{
			ToggleButton_Label[1].gameObject.SetActive(true);
			ToggleButton_Label[1].text = _newCardSeqList_Ruby.Count.ToString();
		}
		
		if(_newCardSeqList_Stony.Count == 0)
			ToggleButton_Label[2].gameObject.SetActive(false);
		else
		{
			ToggleButton_Label[2].gameObject.SetActive(true);
			ToggleButton_Label[2].text = _newCardSeqList_Stony.Count.ToString();
		}
		
		if(_newCardSeqList_Kir.Count == 0)
			ToggleButton_Label[3].gameObject.SetActive(false);
		else
		{
			ToggleButton_Label[3].gameObject.SetActive(true);
			ToggleButton_Label[3].text = _newCardSeqList_Kir.Count.ToString();
		}
		
		if(_newCardSeqList_Monster.Count == 0)
			ToggleButton_Label[4].gameObject.SetActive(false);
		else
		{
			ToggleButton_Label[4].gameObject.SetActive(true);
			ToggleButton_Label[4].text = _newCardSeqList_Monster.Count.ToString();
		}

		int total = _newCardSeqList_Elun.Count+_newCardSeqList_Ruby.Count+_newCardSeqList_Stony.Count+_newCardSeqList_Kir.Count+_newCardSeqList_Monster.Count;
		if(total == 0)
			ToggleButton_Label[5].gameObject.SetActive(false);
		else
		{
			ToggleButton_Label[5].gameObject.SetActive(true);
			ToggleButton_Label[5].text = total.ToString();
		}
	}
	
	/// <summary>
	/// Routes by type and attribute the same way SetNewCardList does. It then rebuilds the saved
	/// string in list order: fire, water, earth, wind, monster. For example, fire [3] and monster
	/// [9] save as "3,9", so the saved order can differ from the order first read. A sequence
	/// number not in its list leaves the lists unchanged, but the string is still rewritten.
	/// </summary>
	public void RemoveNewCardseq(CardElements.en_attribute _en_attr, CardElements.en_type _en_type, int _seq)
	{
		switch(_en_type)
		{
		case CardElements.en_type.monster:
			if(_newCardSeqList_Monster.Contains(_seq))
			{
				_newCardSeqList_Monster.Remove(_seq);
			}
			break;
			
		default:
		{
			switch(_en_attr)
				{
				case CardElements.en_attribute.fire:
					if(_newCardSeqList_Elun.Contains(_seq))
					{
						_newCardSeqList_Elun.Remove(_seq);
					}
					break;
				case CardElements.en_attribute.water:
					if(_newCardSeqList_Ruby.Contains(_seq))
					{
						_newCardSeqList_Ruby.Remove(_seq);
					}
					break;
				case CardElements.en_attribute.earth:
					if(_newCardSeqList_Stony.Contains(_seq))
					{
						_newCardSeqList_Stony.Remove(_seq);
					}
					break;
				case CardElements.en_attribute.wind:
					if(_newCardSeqList_Kir.Contains(_seq))
					{
						_newCardSeqList_Kir.Remove(_seq);
					}
					break;
				}
			}break;
		}

		string listToSave = string.Empty;
		for(int i=0; i<_newCardSeqList_Elun.Count; ++i)
		{
			if(listToSave.Trim() == string.Empty || listToSave.Trim() == string.Empty)
			{
				listToSave += _newCardSeqList_Elun[i].ToString();
			}
			else
			{
				listToSave += "," + (_newCardSeqList_Elun[i].ToString());
			}
		}
		for(int i=0; i<_newCardSeqList_Ruby.Count; ++i)
		{
			if(listToSave.Trim() == string.Empty || listToSave.Trim() == string.Empty)
			{
				listToSave += _newCardSeqList_Ruby[i].ToString();
			}
			else
			{
				listToSave += "," + (_newCardSeqList_Ruby[i].ToString());
			}
		}
		for(int i=0; i<_newCardSeqList_Stony.Count; ++i)
		{
			if(listToSave.Trim() == string.Empty || listToSave.Trim() == string.Empty)
			{
				listToSave += _newCardSeqList_Stony[i].ToString();
			}
			else
			{
				listToSave += "," + (_newCardSeqList_Stony[i].ToString());
			}
		}
		for(int i=0; i<_newCardSeqList_Kir.Count; ++i)
		{
			if(listToSave.Trim() == string.Empty || listToSave.Trim() == string.Empty)
			{
				listToSave += _newCardSeqList_Kir[i].ToString();
			}
			else
			{
				listToSave += "," + (_newCardSeqList_Kir[i].ToString());
			}
		}
		for(int i=0; i<_newCardSeqList_Monster.Count; ++i)
		{
			if(listToSave.Trim() == string.Empty || listToSave.Trim() == string.Empty)
			{
				listToSave += _newCardSeqList_Monster[i].ToString();
			}
			else
			{
				listToSave += "," + (_newCardSeqList_Monster[i].ToString());
			}
		}
		
		PlayerPrefs.SetString("NewCardList", listToSave);

		RefreshNewCardCntUI();
	}

	/// <summary>
	/// Linear search of only the list that the type and attribute route to. It returns false for
	/// attributes outside the four cases.
	/// </summary>
	public bool CheckNewCard(CardElements.en_attribute _en_attr, CardElements.en_type _en_type, int _seq)
	{
		switch(_en_type)
		{
		case CardElements.en_type.monster:
			for(int i=0; i<_newCardSeqList_Monster.Count; ++i)
			{
				if(_newCardSeqList_Monster[i] == _seq)
				{
					return true;
				}
			}
			break;
			
		default:
		{
			switch(_en_attr)
				{
				case CardElements.en_attribute.fire:
					for(int i=0; i<_newCardSeqList_Elun.Count; ++i)
					{
						if(_newCardSeqList_Elun[i] == _seq)
						{
							return true;
						}
					}
					break;
				case CardElements.en_attribute.water:
					for(int i=0; i<_newCardSeqList_Ruby.Count; ++i)
					{
						if(_newCardSeqList_Ruby[i] == _seq)
						{
							return true;
						}
					}
					break;
				case CardElements.en_attribute.earth:
					for(int i=0; i<_newCardSeqList_Stony.Count; ++i)
					{
						if(_newCardSeqList_Stony[i] == _seq)
						{
							return true;
						}
					}
					break;
				case CardElements.en_attribute.wind:
					for(int i=0; i<_newCardSeqList_Kir.Count; ++i)
					{
						if(_newCardSeqList_Kir[i] == _seq)
						{
							return true;
						}
					}
					break;
				}
			}break;
		}

		return false;
	}

	/// <summary>
	/// Puts every button at x -25, with the last one at y 220, and hides every underline. It then
	/// pulses the last button's parent, even though that button's underline stays hidden.
	/// </summary>
	public void Refresh_ToogleButtons()
	{
		for(int i=0; i<pCardDeckSetUtil.MAX_TamerToggleVal; i++)
		{
			if(i == pCardDeckSetUtil.MAX_TamerToggleVal - 1)
				ToggleButton_Filter[i].transform.localPosition = new Vector3(-25, 220, 0);
			else
				ToggleButton_Filter[i].transform.localPosition = new Vector3(-25, ToggleButton_Filter[i].transform.localPosition.y, 0);
			
			ToggleButton_Filter_Under[i].SetActive(false);
		}

		StartCoroutine(ToggleChooseAni(ToggleButton_Filter_Under[pCardDeckSetUtil.MAX_TamerToggleVal - 1]));
	}

	/// <summary>
	/// Grows the parent to 1.3 over 0.2 s, waits 0.3 s so that tween ends, then settles it at 1.1,
	/// which stays as the chosen size.
	/// </summary>
	IEnumerator ToggleChooseAni(GameObject obj)
	{
		TweenScale tScale = TweenScale.Begin(obj.transform.parent.gameObject, 0.2f, Vector3.one*1.3f);
		tScale.method = UITweener.Method.Linear;
		tScale.eventReceiver = gameObject;
		
		yield return new WaitForSeconds(0.3f);
		
		TweenScale tScale2 = TweenScale.Begin(obj.transform.parent.gameObject, 0.3f, Vector3.one*1.1f);
		tScale2.method = UITweener.Method.Linear;
		tScale2.eventReceiver = gameObject;
		
	}

	/// <summary>
	/// In EDIT mode, only the last button, the second-to-last button and the edit tamer's button
	/// stay at x -25, and the rest move to x -150. In other modes, all buttons sit at -25. For
	/// example, with MAX_TamerToggleVal 6 and _toggleidx 6, button 5 then moves to (0, 220) and
	/// shows its underline.
	/// </summary>
	public void RefreshFilterManaButtons()
	{
		if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.EDIT)
		{
			for(int i=0; i<pCardDeckSetUtil.MAX_TamerToggleVal; i++)
			{
				if(i == pCardDeckSetUtil.MAX_TamerToggleVal - 1)
					ToggleButton_Filter[i].transform.localPosition = new Vector3(-25, 220, 0);
				else if(i == pCardDeckSetUtil.MAX_TamerToggleVal - 2)
					ToggleButton_Filter[i].transform.localPosition = new Vector3(-25, ToggleButton_Filter[i].transform.localPosition.y, 0);
				else if(i == Singleton<CardDeckSetScene>.GetInstance.GetEditTamerIndex())
					ToggleButton_Filter[i].transform.localPosition = new Vector3(-25, ToggleButton_Filter[i].transform.localPosition.y, 0);
				else
					ToggleButton_Filter[i].transform.localPosition = new Vector3(-150, ToggleButton_Filter[i].transform.localPosition.y, 0);
				
				ToggleButton_Filter_Under[i].SetActive(false);
			}
		}

		if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode != BookMode.EDIT)
		{
			for(int i=0; i<pCardDeckSetUtil.MAX_TamerToggleVal; i++)
			{
				if(i == pCardDeckSetUtil.MAX_TamerToggleVal - 1)
				{
					ToggleButton_Filter[i].transform.localPosition = new Vector3(-25, 220, 0);
					ToggleButton_Filter_Under[i].SetActive(false);
				}
				else
				{
					ToggleButton_Filter[i].transform.localPosition = new Vector3(-25, ToggleButton_Filter[i].transform.localPosition.y, 0);
					ToggleButton_Filter_Under[i].SetActive(false);
				}
			}
		}

		// _toggleidx must lie in 1..MAX_TamerToggleVal, because it is used minus one as an array
		// index.
		if(_toggleidx != pCardDeckSetUtil.MAX_TamerToggleVal)
			ToggleButton_Filter[_toggleidx - 1].transform.localPosition = new Vector3(0, ToggleButton_Filter[_toggleidx - 1].transform.localPosition.y, 0);
		else
			ToggleButton_Filter[_toggleidx - 1].transform.localPosition = new Vector3(0, 220, 0);
		
		ToggleButton_Filter_Under[_toggleidx - 1].SetActive(true);

		StartCoroutine(ToggleChooseAni(ToggleButton_Filter_Under[_toggleidx - 1]));
	}

	/// <summary>
	/// In EDIT mode, the edit tamer's button goes to y 150 and the second-to-last to y 80 after 1.1
	/// s. The last goes to y 220 and the rest to x -150 after 0.1 s. Other modes stack buttons 70
	/// apart from y 150, so i = 3 lands at -60, with the last at y 220. The 1.4 s wait covers the
	/// 1.1 s delay plus the 0.1 s tweens before the final layout.
	/// </summary>
	public IEnumerator SuffleToggle()
	{
		for(int i=0; i<pCardDeckSetUtil.MAX_TamerToggleVal; i++)
		{
			// Guarantees a TweenPosition, so the GetComponent calls below and on the enable line
			// find one.
			if(ToggleButton_Filter[i].GetComponent<TweenPosition>() == null)
				ToggleButton_Filter[i].AddComponent<TweenPosition>();
			
			TweenPosition tweenPosition = ToggleButton_Filter[i].GetComponent<TweenPosition>();
			
			if(Singleton<DeckUIAniManager>.GetInstance.bBookEditMode == BookMode.EDIT)
			{
				if(i == Singleton<CardDeckSetScene>.GetInstance.GetEditTamerIndex())
				{
					tweenPosition = TweenPosition.Begin(ToggleButton_Filter[i], 0.1f, new Vector3(-25, 150, 0));
					tweenPosition.method = pCardDeckSetUtil.linear_method;
					tweenPosition.delay = 1.1f;
				}
				else if(i == pCardDeckSetUtil.MAX_TamerToggleVal - 2)
				{
					tweenPosition = TweenPosition.Begin(ToggleButton_Filter[i], 0.1f, new Vector3(-25, 80, 0));
					tweenPosition.method = pCardDeckSetUtil.linear_method;
					tweenPosition.eventReceiver = gameObject;
					tweenPosition.delay = 1.1f;
				}
				else if(i == pCardDeckSetUtil.MAX_TamerToggleVal - 1)
				{
					tweenPosition = TweenPosition.Begin(ToggleButton_Filter[i], 0.1f, new Vector3(-25, 220, 0));
					tweenPosition.method = pCardDeckSetUtil.linear_method;
					tweenPosition.eventReceiver = gameObject;
					tweenPosition.delay = 0.1f;
				}
				else
				{
					tweenPosition = TweenPosition.Begin(ToggleButton_Filter[i], 0.1f, new Vector3(-150, ToggleButton_Filter[i].transform.localPosition.y, 0));
					tweenPosition.method = pCardDeckSetUtil.linear_method;
					tweenPosition.eventReceiver = gameObject;
					tweenPosition.delay = 0.1f;
				}
			}
			else
			{
				if(i == pCardDeckSetUtil.MAX_TamerToggleVal - 1)
				{
					tweenPosition = TweenPosition.Begin(ToggleButton_Filter[i], 0.1f, new Vector3(-25, 220, 0));
					tweenPosition.method = pCardDeckSetUtil.linear_method;
					tweenPosition.eventReceiver = gameObject;
					tweenPosition.delay = 1.1f;
				}
				else
				{
					tweenPosition = TweenPosition.Begin(ToggleButton_Filter[i], 0.1f, new Vector3(-25, 150 - i*70, 0));
					tweenPosition.method = pCardDeckSetUtil.linear_method;
					tweenPosition.eventReceiver = gameObject;
					tweenPosition.delay = 1.1f;
					
				}
			}
			ToggleButton_Filter[i].GetComponent<TweenPosition>().enabled = true;
		}
		
		yield return new WaitForSeconds(1.4f);

		RefreshFilterManaButtons();
	}

	/// <summary>
	/// Stores the index unchecked, and the next RefreshFilterManaButtons uses it to pick a button.
	/// </summary>
	public void SetToogleIndex(int idx)
	{
		_toggleidx = idx;
	}

	public int GetToogleIndex()
	{
		return _toggleidx;
	}
}
