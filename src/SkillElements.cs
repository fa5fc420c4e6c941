/*
 * Defines, as nested enums, the vocabulary that skill data is written in: who and what a skill
 * targets, when and under which condition it fires, which action and lasting effect it applies,
 * how a numeric value is derived, and where particle visuals are placed. The enums named with
 * Table, plus en_particle and en_skillTable, list field slots rather than game concepts, and
 * several follow the field order of the Struct_ skill records. Most enums reserve none = -1, so
 * their first real member is 0.
 */
using System;

public class SkillElements
{
    /// <summary>
    /// default(en_target) is tamer_Creature, not none, because a zero-initialised field holds 0 and
    /// none is -1; a record meaning "no target" must set none explicitly.
    /// </summary>
    public enum en_target
    {
        none = -1,
        tamer_Creature,
        tamer,
        card,
        creature_oneself,
        creature_exceptOneself,
        oneself,
        dragon,
        monster,
        item,
        trap,
        attackTarget,
        nowSummon,
        magic,
        beforeTargetCard,
        guardian,
        zmeun
    }

    public enum en_targetCount
    {
        none = -1,
        all,
        oneTarget,
        randomOneTarget,
        randomTwoTarget,
        randomThreeTarget
    }

    public enum en_targetPosition
    {
        none = -1,
        deckZone,
        handsZone,
        battleZone,
        tombZone,
        TrapZone
    }

    public enum en_targetCondition
    {
        none = -1,
        exceptOneself,
        higherATK_HP,
        exceptTarget,
        exceptTamer,
        haveDamage,
        belowATK3,
        guardian,
        higherATK5,
        higherCost5,
        belowMyATK
    }

    public enum en_targetAttribute
    {
        none = -1,
        non_Attribute,
        fire,
        water,
        earth,
        wind,
        light,
        dark,
        exceptFire
    }

    [Serializable]
    public enum en_owner
    {
        none = -1,
        both,
        oneself,
        opponent
    }

    [Serializable]
    public enum en_timing
    {
        none = -1,
        evolutionTiming,
        summon,
        startAttack,
        endAttack,
        startUnderAttack,
        endUnderAttack,
        extinction,
        kill,
        healing,
        useCard,
        startTurn,
        endTurn,
        drawCardTiming,
        countTurn,
        endCastMagic

    }

    public enum en_condition
    {
        none = -1,
        probability,
        haveAP,
        ifNotUnderAttack,
        ifSummonAttributeIsEarth,
        extinctionCaster,
        nextOneTurn,
        NoFireDragonBattleZone,
        NoEarthMonsterBattleZone,
        bringDamage,
        haveMana,
        dealDamage
    }



    public enum en_type_Action
    {
        none = -1,
        passive,//발동
        castEffect,//가함
        aura//지속
    }

    /// <summary>
    /// Names the source a computed value starts from; Struct_ValueInfo pairs one of these with an
    /// en_valueSign operator and an integer operand.
    /// </summary>
    public enum en_refValue
    {
        none = -1,
        stats_ATK,
        numberOfEarthMonster,
        numberOfFireCreature,
        attackToMeSummon,
        attackSummonATK,
        numberOfWaterSummon,
        countSummonExceptOneSelf,
        cost,
        copy,
        mana,
        myDamage,
        randomMagicCard,
        randomMonsterCard,
        targetATK,
        countAnotherMySummon,
        skill_0_2,
        random_1_3,
        MyMaxHP,
        myNowHP,
        evolutionGage,
        doubleCost,
        random_2_3,
        CountOpponentSummon,
    }

    /// <summary>
    /// Operator that combines the referenced value with the integer operand in Struct_ValueInfo.
    /// </summary>
    public enum en_valueSign
    {
        none = -1,
        addition,
        subtraction,
        multiplication,
        division
    }

    public enum en_action
    {
        none = -1,
        damage,
        extinction,
        recall,
        addSkillEffect,
        shiftDamage,
        drawCard,
        getCard,
        recovery,
        transformation,
        attackOpponentTamer,
        drainLife,
        randomEnchantment,
        evolutionGageUP,
        resurrection,
        copyATK,
        copyHP,
        copyATK_HP,
        IncreaseAP,
        evolution,
        transform
    }

    public enum en_type_Effect
    {
        none = -1,
        buff,
        deBuff
    }

    public enum en_duplication
    {
        none = -1,
        Impossible,
        sameCaster_Impossible
        
    }

    /// <summary>
    /// Unlike the other enums here, none is 0, so a zero-initialised en_SkillEffect reads as none.
    /// SkillValidation checks a card's skillEffectList for ignoreGuardian and SmokeScreen to change
    /// which targets an attack may pick.
    /// </summary>
    public enum en_SkillEffect
    {
        none = 0,
        Guardian,
        doubleAttack,
        quickAttack,
        shield,
        resurrection,
        lifeRing,
        surpriseAttack,
        immoneWideDamage,
        immunePhysicalDamage,
        immuneMagicDamage,
        ignoreGuardian,
        GuardianHunter,
        LockActive,
        evasionAttack,
        IncreaseATK,
        DecreaseATK,
        IncreaseHP,
        DecreaseHP,
        ATK_HP,
        IncreaseAP,
        DecreaseCost,
        ControlOpponentCreature,
        LockEvolution,
        HPminusATKplus,
        Amnesia,
        DrainLife,
        IncreaseMagicPower,
        SmokeScreen,
        ControlOpponentCreature_noAP,
        CopyATK_HP
    }

    public enum en_type_Skill
    {
        none = -1,
        activeCondition,
        activeExtinction,
        activeSummon,
        activeUnderAttack,
        tamerSkill,
        linkSkill
    }

    /// <summary>
    /// Has no none member; members count from 0, so seq is 0 and effectTime is 6.
    /// </summary>
    public enum en_particle
    {
        seq,
        skillName,
        effectName01,
        position01,
        effectName02,
        position02,
        effectTime
    }

    public enum en_particlePosition
    {
        none,
        target,
        self,
        all,
        opponentBattleZone,
        myBattleZone,
    }

    public enum en_existParticle
    {
        notExist,
        exist
    }

    /// <summary>
    /// Slot order for target data, the same as the field and constructor parameter order of
    /// Struct_SkillTargetInfo.
    /// </summary>
    public enum en_Skill_Target_Table
    {
        seq,
        owner,
        count,
        condition,
        position,
        attribute,
        target
    }

    /// <summary>
    /// Same order as the fields of Struct_SkillConditionInfo.
    /// </summary>
    public enum en_Skill_Condition_Table
    {
        seq,
        probability,
        owner,
        target,
        timing,
        condition
    }

    /// <summary>
    /// Same order as the fields of Struct_SkillEffectInfo.
    /// </summary>
    public enum en_Skill_Effect_Table
    {
        seq,
        type,
        comment,
        comment_detail,
        duplication,
        particle,
        sound
    }

    /// <summary>
    /// Same order as the fields and constructor parameters of Struct_SkillParticleInfo: seq and
    /// type, then six slots for each of the start, move and end phases.
    /// </summary>
    public enum en_Skill_Particle_Table
    {
        seq,
        type,

        start_flow,
        start_name,
        start_position,
        start_subPosition,
        start_time,
        start_sound,

        move_flow,
        move_name,
        move_position,
        move_subPosition,
        move_time,
        move_sound,

        end_flow,
        end_name,
        end_position,
        end_subPosition,
        end_time,
        end_sound
    }



    /// <summary>
    /// Struct_ValueInfo has no seq field and adds refValue_Integer, so this order only partly
    /// matches it.
    /// </summary>
    public enum en_Skill_ValueInfo_Table
    {
        seq,
        value_ref,
        value_sign,
        value
    }


    public enum en_Skill_Particle_type
    {
        none = -1,

        single,
        wide
    }

    public enum en_Skill_Particle_flow
    {
        none = -1,

        start,
        move,
        end
    }

    public enum en_Skill_Particle_position
    {
        none = -1,

        oneSelf,
        target,
        targetZone,
        zoneCenter,

    }

    public enum en_Skill_Particle_subPosition
    {
        none = -1,

        center,
        top,
        bottom,
        front,
        back,
        bottom_front,

    }

    /// <summary>
    /// Same order as the fields of Struct_SkillActionInfo, where value maps to valueInfo and
    /// cancelCondition to cacelCondition.
    /// </summary>
    public enum en_Skill_Action_Table
    {
        seq,
        type,
        action,
        effect,
        value,
        target,
        cancelCondition,
        particle
    }

    /// <summary>
    /// Matches Struct_SkillInfo except the last slot: the struct keeps the linked Skill itself in
    /// linkSkill where this has linkSeq.
    /// </summary>
    public enum en_skillTable
    {
        seq,
        name,
        comment,
        type,
        castCondition,
        action,
        linkSeq
    }

}
