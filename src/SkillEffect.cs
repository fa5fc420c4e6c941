/*
 * Holds one skill effect attached to a card's GameObject: InitData stores its configuration,
 * RegSkillEffect applies it to the card's stats or board position, and a later cancel event rolls
 * it back. RegSkillEffect starts the effect's particle, runs the matching apply routine, and
 * subscribes OnCancelEvent with BattleManager when the cancel condition has a timing. When that
 * event meets the condition, DestroySkillEffect takes the effect off the card's skillEffectList,
 * runs the matching DeEffect routine, removes the particle and unsubscribes. Stat rollbacks
 * rebuild a stat from the card's raw value by replaying the effects still on that list, so the
 * list is state shared by every effect on one card. InitData must run before RegSkillEffect, since
 * the apply routines read cardComponent, valueSign and value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static SkillElements;

public class SkillEffect : MonoBehaviour {
	/// <summary>
	/// Card on the same GameObject, cached by InitData; every apply and rollback routine reads and
	/// writes stats through it.
	/// </summary>
	public Card cardComponent;
    /// <summary>
    /// Effect kind that drives both the apply switch and the rollback switch; InitData derives it
    /// from effectInfo instead of taking it as a parameter.
    /// </summary>
    public en_SkillEffect effect;
    public Struct_SkillEffectInfo effectInfo;
    /// <summary>
    /// Decides when the effect ends: timing picks the BattleManager event, owner picks whose event
    /// it is relative to this card, and condition picks whether the first event or a later turn
    /// removes it.
    /// </summary>
    public Struct_SkillConditionInfo cancelCondition;
    public GameObject proprietor;
    /// <summary>
    /// Parallel to value: entry 0 drives single-stat effects and the ATK half of ATK_HP, entry 1
    /// the HP half, so ATK_HP needs at least two entries in each array.
    /// </summary>
    public en_valueSign[] valueSign;
    public int[] value;
    public en_type_Action actionType;
    /// <summary>
    /// Turn the effect was applied on, -1 until InitData sets it; with the nextOneTurn condition
    /// the effect is removed only once TurnManager's turn count reaches enabledTurn + 1.
    /// </summary>
    public int enabledTurn = -1;
    /// <summary>
    /// Assigned only by RegSkillEffect; RemoveThisSkillEffect deactivates and destroys it when it
    /// is not null.
    /// </summary>
    public GameObject particleObj;

    /// <summary>
    /// Only stores configuration and looks up the Card; nothing is applied, so the card's stats
    /// stay untouched until RegSkillEffect runs.
    /// </summary>
    public void InitData(GameObject proprietor,
                         en_type_Action actionType,
                         Struct_SkillConditionInfo cancelCondition,
                         Struct_SkillEffectInfo effectInfo,
                         int enabledTurn,
                         en_valueSign[] valueSign,
                         int[] value)
    {
        this.proprietor = proprietor;
        this.actionType = actionType;
        this.cancelCondition = cancelCondition;
        this.effectInfo = effectInfo;
		// The kind comes from the string form of effectInfo.seq passed through
		// GameUtiles.ParseEnum, so seq has to render as something that parser maps to an
		// en_SkillEffect member.
		effect = GameUtiles.ParseEnum<en_SkillEffect>(effectInfo.seq.ToString());

        this.particleObj = null;

		cardComponent = GetComponent<Card>();
        this.valueSign = valueSign;
        this.value = value;
        this.enabledTurn = enabledTurn;
    }
    /// <summary>
    /// Coroutine-based effects are awaited before the cancel is registered and the UI refreshed, so
    /// the refreshed UI shows the final stats. Kinds with an empty case, and kinds not listed,
    /// change no stats here but still get a particle and a cancel subscription.
    /// </summary>
    public IEnumerator RegSkillEffect(bool isParticle)
    {
        // The particle is requested for every kind, including none, before any stat changes.
        particleObj = Singleton<SkillParticle>.GetInstance.ActiveParticle(proprietor, effectInfo.particle, this);
        switch(effect)
        {
        case en_SkillEffect.none: break;
        case en_SkillEffect.Guardian: Guardian(); break;
        case en_SkillEffect.doubleAttack: DoubleAttack(); break;
        case en_SkillEffect.quickAttack: QuickAttack(); break;
        case en_SkillEffect.shield: Shield(); break;
        case en_SkillEffect.resurrection: break;
        case en_SkillEffect.lifeRing: LifeRing(); break;
        case en_SkillEffect.surpriseAttack: break;
        case en_SkillEffect.immoneWideDamage: break;
        case en_SkillEffect.immunePhysicalDamage: break;
        case en_SkillEffect.immuneMagicDamage: break;
        case en_SkillEffect.ignoreGuardian: break;
        case en_SkillEffect.GuardianHunter: break;
        // Coroutine kinds are awaited with yield return so registration finishes in order; the
        // plain methods take effect at once.
        case en_SkillEffect.LockActive: yield return StartCoroutine(LockActive()); break;
		case en_SkillEffect.evasionAttack: break;
		case en_SkillEffect.IncreaseATK: yield return StartCoroutine(changeATK()); break;
        case en_SkillEffect.DecreaseATK: yield return StartCoroutine(changeATK()); break;
        case en_SkillEffect.IncreaseHP: yield return StartCoroutine(changeHP()); break;
        case en_SkillEffect.DecreaseHP: yield return StartCoroutine(changeHP()); break;
        case en_SkillEffect.ATK_HP: yield return StartCoroutine(changeATK_HP()); break;
        case en_SkillEffect.IncreaseAP: ChangeAP(); break;
        case en_SkillEffect.DecreaseCost: ChangeCost(); break;
        case en_SkillEffect.ControlOpponentCreature: yield return StartCoroutine(ControlOpponentCreature()); break;
        case en_SkillEffect.LockEvolution: LockEvolution(); break;
        case en_SkillEffect.HPminusATKplus: HPminusATKplus(); break;
        case en_SkillEffect.Amnesia: yield return StartCoroutine(Amnesia()); break;
        case en_SkillEffect.DrainLife: yield return StartCoroutine(DrainLife()); break;
        case en_SkillEffect.IncreaseMagicPower: yield return StartCoroutine(IncreaseMagicPower()); break;
        case en_SkillEffect.SmokeScreen: yield return StartCoroutine(SmokeScreen()); break;
        case en_SkillEffect.ControlOpponentCreature_noAP: yield return StartCoroutine(ControlOpponentCreature_noAP()); break;
        case en_SkillEffect.CopyATK_HP: yield return StartCoroutine(CopyATK_HP()); break;
        }

        // With no cancel timing nothing subscribes, so the effect lasts until something else calls
        // DestroySkillEffect, such as Amnesia on the same card.
        if(cancelCondition.timing != en_timing.none)
            RegSkillCancel();

        //refresh UI values.
        cardComponent.RefreshStatsUI();
    }

    #region apply_skillEffect
    /// <summary>
    /// ATK becomes max ATK plus the HP the card is missing. Example: max HP 5, current HP 2, max
    /// ATK 3 gives 3 + 3 = 6. Because it starts from the max value, applying it again does not
    /// stack.
    /// </summary>
    protected void HPminusATKplus()
    {
        //리셋해준다.
        int IncreaseATK = cardComponent.GetMaxHealthPoint() - cardComponent.currentHealthPoint;
        cardComponent.currentAttackPoint = cardComponent.GetMaxAttackPoint() + IncreaseATK;
    }
	/// <summary>
	/// Adds the card to the guardian list of the DrawShieldMark on the GameObject named UIManager;
	/// it stays there until DeEffect_Guardian removes it.
	/// </summary>
	protected void Guardian() {
		//guardian 효과는 지속...
		GameObject.Find("UIManager").GetComponent<DrawShieldMark>()._guardianList.Add(this.gameObject);
	}
    /// <summary>
    /// Raises AP to 2 only while the card still has AP; a card at 0 AP stays at 0.
    /// </summary>
    protected void DoubleAttack() {
        if(cardComponent.currentActivepoint > 0)
            cardComponent.currentActivepoint = 2;
	}
    /// <summary>
    /// Gives AP only to a card with none left: 2 when a doubleAttack effect is on the card's list,
    /// otherwise 1. A card with 1 or more AP is left as it is.
    /// </summary>
    protected void QuickAttack() {
        SkillEffect check = cardComponent.skillEffectList.Find(s => s.effect == en_SkillEffect.doubleAttack);
        if (check != null)
        {
            if (cardComponent.currentActivepoint < 1)
                cardComponent.currentActivepoint = 2;
        }
        else
        {
            if (cardComponent.currentActivepoint < 1)
                cardComponent.currentActivepoint = 1;
        }
	}
    /// <summary>
    /// Registers the card in the same DrawShieldMark object's shield list; DeEffect_Shield removes
    /// it.
    /// </summary>
    protected void Shield() {
        GameObject.Find("UIManager").GetComponent<DrawShieldMark>()._shildCreatureList.Add(this.gameObject);
	}
    /// <summary>
    /// Applying changes nothing; the visible part of this effect is played by DeEffect_LifeRing on
    /// removal.
    /// </summary>
    protected void LifeRing() {
	}

    /// <summary>
    /// Waits for Card.SetLockActive(true) to finish; DeEffect_LockActive undoes it by clearing
    /// isLockActive directly.
    /// </summary>
    protected IEnumerator LockActive()
    {
		yield return StartCoroutine(cardComponent.SetLockActive(true));
	}
    /// <summary>
    /// Sign none replaces ATK with value[0]; the others combine it with current ATK in integer
    /// math. Example: ATK 5 with division by 2 gives 2, with addition of 3 gives 8. No clamping is
    /// done.
    /// </summary>
    protected IEnumerator changeATK()
    {
        //Change the attack.
        int result = cardComponent.currentAttackPoint;
        switch (valueSign[0])
        {
        case en_valueSign.none: result = value[0]; break;
        case en_valueSign.addition: result += value[0]; break;
        case en_valueSign.subtraction: result -= value[0]; break;
        case en_valueSign.multiplication: result *= value[0]; break;
        case en_valueSign.division: result /= value[0]; break;
        }
        cardComponent.currentAttackPoint = result;
        yield return null;
    }
    /// <summary>
    /// Same arithmetic as changeATK applied to current HP, with slot 0; the result is not clamped,
    /// so a subtraction can take HP to zero or below here.
    /// </summary>
    protected IEnumerator changeHP()
    {
        int result = cardComponent.currentHealthPoint;
        switch (valueSign[0])
        {
        case en_valueSign.none: result = value[0]; break;
        case en_valueSign.addition: result += value[0]; break;
        case en_valueSign.subtraction: result -= value[0]; break;
        case en_valueSign.multiplication: result *= value[0]; break;
        case en_valueSign.division: result /= value[0]; break;
        }
        cardComponent.currentHealthPoint = result;
        yield return null;
    }

	/// <summary>
	/// Combines AP with slot 0 through SkillUtils.CalculateValue; the rollback case for IncreaseAP
	/// is empty, so AP is not restored on removal.
	/// </summary>
	protected void ChangeAP() {
		cardComponent.currentActivepoint = Singleton<SkillUtils>.GetInstance.
			CalculateValue(cardComponent.currentActivepoint, valueSign [0], value [0]);
	}
	/// <summary>
	/// Cost is clamped at 0 after the calculation. Example: cost 2 minus 3 gives -1, stored as 0,
	/// then pushed to SetCardCost and the UI.
	/// </summary>
	protected void ChangeCost() {
		cardComponent.currentCost = Singleton<SkillUtils>.GetInstance.
			CalculateValue(cardComponent.currentCost, valueSign [0], value [0]);
        if (cardComponent.currentCost <= 0)
            cardComponent.currentCost = 0;
        cardComponent.SetCardCost(cardComponent.currentCost);
        cardComponent.RefreshStatsUI();
	}
    /// <summary>
    /// Moves the card to the zone derived from its own zone_index, re-sorts that zone's layout,
    /// then resets the card's active point; each step waits for the previous one.
    /// </summary>
    protected IEnumerator ControlOpponentCreature()
    {
        Card cardCompo = GetComponent<Card>();

        UICardSort cardsort = Singleton<BattleManager>.GetInstance.uiCardSort;

        // NetworkManager converts the card's stored zone index into a BattleBoard zone; -1 is
        // passed as the position within it.
        BattleBoard.en_zoneIndex zone = Singleton<NetworkManager>.GetInstance.ConvertZoneIndex(cardComponent.zone_index);
        Singleton<BattleBoard>.GetInstance.MoveCard(this.gameObject, zone, -1);
        yield return StartCoroutine(cardsort.SortZone(zone));
        yield return StartCoroutine(cardComponent.ResetActivePoint());
    }
    /// <summary>
    /// Sets the lock flag only when the card has an evolution condition, but shows the lock marker
    /// either way; DeEffect_LockEvolution reverses both.
    /// </summary>
    protected void LockEvolution()
    {
        if (cardComponent._evolutionCondition != null)
            cardComponent._evolutionCondition._isLock = true;
        cardComponent.SetVisibleEvolutionLock(true);
    }
    /// <summary>
    /// Strips every other effect, every skill and the evolution condition from the card, keeping
    /// only this effect, then hides the evolution gauge.
    /// </summary>
    public IEnumerator Amnesia()
    {
        for (int i = 0; i < cardComponent.skillEffectList.Count; i++)
        {
            if (!cardComponent.skillEffectList[i].Equals(this))
            {
                SkillEffect mSkillEffect = cardComponent.skillEffectList[i];
                // DestroySkillEffect removes the entry from skillEffectList, shifting the next
                // entry into index i; the i-- cancels the loop's i++ so that entry is visited
                // next.
                yield return StartCoroutine(cardComponent.skillEffectList[i--].DestroySkillEffect(true));
                Destroy(mSkillEffect);
            }
        }
        for (int i = 0; i < cardComponent.skillList.Count; i++)
        {
            Skill mSkill = cardComponent.skillList[i];
            // The i-- re-reads the same index on the next pass, so the loop advances only as
            // entries leave skillList.
            yield return StartCoroutine(cardComponent.skillList[i--].DestroySkill());
            Destroy(mSkill);
        }
        // The condition is torn down, destroyed and set to null, so later null checks on
        // _evolutionCondition skip it.
        if (cardComponent._evolutionCondition != null)
        {
            //진화 조건도 제거한다.
            yield return StartCoroutine(cardComponent._evolutionCondition.DestroyCondition());
            Destroy(cardComponent._evolutionCondition);
            cardComponent._evolutionCondition = null;
        }
        cardComponent.SetVisibleEvolutionGage(false);
    }
    //드레인 라이프,
    protected IEnumerator DrainLife()
    {
        // Slot 0 is overwritten with addition of 0 so value[0] can accumulate the drained total;
        // whatever this effect was configured with is replaced.
        valueSign[0] = en_valueSign.addition;
        value[0] = 0;
        // Only the battle zone of the card's own tamer is drained; an owner that is neither tamer
        // leaves the total at 0.
        if (gameObject.GetComponent<Card>().owner == BattleManager.en_tamer.myTamer)
        {
            for (int i = 0; i < BattleBoard._myBattleZone.Count; i++)
            {
                // The card itself is skipped; every other card adds its current HP and is reserved
                // for extinction through BattleUtils. Example: allies with 2 and 3 HP give
                // value[0] = 5.
                if (!BattleBoard._myBattleZone._zone[i].Equals(gameObject))
                {
                    Card mCard = BattleBoard._myBattleZone._zone[i].GetComponent<Card>();
                    value[0] += mCard.currentHealthPoint;
                    Singleton<BattleUtils>.GetInstance.ReservationExtinction(BattleBoard._myBattleZone._zone[i]);
                }
            }
        }
        else if(gameObject.GetComponent<Card>().owner == BattleManager.en_tamer.opponentTamer)
        {
            for (int i = 0; i < BattleBoard._opponentBattleZone.Count; i++)
            {
                if (!BattleBoard._opponentBattleZone._zone[i].Equals(gameObject))
                {
                    Card mCard = BattleBoard._opponentBattleZone._zone[i].GetComponent<Card>();
                    value[0] += mCard.currentHealthPoint;
                    Singleton<BattleUtils>.GetInstance.ReservationExtinction(BattleBoard._opponentBattleZone._zone[i]);
                }
            }
        }
        // Adds the drained total to ATK. Example: ATK 4 with 5 drained gives 9.
        cardComponent.currentAttackPoint = Singleton<SkillUtils>.GetInstance.
            CalculateValue(cardComponent.currentAttackPoint, valueSign[0], value[0]);
        yield return null;
    }
    /// <summary>
    /// Reads the Tamer component on the same GameObject rather than the Card, and combines its
    /// magic power with slot 0.
    /// </summary>
    protected IEnumerator IncreaseMagicPower()
    {
        Tamer target = GetComponent<Tamer>();
        target._MagicPower = Singleton<SkillUtils>.GetInstance.CalculateValue(target._MagicPower, valueSign[0], value[0]);
        yield return null;
    }
    /// <summary>
    /// Waits one frame and changes no stats.
    /// </summary>
    protected IEnumerator SmokeScreen()
    {
        yield return null;
    }
    /// <summary>
    /// Same move and re-sort as ControlOpponentCreature, but AP is set to 0 first and not reset
    /// afterwards, so the moved card cannot act.
    /// </summary>
    protected IEnumerator ControlOpponentCreature_noAP()
    {
        Card cardCompo = GetComponent<Card>();
        cardCompo.currentActivepoint=0;

        UICardSort cardsort = Singleton<BattleManager>.GetInstance.uiCardSort;

        BattleBoard.en_zoneIndex zone = Singleton<NetworkManager>.GetInstance.ConvertZoneIndex(cardComponent.zone_index);
        Singleton<BattleBoard>.GetInstance.MoveCard(this.gameObject, zone, -1);
        yield return StartCoroutine(cardsort.SortZone(zone));
    }
    /// <summary>
    /// Waits one frame and changes no stats.
    /// </summary>
    protected IEnumerator CopyATK_HP()
    {
        yield return null;
    }
    /// <summary>
    /// Slot 0 changes ATK and slot 1 changes HP, each with the changeATK arithmetic. Example: ATK 2
    /// with addition of 1 and HP 4 with sign none and value 6 gives 3 and 6.
    /// </summary>
    protected IEnumerator changeATK_HP()
    {
        //Change the attack.
        int resultATK = cardComponent.currentAttackPoint;
        switch (valueSign[0])
        {
        case en_valueSign.none: resultATK = value[0]; break;
        case en_valueSign.addition: resultATK += value[0]; break;
        case en_valueSign.subtraction: resultATK -= value[0]; break;
        case en_valueSign.multiplication: resultATK *= value[0]; break;
        case en_valueSign.division: resultATK /= value[0]; break;
        }
        cardComponent.currentAttackPoint = resultATK;

        //Change the HP.
        int before = cardComponent.currentHealthPoint;
        int after = (value[1] - before);
        int resultHP = cardComponent.currentHealthPoint;
        switch (valueSign[1])
        {
        case en_valueSign.none: resultHP = value[1]; break;
        case en_valueSign.addition: resultHP += value[1]; break;
        case en_valueSign.subtraction: resultHP -= value[1]; break;
        case en_valueSign.multiplication: resultHP *= value[1]; break;
        case en_valueSign.division: resultHP /= value[1]; break;
        }
        cardComponent.currentHealthPoint = resultHP;
        

        yield return null;
    }
    /// <summary>
    /// ATK half of changeATK_HP alone, so rollbacks can replay an ATK_HP effect into the ATK pass
    /// without touching HP.
    /// </summary>
    protected IEnumerator changeATK_HP_JUST_ATK()
    {
        //Change the attack.
        int resultATK = cardComponent.currentAttackPoint;
        switch (valueSign[0])
        {
            case en_valueSign.none: resultATK = value[0]; break;
            case en_valueSign.addition: resultATK += value[0]; break;
            case en_valueSign.subtraction: resultATK -= value[0]; break;
            case en_valueSign.multiplication: resultATK *= value[0]; break;
            case en_valueSign.division: resultATK /= value[0]; break;
        }
        cardComponent.currentAttackPoint = resultATK;

        yield return null;
    }
    /// <summary>
    /// HP half of changeATK_HP alone, using slot 1, for replaying ATK_HP effects in an HP rollback
    /// pass.
    /// </summary>
    protected IEnumerator changeATK_HP_JUST_HP()
    {
        //Change the HP.
        int before = cardComponent.currentHealthPoint;
        int after = (value[1] - before);
        int resultHP = cardComponent.currentHealthPoint;
        switch (valueSign[1])
        {
            case en_valueSign.none: resultHP = value[1]; break;
            case en_valueSign.addition: resultHP += value[1]; break;
            case en_valueSign.subtraction: resultHP -= value[1]; break;
            case en_valueSign.multiplication: resultHP *= value[1]; break;
            case en_valueSign.division: resultHP /= value[1]; break;
        }
        cardComponent.currentHealthPoint = resultHP;
        yield return null;

    }
    #endregion


    /// <summary>
    /// Converts the owner in the cancel condition, which is relative to this card, into the local
    /// player's viewpoint before subscribing.
    /// </summary>
    public void RegSkillCancel()
    {
        en_owner mOwner = en_owner.none;
        switch(cancelCondition.owner)
        {
            case en_owner.both:mOwner = en_owner.both; break;
            case en_owner.oneself:
                // Example: for a card owned by opponentTamer, oneself becomes opponent, so the
                // effect listens to its own owner's events. An owner that is neither tamer leaves
                // none.
                if (cardComponent.owner == BattleManager.en_tamer.myTamer)
                    mOwner = en_owner.oneself;
                else if (cardComponent.owner == BattleManager.en_tamer.opponentTamer)
                    mOwner = en_owner.opponent;
                break;
            case en_owner.opponent:
                if (cardComponent.owner == BattleManager.en_tamer.myTamer) 
                    mOwner = en_owner.opponent;
                else if (cardComponent.owner == BattleManager.en_tamer.opponentTamer) 
                    mOwner = en_owner.oneself;
                break;
        }
        // OnCancelEvent is called for each event of this timing and owner until DisabledEvent
        // unsubscribes it.
        Singleton<BattleManager>.GetInstance.SubscribeEvents(OnCancelEvent, this.cancelCondition.timing, mOwner);
    }
    /// <summary>
    /// Decides on each subscribed event whether the effect ends; removal rolls the effect back and
    /// then destroys this component.
    /// </summary>
    public IEnumerator OnCancelEvent(GameObject sender)
    {
        switch(cancelCondition.condition)
        {
            case en_condition.nextOneTurn:
                {
                    // Example: enabledTurn 4 removes the effect at the first event on turn 5 or
                    // later; earlier events are ignored and the subscription stays.
                    if(Singleton<TurnManager>.GetInstance._turnCount >= enabledTurn+1)
                    {
                        yield return StartCoroutine(DestroySkillEffect(true));
                        Destroy(this);
                    }
                }break;
            default:
                {
                    // Any other condition removes the effect at the first event received.
                    yield return StartCoroutine(DestroySkillEffect(true));
                    Destroy(this);
                }
                break;
        }
    }

    /// <summary>
    /// Runs the rollback for the effect kind, then removes the particle. Kinds with an empty case
    /// or no case, such as IncreaseAP, DecreaseCost and DrainLife, leave their stat changes in
    /// place.
    /// </summary>
    public IEnumerator RemoveThisSkillEffect(bool isParticle)
    {
        switch(effect)
        {
		case en_SkillEffect.Guardian: yield return StartCoroutine(DeEffect_Guardian(isParticle)); break;
        case en_SkillEffect.doubleAttack: yield return StartCoroutine(DeEffect_DoubleAttack()); break;
		case en_SkillEffect.quickAttack: break; 
		case en_SkillEffect.shield: yield return StartCoroutine(DeEffect_Shield()); break;
		case en_SkillEffect.resurrection: break;
		case en_SkillEffect.lifeRing:yield return StartCoroutine(DeEffect_LifeRing());break;
		case en_SkillEffect.surpriseAttack: break;
		case en_SkillEffect.immoneWideDamage: break;
		case en_SkillEffect.immunePhysicalDamage: break;
		case en_SkillEffect.immuneMagicDamage: break;
		case en_SkillEffect.ignoreGuardian: break;
		case en_SkillEffect.GuardianHunter: break;
			case en_SkillEffect.LockActive: yield return StartCoroutine (DeEffect_LockActive ()); break;
		case en_SkillEffect.evasionAttack: break;
		case en_SkillEffect.IncreaseATK: yield return StartCoroutine (DeEffect_ChangeATK ()); break;
		case en_SkillEffect.DecreaseATK: yield return StartCoroutine (DeEffect_ChangeATK ()); break;
        case en_SkillEffect.IncreaseHP: yield return StartCoroutine(DeEffect_ChangeHP()); break;
        case en_SkillEffect.DecreaseHP: yield return StartCoroutine(DeEffect_ChangeHP()); break;
        case en_SkillEffect.ATK_HP: yield return StartCoroutine(DeEffect_ATK_HP()); break;
		case en_SkillEffect.IncreaseAP: break;
		case en_SkillEffect.DecreaseCost: break;
        case en_SkillEffect.ControlOpponentCreature: yield return StartCoroutine(DeEffect_ControlOpponentCreature()); break;
        case en_SkillEffect.LockEvolution: yield return StartCoroutine(DeEffect_LockEvolution()); break;
        case en_SkillEffect.HPminusATKplus: yield return StartCoroutine(DeEffect_HPminusATKplus()); break;
        case en_SkillEffect.Amnesia: break;
        case en_SkillEffect.DrainLife: break;
        case en_SkillEffect.SmokeScreen: break;
        case en_SkillEffect.ControlOpponentCreature_noAP: yield return StartCoroutine(DeEffect_ControlOpponentCreature_noAP()); break;
        }
        // The particle is deactivated before Destroy so it disappears in this frame, since Destroy
        // runs after the frame's update.
        if(particleObj != null)
        {
            particleObj.SetActive(false);
            Destroy(particleObj);
        }
    }

    #region rollback_skillEffect
    /// <summary>
    /// Plays the effect asset loaded under the given name at the card's next position, with the
    /// height set to 0; no stat is changed.
    /// </summary>
    IEnumerator DeEffect_LifeRing()
    {
		Singleton<AssetManager>.GetInstance.LoadEffect("07_LifeRing", null, 
			new Vector3 (cardComponent._nextPosition.x, 0, cardComponent._nextPosition.z));
        yield return null;
    }
	IEnumerator DeEffect_Shield(){
		GameObject.Find ("UIManager").GetComponent<DrawShieldMark> ()._shildCreatureList.Remove (this.gameObject);
        yield return null;
	}
    /// <summary>
    /// Repeats the apply move from the card's current zone_index, re-sorts that zone and refreshes
    /// the card UI; AP is not changed.
    /// </summary>
    IEnumerator DeEffect_ControlOpponentCreature()
    {
        UICardSort cardsort = Singleton<BattleManager>.GetInstance.uiCardSort;
        Card cardCompo = GetComponent<Card>();
        
        BattleBoard.en_zoneIndex zone = Singleton<NetworkManager>.GetInstance.ConvertZoneIndex(cardCompo.zone_index);
        Singleton<BattleBoard>.GetInstance.MoveCard(this.gameObject, zone, -1);
        yield return StartCoroutine(cardsort.SortZone(zone));
        cardCompo.RefreshStatsUI();
    }
    IEnumerator DeEffect_ControlOpponentCreature_noAP()
    {
        UICardSort cardsort = Singleton<BattleManager>.GetInstance.uiCardSort;
        Card cardCompo = GetComponent<Card>();
        
        BattleBoard.en_zoneIndex zone = Singleton<NetworkManager>.GetInstance.ConvertZoneIndex(cardCompo.zone_index);
        Singleton<BattleBoard>.GetInstance.MoveCard(this.gameObject, zone, -1);
        yield return StartCoroutine(cardsort.SortZone(zone));
        cardCompo.RefreshStatsUI();
    }
    IEnumerator DeEffect_LockEvolution()
    {
        if (cardComponent._evolutionCondition != null)
            cardComponent._evolutionCondition._isLock = false;
        cardComponent.SetVisibleEvolutionLock(false);
        yield return null;
    }
    /// <summary>
    /// Rebuilds ATK and HP from raw values by replaying the remaining stat effects, because this
    /// effect's bonus is derived from missing HP and cannot be subtracted directly.
    /// </summary>
    IEnumerator DeEffect_HPminusATKplus()
    {
        int beforeATK = cardComponent.currentAttackPoint;
        // The ATK pass replays ATK_HP effects through RegSkillEffect, which also changes HP; the
        // HP pass below resets HP to raw, so that HP change is replaced.
        cardComponent.currentAttackPoint = cardComponent.GetRawAttackPoint();
        for (int i = 0; i < cardComponent.skillEffectList.Count; i++)
        {
            SkillEffect skill = cardComponent.skillEffectList[i];
            if (skill.effect == en_SkillEffect.IncreaseATK ||
                skill.effect == en_SkillEffect.DecreaseATK ||
                skill.effect == en_SkillEffect.ATK_HP)
            {
                yield return StartCoroutine(skill.RegSkillEffect(false));
            }
        }
        // Removal may only lower ATK: the rebuilt value is kept only when it is not above the
        // value before removal.
        if(beforeATK < cardComponent.currentAttackPoint)
        {
            cardComponent.currentAttackPoint = beforeATK;
        }


        int beforeHP = cardComponent.currentHealthPoint;
        cardComponent.currentHealthPoint = cardComponent.GetRawHealthPoint();
        for (int i = 0; i < cardComponent.skillEffectList.Count; i++)
        {
            SkillEffect skill = cardComponent.skillEffectList[i];
            if (skill.effect == en_SkillEffect.IncreaseHP ||
                skill.effect == en_SkillEffect.DecreaseHP)
            {
                yield return StartCoroutine(skill.RegSkillEffect(false));
            }
            if (skill.effect == en_SkillEffect.ATK_HP)
            {
                yield return StartCoroutine(skill.changeATK_HP_JUST_HP());
            }
        }
        if (beforeHP < cardComponent.currentHealthPoint)
        {
            cardComponent.currentHealthPoint = beforeHP;
        }
    }
    /// <summary>
    /// This effect was already taken off skillEffectList by DestroySkillEffect, so the replay
    /// rebuilds ATK from the raw value with every remaining ATK change except this one.
    /// </summary>
    IEnumerator DeEffect_ChangeATK()
    {
        int beforeATK = cardComponent.currentAttackPoint;
        cardComponent.currentAttackPoint = cardComponent.GetRawAttackPoint();
        for (int i = 0; i < cardComponent.skillEffectList.Count; i++)
        {
            SkillEffect skill = cardComponent.skillEffectList[i];
            if (skill.effect == en_SkillEffect.IncreaseATK ||
                skill.effect == en_SkillEffect.DecreaseATK)
            {
                yield return StartCoroutine(skill.RegSkillEffect(false));
            }
            if(skill.effect == en_SkillEffect.ATK_HP)
            {
                yield return StartCoroutine(skill.changeATK_HP_JUST_ATK());
                // Each ATK_HP replay refreshes the card UI here, since changeATK_HP_JUST_ATK does
                // not.
                skill.cardComponent.RefreshStatsUI();
            }
        }
        // Example: raw ATK 5 with one -2 effect gives 3; removing it replays nothing and rebuilds
        // 5, but 3 < 5 keeps ATK at 3. Removing a +4 from raw 3 with +2 left rebuilds 5 from 9,
        // and 5 is kept.
        if (beforeATK < cardComponent.currentAttackPoint)
        {
            cardComponent.currentAttackPoint = beforeATK;
        }
    }
    /// <summary>
    /// Same rebuild-and-cap as DeEffect_ChangeATK applied to HP, so damage taken is not healed by
    /// removing an effect.
    /// </summary>
    IEnumerator DeEffect_ChangeHP()
    {
        int beforeHP = cardComponent.currentHealthPoint;
        cardComponent.currentHealthPoint = cardComponent.GetRawHealthPoint();
        for (int i = 0; i < cardComponent.skillEffectList.Count; i++)
        {
            SkillEffect skill = cardComponent.skillEffectList[i];
            if (skill.effect == en_SkillEffect.IncreaseHP ||
                skill.effect == en_SkillEffect.DecreaseHP)
            {
                yield return StartCoroutine(skill.RegSkillEffect(false));
            }
            if (skill.effect == en_SkillEffect.ATK_HP)
            {
                yield return StartCoroutine(skill.changeATK_HP_JUST_HP());
                skill.cardComponent.RefreshStatsUI();
            }
        }
        if (beforeHP < cardComponent.currentHealthPoint)
        {
            cardComponent.currentHealthPoint = beforeHP;
        }
    }
    /// <summary>
    /// Here ATK_HP effects replay only the stat of each pass, so neither pass rewrites the other
    /// stat. Each cap limits the stat of that pass.
    /// </summary>
    IEnumerator DeEffect_ATK_HP()
    {
        // Both passes start from the card's raw stat and the cap only lowers, so a bonus from a
        // kind outside the replayed ones, such as HPminusATKplus or DrainLife, is not restored by
        // the rebuild.
        int beforeATK = cardComponent.currentAttackPoint;
        cardComponent.currentAttackPoint = cardComponent.GetRawAttackPoint();

        for (int i = 0; i < cardComponent.skillEffectList.Count; i++)
        {
            SkillEffect skill = cardComponent.skillEffectList[i];
            if (skill.effect == en_SkillEffect.IncreaseATK ||
                skill.effect == en_SkillEffect.DecreaseATK)
            {
                yield return StartCoroutine(skill.RegSkillEffect(false));
            }
            if (skill.effect == en_SkillEffect.ATK_HP)
            {
                yield return StartCoroutine(skill.changeATK_HP_JUST_ATK());
            }
        }

        if (beforeATK < cardComponent.currentAttackPoint)
        {
            cardComponent.currentAttackPoint = beforeATK;
        }


        int beforeHP = cardComponent.currentHealthPoint;
        cardComponent.currentHealthPoint = cardComponent.GetRawHealthPoint();

        for (int i = 0; i < cardComponent.skillEffectList.Count; i++)
        {
            SkillEffect skill = cardComponent.skillEffectList[i];
            if (skill.effect == en_SkillEffect.IncreaseHP ||
                skill.effect == en_SkillEffect.DecreaseHP)
            {
                yield return StartCoroutine(skill.RegSkillEffect(false));
            }
            if (skill.effect == en_SkillEffect.ATK_HP)
            {
                yield return StartCoroutine(skill.changeATK_HP_JUST_HP());
            }
        }

        if (beforeHP < cardComponent.currentHealthPoint)
        {
            cardComponent.currentHealthPoint = beforeHP;
        }
    }
	/// <summary>
	/// Takes the card off the DrawShieldMark guardian list that Guardian added it to.
	/// </summary>
	IEnumerator DeEffect_Guardian(bool isParticle) {
		GameObject.Find ("UIManager").GetComponent<DrawShieldMark> ()._guardianList.Remove (this.gameObject);
		yield return null;
	}
	/// <summary>
	/// Drops AP from 2 back to 1 only while the card has AP left; a card at 0 stays at 0.
	/// </summary>
	IEnumerator DeEffect_DoubleAttack() {
        if (cardComponent.currentActivepoint > 0)
            cardComponent.currentActivepoint = 1;
		yield return null;
	}
	/// <summary>
	/// Clears the lock flag directly and refreshes the card UI.
	/// </summary>
	IEnumerator DeEffect_LockActive() {
		GetComponent<Card>().isLockActive = false;
		GetComponent<Card> ().RefreshStatsUI ();
		yield return null;
	}
	/// <summary>
	/// Rebuilds ATK from raw with the remaining IncreaseATK and DecreaseATK effects, skipping this
	/// one, then applies the same cap that keeps removal from raising ATK.
	/// </summary>
	IEnumerator DeEffect_DrainLife() {
		int beforeATK = cardComponent.currentAttackPoint;
		cardComponent.currentAttackPoint = cardComponent.GetRawAttackPoint();
		for (int i=0;i<cardComponent.skillEffectList.Count;i++)
		{
			SkillEffect skill = cardComponent.skillEffectList[i];
			if(!skill.Equals(this))
			{
				if(skill.effect == en_SkillEffect.IncreaseATK ||
					skill.effect == en_SkillEffect.DecreaseATK)
				{
					yield return StartCoroutine(skill.RegSkillEffect(false));
				}
			}
		}
		if(beforeATK < cardComponent.currentAttackPoint)
		{
			cardComponent.currentAttackPoint = beforeATK;
		}
	}
    #endregion

	/// <summary>
	/// Repeats the owner conversion of RegSkillCancel so the unsubscribe targets the same timing
	/// and owner the subscription used.
	/// </summary>
	public void DisabledEvent() {
		en_owner mOwner = en_owner.none;
		switch(cancelCondition.owner)
		{
		case en_owner.both:mOwner = en_owner.both; break;
		case en_owner.oneself:
			if (cardComponent.owner == BattleManager.en_tamer.myTamer)
				mOwner = en_owner.oneself;
			else if (cardComponent.owner == BattleManager.en_tamer.opponentTamer)
				mOwner = en_owner.opponent;
			break;
		case en_owner.opponent:
			if (cardComponent.owner == BattleManager.en_tamer.myTamer) 
				mOwner = en_owner.opponent;
			else if (cardComponent.owner == BattleManager.en_tamer.opponentTamer) 
				mOwner = en_owner.oneself;
			break;
		}
		Singleton<BattleManager>.GetInstance.UnsubscribeEvents(OnCancelEvent, this.cancelCondition.timing, mOwner);
	}
	/// <summary>
	/// This effect is taken off the card's list before its rollback runs, so stat rebuilds do not
	/// replay it; the cancel subscription is dropped last.
	/// </summary>
	public IEnumerator DestroySkillEffect(bool isParticle) {
        cardComponent.skillEffectList.Remove(this);
        yield return StartCoroutine(RemoveThisSkillEffect(isParticle));
		DisabledEvent ();
	}
}
