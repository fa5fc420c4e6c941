/*
 * Builds and refreshes one character's progress from a key/value dictionary and keeps its chosen
 * deck in PlayerPrefs. The constructor and Refresh read the same keys, keep the current value for
 * any absent key, and throw on non-numeric text; both rebuild deckList and reload the deck index.
 * AddExp and SetMainDeck then change state in place.
 */
using System;
using System.Collections.Generic;

public class Character_tamer {
	private readonly int MaxLevel = 20;

    public GameElements.en_character csn;
    #region Had chage doc
    public int score { get; set; }
	#endregion 
    public int level { get; set; }
    public float exp { get; set; }
    public int total_exp { get; set; }
    public int wp { get; set; }
    public int lp { get; set; }
    // 덱 및 스킬 정보
    public List<Deck> deckList { get; set; }
    private int _deckIndex { get; set; }

	public int _skillIndex { get; set; }

    public Character_tamer(Dictionary<string, System.Object> dict_character)
    {
        if (dict_character.ContainsKey("csn"))
        {
            csn = (GameElements.en_character)(int.Parse(dict_character["csn"].ToString()));
        }
        if (dict_character.ContainsKey("score"))
        {
            score = int.Parse(dict_character["score"].ToString());            
        }
        if (dict_character.ContainsKey("level"))
        {
            level = int.Parse(dict_character["level"].ToString());            
        }
        if (dict_character.ContainsKey("total_exp"))
        {
            total_exp = int.Parse(dict_character["total_exp"].ToString());               
        }
        if (dict_character.ContainsKey("exp"))
        {
            // exp is parsed as an integer, so its text must be a whole number.
            exp = int.Parse(dict_character["exp"].ToString());            
        }
        if (dict_character.ContainsKey("wp"))
        {
            wp = int.Parse(dict_character["wp"].ToString());            
        }
        if (dict_character.ContainsKey("lp"))
        {
            lp = int.Parse(dict_character["lp"].ToString());
        }
        // 초기값 설정
		if (level == 0)
        	level = 1;

        // Below tutorial counter 5 the stored choice is reset to -1 before being read back, so no
        // deck is selected.
        if (Singleton<GameData>.GetInstance.user.tutorial < 5)
        {
            _deckIndex = -1;
            UnityEngine.PlayerPrefs.SetInt("UsedDeckIndex" + (int)csn, -1);
        }
		// Key is UsedDeckIndex plus the numeric character value, one per character; -1 when
		// nothing is stored.
		_deckIndex = UnityEngine.PlayerPrefs.GetInt("UsedDeckIndex" + (int)csn, -1);
				
        deckList = new List<Deck>();
        // The deck key is required: a missing key throws, a non-list value fails in foreach, and
        // every element must be a dictionary.
        List<System.Object> dec = dict_character["deck"] as List<System.Object>;
        foreach (Dictionary<string, System.Object> temp in dec)
        {
            deckList.Add(new Deck(temp));
        }       
    }

	public void Refresh(Dictionary<string, System.Object> dict_character)
	{
		if (dict_character.ContainsKey("csn")) { csn = (GameElements.en_character)(int.Parse(dict_character["csn"].ToString())); }
        if (dict_character.ContainsKey("score")) { score = int.Parse(dict_character["score"].ToString()); }
        if (dict_character.ContainsKey("level")) { level = int.Parse(dict_character["level"].ToString()); }
        if (dict_character.ContainsKey("total_exp")) { total_exp = int.Parse(dict_character["total_exp"].ToString()); }
        if (dict_character.ContainsKey("exp")) { exp = int.Parse(dict_character["exp"].ToString()); }
        if (dict_character.ContainsKey("wp")) { wp = int.Parse(dict_character["wp"].ToString()); }
        if (dict_character.ContainsKey("lp")) { lp = int.Parse(dict_character["lp"].ToString()); }
        if (level == 0) { level = 1; }
        if (Singleton<GameData>.GetInstance.user.tutorial < 5)
        {
            _deckIndex = -1;
            UnityEngine.PlayerPrefs.SetInt("UsedDeckIndex" + (int)csn, -1);
        }
		_deckIndex = UnityEngine.PlayerPrefs.GetInt("UsedDeckIndex" + (int)csn, -1);
        deckList = new List<Deck>();
        List<System.Object> dec = dict_character["deck"] as List<System.Object>;
        foreach (Dictionary<string, System.Object> temp in dec)
        {
            deckList.Add(new Deck(temp));
        }   
	}

    public void AddExp(float _exp)
    {
		if (level == MaxLevel) return;
		
        exp += _exp;
        // Threshold is level*2+4: at level 3 with exp 9, adding 2 gives 11, which reaches 10, so
        // exp resets to 0 and level becomes 4, dropping the surplus; at most one level per call.
        if (exp >= (float)(level * 2 + 4))
        {
            exp = 0;
            level += 1;
			// Reaching 20 sets exp to the full threshold 44 so the bar shows complete.
			if (level == MaxLevel) exp = level * 2 + 4;
        }
      
    }

    public void SetMainDeck(int _editdeck)
    {
        _deckIndex = _editdeck;

		// Persists the choice immediately so the next constructor or Refresh reads it back.
		UnityEngine.PlayerPrefs.SetInt("UsedDeckIndex" + (int)csn, _deckIndex);
    }

    public int GetDeckIndex()
    {
        return _deckIndex;
    }

    public void SetMainSkill(int editskill)
    {
    }
}
