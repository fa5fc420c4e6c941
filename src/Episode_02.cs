using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// The practice opponent on the opponent's tamer. On its turns it plays through the battle
/// commands the player's moves go through (uc, uts, ac, stc, et), queued with SelfReceive in the
/// opponent's zones: cards it can pay for, the tamer skill, attacks, then the end of the turn.
/// While it is the turn player it also answers every target selection a skill asks for.
/// </summary>
public class Episode_02 : IArtificialIntelligence
{
	const int MAX_ACTION_PER_TURN = 30;
	const int MAX_BATTLEZONE = 8;
	public float thinkTime = 0.8f;

	bool isTamerSkillUsed;
	List<GameObject> usedCards = new List<GameObject>();

	// The last target list each card built. A skill that asks for a pick builds a new list just
	// before, so the card whose list changed last is the caster that waits for the pick.
	Dictionary<Card, List<GameObject>> skillTargetLists = new Dictionary<Card, List<GameObject>>();
	Card lastCaster;

	void Awake()
	{
		Singleton<BattleManager>.GetInstance._AI = this;
	}

	void Start()
	{
		TrackSkillTargetLists(false);
		StartCoroutine(AnswerSelectTarget());
	}

	public override void StartAI()
	{
		isTamerSkillUsed = false;
		usedCards.Clear();
		StartCoroutine(PlayTurn());
	}

	bool IsMyTurn
	{
		get { return Singleton<TurnManager>.GetInstance._turnPlayer == BattleManager.en_tamer.opponentTamer; }
	}

	bool IsGameOver
	{
		get
		{
			BattleManager battleManager = Singleton<BattleManager>.GetInstance;
			return battleManager.myTamerCompo.currentHealthPoint <= 0 || battleManager.opTamerCompo.currentHealthPoint <= 0;
		}
	}

	IEnumerator PlayTurn()
	{
		yield return StartCoroutine(WaitCommandDone());

		for (int i = 0; i < MAX_ACTION_PER_TURN && IsMyTurn && !IsGameOver; i++)
		{
			if (!UseCard() && !UseTamerSkill() && !Attack())
				break;
			yield return StartCoroutine(WaitCommandDone());
		}

		if (IsMyTurn && !IsGameOver)
			Send("et", null);
	}

	/// <summary>
	/// Waits until the battle queue is empty, its last handler has finished and no pick is pending.
	/// </summary>
	IEnumerator WaitCommandDone()
	{
		yield return new WaitForSeconds(thinkTime);
		NetworkManager_Game net = NetworkManager.GetInstance.compo_Game;
		while (net.q_Receive.Count > 0 || !net.isNextDo || !Singleton<BattleManager>.GetInstance._isSelectDone)
			yield return null;
	}

	#region Moves

	/// <summary>
	/// Plays the dearest card it can pay for, with the same checks CardUtils makes for the player.
	/// </summary>
	bool UseCard()
	{
		BattleManager battleManager = Singleton<BattleManager>.GetInstance;
		int mana = int.Parse(battleManager.opTamerCompo._thisTurn_Mana);
		Card best = null;
		GameObject bestTarget = null;

		for (int i = 0; i < BattleBoard._opponentHandZone.Count; i++)
		{
			Card card = BattleBoard._opponentHandZone._zone[i].GetComponent<Card>();
			if (usedCards.Contains(card.gameObject) || card.currentCost > mana || !CanAct(card))
				continue;
			if (card.GetIsCreature() && BattleBoard._opponentBattleZone.Count >= MAX_BATTLEZONE
				&& card.HasEvolution(BattleBoard._opponentBattleZone) == null)
				continue;

			GameObject target = null;
			Skill skill = battleManager.cardUtilsCompo.HasSKillOneTarget(card);
			if (skill != null)
			{
				target = PickTarget(Singleton<SkillUtils>.GetInstance.MakeSkillTargetList(card.gameObject, skill._skill.action[0], null), IsHarmful(skill._skill.action[0]));
				if (target == null)
					continue;
			}
			else if (card.information[card.evolutionPhase].type == CardElements.en_type.magic && card.skillList.Count > 0
				&& card.skillList[0]._skill.action[0].target.count == SkillElements.en_targetCount.randomOneTarget
				&& Singleton<SkillUtils>.GetInstance.MakeSkillTargetList_CountCheck(card.gameObject, card.skillList[0]._skill.action[0], null).Count <= 0)
			{
				continue;
			}

			if (best == null || card.currentCost > best.currentCost)
			{
				best = card;
				bestTarget = target;
			}
		}

		if (best == null)
			return false;

		usedCards.Add(best.gameObject);
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("sz", BattleBoard.en_zoneIndex.ZoneOpHand);
		param.Add("sci", BattleBoard._opponentHandZone.IndexOf(best.gameObject));
		AddTarget(param, bestTarget);
		Send("uc", param);
		return true;
	}

	/// <summary>
	/// Casts the tamer skill once a turn when the mana left pays for it.
	/// </summary>
	bool UseTamerSkill()
	{
		BattleManager battleManager = Singleton<BattleManager>.GetInstance;
		Tamer tamer = battleManager.opTamerCompo;
		if (isTamerSkillUsed || tamer.tamerSkill == null || tamer.tamerSkill.skill == null)
			return false;

		Struct_SkillActionInfo action = tamer.tamerSkill.skill._skill.action[0];
		if (tamer.tamerSkill.tamerSkillInfo.mana > int.Parse(tamer._thisTurn_Mana))
			return false;
		if (action.action == SkillElements.en_action.recall && BattleBoard._opponentBattleZone.Count >= MAX_BATTLEZONE)
			return false;

		GameObject target = null;
		if (action.target.count == SkillElements.en_targetCount.oneTarget)
		{
			target = PickTarget(Singleton<SkillUtils>.GetInstance.MakeSkillTargetList(battleManager.tamer_op, action, null), IsHarmful(action));
			if (target == null)
				return false;
		}

		isTamerSkillUsed = true;
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("who", Singleton<BattleData>.GetInstance._opNickName);
		AddTarget(param, target);
		Send("uts", param);
		return true;
	}

	/// <summary>
	/// Attacks with the first creature that can, at a target the attack rules allow.
	/// </summary>
	bool Attack()
	{
		List<GameObject> targets = new List<GameObject>();
		for (int i = 0; i < BattleBoard._opponentBattleZone.Count; i++)
		{
			Card attacker = BattleBoard._opponentBattleZone._zone[i].GetComponent<Card>();
			if (!CanAct(attacker) || attacker.currentAttackPoint <= 0 || attacker.currentHealthPoint <= 0)
				continue;

			Singleton<SkillValidation>.GetInstance.MakeAttackTargetList(ref targets, attacker.gameObject);
			GameObject target = PickAttackTarget(attacker, targets);
			if (target == null)
				continue;

			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("sz", BattleBoard.en_zoneIndex.ZoneOpBattle);
			param.Add("sci", i);
			AddTarget(param, target);
			Send("ac", param);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The player's tamer when the blow is lethal; else a creature it kills and survives, the
	/// strongest first; else the tamer; else (guardians only) the weakest.
	/// </summary>
	GameObject PickAttackTarget(Card attacker, List<GameObject> targets)
	{
		GameObject tamer = BattleBoard._myTamerZone._zone[0];
		bool canHitTamer = targets.Contains(tamer);
		if (canHitTamer && attacker.currentAttackPoint >= tamer.GetComponent<Card>().currentHealthPoint)
			return tamer;

		GameObject trade = null;
		GameObject weakest = null;
		for (int i = 0; i < targets.Count; i++)
		{
			if (targets[i] == tamer || TargetIndex(targets[i]) < 0)
				continue;
			Card card = targets[i].GetComponent<Card>();
			if (card.currentHealthPoint <= attacker.currentAttackPoint && card.currentAttackPoint < attacker.currentHealthPoint
				&& (trade == null || card.currentAttackPoint > trade.GetComponent<Card>().currentAttackPoint))
				trade = targets[i];
			if (weakest == null || card.currentHealthPoint < weakest.GetComponent<Card>().currentHealthPoint)
				weakest = targets[i];
		}

		if (trade != null)
			return trade;
		return canHitTamer ? tamer : weakest;
	}

	bool CanAct(Card card)
	{
		if (!card.CanMove || card.currentActivepoint <= 0 || card.isEvolutionShowing)
			return false;
		return card.skillEffectList.Find(s => s.effect == SkillElements.en_SkillEffect.LockActive) == null;
	}

	#endregion

	#region Target selection

	/// <summary>
	/// While the opponent is the turn player, nobody else answers a skill's pick, so this does:
	/// from the waiting caster's target list, or from the whole board when that is unknown.
	/// </summary>
	IEnumerator AnswerSelectTarget()
	{
		while (true)
		{
			TrackSkillTargetLists(true);

			if (IsMyTurn && !Singleton<BattleManager>.GetInstance._isSelectDone
				&& NetworkManager.GetInstance.compo_Game.q_Receive.Count == 0)
			{
				GameObject target = null;
				if (lastCaster != null)
					target = PickTarget(lastCaster.beforeSkillTargetList, IsHarmful(lastCaster));
				if (target == null)
					target = PickTarget(BoardTargets(), true);

				Dictionary<string, object> param = new Dictionary<string, object>();
				AddTarget(param, target);
				Send("stc", param);
			}
			yield return null;
		}
	}

	void TrackSkillTargetLists(bool markChanged)
	{
		BattleManager battleManager = Singleton<BattleManager>.GetInstance;
		List<Card> cards = new List<Card>(skillTargetLists.Keys);
		for (int i = 0; i < BattleBoard._allCard.Count; i++)
			cards.Add(BattleBoard._allCard[i].GetComponent<Card>());
		cards.Add(battleManager.myTamerCompo);
		cards.Add(battleManager.opTamerCompo);

		for (int i = 0; i < cards.Count; i++)
		{
			Card card = cards[i];
			if (card == null)
				continue;
			List<GameObject> list;
			if (!skillTargetLists.TryGetValue(card, out list) || list != card.beforeSkillTargetList)
			{
				skillTargetLists[card] = card.beforeSkillTargetList;
				if (markChanged && card.beforeSkillTargetList != null)
					lastCaster = card;
			}
		}
	}

	List<GameObject> BoardTargets()
	{
		List<GameObject> targets = new List<GameObject>(BattleBoard._myBattleZone._zone);
		targets.AddRange(BattleBoard._opponentBattleZone._zone);
		targets.Add(BattleBoard._myTamerZone._zone[0]);
		targets.Add(BattleBoard._opponentTamerZone._zone[0]);
		return targets;
	}

	/// <summary>
	/// Harmful actions go to the player's side, the others to its own; the strongest first.
	/// </summary>
	GameObject PickTarget(List<GameObject> candidates, bool isHarmful)
	{
		if (candidates == null)
			return null;

		BattleManager.en_tamer side = isHarmful ? BattleManager.en_tamer.myTamer : BattleManager.en_tamer.opponentTamer;
		GameObject best = null;
		bool bestOnSide = false;
		for (int i = 0; i < candidates.Count; i++)
		{
			if (candidates[i] == null || TargetIndex(candidates[i]) < 0)
				continue;
			Card card = candidates[i].GetComponent<Card>();
			bool onSide = card.owner == side;
			if (best == null || (onSide && !bestOnSide)
				|| (onSide == bestOnSide && card.currentAttackPoint > best.GetComponent<Card>().currentAttackPoint))
			{
				best = candidates[i];
				bestOnSide = onSide;
			}
		}
		return best;
	}

	bool IsHarmful(Card caster)
	{
		List<Skill> skills = new List<Skill>();
		if (caster.skillList != null)
			skills.AddRange(caster.skillList);
		Tamer tamer = caster as Tamer;
		if (tamer != null && tamer.tamerSkill != null)
			skills.Add(tamer.tamerSkill.skill);

		foreach (Skill skill in skills)
		{
			if (skill == null || skill._skill.action == null)
				continue;
			foreach (Struct_SkillActionInfo action in skill._skill.action)
			{
				if (action.target.count == SkillElements.en_targetCount.oneTarget)
					return IsHarmful(action);
			}
		}
		return true;
	}

	bool IsHarmful(Struct_SkillActionInfo action)
	{
		switch (action.action)
		{
		case SkillElements.en_action.damage:
		case SkillElements.en_action.extinction:
		case SkillElements.en_action.shiftDamage:
		case SkillElements.en_action.drainLife:
			return true;
		case SkillElements.en_action.addSkillEffect:
			return action.effect.type == SkillElements.en_type_Effect.deBuff;
		default:
			return false;
		}
	}

	#endregion

	#region Packets

	int TargetIndex(GameObject target)
	{
		WrapperList zone = BattleBoard.FindZone(target.GetComponent<Card>().zone_index);
		return zone == null ? -1 : zone.IndexOf(target);
	}

	void AddTarget(Dictionary<string, object> param, GameObject target)
	{
		param.Add("tz", target == null ? BattleBoard.en_zoneIndex.none : target.GetComponent<Card>().zone_index);
		param.Add("tci", target == null ? BattleManager.NONE : TargetIndex(target));
	}

	void Send(string subcmd, Dictionary<string, object> param)
	{
		Dictionary<string, object> obj = new Dictionary<string, object>();
		obj.Add("cmd", BattleData.en_packetType.battle);
		obj.Add("subcmd", subcmd);
		if (param != null)
			obj.Add("param", param);
		NetworkManager.GetInstance.compo_Game.SelfReceive(Json.Serialize(obj));
	}

	#endregion
}
