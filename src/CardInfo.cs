/*
 * Plain data record for one card. It is filled either from a row of string fields or by copying
 * another CardInfo. Cnt holds a count that starts at 1, and isIncludeDeck records whether the card
 * is in a deck.
 */
using UnityEngine;
using System;


public class CardInfo {
	
	public int _seq;
	public int _subSeq;
	public int _align;
	public string _cardName;
	public CardElements.en_type _type;
    public int _dragonID;
	public CardElements.en_attribute _attribute;
	public int _mana;
	public int _attackPoint;
	public int _healthPoint;
	public int _activePoint;
	public int _limit;
    public string _spine;
    public string _image;
	public string _comment;
    public bool _isCreature;
    public bool _disassemble;
    public bool _manufacture;
    public CardElements.en_grade _grade;
    public CardElements.en_material _material;
    public bool isIncludeDeck;

    /// <summary>
    /// The count starts at 1 for every new card and is carried over when one card is copied from
    /// another.
    /// </summary>
    int cnt;

	public CardInfo() {
	
		_seq = 0;
		_subSeq = 0;
		_align = 0;
		_cardName = string.Empty;
		_type = CardElements.en_type.dragon;
		_attribute = CardElements.en_attribute.non_Attribute;
		// -1 marks mana that has not been loaded yet.
		_mana = -1;
		_healthPoint = 0;
		_attackPoint = 0;
		_image = string.Empty;
		_comment = string.Empty;
		_grade = CardElements.en_grade.starter;
        _limit = 0;
        _disassemble = false;
        _manufacture = false;
        cnt = 1;
	}

    public int Cnt {
        get { return cnt; }
        set { cnt = value; }
    }

    /// <summary>
    /// Reads fixed column indexes: 0, 1, 3 to 14, 17, 18 and 21. The array therefore needs at least
    /// 22 entries, or this throws. Columns 2, 15, 16, 19 and 20 are skipped, and _dragonID, _spine,
    /// _material and cnt keep their current values. A numeric column that holds text makes
    /// Convert.ToInt32 throw.
    /// </summary>
    public void InitializeCardInfo(string[] arr_card_info) {

        _seq = Convert.ToInt32(arr_card_info[0]);
        _subSeq = Convert.ToInt32(arr_card_info[1]);
        _align = Convert.ToInt32(arr_card_info[3]);
        _cardName = arr_card_info[4];
        _type = GameUtiles.ParseEnum<CardElements.en_type>(arr_card_info[5]);
        _attribute = GameUtiles.ParseEnum<CardElements.en_attribute>(arr_card_info[6]);
        _mana = Convert.ToInt32(arr_card_info[10]);
        _grade = GameUtiles.ParseEnum<CardElements.en_grade>(arr_card_info[7]);
        // Columns 8 and 9 are read as numbers, and any nonzero value means true, so "2" counts as
        // true here.
        _disassemble = Convert.ToBoolean(Convert.ToInt32(arr_card_info[8]));
        _manufacture = Convert.ToBoolean(Convert.ToInt32(arr_card_info[9]));

        _attackPoint = Convert.ToInt32(arr_card_info[11]);
        _healthPoint = Convert.ToInt32(arr_card_info[12]);
        _activePoint = Convert.ToInt32(arr_card_info[13]);

        _limit = Convert.ToInt32(arr_card_info[14]);

        _image = arr_card_info[18];
        // Unlike columns 8 and 9, only exactly 1 counts as a creature, so "2" gives false.
        _isCreature = Convert.ToInt32(arr_card_info[17]) == 1 ? true : false;
        _comment = arr_card_info[21];

        // A row never says whether the card is in a deck, so membership always starts cleared.
        isIncludeDeck = false;  
    }

    public void InitializeCardInfo(CardInfo _cardinfo) {
        
        // Copies every field, including the count and deck membership. A null argument throws a
        // NullReferenceException on this first read.
        _seq = _cardinfo._seq;
        _subSeq = _cardinfo._subSeq;
        _align = _cardinfo._align;
        _cardName = _cardinfo._cardName;
        _type = _cardinfo._type;
        _dragonID = _cardinfo._dragonID;
        _attribute = _cardinfo._attribute;
        _mana = _cardinfo._mana;
        _grade = _cardinfo._grade;
        _disassemble = _cardinfo._disassemble;
        _manufacture = _cardinfo._manufacture;

        _attackPoint = _cardinfo._attackPoint;
        _healthPoint = _cardinfo._healthPoint;
        _activePoint = _cardinfo._activePoint;
        _spine = _cardinfo._spine;

        _image = _cardinfo._image;
        _isCreature = _cardinfo._isCreature;
        _material = _cardinfo._material;

        _limit = _cardinfo._limit;
        _comment = _cardinfo._comment;
        cnt = _cardinfo.cnt;
        isIncludeDeck = _cardinfo.isIncludeDeck;    
    }
	public void DebugInfo() {
	}
}
