/*
 * Counts game events until a card evolves. InitData sets the gauge maximum to the target count,
 * resets the count and subscribes OnCastEvent with BattleManager for the configured condition.
 * Each qualifying event raises the gauge. When the count reaches the target, the subscription is
 * removed, the card evolves and builds its next condition, and this component destroys itself.
 */
using UnityEngine;
using System.Collections;

public class EvolutionSkill : MonoBehaviour 
{
	public Struct_EvolutionInformation _evolution;

	public bool _isLock;
	public int _count;
	public Card _cardComponent;

	public void InitData(Struct_EvolutionInformation evolution)
	{
		_evolution = evolution;
		
		_isLock = false;
		_count = 0;
		_cardComponent = this.gameObject.GetComponent<Card>();

		_cardComponent.SetMaxGage(_evolution._probability);
		_cardComponent.SetEvolutionGage(_count);
		this.RegSkillCast();
	}

	/// <summary>
	/// The caster is stored relative to the card, but the subscription uses the local player's
	/// view: for an opponent-owned card, oneself becomes opponent and opponent becomes oneself. Any
	/// other owner leaves none.
	/// </summary>
	public void RegSkillCast()
	{
		EvolutionTable.en_condition condition = _evolution._condition;
		SkillElements.en_owner owner = SkillElements.en_owner.none;

		switch (_evolution._caster)
		{
			case SkillElements.en_owner.both:
				owner = SkillElements.en_owner.both;
				break;
			case SkillElements.en_owner.oneself:
				if (this._cardComponent.owner == BattleManager.en_tamer.myTamer)
				{
					owner = SkillElements.en_owner.oneself;
				}
				else if (this._cardComponent.owner == BattleManager.en_tamer.opponentTamer)
				{
					owner = SkillElements.en_owner.opponent;
				}
				break;
			case SkillElements.en_owner.opponent:
				if (this._cardComponent.owner == BattleManager.en_tamer.myTamer)
				{
					owner = SkillElements.en_owner.opponent;
				}
				else if (this._cardComponent.owner == BattleManager.en_tamer.opponentTamer)
				{
					owner = SkillElements.en_owner.oneself;
				}
				break;
			default:
				break;
		}
		Singleton<BattleManager>.GetInstance.SubscribeEvents_Evolution(this.OnCastEvent, condition, owner);
	}

	private IEnumerator OnCastEvent(GameObject sender)
	{
		// Events are ignored while locked, when the card is already queued for extinction, or at
		// zero or less health.
		if (!_isLock && !BattleData.preExtinctionList.Contains(this.gameObject) && this._cardComponent.currentHealthPoint > 0)
		{
			GageUP();
			// Reaching exactly the target triggers evolution: with a target of 3, the third
			// qualifying event evolves the card.
			if (_evolution._probability == _count)
			{
				// Unsubscribing first stops further events from counting while the evolution
				// coroutines run.
				yield return StartCoroutine(DestroyCondition());

				yield return StartCoroutine(this.GetComponent<Card>().Evolution());
				yield return StartCoroutine(this.GetComponent<Card>().MakeEvolutionCondition());
				Destroy(this); //진화 후 파괴!
			}
		}
	}

	private void DisabledEvent()
	{
		// Mirrors RegSkillCast so the same condition and owner pair is passed to the unsubscribe
		// call.
		EvolutionTable.en_condition condition = _evolution._condition;
		SkillElements.en_owner owner = SkillElements.en_owner.none;

		switch (_evolution._caster)
		{
			case SkillElements.en_owner.both:
				owner = SkillElements.en_owner.both;
				break;
			case SkillElements.en_owner.oneself:
				if (this._cardComponent.owner == BattleManager.en_tamer.myTamer)
				{
					owner = SkillElements.en_owner.oneself;
				}
				else if (this._cardComponent.owner == BattleManager.en_tamer.opponentTamer)
				{
					owner = SkillElements.en_owner.opponent;
				}
				break;
			case SkillElements.en_owner.opponent:
				if (this._cardComponent.owner == BattleManager.en_tamer.myTamer)
				{
					owner = SkillElements.en_owner.opponent;
				}
				else if (this._cardComponent.owner == BattleManager.en_tamer.opponentTamer)
				{
					owner = SkillElements.en_owner.oneself;
				}
				break;
			default:
				break;
		}
		Singleton<BattleManager>.GetInstance.UnsubscribeEvents_Evolution(this.OnCastEvent, condition, owner);
	}

	private void GageUP()
	{
		_count++;
		this.gameObject.GetComponent<Card>().SetEvolutionGage(_count);
}

	private void GageDOWN()
	{
		_count--;
		this.gameObject.GetComponent<Card>().SetEvolutionGage(_count);
}

	public IEnumerator DestroyCondition()
	{
		DisabledEvent();
		yield return null;
	}

	void OnDestroy()
	{
		
	}
}
