/*
 * Describes one skill as a tree of serializable value types: Struct_SkillInfo holds a cast
 * condition and an array of actions, and each action carries a lasting effect, an array of value
 * terms, a target selector, a second condition in cacelCondition and a particle description, while
 * the effect carries a particle description of its own. Because these are structs, assigning one
 * copies every nested struct, but the action and valueInfo arrays are shared between copies, so
 * editing an element through one copy shows in the other. The constructors only assign their
 * parameters, with no checks.
 */
using System;

[System.Serializable]
public struct Struct_SkillInfo
{
    public int seq;
    public string name;
    public string comment;
    public SkillElements.en_type_Skill type;
    public Struct_SkillConditionInfo castCondition;
    /// <summary>
    /// Null in default(Struct_SkillInfo), whose type also reads as activeCondition (member 0)
    /// rather than none.
    /// </summary>
    public Struct_SkillActionInfo[] action;
    /// <summary>
    /// Holds the linked Skill directly, where en_skillTable has a linkSeq slot.
    /// </summary>
    public Skill linkSkill;

    public Struct_SkillInfo(int seq, string name, string comment,
        SkillElements.en_type_Skill type, Struct_SkillConditionInfo castCondition, Struct_SkillActionInfo[] action, Skill linkSkill)
    {
        this.seq = seq;
        this.name = name;
        this.comment = comment;
        this.type = type;
        this.castCondition = castCondition;
        this.action = action;
        this.linkSkill = linkSkill;
    }
}

[System.Serializable]
public struct Struct_SkillActionInfo
{
    public int seq;
    public SkillElements.en_type_Action type;
    public SkillElements.en_action action;
    public Struct_SkillEffectInfo effect;
    /// <summary>
    /// Each term names a source, an operator and an integer operand; null in a default-constructed
    /// action.
    /// </summary>
    public Struct_ValueInfo[] valueInfo;
    public Struct_SkillTargetInfo target;
    /// <summary>
    /// Same record type as the skill's castCondition, kept per action and independent of it.
    /// </summary>
    public Struct_SkillConditionInfo cacelCondition;
    public Struct_SkillParticleInfo particle;

    public Struct_SkillActionInfo(int seq, SkillElements.en_type_Action type, SkillElements.en_action action,
        Struct_SkillEffectInfo effect, Struct_ValueInfo[] valueInfo, Struct_SkillTargetInfo target,
        Struct_SkillConditionInfo cacelCondition, Struct_SkillParticleInfo particle)
    {
        this.seq = seq;
        this.type = type;
        this.action = action;
        this.effect = effect;
        this.valueInfo = valueInfo;
        this.target = target;
        this.cacelCondition = cacelCondition;
        this.particle = particle;
    }
}

[System.Serializable]
public struct Struct_ValueInfo
{
    public SkillElements.en_refValue refValue;
    public SkillElements.en_valueSign valueSign;
    public int value;
    /// <summary>
    /// Integer reference carried next to refValue; 0 when the enum-first constructor's default is
    /// taken.
    /// </summary>
    public int refValue_Integer;

    /// <summary>
    /// Enum-first overload: new Struct_ValueInfo(en_refValue.mana, en_valueSign.addition, 2) gives
    /// refValue mana, sign addition, value 2 and refValue_Integer 0.
    /// </summary>
    public Struct_ValueInfo(SkillElements.en_refValue refValue, SkillElements.en_valueSign valueSign, int value, int refValue_Integer=0)
    {
        this.refValue = refValue;
        this.valueSign = valueSign;
        this.value = value;
        this.refValue_Integer = refValue_Integer;
    }

    /// <summary>
    /// Integer-first overload, with refValue defaulting to none: new Struct_ValueInfo(3,
    /// en_valueSign.subtraction, 1) yields refValue_Integer 3, value 1 and refValue none. The
    /// overloads differ only in which of the first and fourth parameters is the enum.
    /// </summary>
    public Struct_ValueInfo(int refValue_Integer, SkillElements.en_valueSign valueSign, int value, SkillElements.en_refValue refValue = SkillElements.en_refValue.none)
    {
        this.refValue = refValue;
        this.valueSign = valueSign;
        this.value = value;
        this.refValue_Integer = refValue_Integer;
    }
}

[System.Serializable]
public struct Struct_SkillTargetInfo
{
    public int seq;
    public SkillElements.en_owner owner;
    public SkillElements.en_targetCount count;
    public SkillElements.en_targetCondition condition;
    public SkillElements.en_targetPosition position;
    public SkillElements.en_targetAttribute attribute;
    public SkillElements.en_target target;

    public Struct_SkillTargetInfo(int seq, SkillElements.en_owner owner, SkillElements.en_targetCount count,
        SkillElements.en_targetCondition condition, SkillElements.en_targetPosition position, SkillElements.en_targetAttribute attribute,
        SkillElements.en_target target)
    {
        this.seq = seq;
        this.owner = owner;
        this.count = count;
        this.condition = condition;
        this.position = position;
        this.attribute = attribute;
        this.target = target;
    }
}

[System.Serializable]
public struct Struct_SkillConditionInfo
{
    public int seq;
    public int probability;
    public SkillElements.en_owner owner;
    public SkillElements.en_target target;
    public SkillElements.en_timing timing;
    public SkillElements.en_condition condition;

    public Struct_SkillConditionInfo(int seq, int probability, SkillElements.en_owner owner,
        SkillElements.en_target target, SkillElements.en_timing timing, SkillElements.en_condition condition)
    {
        this.seq = seq;
        this.probability = probability;
        this.owner = owner;
        this.target = target;
        this.timing = timing;
        this.condition = condition;
    }
}

[System.Serializable]
public struct Struct_SkillEffectInfo
{
    public int seq;
    public SkillElements.en_type_Effect type;
    public string comment;
    public string comment_detail;
    public SkillElements.en_duplication duplication;
    /// <summary>
    /// Effect-level particle, separate from the particle stored on the enclosing action.
    /// </summary>
    public Struct_SkillParticleInfo particle;
    public string sound;

    public Struct_SkillEffectInfo(int seq, SkillElements.en_type_Effect type,
        string comment, string comment_detail, SkillElements.en_duplication duplication, Struct_SkillParticleInfo particle,
        string sound)
    {
        this.seq = seq;
        this.type = type;
        this.comment = comment;
        this.comment_detail = comment_detail;
        this.duplication = duplication;
        this.particle = particle;
        this.sound = sound;
    }
}

/// <summary>
/// Three phases, start, move and end, each described by the same six fields: flow, effect name,
/// position, sub-position, time and sound; type chooses single or wide.
/// </summary>
[System.Serializable]
public struct Struct_SkillParticleInfo
{
    public int seq;
    public SkillElements.en_Skill_Particle_type type;

    public SkillElements.en_Skill_Particle_flow start_flow;
    public string start_name;
    public SkillElements.en_Skill_Particle_position start_position;
    public SkillElements.en_Skill_Particle_subPosition start_subPosition;
    public float start_time;
    public string start_sound;

    public SkillElements.en_Skill_Particle_flow move_flow;
    public string move_name;
    public SkillElements.en_Skill_Particle_position move_position;
    public SkillElements.en_Skill_Particle_subPosition move_subPosition;
    public float move_time;
    public string move_sound;

    public SkillElements.en_Skill_Particle_flow end_flow;
    public string end_name;
    public SkillElements.en_Skill_Particle_position end_position;
    public SkillElements.en_Skill_Particle_subPosition end_subPosition;
    public float end_time;
    public string end_sound;

    /// <summary>
    /// Parameters follow the en_Skill_Particle_Table slot order and are stored unchanged.
    /// </summary>
    public Struct_SkillParticleInfo(int seq, SkillElements.en_Skill_Particle_type type,
        SkillElements.en_Skill_Particle_flow start_flow, string start_name,
        SkillElements.en_Skill_Particle_position start_position, SkillElements.en_Skill_Particle_subPosition start_subPosition, 
        float start_time, string start_sound,
        SkillElements.en_Skill_Particle_flow move_flow, string move_name,
        SkillElements.en_Skill_Particle_position move_position, SkillElements.en_Skill_Particle_subPosition move_subPosition,
        float move_time, string move_sound,
        SkillElements.en_Skill_Particle_flow end_flow, string end_name,
        SkillElements.en_Skill_Particle_position end_position, SkillElements.en_Skill_Particle_subPosition end_subPosition,
        float end_time, string end_sound)
    {
        this.seq = seq;
        this.type = type;

        this.start_flow = start_flow;
        this.start_name = start_name;
        this.start_position = start_position;
        this.start_subPosition = start_subPosition;
        this.start_time = start_time;
        this.start_sound = start_sound;

        this.move_flow = move_flow;
        this.move_name = move_name;
        this.move_position = move_position;
        this.move_subPosition = move_subPosition;
        this.move_time = move_time;
        this.move_sound = move_sound;

        this.end_flow = end_flow;
        this.end_name = end_name;
        this.end_position = end_position;
        this.end_subPosition = end_subPosition;
        this.end_time = end_time;
        this.end_sound = end_sound;
    }
}
