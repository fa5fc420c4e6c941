/*
 * Runs a card's or tamer's skill as a chain of Unity coroutines, each step waiting for the
 * previous one. InitData stores the skill data and the sibling Card component. ActiveSkill then
 * either runs the actions at once or, for condition skills, subscribes OnCastEvent to the battle
 * events through RegSkillCast. ActiveSkillProc builds a target list for each action, and
 * ActionProc picks a single target when needed, plays particles, applies Action to each target and
 * records history. BattleData.communicationTargetCard is shared between steps: Action writes it
 * and later actions reuse it, until ActiveSkillProc clears it. DestroySkill undoes auras,
 * subscriptions and icons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill : MonoBehaviour
{
	/// <summary>
	/// Skill definition given to InitData; its type, castCondition, action array and linkSkill
	/// drive every method here.
	/// </summary>
	public Struct_SkillInfo _skill;
	/// <summary>
	/// Reset to false by InitData.
	/// </summary>
	public bool         _lockActive;

	/// <summary>
	/// The Card on the same GameObject, fetched in InitData; almost every method reads owner, stats
	/// or lists from it, so InitData must run before any of them.
	/// </summary>
	public Card 		_cardComponent;

	/// <summary>
	/// Runs each entry of _skill.action in array order, waiting for each one to finish before the
	/// next starts. isActiveParticle controls whether the skill-type intro effect plays before a
	/// targeted action.
	/// </summary>
	public IEnumerator ActiveSkillProc(bool isActiveParticle)
	{
		for (int i = 0; i < _skill.action.Length; i++)
		{
			// An action with no target goes straight to ActionProc without a list, so Action
			// receives a null target.
			if (_skill.action[i].target.target == SkillElements.en_target.none)
			{
				yield return StartCoroutine(ActionProc(_skill.action[i]));
			} else
			{
				// beforeTargetCard actions pass the previous action's list into
				// MakeSkillTargetList, so targets can carry over from one action to the next;
				// other targets build a fresh list. The result is stored on the card either way,
				// so a later action (or a linked skill in ActiveSkill) can see it.
				if(_skill.action[i].target.target != SkillElements.en_target.beforeTargetCard)
					_cardComponent.beforeSkillTargetList = SkillUtils.GetInstance.MakeSkillTargetList(gameObject, _skill.action[i]);
				else
					_cardComponent.beforeSkillTargetList = SkillUtils.GetInstance.MakeSkillTargetList(gameObject, _skill.action[i], _cardComponent.beforeSkillTargetList);

				// An empty target list skips the action and decrements the battle manager's
				// selection counter instead of running it.
				if(_cardComponent.beforeSkillTargetList.Count > 0)
				{
					if(isActiveParticle){
						// Only activeCondition and activeSummon play anything here; the other
						// skill types fall through with no delay.
						switch (_skill.type)
						{
							case SkillElements.en_type_Skill.none:

								break;

							case SkillElements.en_type_Skill.activeCondition:	// 초록 조건
								AudioManager.GetInstance.StartCoroutine(AudioManager.GetInstance.SetAudioClip("10_Ifthenskillaction"));

								AssetManager.GetInstance.LoadEffect("10_Ifthenskillaction", _cardComponent.conditionIcon.transform, Vector3.zero, false, true);
								// Waits so the condition effect is shown before the action's own
								// particles start.
								yield return new WaitForSeconds(1.3f);
								break;

							case SkillElements.en_type_Skill.activeExtinction:	// 보라 소멸 유발시
								break;

							case SkillElements.en_type_Skill.activeSummon:	// 유대기연 ( Bond histories )
								// 몬터 필드로 소환되면
								yield return new WaitForSeconds(0.2f);
								AssetManager.GetInstance.LoadEffect("12_Shout", null, _cardComponent.transform.position + Vector3.back * 0f, false, true);
								yield return new WaitForSeconds(0.5f);
								break;

							case SkillElements.en_type_Skill.activeUnderAttack:	// 회색 공격받을 시
								break;

							case SkillElements.en_type_Skill.tamerSkill:
								break;

							case SkillElements.en_type_Skill.linkSkill:
								break;
						}
					}
					// The same list object is passed in, so the narrowing to one target that
					// ActionProc may do is also kept in beforeSkillTargetList.
					yield return StartCoroutine(ActionProc(_skill.action[i], _cardComponent.beforeSkillTargetList));
				} else
                {
					BattleManager.GetInstance._isSelectCount--;
                }
			}
		}
		// Cleared once all actions have run, so the next skill does not reuse a target picked by
		// this one.
		BattleData.communicationTargetCard = null;
		yield return null;
	}

	/// <summary>
	/// Applies one action. With no list it calls Action once with a null target; with a list it may
	/// first narrow the list to a single target, then applies Action to every remaining entry.
	/// After that it waits 0.3 s, refreshes the hand highlight and records a history entry.
	/// </summary>
	IEnumerator ActionProc(Struct_SkillActionInfo action, List<GameObject> targetCardList = null)
	{
		// Transforms of the targets actually hit, collected for the history entry.
		List<Transform> effectCards = new List<Transform>();

		if(targetCardList == null)
		{
			yield return StartCoroutine(Action(action));
		} else
		{
			// 타겟지정이 필요한 skill
			if(action.target.count == SkillElements.en_targetCount.oneTarget)
			{
				// A target left by an earlier action of the same skill (Action stores its target)
				// is reused without asking again.
				if(BattleData.communicationTargetCard == null)
				{
					// When the cancel flag is already set, no selection happens and the list is
					// left as built.
					if(!BattleManager.GetInstance._isUseCardCancel)
					{
						// The highlight is drawn only on the local player's turn.
						if(TurnManager.GetInstance._turnPlayer == BattleManager.en_tamer.myTamer)
						{
							BattleManager.GetInstance.drawHighlight.EnableHighlightCreature(gameObject, targetCardList, true);
						}

						// Waits until a target is chosen; the choice comes back in
						// BattleData.communicationTargetCard.
						yield return StartCoroutine(BattleManager.GetInstance.SelectSkillTarget(_skill.comment));

						// The flag is checked again because it can change during the selection.
						if(!BattleManager.GetInstance._isUseCardCancel)
						{
							targetCardList.Clear();
							targetCardList.Add(BattleData.communicationTargetCard);
						} else
						{
							if(targetCardList.Count > 0)
							{
								// After a cancel, a random candidate is chosen instead. Next(0,
								// Count) returns 0 to Count-1, so with 3 candidates the index is
								// 0, 1 or 2.
								BattleData.communicationTargetCard = targetCardList[GameData.random.Next(0, targetCardList.Count)];
								BattleManager.GetInstance.CheckSkillTarget(BattleData.communicationTargetCard);

								targetCardList.Clear();
								targetCardList.Add(BattleData.communicationTargetCard);
							}
						}

						BattleManager.GetInstance.drawHighlight.DisabledCreatureHighlight(gameObject);
					}
				} else
				{
					// Narrows the list to the reused target, so the action hits only that card.
					targetCardList.Clear();
					targetCardList.Add(BattleData.communicationTargetCard);
				}
			}

			// Particle 발사
			if(action.target.count == SkillElements.en_targetCount.all && targetCardList.Count > 0)
			{
				// Multi-target actions fire one particle toward the first target before the loop,
				// and Action then skips its own particle. Single-target actions get their particle
				// inside Action.
				yield return StartCoroutine(SkillParticle.GetInstance.ActiveParticle(gameObject, action.particle, targetCardList[0]));
			}

			for(int i = 0; i < targetCardList.Count; i++)
			{
				// Each target is fully processed, including its animations, before the next one
				// starts.
				yield return StartCoroutine(Action(action, targetCardList[i]));

				// The stats UI is refreshed by tag, because tamers and cards use different
				// components.
				if(targetCardList[i].CompareTag(BattleManager.en_tag.card.ToString()))
					targetCardList[i].GetComponent<Card>().RefreshStatsUI();
				else if(targetCardList[i].CompareTag(BattleManager.en_tag.tamer.ToString()))
					targetCardList[i].GetComponent<Tamer>().RefreshStatsUI();
			}

			for(int i = 0; i < targetCardList.Count; i++)
			{
				effectCards.Add(targetCardList[i].transform);
			}
		}

		// A short pause after the actions, before the hand highlight is redrawn.
		yield return new WaitForSeconds(0.3f);

		BattleManager.GetInstance.drawHighlight.HandZoneHighLight();

		// Actions of type none leave no history entry.
		if(action.type != SkillElements.en_type_Action.none)
		{
			if(action.action != SkillElements.en_action.addSkillEffect)
			{
				BattleHistoryControl.GetInstance.CreateHistorySeq(transform, effectCards, BattleHistoryControl.en_HistoryType.spell, action.action);
			} else
			{
				BattleHistoryControl.GetInstance.CreateHistorySeq(transform, effectCards, BattleHistoryControl.en_HistoryType.spell, action.action);
			}
		}
	}

	/// <summary>
	/// Plays the per-target particle unless the action hits all targets, then hands off to the
	/// routine that matches action.action and waits for it. Actions with no case, or with an empty
	/// case, do nothing beyond the particle.
	/// </summary>
	public IEnumerator Action(Struct_SkillActionInfo action, GameObject target = null)
	{
		if(action.target.count != SkillElements.en_targetCount.all)
		{
			yield return StartCoroutine(SkillParticle.GetInstance.ActiveParticle(gameObject, action.particle, target));
		}

		switch(action.action)
		{
			case SkillElements.en_action.none:
				break;

			case SkillElements.en_action.damage:
				yield return StartCoroutine(Damage(action, target));
				break;

			case SkillElements.en_action.addSkillEffect:
				yield return StartCoroutine(AddSkillEffect(action, target));
				break;

			case SkillElements.en_action.extinction:
				yield return StartCoroutine(extinction(action, target));
				break;

			case SkillElements.en_action.recall:
				yield return StartCoroutine(Recall(action));
				break;

			case SkillElements.en_action.shiftDamage:
				yield return StartCoroutine(ShiftDamage(action, target));
				break;

			case SkillElements.en_action.drawCard:
				yield return StartCoroutine(DrawCard(action, target));
				break;

			case SkillElements.en_action.getCard:
				yield return StartCoroutine(GetCard(action, target));
				break;

			case SkillElements.en_action.recovery:
				yield return StartCoroutine(Recovery(action, target));
				break;

			case SkillElements.en_action.transformation:
                yield return StartCoroutine(Transformation(action, target));
                break;

			case SkillElements.en_action.attackOpponentTamer:
				yield return StartCoroutine(AttackOpponentTamer(action, target));
				break;

			case SkillElements.en_action.drainLife:
                break;

			case SkillElements.en_action.randomEnchantment:
                yield return StartCoroutine(RandomEnchantment(action, target));
                break;

			case SkillElements.en_action.evolutionGageUP:
				break;

			case SkillElements.en_action.resurrection:
				yield return StartCoroutine(resurrection(action));
				break;

			case SkillElements.en_action.copyATK:
                yield return StartCoroutine(CopyATK(action, target));
                break;

			case SkillElements.en_action.copyHP:
                yield return StartCoroutine(CopyHP(action, target));
                break;

			case SkillElements.en_action.copyATK_HP:
                yield return StartCoroutine(CopyATK_HP(action, target));
                break;

			case SkillElements.en_action.IncreaseAP:
                yield return StartCoroutine(IncreaseAP(action, target));
                break;

			case SkillElements.en_action.evolution:
                yield return StartCoroutine(Evolution(action, target));
                break;

            case SkillElements.en_action.transform:
                yield return StartCoroutine(TransformCreature(action, target));
                break;
        }
		
		// Stores the target, even when it is null, so a following oneTarget action in ActionProc
		// reuses it.
		BattleData.communicationTargetCard = target;
	}

	/// <summary>
	/// 랜덤 부여 스킬의 Action
	/// </summary>
	/// <returns>The enchantment.</returns>
	/// <param name="action">Action.</param>
	/// <param name="target">Target.</param>
	private IEnumerator RandomEnchantment(Struct_SkillActionInfo action, GameObject target)
	{
		// Two distinct values from 1 to 4 (Next's upper bound is exclusive). Each value is passed
		// to MakeSkillEffect to build an effect.
		int[] seq = new int[2];
		// choose 2 random number
		seq[0] = GameData.random.Next(1, 5);
		// Draws again until the second value differs. For example, if the first is 3 and the draw
		// gives 3, it redraws and might get 1, giving {3, 1}.
		while(true){
            seq[1] = GameData.random.Next(1, 5);
            if (seq[0] != seq[1]) { break; }
        }

		// 랜덤 부여 스킬이 현재 갖고있는 skill 과 중첩조건에 따라 처리
		for (int j = 0; j < 2; j++)
        {
            // The duplicate check compares against action.effect, not against the generated
            // effect, so it gives the same result on both passes.
            SkillEffect effect = _cardComponent.skillEffectList.Find(s => s.effectInfo.Equals(action.effect));
            if (effect == null)
            {
                // Each generated effect becomes a new SkillEffect component on this GameObject,
                // with the current turn count, a single value of -1 and no sign. It is added to
                // the card's list and then registered.
                SkillEffect tSkillEffect = gameObject.AddComponent<SkillEffect>();
				int[] value = {-1};
				SkillElements.en_valueSign[] valueSign = {SkillElements.en_valueSign.none};
				Struct_SkillEffectInfo effectInfo = BattleUtils.GetInstance.MakeSkillEffect(seq[j]);
                tSkillEffect.InitData(gameObject, SkillElements.en_type_Action.castEffect, action.cacelCondition, effectInfo, TurnManager.GetInstance._turnCount, valueSign, value);
                _cardComponent.skillEffectList.Add(tSkillEffect);
                yield return StartCoroutine(tSkillEffect.RegSkillEffect(true));
            } else
            {
                switch (action.effect.duplication)
                {
                    case SkillElements.en_duplication.none:
                        break;

                    case SkillElements.en_duplication.Impossible:
                        // With Impossible duplication this pass is skipped and the next random
                        // value is tried.
                        continue;
                }
                SkillEffect tSkillEffect = gameObject.AddComponent<SkillEffect>();
				int[] value = {-1};
				SkillElements.en_valueSign[] valueSign = {SkillElements.en_valueSign.none};
                Struct_SkillEffectInfo effectInfo = BattleUtils.GetInstance.MakeSkillEffect(seq[j]);
                tSkillEffect.InitData(gameObject, SkillElements.en_type_Action.castEffect, action.cacelCondition, effectInfo, TurnManager.GetInstance._turnCount, valueSign, value);
                _cardComponent.skillEffectList.Add(tSkillEffect);
                yield return StartCoroutine(tSkillEffect.RegSkillEffect(true));
            }
        }
	}

    /// <summary>
    /// Yields one frame and changes nothing.
    /// </summary>
    private IEnumerator CopyATK(Struct_SkillActionInfo action, GameObject target)
    {
        yield return null;
    }

    /// <summary>
    /// Yields one frame and changes nothing.
    /// </summary>
    private IEnumerator CopyHP(Struct_SkillActionInfo action, GameObject target)
    {
        yield return null;
    }

    /// <summary>
    /// Adds an effect to the caster whose two values are the target's current attack and health,
    /// read at cast time. The target must carry a Card component. Later changes to the target do
    /// not alter the stored numbers.
    /// </summary>
    private IEnumerator CopyATK_HP(Struct_SkillActionInfo action, GameObject target)
    {
		SkillEffect effect = _cardComponent.skillEffectList.Find(s => s.effectInfo.Equals(action.effect));
        if (effect == null) {
            SkillEffect tSkillEffect = gameObject.AddComponent<SkillEffect>();
			int[] value = {target.GetComponent<Card>().currentAttackPoint, target.GetComponent<Card>().currentHealthPoint};
			SkillElements.en_valueSign[] valueSign = {SkillElements.en_valueSign.none, SkillElements.en_valueSign.none};
            tSkillEffect.InitData(gameObject, SkillElements.en_type_Action.castEffect, action.cacelCondition, action.effect, TurnManager.GetInstance._turnCount, valueSign, value);
            _cardComponent.skillEffectList.Add(tSkillEffect);
            yield return StartCoroutine(tSkillEffect.RegSkillEffect(true));
        } else {
            switch (action.effect.duplication) {
                case SkillElements.en_duplication.none:
                    break;

				case SkillElements.en_duplication.Impossible:
					// Impossible duplication ends the routine without adding a second copy.
					yield break;
            }
			SkillEffect tSkillEffect = gameObject.AddComponent<SkillEffect>();
            int[] value = {target.GetComponent<Card>().currentAttackPoint, target.GetComponent<Card>().currentHealthPoint};
			SkillElements.en_valueSign[] valueSign = {SkillElements.en_valueSign.none, SkillElements.en_valueSign.none};
            tSkillEffect.InitData(gameObject, SkillElements.en_type_Action.castEffect, action.cacelCondition, action.effect, TurnManager.GetInstance._turnCount, valueSign, value);
            _cardComponent.skillEffectList.Add(tSkillEffect);
            yield return StartCoroutine(tSkillEffect.RegSkillEffect(true));
        }
    }

	/// <summary>
	/// Adds one active point to a card target; for a tamer it only fetches the component.
	/// </summary>
	IEnumerator IncreaseAP(Struct_SkillActionInfo action, GameObject target)
    {
		if (target.CompareTag("tamer")) {
			Tamer targetCompo = target.GetComponent<Tamer>();
        } else if (target.CompareTag("card")) {
			Card targetCompo = target.GetComponent<Card>();
            targetCompo.currentActivepoint++;
        }

        yield return null;
    }

	/// <summary>
	/// Evolves a dragon card by one phase, but only when a later phase exists. With 3 entries in
	/// information, phase 1 gives 1 + 1 &lt; 3 and evolves to phase 2; phase 2 gives 3 &lt; 3 and
	/// nothing happens.
	/// </summary>
	IEnumerator Evolution(Struct_SkillActionInfo action, GameObject target)
    {
        if (target.CompareTag("card"))
        {
			Card targetCompo = target.GetComponent<Card>();
            if (targetCompo.information[0].type == CardElements.en_type.dragon && targetCompo.evolutionPhase + 1 < targetCompo.information.Length)
            {
				// The old evolution condition is taken down before the evolution, and a new one is
				// built afterwards for the new phase.
				if (targetCompo._evolutionCondition != null)
					yield return StartCoroutine(targetCompo._evolutionCondition.DestroyCondition());
				Destroy(targetCompo._evolutionCondition);

				yield return StartCoroutine(targetCompo.Evolution());

				yield return StartCoroutine(targetCompo.MakeEvolutionCondition());
            }
        }
    }

	/// <summary>
	/// Rebuilds the caster's own card from the card data of the target's sequence, so the caster
	/// turns into a copy of the target. The effect is anchored on the caster, and the target is
	/// left unchanged.
	/// </summary>
	IEnumerator TransformCreature(Struct_SkillActionInfo action, GameObject targetCard)
    {
		if (targetCard.CompareTag(BattleManager.en_tag.card.ToString())){
			AssetManager.GetInstance.LoadEffect("15_Metamorphosis", _cardComponent.transform, Vector3.down*75, false);
			AudioManager.GetInstance.StartCoroutine(AudioManager.GetInstance.SetAudioClip("15_Metamorphosis"));
			Card targetCompo = targetCard.GetComponent<Card>();
           	List<string[]> creature = AssetManager.GetInstance._cardDictionary[targetCompo.information[0].seq];
			yield return _cardComponent.StartCoroutine(_cardComponent.ReMakeCard(creature));
		}

		yield return null;
    }

	/// <summary>
	/// Adds a component of the original's runtime type to destination, then copies every value that
	/// Type.GetFields returns, which means public fields only. Properties and non-public fields
	/// keep the new component's defaults, and reference-type fields end up shared with the
	/// original.
	/// </summary>
	public static T CopyComponent<T>(T original, GameObject destination) where T : Component
    {
		System.Type type = original.GetType();
		Component copy = destination.AddComponent(type);
		System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (System.Reflection.FieldInfo field in fields)
        {
		    field.SetValue(copy, field.GetValue(original));
		} 
		return copy as T;
	}

	/// <summary>
	/// 데미지를 입히는 스킬 액션
	/// </summary>
	/// <returns>The action.</returns>
	/// <param name="action">Action.</param>
	/// <param name="targetCard">Target card.</param>
	public IEnumerator Damage(Struct_SkillActionInfo action, GameObject targetCard)
	{
		// All-target actions deal wideDamage, and every other action deals magicDamage.
		BattleManager.en_damageType damageType;
		if(action.target.count == SkillElements.en_targetCount.all)
		{
			damageType = BattleManager.en_damageType.wideDamage;
		} else
		{
			damageType = BattleManager.en_damageType.magicDamage;
		}

		// The amount comes from the first valueInfo entry, worked out against this caster and
		// target.
		int value = SkillUtils.GetInstance.MakeValue(gameObject, action.valueInfo[0], targetCard);
	    
		Card targetCompo = null;
		if(targetCard.CompareTag("tamer"))
			targetCompo = targetCard.GetComponent<Tamer>();
		else if(targetCard.CompareTag("card"))
			targetCompo = targetCard.GetComponent<Card>();

		// A target tagged neither tamer nor card leaves targetCompo null.
		yield return StartCoroutine(targetCompo.UnderAttack(gameObject, value, damageType));
	}

	/// <summary>
	/// skilleffect 추가 액션
	/// </summary>
	/// <returns>The skill effect.</returns>
	/// <param name="action">Action.</param>
	/// <param name="target">Target.</param>
	IEnumerator AddSkillEffect(Struct_SkillActionInfo action, GameObject target)
	{
		// A magic card gives ownership of the effect to its tamer, not to itself, so the effect
		// stays after the spell card is gone. Anything else, such as a casting tamer, owns it
		// itself.
		GameObject proprietor = gameObject;
		// This checks the caster's own tag; a caster that is not tagged card keeps itself as
		// owner.
		if(CompareTag(BattleManager.en_tag.card.ToString()))
		{
			if(_cardComponent.GetCardType() == CardElements.en_type.magic)
			{
				if(_cardComponent.owner == BattleManager.en_tamer.myTamer){
					proprietor = BattleManager.GetInstance.tamer_my;
				} else {
					proprietor = BattleManager.GetInstance.tamer_op;
				}
			} else
			{
				proprietor = gameObject;
			}
		}

		// The target must carry a Card component; its AddSkillEffect records proprietor as the
		// owner.
		yield return StartCoroutine(target.GetComponent<Card>().AddSkillEffect(proprietor, action));
	}

	/// <summary>
	/// Creates a new card from the data keyed by valueInfo[0].value for this card's owner and
	/// summons it, but only while _myBattleZone holds fewer than 8 cards.
	/// </summary>
	IEnumerator resurrection(Struct_SkillActionInfo action)
	{
		if(BattleBoard._myBattleZone.Count < 8)
		{
			List<string[]> creature = AssetManager.GetInstance._cardDictionary[action.valueInfo[0].value];

			if(creature != null)
			{
				GameObject card = Instantiate(BattleUtils.GetInstance._card_prefab) as GameObject;
				Card cardCompo = card.GetComponent<Card>();

				// The skill list is built from column 16 of the first row of the card data.
				cardCompo.InitializeInformation(creature, _cardComponent.owner, BattleUtils.GetInstance.MakeSkillList(card, creature[0][16]));
				cardCompo.InitCardUI();
				// The new card starts with 0 active points.
				cardCompo.currentActivepoint = 0;
				cardCompo.RefreshStatsUI();

				BattleBoard._allCard.Add(card);

				// The card is placed at the extra-card position before its image, model and summon
				// play in order.
				card.transform.position = BattleUtils.GetInstance._extraCardPosition;

				yield return StartCoroutine(card.GetComponent<Card>().SetCardImage());
				yield return StartCoroutine(card.GetComponent<Card>().SetModel());
				yield return StartCoroutine(card.GetComponent<Card>().Summon(-1));
			}
		}
	}

	/// <summary>
	/// Summons valueInfo[0].value copies of the card keyed by valueInfo[0].refValue_Integer. The
	/// 8-card limit is checked once, before the loop, so a count of 3 with 7 cards in the zone
	/// still creates all 3.
	/// </summary>
	IEnumerator Recall(Struct_SkillActionInfo action)
	{
		if(BattleBoard._myBattleZone.Count < 8)
		{
			List<string[]> creature = AssetManager.GetInstance._cardDictionary[action.valueInfo[0].refValue_Integer];

			if(creature != null)
			{
				for(int i = 0; i < action.valueInfo[0].value; i++)
				{
					GameObject card = Instantiate(BattleUtils.GetInstance._card_prefab) as GameObject;
					Card cardCompo = card.GetComponent<Card>();

					cardCompo.InitializeInformation(creature, _cardComponent.owner, BattleUtils.GetInstance.MakeSkillList(card, creature[0][16]));
					cardCompo.InitCardUI();
					cardCompo.currentActivepoint = 0;
					cardCompo.RefreshStatsUI();

					BattleBoard._allCard.Add(card);

					card.transform.position = BattleUtils.GetInstance._extraCardPosition;

					yield return StartCoroutine(card.GetComponent<Card>().SetCardImage());
					yield return StartCoroutine(card.GetComponent<Card>().SetModel());
					yield return StartCoroutine(card.GetComponent<Card>().Summon(-1));
				}
			}
		}
	}

	/// <summary>
	/// With refValue copy, a new card is created from the target's sequence data and sent to the
	/// caster owner's hand; otherwise the target card itself is moved to that hand.
	/// </summary>
	IEnumerator GetCard(Struct_SkillActionInfo action, GameObject targetCard)
	{
		// 지정된 시퀀스의 카드 생성 후 드로우
		if(action.valueInfo[0].refValue == SkillElements.en_refValue.copy)
		{
			List<string[]> cardInfo = AssetManager.GetInstance._cardDictionary[targetCard.GetComponent<Card>().information[0].seq];

			GameObject card = Instantiate(BattleUtils.GetInstance._card_prefab) as GameObject;
			Card cardCompo = card.GetComponent<Card>();

			cardCompo.InitializeInformation(cardInfo, _cardComponent.owner, BattleUtils.GetInstance.MakeSkillList(card, cardInfo[0][16]));
			cardCompo.InitCardUI();
			cardCompo.RefreshStatsUI();

			// The copy is registered in _allCard before its image and model load.
			BattleBoard._allCard.Add(card);

			yield return StartCoroutine(cardCompo.SetCardImage());
			yield return StartCoroutine(cardCompo.SetModel());

			if(_cardComponent.owner == BattleManager.en_tamer.myTamer)
			{
				cardCompo.transform.position = BattleUtils.GetInstance._opDeckPosition;
				BattleBoard.GetInstance.MoveCard(card, BattleBoard.en_zoneIndex.ZoneMyHand);
			} else if(_cardComponent.owner == BattleManager.en_tamer.opponentTamer)
			{
				cardCompo.transform.position = BattleUtils.GetInstance._myDeckPosition;
				BattleBoard.GetInstance.MoveCard(card, BattleBoard.en_zoneIndex.ZoneOpHand);
			}
		} else
        {
			if(_cardComponent.owner == BattleManager.en_tamer.myTamer)
			{
				BattleBoard.GetInstance.MoveCard(targetCard, BattleBoard.en_zoneIndex.ZoneMyHand);
			} else if(_cardComponent.owner == BattleManager.en_tamer.opponentTamer)
			{
				BattleBoard.GetInstance.MoveCard(targetCard, BattleBoard.en_zoneIndex.ZoneOpHand);
			}
        }

		// Both hands are re-sorted. Only the sort of the local player's hand is waited for.
		StartCoroutine(BattleManager.GetInstance.uiCardSort.SortHandZoneCard(BattleBoard.en_zoneIndex.ZoneOpHand));
		yield return StartCoroutine(BattleManager.GetInstance.uiCardSort.SortHandZoneCard(BattleBoard.en_zoneIndex.ZoneMyHand));

		// The hand highlight is redrawn after the hands are re-sorted.
		BattleManager.GetInstance.drawHighlight.HandZoneHighLight();
	}

	/// <summary>
	/// Moves the target card into its owner's hand when the computed value is above 0. The if runs
	/// at most once, so a value of 3 still moves only this one card. The deck labels are then
	/// brought in line with the deck counts.
	/// </summary>
	IEnumerator DrawCard(Struct_SkillActionInfo action, GameObject targetCard)
	{
		int count = 0;
		int value = SkillUtils.GetInstance.MakeValue(gameObject, action.valueInfo[0], targetCard);
		UICardSort cardsort = BattleManager.GetInstance.uiCardSort;

		if(count < value)
		{
			if(targetCard.GetComponent<Card>().owner == BattleManager.en_tamer.myTamer)
			{
				BattleBoard.GetInstance.MoveCard(targetCard, BattleBoard.en_zoneIndex.ZoneMyHand);
				yield return StartCoroutine(cardsort.SortHandZoneCard(BattleBoard.en_zoneIndex.ZoneMyHand));
			} else if(targetCard.GetComponent<Card>().owner == BattleManager.en_tamer.opponentTamer)
			{
				BattleBoard.GetInstance.MoveCard(targetCard, BattleBoard.en_zoneIndex.ZoneOpHand);
				yield return StartCoroutine(cardsort.SortHandZoneCard(BattleBoard.en_zoneIndex.ZoneOpHand));
			}

			count++;
		}

		BattleManager.GetInstance.drawHighlight.HandZoneHighLight();

		// The label text is parsed as an integer and compared with the real deck count; only a
		// mismatch starts the count animation, which runs without being waited for.
		if(System.Convert.ToInt32(BattleManager.GetInstance._myDeckCardCountLabel2.text) != BattleBoard._myDeckZone.Count)
		{
			StartCoroutine(BattleManager.GetInstance.CountDownAnimation(BattleManager.GetInstance._myDeckCardCountLabel2, BattleBoard._myDeckZone.Count));
		}
		if(System.Convert.ToInt32(BattleManager.GetInstance._opDeckCardCountLabel.text) != BattleBoard._opponentDeckZone.Count)
		{
			StartCoroutine(BattleManager.GetInstance.CountDownAnimation(BattleManager.GetInstance._opDeckCardCountLabel, BattleBoard._opponentDeckZone.Count));
		}
	}

	/// <summary>
	/// Rebuilds the target card as the card keyed by valueInfo[0].refValue_Integer. The effect and
	/// sound play on the target; non-card targets are left as they are.
	/// </summary>
	IEnumerator Transformation(Struct_SkillActionInfo action, GameObject targetCard)
	{
		if(targetCard.CompareTag(BattleManager.en_tag.card.ToString()))
		{
			AssetManager.GetInstance.LoadEffect("15_Metamorphosis", targetCard.transform,  Vector3.down*75, false);
			AudioManager.GetInstance.StartCoroutine(AudioManager.GetInstance.SetAudioClip("15_Metamorphosis"));
           	List<string[]> creature = AssetManager.GetInstance._cardDictionary[action.valueInfo[0].refValue_Integer];
			yield return StartCoroutine(targetCard.GetComponent<Card>().ReMakeCard(creature));
		}
	}

	/// <summary>
	/// Deals physical damage to a tamer or card target, waits for the hit animation and refreshes
	/// its stats.
	/// </summary>
	public IEnumerator ShiftDamage(Struct_SkillActionInfo action, GameObject targetCard)
	{
		int value = SkillUtils.GetInstance.MakeValue(gameObject, action.valueInfo[0], targetCard);

		// When MakeValue returns the NONE value, the hit is applied with that value and no death
		// check follows. Any other value also runs Extinction on a target left at 0 HP or below.
		if(value == BattleManager.NONE)
		{
			if(targetCard.CompareTag("tamer"))
			{
				Tamer tamerCompo = targetCard.GetComponent<Tamer>();

				yield return StartCoroutine(tamerCompo.UnderAttack(gameObject, value, BattleManager.en_damageType.physicalDamage));
				// appliedDamage is read after UnderAttack finishes, so the animation shows the
				// amount actually taken.
				yield return StartCoroutine(tamerCompo.UnderAttackAnimation(tamerCompo.appliedDamage, gameObject));
				targetCard.GetComponent<Tamer>().RefreshStatsUI();
			} else if(targetCard.CompareTag("card"))
			{
				Card cardCompo = targetCard.GetComponent<Card>();

				yield return StartCoroutine(cardCompo.UnderAttack(gameObject, value, BattleManager.en_damageType.physicalDamage));
				yield return StartCoroutine(cardCompo.UnderAttackAnimation(cardCompo.appliedDamage, gameObject));
				targetCard.GetComponent<Card>().RefreshStatsUI();
			}
		} else
		{
			if(targetCard.CompareTag("tamer"))
			{
				Tamer tamerCompo = targetCard.GetComponent<Tamer>();

				yield return StartCoroutine(tamerCompo.UnderAttack(gameObject, value, BattleManager.en_damageType.physicalDamage));
				yield return StartCoroutine(tamerCompo.UnderAttackAnimation(tamerCompo.appliedDamage, gameObject));
				targetCard.GetComponent<Tamer>().RefreshStatsUI();

				if(targetCard.GetComponent<Tamer>().currentHealthPoint <= 0)
				{
					yield return StartCoroutine(targetCard.GetComponent<Tamer>().Extinction());
				}
			} else if(targetCard.CompareTag("card"))
			{
				Card cardCompo = targetCard.GetComponent<Card>();

				yield return StartCoroutine(cardCompo.UnderAttack(gameObject, value, BattleManager.en_damageType.physicalDamage));
				yield return StartCoroutine(cardCompo.UnderAttackAnimation(cardCompo.appliedDamage, gameObject));
				targetCard.GetComponent<Card>().RefreshStatsUI();

				if(targetCard.GetComponent<Card>().currentHealthPoint <= 0)
				{
					yield return StartCoroutine(targetCard.GetComponent<Card>().Extinction());
				}
			}
		}
	}

	/// <summary>
	/// 소멸 스킬 액션
	/// </summary>
	/// <returns>The action.</returns>
	/// <param name="action">Action.</param>
	/// <param name="targetCard">Target card.</param>
	public IEnumerator extinction(Struct_SkillActionInfo action, GameObject targetCard)
    {
        if (targetCard.CompareTag(BattleManager.en_tag.card.ToString()))
        {
            // The extinction animation plays before Extinction runs, and it is given the card's
            // current zone index.
            yield return StartCoroutine(targetCard.GetComponent<Card>().ExtinctionAnimation(targetCard.GetComponent<Card>().zone_index));
            yield return StartCoroutine(targetCard.GetComponent<Card>().Extinction());
        }
    }

	/// <summary>
	/// 체력 회복 스킬 액션
	/// </summary>
	/// <returns>The action.</returns>
	/// <param name="action">Action.</param>
	/// <param name="targetCard">Target card.</param>
	public IEnumerator Recovery(Struct_SkillActionInfo action, GameObject targetCard)
    {
        // Heals by the computed value, limited to the target's maximum, and shows only the amount
        // actually gained. For example, HP 3, maximum 5 and a heal of 4 give 7, which is above 5;
        // the particle shows 4 - (7 - 5) = 2 and HP is set to 5.
        int value = SkillUtils.GetInstance.MakeValue(gameObject, action.valueInfo[0], targetCard);

        if (targetCard.CompareTag(BattleManager.en_tag.card.ToString()))
        {
            Card targetCardCompo = targetCard.GetComponent<Card>();
            targetCardCompo.currentHealthPoint += value;
            int maxHealthPoint = targetCardCompo.GetMaxHealthPoint();

            int particleValue = value;
            if (targetCardCompo.currentHealthPoint > maxHealthPoint)
            {
				particleValue -= targetCardCompo.currentHealthPoint - maxHealthPoint;
                targetCardCompo.currentHealthPoint = maxHealthPoint;
            }
            EffectManager.GetInstance.HPIncrease(targetCard, particleValue);

            targetCardCompo.RefreshStatsUI();

			// Card healing can trigger a minion-recovery evolution condition and then
			// healing-timing skills, in that order.
			yield return StartCoroutine(targetCardCompo.CallEvolutionEvent(EvolutionTable.en_condition.minionRecovery));

            yield return StartCoroutine(targetCardCompo.CallConditionEvent(SkillElements.en_timing.healing));
        }
        else if (targetCard.CompareTag(BattleManager.en_tag.tamer.ToString()))
        {
            Tamer tamerCompo = targetCard.GetComponent<Tamer>();
            tamerCompo.currentHealthPoint += value;
			// DEFAULT_HP is used only when the tamer's sequence is neither side.
			int maxHealthPoint = ConfigGame.DEFAULT_HP;
            if (tamerCompo._sequence == BattleManager.en_tamer.myTamer)
            {
				maxHealthPoint = tamerCompo._rawHealthPoint;
            } else if (tamerCompo._sequence == BattleManager.en_tamer.opponentTamer)
            {
				maxHealthPoint = tamerCompo._rawHealthPoint;
            }

            int particleValue = value;
            if (tamerCompo.currentHealthPoint > maxHealthPoint)
            {
				particleValue -= tamerCompo.currentHealthPoint - maxHealthPoint;
                tamerCompo.currentHealthPoint = maxHealthPoint;
            }
            EffectManager.GetInstance.HPIncrease(targetCard, particleValue);

            tamerCompo.RefreshStatsUI();

            // Tamers trigger only the healing-timing conditions, with no evolution event.
            yield return StartCoroutine(tamerCompo.CallConditionEvent(SkillElements.en_timing.healing));
        }
    }

	private IEnumerator AttackOpponentTamer(Struct_SkillActionInfo action, GameObject targetCard)
	{
		// The target's owner decides the victim: a card of mine attacks the opponent tamer, and an
		// opponent card attacks my tamer.
		Card targetCardCompo = targetCard.GetComponent<Card>();

		// Waited for and followed by the extinction pass, as an ordinary attack is: a lethal blow
		// stops the turn flow (FinalAction), so only this pass can end the game.
		if(targetCardCompo.owner == BattleManager.en_tamer.myTamer)
		{
			yield return StartCoroutine(BattleManager.GetInstance.AttackCard(targetCard, BattleManager.GetInstance.tamer_op));
		} else if(targetCardCompo.owner == BattleManager.en_tamer.opponentTamer)
		{
			yield return StartCoroutine(BattleManager.GetInstance.AttackCard(targetCard, BattleManager.GetInstance.tamer_my));
		}
		yield return StartCoroutine(BattleManager.GetInstance.ExtinctionProc(targetCard));

		// A fixed pause after the attack and extinction checks.
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Must be called before any other method, since they all read _cardComponent and _skill.
	/// </summary>
	public void InitData(Struct_SkillInfo skillInfo)
	{
		_cardComponent 	= GetComponent<Card>();
		_lockActive     = false;
		
		_skill = skillInfo;
	}

	/// <summary>
	/// Starts the skill according to its type. Plain skills run right away, and auras also register
	/// on the aura list. Condition skills show their icon and subscribe to events. Extinction
	/// skills only show their icon, and summon and under-attack skills do nothing here.
	/// </summary>
	public IEnumerator ActiveSkill()
	{
		switch(_skill.type)
		{
			case SkillElements.en_type_Skill.none:
				if(_skill.action[0].type == SkillElements.en_type_Action.none)
				{
					yield return StartCoroutine(ActiveSkillProc(true));
				} else if(_skill.action[0].type == SkillElements.en_type_Action.aura)
				{
					// Aura skills register in _myAuraList, and the Contains check keeps the list
					// free of duplicates. DestroySkill later looks in this list and in
					// _opponentAuraList.
					if(!BattleBoard._myAuraList.Contains(gameObject))
					{
						BattleBoard._myAuraList.Add(gameObject);
					}

					yield return StartCoroutine(ActiveSkillProc(true));
				}
				break;

			case SkillElements.en_type_Skill.activeCondition:
				// The icon is shown and the event subscribed before any immediate run.
				_cardComponent.SetVisibleConditionIcon(BattleManager.en_iconType.conditon, true);

				RegSkillCast();
				// Runs at once only when the first action's type is none, and then without the
				// intro particle.
				if(_skill.action[0].type == SkillElements.en_type_Action.none)
				{
					yield return StartCoroutine(ActiveSkillProc(false));
				}
				break;

			case SkillElements.en_type_Skill.activeExtinction:
				_cardComponent.SetVisibleConditionIcon(BattleManager.en_iconType.deathTrace, true);
				break;

			case SkillElements.en_type_Skill.activeSummon:
				break;

			case SkillElements.en_type_Skill.activeUnderAttack:
				break;
		}

		// A linked skill that waits on the extinction of the last target runs at once if that
		// target is already dying or at 0 HP. With no target in beforeSkillTargetList, it waits.
		if(_skill.linkSkill != null
			&& _skill.linkSkill._skill.castCondition.timing == SkillElements.en_timing.extinction
			&& _skill.linkSkill._skill.castCondition.target == SkillElements.en_target.beforeTargetCard
			&& _cardComponent.beforeSkillTargetList != null
			&& _cardComponent.beforeSkillTargetList.Count > 0)
		{
			// A target counts as dying when it is in preExtinctionList or its Card has 0 HP or
			// less; only the first entry of the list is checked.
			if(BattleData.preExtinctionList.Contains(_cardComponent.beforeSkillTargetList[0]) || (_cardComponent.beforeSkillTargetList[0].GetComponent<Card>().currentHealthPoint <= 0))
			{
				yield return StartCoroutine(_skill.linkSkill.ActiveSkillProc(true));
			}
		}

		yield return null;
	}

	/// <summary>
	/// Subscribes OnCastEvent for the skill's cast timing. castCondition.owner is relative to this
	/// card, while the subscription key is relative to my tamer, so an opponent card swaps oneself
	/// and opponent. For example, an opponent card with oneself subscribes as opponent.
	/// </summary>
	public void RegSkillCast()
	{
		SkillElements.en_owner owner = SkillElements.en_owner.none;

		switch(_skill.castCondition.owner)
		{
			case SkillElements.en_owner.both:
				owner = SkillElements.en_owner.both;
				break;

			case SkillElements.en_owner.oneself:
				if(_cardComponent.owner == BattleManager.en_tamer.myTamer)
				{
					owner = SkillElements.en_owner.oneself;
				} else if(_cardComponent.owner == BattleManager.en_tamer.opponentTamer)
				{
					owner = SkillElements.en_owner.opponent;
				}
				break;

			case SkillElements.en_owner.opponent:
				if(_cardComponent.owner == BattleManager.en_tamer.myTamer)
				{
					owner = SkillElements.en_owner.opponent;
				} else if(_cardComponent.owner == BattleManager.en_tamer.opponentTamer)
				{
					owner = SkillElements.en_owner.oneself;
				}
				break;
		}

		// DisabledEvent must build the same timing and owner, or the unsubscribe will not match
		// this subscription.
		BattleManager.GetInstance.SubscribeEvents(OnCastEvent, _skill.castCondition.timing, owner);
	}

	/// <summary>
	/// Called by the battle manager when the subscribed event fires. It decides from the sender's
	/// kind and the cast target whether the sender qualifies, then checks ConditionActiveSkill and
	/// runs the skill with particles.
	/// </summary>
	private IEnumerator OnCastEvent(GameObject sender)
	{
		if(sender.CompareTag(BattleManager.en_tag.card.ToString()))
		{
			Card senderCompo = sender.GetComponent<Card>();
			bool check = false;

			// For a card sender, tamer, nowSummon, beforeTargetCard and guardian leave check
			// false, so those targets never fire from a card.
			switch(_skill.castCondition.target)
			{
				case SkillElements.en_target.none:
					check = true;
					break;

				case SkillElements.en_target.tamer_Creature:
					check = true;
					break;

				case SkillElements.en_target.tamer:
					break;

				case SkillElements.en_target.card:
					check = true;
					break;

				case SkillElements.en_target.creature_oneself:
					check = true;
					break;

				case SkillElements.en_target.creature_exceptOneself:
					if(sender.Equals(gameObject))
					{
						check = false;
					} else
					{
						check = true;
					}
					break;

				case SkillElements.en_target.oneself:
					if(sender.Equals(gameObject))
					{
						check = true;
					}
					break;

				case SkillElements.en_target.dragon:
					if(senderCompo.GetCardType() == CardElements.en_type.dragon)
					{
						check = true;
					}
					break;

				case SkillElements.en_target.monster:
					if(senderCompo.GetCardType() == CardElements.en_type.monster)
					{
						check = true;
					}
					break;

				case SkillElements.en_target.item:
					if(senderCompo.GetCardType() == CardElements.en_type.item)
					{
						check = true;
					}
					break;

				case SkillElements.en_target.trap:
					if(senderCompo.GetCardType() == CardElements.en_type.trap)
					{
						check = true;
					}
					break;

				case SkillElements.en_target.attackTarget:
					if(BattleData.communicationAttackTarget.Equals(sender))
					{
						check = true;
					}
					break;

				case SkillElements.en_target.nowSummon:
					break;

				case SkillElements.en_target.magic:
					if(senderCompo.GetCardType() == CardElements.en_type.magic)
					{
						check = true;
					}
					break;

				case SkillElements.en_target.beforeTargetCard:
					break;

				case SkillElements.en_target.guardian:
					break;

				case SkillElements.en_target.zmeun:
					// Matches only when the sender's sequence equals GameData's ZMEUNSEQ.
					if(senderCompo.GetSequence() == GameData.GetInstance.ZMEUNSEQ)
					{
						check = true;
					}
					break;
			}

			// The skill also does not fire if its own card is queued for extinction or is at 0 HP
			// or below.
			if(check && ConditionActiveSkill() && !BattleData.preExtinctionList.Contains(gameObject) && _cardComponent.currentHealthPoint > 0)
			{
				yield return StartCoroutine(ActiveSkillProc(true));
			}
		} else if(sender.CompareTag(BattleManager.en_tag.tamer.ToString()))
		{
			Tamer senderCompo = sender.GetComponent<Tamer>();
			bool check = false;

			// For a tamer sender, check becomes true only for none, tamer_Creature, tamer, and
			// oneself when the sender is this object.
			switch(_skill.castCondition.target)
			{
				case SkillElements.en_target.none:
					check = true;
					break;

				case SkillElements.en_target.tamer_Creature:
					check = true;
					break;

				case SkillElements.en_target.tamer:
					check = true;
					break;

				case SkillElements.en_target.card:
					break;

				case SkillElements.en_target.creature_oneself:
					break;

				case SkillElements.en_target.creature_exceptOneself:
					if(sender.Equals(gameObject))
					{
						check = false;
					}
					break;

				case SkillElements.en_target.oneself:
					if(sender.Equals(gameObject))
					{
						check = true;
					}
					break;
			}

			if(check && ConditionActiveSkill())
			{
				yield return StartCoroutine(ActiveSkillProc(true));
			}
		} else
		{
			// A sender tagged neither card nor tamer fires on the condition alone.
			if(ConditionActiveSkill())
			{
				yield return StartCoroutine(ActiveSkillProc(true));
			}
		}
	}

	/// <summary>
	/// condition 에 해당하는 경우 true, 해당하지 않는 경우 false 리턴
	/// </summary>
	/// <returns><c>true</c>, if active skill was conditioned, <c>false</c> otherwise.</returns>
	/// <param name="target">Target.</param>
	public bool ConditionActiveSkill(GameObject target = null)
	{
		// ConditionActiveSkill is called without a target in OnCastEvent, so a dealDamage
		// condition returns false there.
		switch(_skill.castCondition.condition)
		{
			case SkillElements.en_condition.none:
				break;

			case SkillElements.en_condition.probability:
				return CheckProbability();

			case SkillElements.en_condition.haveAP:
				return CheckHaveAP();

			case SkillElements.en_condition.ifNotUnderAttack:
				return CheckIfNotUnderAttack();

			case SkillElements.en_condition.ifSummonAttributeIsEarth:
				return CheckIfSummonAttributeIsEarth();

			case SkillElements.en_condition.extinctionCaster:
				break;

			case SkillElements.en_condition.nextOneTurn:
				break;

			case SkillElements.en_condition.NoFireDragonBattleZone:
				break;

			case SkillElements.en_condition.NoEarthMonsterBattleZone:
				break;

			case SkillElements.en_condition.bringDamage:
				break;

			case SkillElements.en_condition.haveMana:
				return CheckHaveMana();

			case SkillElements.en_condition.dealDamage:
                return CheckDealDamage(target);
		}

		// Conditions with an empty case, and any value not listed, pass.
		return true;
	}

	bool CheckProbability()
	{
		// Next(0, 100) returns 0 to 99, so a probability of 30 passes on 30 of the 100 values. A
		// probability of 0 never passes, and 100 or more always passes.
		int randomIndex = GameData.random.Next(0, 100);
		if (randomIndex < _skill.castCondition.probability)
		{
			return true;
		} else
		{
			return false;
		}
	}

	bool CheckHaveAP()
	{
		// Passes only with at least one active point.
		if(_cardComponent.currentActivepoint > 0)
		{
			return true;
		} else
		{
			return false;
		}
	}

	bool CheckHaveMana()
    {
        if (_cardComponent.owner == BattleManager.en_tamer.myTamer)
        {
			// The tamer's mana is stored as a string and parsed on each check; it passes when that
			// number is above 0.
			if (int.Parse(BattleManager.GetInstance.myTamerCompo._thisTurn_Mana) > 0) {
				return true;
			}
		} else if (_cardComponent.owner == BattleManager.en_tamer.opponentTamer) {
			if (int.Parse(BattleManager.GetInstance.opTamerCompo._thisTurn_Mana) > 0) {
				return true;
			}
		}
		// A card whose owner is neither tamer fails.
		return false;
    }

	bool CheckIfNotUnderAttack()
	{
		// Passes only while the card is at full health.
		if(_cardComponent.currentHealthPoint == _cardComponent.GetMaxHealthPoint())
		{
			return true;
		} else
		{
			return false;
		}
	}

	bool CheckDealDamage(GameObject target)
	{
		if(target != null && target.CompareTag(BattleManager.en_tag.card.ToString()))
		{
			// Passes only for a card target that took more than 0 damage; a null or tamer target
			// fails.
			if (target.GetComponent<Card>().appliedDamage > 0)
			{
				return true;
			}
		}

		return false;
	}

	bool CheckIfSummonAttributeIsEarth()
	{
		if(_cardComponent.GetAttribute() == CardElements.en_attribute.earth)
		{
			return true;
		} else
		{
			return false;
		}
	}

	/// <summary>
	/// Rebuilds exactly the owner translation that RegSkillCast used, so the unsubscribe removes
	/// the same handler under the same timing and owner.
	/// </summary>
	private void DisabledEvent()
	{
		SkillElements.en_owner owner = SkillElements.en_owner.none;

		switch(_skill.castCondition.owner)
		{
			case SkillElements.en_owner.both:
				owner = SkillElements.en_owner.both;
				break;

			case SkillElements.en_owner.oneself:
				if(_cardComponent.owner == BattleManager.en_tamer.myTamer)
				{
					owner = SkillElements.en_owner.oneself;
				} else if(_cardComponent.owner == BattleManager.en_tamer.opponentTamer)
				{
					owner = SkillElements.en_owner.opponent;
				}
				break;

			case SkillElements.en_owner.opponent:
				if(_cardComponent.owner == BattleManager.en_tamer.myTamer)
				{
					owner = SkillElements.en_owner.opponent;
				} else if(_cardComponent.owner == BattleManager.en_tamer.opponentTamer)
				{
					owner = SkillElements.en_owner.oneself;
				}
				break;
		}

		BattleManager.GetInstance.UnsubscribeEvents(OnCastEvent, _skill.castCondition.timing, owner);
	}

	/// <summary>
	/// Tears the skill down. An aura first removes the effects it owns from every card and leaves
	/// its aura list. The skill then drops out of the card's skill list and unsubscribes, and the
	/// condition icons are hidden when no remaining skill needs them.
	/// </summary>
	public IEnumerator DestroySkill()
	{
		if(_skill.action[0].type == SkillElements.en_type_Action.aura)
		{
			if(BattleBoard._myAuraList.Contains(gameObject))
            {
				// Self-target auras skip the board sweep and are only removed from the list.
				if(_skill.action[0].target.target != SkillElements.en_target.oneself)
				{
	                for (int i = 0; i < BattleBoard._allCard.Count; i++)
	                {
	                    for (int j = 0; j < BattleBoard._allCard[i].GetComponent<Card>().skillEffectList.Count; j++ )
	                    {
	                        // Matches effects whose owner is this GameObject, on every card in
	                        // _allCard.
	                        if (BattleBoard._allCard[i].GetComponent<Card>().skillEffectList[j].proprietor.Equals(gameObject))
	                        {
								SkillEffect skillEffect = BattleBoard._allCard[i].GetComponent<Card>().skillEffectList[j];
	                            yield return StartCoroutine(skillEffect.DestroySkillEffect(false));
								Destroy(skillEffect);
								// j is stepped back so the same index is read again once the
								// effect is destroyed.
								j--;
							}
	                    }
	                    // Each card's stats are refreshed after its effects are removed.
	                    BattleBoard._allCard[i].GetComponent<Card>().RefreshStatsUI();
	                }
				}
                BattleBoard._myAuraList.Remove(gameObject);
			} else if(BattleBoard._opponentAuraList.Contains(gameObject))
            {
				if(_skill.action[0].target.target != SkillElements.en_target.oneself)
				{
	                for (int i = 0; i < BattleBoard._allCard.Count; i++)
	                {
	                    for (int j = 0; j < BattleBoard._allCard[i].GetComponent<Card>().skillEffectList.Count; j++ )
	                    {
	                        if (BattleBoard._allCard[i].GetComponent<Card>().skillEffectList[j].proprietor.Equals(gameObject))
	                        {
								SkillEffect skillEffect = BattleBoard._allCard[i].GetComponent<Card>().skillEffectList[j];
	                            yield return StartCoroutine(skillEffect.DestroySkillEffect(false));
								Destroy(skillEffect);
								j--;
							}
	                    }
	                    BattleBoard._allCard[i].GetComponent<Card>().RefreshStatsUI();
	                }
				}
                BattleBoard._opponentAuraList.Remove(gameObject);
			}
		}

		// The skill is removed first, so the icon scan below looks only at the skills that remain.
		_cardComponent.skillList.Remove(this);
		// Without this, OnCastEvent would keep being called after the skill is gone.
		DisabledEvent();

		bool hasExtinction = false;
		bool hasActiveCondition = false;

		for(int i = 0; i < _cardComponent.skillList.Count; i++)
		{
			if(_cardComponent.skillList[i]._skill.type == SkillElements.en_type_Skill.activeExtinction)
			{
				hasExtinction = true;
			} else if(_cardComponent.skillList[i]._skill.type == SkillElements.en_type_Skill.activeCondition)
			{
				hasActiveCondition = true;
			}
		}

		// The extinction icon is hidden only if no remaining skill is of type activeExtinction;
		// the condition icon is hidden the same way.
		if(!hasExtinction)
		{
			_cardComponent.SetVisibleConditionIcon(BattleManager.en_iconType.deathTrace, false);
		}

		if(!hasActiveCondition)
		{
			_cardComponent.SetVisibleConditionIcon(BattleManager.en_iconType.conditon, false);
		}
		yield return null;
	}
}
