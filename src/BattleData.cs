using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// Who plays the battle and with what: both players' names, tamers, skills and decks, the shared
/// random seed and who moves first. Practice fills it in BattleManager; an online battle fills it
/// from the battle server's "login_game" reply, whose param holds "seed", "turn" (true when this
/// player moves first) and "my" and "op", each with nn, csn, si, lv and deck (card numbers in draw
/// order).
/// </summary>
public class BattleData : Singleton<BattleData> {

	public enum en_packetType { battle, system }

	/// <summary>
	/// Mission numbers that battle events count toward.
	/// </summary>
	public enum BattleResultElement
	{
		DamageToOpAvatar = 2,
		MonsterEvol = 3,
	}

	// 통신으로 전달된 대상
	public static GameObject communicationTargetCard;
	public static GameObject communicationAttackTarget;

	// 소멸 대기, 소멸 완료 카드
	public static List<GameObject> preExtinctionList = new List<GameObject>();
	public static List<GameObject> finishExtinctionList = new List<GameObject>();

	public int _battleRandomSeed = -1;
	/// <summary>
	/// true when this player moves first.
	/// </summary>
	public bool _battleTurn;

	public string _myNickName = string.Empty;
	public GameElements.en_character _myCsn;
	public int _myTamerSkillSeq;
	public List<List<string[]>> _myCardDeck = new List<List<string[]>>();

	public string _opNickName = string.Empty;
	public GameElements.en_character _opCsn;
	public int _opC_lv = 1;
	public int _opTamerSkillSeq;
	public List<List<string[]>> _opCardDeck = new List<List<string[]>>();

	void Awake()
	{
		if (transform.parent == null)
			DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Cards of an earlier battle are gone after a scene change, so the shared lists start empty.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		communicationTargetCard = null;
		communicationAttackTarget = null;
		preExtinctionList.Clear();
		finishExtinctionList.Clear();
	}

	public void SetBattleData(string data)
	{
		Dictionary<string, object> param = GetParam(data);
		if (param == null)
			return;

		if (param.ContainsKey("seed"))
			_battleRandomSeed = Convert.ToInt32(param["seed"].ToString());
		if (param.ContainsKey("turn"))
			_battleTurn = Convert.ToBoolean(param["turn"].ToString());

		Dictionary<string, object> me = param.ContainsKey("my") ? param["my"] as Dictionary<string, object> : null;
		if (me != null)
		{
			if (me.ContainsKey("nn"))	{ _myNickName = me["nn"].ToString(); }
			if (me.ContainsKey("csn"))	{ _myCsn = (GameElements.en_character)Convert.ToInt32(me["csn"].ToString()); }
			if (me.ContainsKey("si"))	{ _myTamerSkillSeq = Convert.ToInt32(me["si"].ToString()); }
			ReadDeck(me, _myCardDeck);
		}

		ReadOp(param);
	}

	/// <summary>
	/// Reads the opponent ("op") of a battle or room reply.
	/// </summary>
	public void setOpinfos(string data)
	{
		ReadOp(GetParam(data));
	}

	void ReadOp(Dictionary<string, object> param)
	{
		Dictionary<string, object> op = (param != null && param.ContainsKey("op")) ? param["op"] as Dictionary<string, object> : null;
		if (op == null)
			return;

		if (op.ContainsKey("nn"))	{ _opNickName = op["nn"].ToString(); }
		if (op.ContainsKey("csn"))	{ _opCsn = (GameElements.en_character)Convert.ToInt32(op["csn"].ToString()); }
		if (op.ContainsKey("si"))	{ _opTamerSkillSeq = Convert.ToInt32(op["si"].ToString()); }
		if (op.ContainsKey("lv"))	{ _opC_lv = Convert.ToInt32(op["lv"].ToString()); }
		ReadDeck(op, _opCardDeck);
	}

	static Dictionary<string, object> GetParam(string data)
	{
		Dictionary<string, object> root = Json.Deserialize(data) as Dictionary<string, object>;
		if (root == null || !root.ContainsKey("param"))
			return null;
		return root["param"] as Dictionary<string, object>;
	}

	/// <summary>
	/// The deck comes as a list of card numbers or as one string joined with ','.
	/// </summary>
	static void ReadDeck(Dictionary<string, object> user, List<List<string[]>> deck)
	{
		if (!user.ContainsKey("deck") || user["deck"] == null)
			return;

		List<object> cards = user["deck"] as List<object>;
		if (cards == null)
			cards = new List<object>(user["deck"].ToString().Split(','));

		deck.Clear();
		foreach (object cardNo in cards)
		{
			string no = cardNo.ToString().Trim();
			if (no != string.Empty)
				deck.Add(Singleton<AssetManager>.GetInstance._cardDictionary[Convert.ToInt32(no)]);
		}
	}
}
