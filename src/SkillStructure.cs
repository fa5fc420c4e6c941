/*
 * Holds two serializable records: a tamer skill entry whose skillSeq TamerSkill uses as the key
 * for loading its skill data, and an evolution entry that pairs a caster side with a condition
 * taken from EvolutionTable, not from SkillElements.
 */
using System;

[Serializable]
public struct Struct_Tamer_SkillInformation
{
    public int sequenceNO;
    public CardElements.en_attribute attribute;
    public CardElements.en_grade grade;
    public string skillName;
    /// <summary>
    /// Key that TamerSkill.InitData uses to fetch this skill's data from
    /// AssetManager._skillDictionary.
    /// </summary>
    public int skillSeq;
    public int mana;
    public int openingLevel;

    public Struct_Tamer_SkillInformation(int sequenceNO, CardElements.en_attribute attribute,
        CardElements.en_grade grade, string skillName, int skillSeq, int mana, int openingLevel)
    {
        this.sequenceNO = sequenceNO;
        this.attribute = attribute;
        this.grade = grade;
        this.skillName = skillName;
        this.skillSeq = skillSeq;
        this.mana = mana;
        this.openingLevel = openingLevel;
    }
}

[Serializable]
public struct Struct_EvolutionInformation
{
    public int _sequenceNO;
    public string _evolutionText;
    public SkillElements.en_owner _caster;
    public EvolutionTable.en_condition _condition;
    public int _probability;

    public Struct_EvolutionInformation(int sequenceNO, string evolutionText,
        SkillElements.en_owner caster, EvolutionTable.en_condition condition, int probability)
    {
        _sequenceNO = sequenceNO;
        _evolutionText = evolutionText;
        _caster = caster;
        _condition = condition;
        _probability = probability;
    }
}
